/*
 * Pause popup that starts hidden at its parent's origin, opens with a scale tween and closes by
 * reversing it. The main-menu and world-map buttons first ask a yes/no question, and the confirm
 * callback tells Manager_Stage before hiding.
 */
using UnityEngine;

public class PopupContents_BattlePause : UIControl
{
	public TweenScale TW_Scale;

	void Awake()
	{
		transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
	}

	public void Show_Popup()
	{
		gameObject.SetActive(true);

		TW_Scale.Play();
	}

	public void Hide_Popup()
	{
		TW_Scale.PlayReverse();

		
		// The 0.2 second delay lets the reverse tween play before the object is deactivated.
		Invoke ("Block_Hide",0.2f);
	}

	void Block_Hide()
	{
		gameObject.SetActive (false);
	}

	public void OnClick_Resume()
	{
		Manager_Stage.Instance.OnClick_Resume();
		Hide_Popup();
	}

	public void OnClick_MainMenu()
	{
		Manager_Popup.Create_YesNo(Popup_Size.Small,PopupBack_MainMenu, null, TranslateMessage.Write(Message_Translate.질답_메뉴로));
	}

	void PopupBack_MainMenu(UIPopup popup)
	{
		Manager_Stage.Instance.OnClick_GoMainMenu();
		Hide_Popup();
	}

	void PopupBack_WorldMap(UIPopup popup)
	{
		Manager_Stage.Instance.OnClick_GoWorldMap();
		Hide_Popup();
	}

	public void OnClick_WorldMap()
	{
		Manager_Popup.Create_YesNo(Popup_Size.Small,PopupBack_WorldMap, null, TranslateMessage.Write(Message_Translate.질답_월드맵으로));
	}
}
