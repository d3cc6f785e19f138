/*
 * Shows one hero card from a ten-pull summon. Init builds the card hidden, with zero alpha and
 * zero scale. The card then stays idle until SetAppear starts it. Update waits out a delay, plays
 * a sound, then fades the panel in while the hero model grows to full size.
 */
using UnityEngine;

public class Gacha10_HeroAction : MonoBehaviour
{
	private enum State
	{
		None,
		Disable,
		Appear,
		Active,
		Display
	}

	public UIItem_Unit Item_Unit;

	public GameObject LocalPos;

	private UIPanel RootPanel;

	private GameObject HeroObj;

	private float Timer;

	private Gacha10_HeroAction.State ActionState;

	private float HeroScale;

	/// <summary>
	/// An unknown heroID logs an error and returns before any field is set, so the state stays
	/// None. The delay is divided by 3 and counted down in seconds: a delayTime of 3 waits 1 second
	/// after SetAppear.
	/// </summary>
	public void Init(int delayTime, int heroID, GameObject posObj)
	{
		Data_Unit data_Unit = Document.Data.Get_UnitData(heroID);
		if (data_Unit == null)
		{
			UnityEngine.Debug.LogError("Error !!! HeroID is wrong !!!");
			return;
		}
		this.Timer = (float)delayTime / 3f;
		this.LocalPos = posObj;
		this.HeroObj = NGUITools.AddChild(Util.Find_ChildObject(this.LocalPos.transform, "Position"), Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		this.Item_Unit = this.HeroObj.GetComponent<UIItem_Unit>();
		this.Item_Unit.Set_3DHero(null, data_Unit, 120f, false, false, false, null);
		this.Item_Unit.MyUnit.PlayAnimation_Win();
		string unitTypeString = Document.Data.Find_UnitContainer(data_Unit.Container_Index).GetUnitTypeString();
		// The NGUI colour tags draw the unit type in white and the name in yellow, with no space
		// between them.
		string text = string.Format("[FFFFFF]{0}[FFD800]{1}", unitTypeString, Document.Get_HashText_Name(data_Unit));
		Util.Find_ChildObject(this.LocalPos.transform, "Texture_BG").GetComponent<UITexture>().color = Util.Get_GradeColor(data_Unit.Grade);
		Util.Find_ChildObject(this.LocalPos.transform, "Text_HeroName").GetComponent<UILabel>().text = text;
		// A two-digit grade picks the sprite name, so grade 3 becomes "grade_03".
		Util.Find_ChildObject(this.LocalPos.transform, "Spr_Grade").GetComponent<UISprite>().Set_ChangeSprite(string.Format("grade_{0:00}", data_Unit.Grade));
		this.RootPanel = posObj.GetComponent<UIPanel>();
		this.RootPanel.alpha = 0f;
		this.HeroObj.transform.localScale = Vector3.zero;
		this.ActionState = Gacha10_HeroAction.State.Disable;
		this.HeroScale = 0f;
	}

	/// <summary>
	/// Disable and Display do nothing here, so the card only animates after SetAppear.
	/// </summary>
	private void Update()
	{
		switch (this.ActionState)
		{
		case Gacha10_HeroAction.State.Appear:
			this.Timer -= Time.deltaTime;
			if (this.Timer < 0f)
			{
				this.Timer = 0f;
				this.ActionState = Gacha10_HeroAction.State.Active;
				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_009_REINFORCESUCCESS);
			}
			break;
		case Gacha10_HeroAction.State.Active:
			this.RootPanel.alpha += Time.deltaTime;
			// The scale runs ahead of the fade and is clamped at 1. At alpha 0.5, num is 0.65 and
			// the scale is sin(0.65·π/2) ≈ 0.85. From alpha ≈ 0.77 onward the hero is at full
			// size.
			float num = this.RootPanel.alpha * 1.3f;
			if (num > 1f)
			{
				num = 1f;
			}
			this.HeroScale = Mathf.Sin(num * 1.57079637f);
			this.HeroObj.transform.localScale = new Vector3(this.HeroScale, this.HeroScale, this.HeroScale);
			if (this.RootPanel.alpha == 1f)
			{
				this.ActionState = Gacha10_HeroAction.State.Display;
			}
			break;
		}
	}

	public void SetAppear()
	{
		this.ActionState = Gacha10_HeroAction.State.Appear;
	}
}
