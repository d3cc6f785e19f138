/*
 * Party panel that, on entry, switches the main menu to its 3D background and opens the party
 * popup, keeping the popup and its contents. Closing the popup goes back through the main menu.
 * Exit restores the 2D background and clears the new flag on every inventory hero.
 */
using UnityEngine;

public class UIControl_0100_Party : UIControl
{
	private UIPopup Popup;
	private UIPopup_Contents_Party PartyContents;
	public UISprite Spr_Resizer;

	/// <summary>
	/// Singleton Item
	/// </summary>
	private static UIControl_0100_Party m_this = null;
	public static UIControl_0100_Party Instance
	{
		get
		{
			return m_this;
		}
	}

	void Awake ()
	{
		m_this = this;
	}

	public override void OnPanel_Enter()
	{
		base.OnPanel_Enter();

		Manager_MainMenu.Instance.BG_3D_In.SetActive(true);
		Manager_MainMenu.Instance.BG_2D.gameObject.SetActive(false);

		UIPopup_Contents _Contents;
		// Close_Popup is passed as the close callback, so closing the popup triggers the main
		// menu's back handling.
		Popup = Manager_Popup.Create_Popup( Popup_Size.Empty , Popup_Type.Back,Popup_Contents.Party, this, null, Close_Popup, null, out _Contents );
		PartyContents = ( UIPopup_Contents_Party )_Contents;
	}

	public override void OnPanel_Exit()
	{
		Manager_MainMenu.Instance.BG_3D_In.SetActive(false);
		Manager_MainMenu.Instance.BG_2D.gameObject.SetActive(true);

		for( int i = 0; i < Document.PlayingData.List_Inventory_Hero.Count; ++i )
		{
			Document.PlayingData.List_Inventory_Hero[ i ].IsNew = false;
		}
	}
	public void OnMessage_Back(UIPopup popup)
	{
		OnPanel_Exit();
	}

	/// <summary>
	/// Only the Level_income_belong view widens the resizer to 260; every other view type sets it
	/// to 0.
	/// </summary>
	public void Set_PartViewSprite_Resize( UIScrollItem_Unit_ViewType viewType )
	{
		if ( viewType == UIScrollItem_Unit_ViewType.Level_income_belong )
		{
			Spr_Resizer.width = 260;
		}else
		{
			Spr_Resizer.width = 0;
		}
	}

	public void Close_Popup(UIPopup popup)
	{
		Manager_MainMenu.Instance.OnClick_Back();
		
	}
}
