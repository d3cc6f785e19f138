/*
 * Plays a looping pop-up animation of either a random gacha block texture or a random hero icon.
 * LateUpdate calls the ProcessState entry at index Step: 0 waits DelayStart seconds, 1 picks the
 * visual and tweens the Icon child from Start to End, 2 grows the visual and 3 shrinks and hides
 * it. Step stays at 3 after hiding until OnEvent_Start resets it to 1 after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UICotrol_SlideHeroIcon : MonoBehaviour {
	[SerializeField]
	public List<Data_Unit> IconList = new List<Data_Unit>();
	
	public float DelayStart;
	public int HeroGrade = 6;
	public bool Gacha = true;
	public UIScrollItem_Unit_collection HeroIcon;
	public UITexture Texture_Gacha;
	
	private float Timer;
	private float Scale;
	private int Step;
	private delegate void delegateProcessStateFunc();
	/// <summary>
	/// Indexed by Step, so the array order must match the step numbers that the ProcessStep methods
	/// assign.
	/// </summary>
	private delegateProcessStateFunc[] ProcessState;
	private float Looptime = 3f;
	
	void Awake()
	{
		ProcessState = new delegateProcessStateFunc[]{
			new delegateProcessStateFunc(ProcessStep_None),
			new delegateProcessStateFunc(ProcessStep_Start),
			new delegateProcessStateFunc(ProcessStep_ScaleUp),
			new delegateProcessStateFunc(ProcessStep_ScaleDown)
		};
		
		// When Gacha is off, only heroes of HeroGrade with Hero_Index below 8000 and UseVersion
		// not above the server's Version_Hero can be shown.
		for(int i=0; i<Document.Data.List_DataUnits.Count; i++)
		{
			if(Document.Data.List_DataUnits[i].Grade == HeroGrade
				&& Document.Data.List_DataUnits[i].Hero_Index < 8000 
				&& Document.Data.List_DataUnits[i].UseVersion <= Document.ServerData.Version_Hero)
                {
                IconList.Add(Document.Data.List_DataUnits[i]);
            }
		}
	}
	
	void Start()
	{
		Timer = 0;
		Scale = 0;
		Step = 0;
		
		this.HeroIcon.gameObject.SetActive(false);
		if(this.Texture_Gacha != null) this.Texture_Gacha.gameObject.SetActive(false);
	}
	
	
	
	void LateUpdate () {
		try {
			// Any exception in a step is caught and logged with the step number, so a failing step
			// repeats every frame instead of stopping the component.
			ProcessState[Step]();
		}
		catch( System.Exception )	{
			Debug.LogError("UICotrol_SlideHeroIcon.LateUpdate() : "+Step);
		}
	}
	
	public void ProcessStep_None()
	{
		Timer += Time.deltaTime;
		if(Timer > DelayStart)
		{
			Timer = 0;
			Scale = 0;
			Step = 1;
		}
	}
	
	public void ProcessStep_Start()
	{
		if(Gacha)
		{
			Looptime = 2.33f;
			
			string sprName;
			if(HeroGrade==5)
			{
				// Integer Random.Range excludes its upper bound, so names run from
				// block_ss_001.png to block_ss_006.png; grade 5 uses ss and any other grade uses
				// sss.
				sprName  = string.Format("block_ss_{0:000}.png", UnityEngine.Random.Range (1, 7));
			}
			else
			{
				sprName  = string.Format("block_sss_{0:000}.png", UnityEngine.Random.Range (1, 7));
			}
			
			Manager_Icon.Instance.Set_Resource_Icon(Texture_Gacha, sprName, 220, 220);
		}
		else
		{
			Looptime = 3.79f;
			
			// Picks an index from 0 to Count-1.
			int randomHeroIndex = UnityEngine.Random.Range(0, IconList.Count);
			HeroIcon.Set_Data(IconList, randomHeroIndex);
		}
		
		Timer = 0;
		Scale = 0;
		Step = 2;
		
		Transform Start = this.transform.FindChild("Start");
		Transform End = this.transform.FindChild("End");
		
		GameObject Target = this.transform.FindChild("Icon").gameObject;
		// Looptime is also the tween length, so the move and the scale-up last the same time.
		TweenTransform.Begin(Target, this.Looptime, Start, End);
		
	}
	
	public void ProcessStep_ScaleUp()
	{
		Timer += Time.deltaTime;
		// Timer keeps growing, so each frame's step grows too. At 60 fps, Scale reaches the 1.5
		// cap after about 32 frames, roughly half a second, and holds there until Timer passes
		// Looptime.
		Scale += Timer/6;
		if(Scale > 1.5f ) Scale = 1.5f;
		
		if(Gacha)
		{
			if(!this.Texture_Gacha.gameObject.activeSelf)
				this.Texture_Gacha.gameObject.SetActive(true);
			
			this.Texture_Gacha.transform.localScale = new Vector3(Scale, Scale, Scale);
		}
		else
		{
			if(!this.HeroIcon.gameObject.activeSelf)
				this.HeroIcon.gameObject.SetActive(true);
			
			this.HeroIcon.transform.localScale = new Vector3(Scale, Scale, Scale);
		}
		
		
		if(Timer > Looptime)
		{
			Timer = 0;
			Scale = 1.5f;
			Step = 3;
		}
	}
	
	void ProcessStep_ScaleDown()
	{
		if(Gacha)
		{
			if(!this.Texture_Gacha.gameObject.activeSelf)
				return;
		}
		else
		{
			if(!this.HeroIcon.gameObject.activeSelf)
				return;
		}
		
		Timer += Time.deltaTime;
		// Shrinks from 1.5 with the same accelerating step as the scale-up.
		Scale -= Timer/6;
		if(Scale < 0 )
		{
			Scale = 0;
			if(Gacha)
				this.Texture_Gacha.gameObject.SetActive(false);
			else
				this.HeroIcon.gameObject.SetActive(false);
			return;
		}
		
		if(Gacha)
		{
			this.Texture_Gacha.transform.localScale = new Vector3(Scale, Scale, Scale);
		}
		else
		{
			this.HeroIcon.transform.localScale = new Vector3(Scale, Scale, Scale);
		}
	}

	public void OnEvent_Start()
	{
		// Runs alongside the state machine; after the wait it restarts from step 1, whatever step
		// is current.
		StartCoroutine(ResetScaleAnimation());
	}

	IEnumerator ResetScaleAnimation()
	{
		yield return new WaitForSeconds(1.5f);

		Timer = 0;
		Scale = 0;
		Step = 1;
	}

}
