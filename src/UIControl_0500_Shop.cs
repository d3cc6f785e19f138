/*
 * Opens a back-type popup on every entry, choosing contents by Default_Tap: 0 opens the hero shop
 * on that tab, 11 opens unit upgrade with no tab, and any other value opens the general shop on
 * that tab; closing it calls Close_Popup.
 */
using UnityEngine;

public class UIControl_0500_Shop : UIControl
{
	private UIPopup Popup;
	private UIPopup_Contents_Shop ShopContents;
	public int Default_Tap = 1;

	public override void OnPanel_Enter (){
		base.OnPanel_Enter ();
				
		if (Default_Tap == 0) {
			Popup = Manager_Popup.Create_Popup (Popup_Size.Empty, Popup_Type.Back, Popup_Contents.ShopHero_TW, this, Default_Tap, Close_Popup);
		}else if(Default_Tap == 11){
			Popup = Manager_Popup.Create_Popup (Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitUpgrade, this, null, Close_Popup);
		}else{
			Popup = Manager_Popup.Create_Popup (Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Shop, this, Default_Tap, Close_Popup);
		}
	}

	void Init(){

	}

	public override void OnPanel_Exit (){
		base.OnPanel_Exit ();
	}

	public void Close_Popup(UIPopup popup){
		Debug.Log ("Close_Popup");
		// Repeats OnClick_Back until it returns false.
		while (Manager_MainMenu.Instance.OnClick_Back ()) {
			Debug.Log ("Close_Popup");
		}
	}

	void Close(){
		Manager_MainMenu.Instance.OnClick_Back();
	}

}
