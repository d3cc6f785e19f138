/*
 * Lets the player send heroes on tours. Init requests the tour list, and a successful reply builds
 * the hero list and gives each UIItem_Tour its slot index. Clicking a hero assigns it to
 * Selected_Tour's slot. OnClick_Tour either starts a tour with that slot's hero or collects a
 * finished tour's reward. NetworkStatus sums the IDs of outstanding messages, and tour clicks are
 * refused while it is positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIControl_Tour : UIControl
{
	public UIControl_PartyView_Scroll PartyView;

	public List< UIItem_Tour > List_Tours = new List< UIItem_Tour >();

	public UIItem_Tour Current_Tour;
	public UIItem_Tour Selected_Tour;

	public int Current_Tour_Index;
	public PlayData_Hero Selected_Hero;
    public UIScrollItem_Unit Current_Item;

	public void Init()
	{
		NetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Get_List_Tour, Result_Network );
	}

	public int NetworkStatus;

	public void Result_Network( Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData )
	{
		Debug.Log( name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData );

		// The pending count is reduced before the error check, so a failed request doesn't block
		// later clicks.
		NetworkStatus -= nMessageID;

		if( error < 0 )
			return;

		switch( msg )
		{
			case Network_Message_Type.Get_List_Tour:
				Init_Data( );
				break;

			case Network_Message_Type.Play_Tour:
				Manager_Popup.Create_Alert( TranslateMessage.Write( Message_Translate.알림_탐험_시작 ));
				// After a tour starts, the slot, the clicked hero item and the party list are
				// refreshed from the updated data.
				Current_Tour.Set_Data( this, Current_Tour.Slot_Index );
                Current_Item.Update_UI();
				PartyView.Refresh_PartyViewList( );
				break;

			case Network_Message_Type.GetReward_Tour:
				UIPopup_Contents content;
				// PopupBack is passed as the popup's back callback and refreshes the slot and the
				// party list.
				Manager_Popup.Create_Popup( Popup_Size.Empty, Popup_Type.Back, Popup_Contents.TourResult, this, Current_Tour_Index, PopupBack, null, out content );
				break;
		}
	}

	void PopupBack( UIPopup popup )
	{
		Debug.Log( "Popup Back!!" );
		Current_Tour.Set_Data( this, Current_Tour.Slot_Index );
		PartyView.Refresh_PartyViewList( );
	}

	void Init_Data( )
	{
		PartyView = UIControl_PartyView_Scroll.Instance;
		PartyView.Create_HeroList( this, UIScrollItem_Unit_ViewType.Tour_View, true );

		Current_Tour_Index = 0;
		// List_Tours must hold at least one item; the first becomes both the current and the
		// selected tour.
		Current_Tour = List_Tours[ Current_Tour_Index ];

		for( int i = 0; i < List_Tours.Count; i++ )
		{
			List_Tours[ i ].Set_Data( this, i );
		}

		Selected_Tour = List_Tours[ Current_Tour_Index ];
	}

	public void OnClick_TourItem( UIItem_Tour tour )
	{
		Selected_Tour = tour;
	}

	public void OnClick_Tour( UIItem_Tour tour )
	{
		if( NetworkStatus > 0 )
			return;

		Current_Tour = tour;
		Current_Tour_Index = Current_Tour.Slot_Index;

		// Empty or already-collected slots start a tour only if a hero was picked. Slots with a
		// reward ready send GetReward_Tour, and other statuses do nothing.
		if( tour.Current_Tour.TourStatus == Tour_Status.None || tour.Current_Tour.TourStatus == Tour_Status.Getted_Reward )
		{
			if( tour.Selected_Hero == null )
				return;

			NetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Play_Tour, Result_Network, new object[] { tour.Selected_Hero.ID, tour.Slot_Index } );
		}
		else if( tour.Current_Tour.TourStatus == Tour_Status.Ready_Reward )
		{
			Current_Tour = tour;
			NetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.GetReward_Tour, Result_Network, new object[] { tour.Slot_Index } );
		}
	}

	public void OnMessage_ClickUnit(UIScrollItem_Unit itemUnit)
	{
		// Heroes already on a tour can't be reassigned.
		if (itemUnit.Data_Hero.IsTour)
		{
			return;
		}

		bool isDeletable = false;

		Debug.Log(Selected_Tour.Slot_Index);

		// A hero already placed in a slot is removed from it first. If that slot is the selected
		// one, the click only clears it; otherwise the hero moves to the selected slot below.
		for (int i = 0; i < List_Tours.Count; i++)
		{
			if (List_Tours[i].Selected_Hero == itemUnit.Data_Hero)
			{
				if (Selected_Tour.Slot_Index == i)
					isDeletable = true;

				Debug.Log(Selected_Tour.Slot_Index + " : " + isDeletable);

				List_Tours[i].Set_Hero(null);
				break;
			}
		}

        Current_Item = itemUnit;

		if (!isDeletable)
		{
			Debug.Log(Selected_Tour, Selected_Tour.gameObject);
			Debug.Log("OnMessage_ClickUnit : " + itemUnit.Data_Hero.ID, itemUnit.gameObject);

			// Selected_Hero changes only when Set_Hero reports success.
			if (List_Tours[Selected_Tour.Slot_Index].Set_Hero(itemUnit.Data_Hero))
				Selected_Hero = itemUnit.Data_Hero;
		}
	}
}
