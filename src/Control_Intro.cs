/*
 * Plays the title music and watches the intro animation. It loads the main menu once the current
 * state on layer 0 finishes or after a second press, and IsLoad then stops further loads.
 */
using UnityEngine;

public class Control_Intro : MonoBehaviour {

	public bool IsLoad;
	public bool IsTouch;

	public Animator Avatar;
	private AnimatorStateInfo curState;

	public int Touch_Count;

	// Use this for initialization
	void Start () {
		Manager_Sound.Instance.PlayBGM(SOUND_BGM.BG_TITLE);
	}
	
	// Update is called once per frame
	void LateUpdate () {

		if (IsLoad)
			return;
			
		// IsTouch stays set while the button is held, so each press counts once however many
		// frames it lasts.
		if (Input.GetMouseButton (0)) {
			if (IsTouch)
				return;
			IsTouch = true;
			Touch_Count ++;
			if(Touch_Count >= 2)
			{
				Manager_Game.Instance.Load_Scene ("Scene_MainMenu", Game_State.Title);
				IsLoad = true;
			}
		} else {
			IsTouch = false;
		}
		
		// Holding Space plays the intro 16 times faster until the key is released.
		if (Input.GetKey (KeyCode.Space))
			Avatar.speed = 16f;
		else
			Avatar.speed = 1f;
			
		
		curState = Avatar.GetCurrentAnimatorStateInfo (0);
		if (curState.normalizedTime >= 1f) {
			Manager_Game.Instance.Load_Scene ("Scene_MainMenu", Game_State.Title);
			IsLoad = true;
		}
	}
}
