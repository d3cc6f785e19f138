/*
 * Drives the boss raid screen. Init resets the panels and requests the friend list, Result_Network
 * sorts that list into List_Friends, and OnClick_Show_Friend feeds it to the scroll list through
 * Change_ScrlllList. Picks fill up to two Team_Friends slots and List_SelectedFriends, and
 * Release_FriendTeam undoes a pick. OnClick_StartGame checks tickets and the selection count
 * before Start_BossRaid writes the choices into Document.PlayingData. NetworkStatus adds the ID of
 * each request sent and subtracts the ID of each reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIControl_Boss : UIControl
{
	public UIControl_Select_Team Control_SelectTeam;

	public UIButton[] Boss_Level_List;
	public UILabel[] Boss_Info_Text;
	
	public GameObject monster_transform = null;
	
	public UIItem_Unit UnitObj_Boss;        //보스 아이템 오브젝트
	private UIPopup Popup;
	private UIPopup_Contents_Shop ShopContents;
	private UIPopup_Contents_Party PartyContents;
	
	public UIScrollItem_BossFriend[] Team_Friends;
	public GameObject ObjRoot_BossFriend;
	public GameObject ObjRoot_BossInfo;

	public UIButton Btn_RaidStart;
	public UIButton Btn_RaidFriend;
	public UIDraggablePanel2 ScrollList_Friends;

	/// <summary>
	/// Select_FriendTeam raises this and Release_FriendTeam lowers it on every call, even when no
	/// slot or list entry changes.
	/// </summary>
	public int SelectedCount = 0;
	public int Selected_Boss_Index = -1;
	public List<PlayData_Friend> List_Friends = new List<PlayData_Friend>();
	public List<PlayData_Friend> List_SelectedFriends = new List<PlayData_Friend>();
	
	private int NetworkStatus = 0;

	public void Init() 
	{
		List_Friends.Clear();
		Control_SelectTeam.Init();
		Btn_RaidFriend.gameObject.SetActive(true);
		Btn_RaidStart.gameObject.SetActive(false);
		ObjRoot_BossFriend.gameObject.SetActive(false);
		ObjRoot_BossInfo.gameObject.SetActive(true);
		SelectedCount = 0;

		List_SelectedFriends.Clear();
		// Stays disabled until the friend-list reply arrives and Result_Network enables it again.
		Btn_RaidFriend.isEnabled = false;
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_List_Friend_With_Hero, Result_Network, null);
	}
	
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		
		if((int)error == 0)
		{
			switch(msg)
			{
			case Network_Message_Type.Get_List_Friend_With_Hero:
				{
					for(int i = 0; i < Team_Friends.Length; i++)
					{
						Team_Friends[i].gameObject.SetActive(false);
					}
					
					List_Friends.AddRange(Document.PlayingData.List_Friends);
					List_Friends.Sort(Sort_Friends);
					Btn_RaidFriend.isEnabled = true;
				}
				break;
			}
		}
		
		// Runs on success and on failure, so each reply removes its ID from the in-flight total.
		NetworkStatus -= nMessageID;
	}

	public void OnClick_Change_Team(UIMessage msg)
	{
		Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.표시_구현중));//치장용
	}

	/// <summary>
	/// Friends whose rent time has passed come before friends still renting, then higher TeamPoint,
	/// then lower UserID. For example, two free friends with 500 and 300 points sort with 500
	/// first. A rent time equal to now falls through to the point check.
	/// </summary>
	private int Sort_Friends(PlayData_Friend a, PlayData_Friend b)
	{
		DateTime now = DateTime.Now;
		if(a.Time_Rent_Team < now && b.Time_Rent_Team > now) return -1;
		if(a.Time_Rent_Team > now && b.Time_Rent_Team < now) return 1;

		if(a.TeamPoint > b.TeamPoint) return -1;
		if(a.TeamPoint < b.TeamPoint) return 1;
		if(a.UserID < b.UserID) return -1;
		if(a.UserID > b.UserID) return 1;
		return 0;
	}

	public void OnClick_Show_Friend()
	{
		Btn_RaidFriend.gameObject.SetActive(false);
		Btn_RaidStart.gameObject.SetActive(true);
		ObjRoot_BossFriend.gameObject.SetActive(true);
		ObjRoot_BossInfo.gameObject.SetActive(false);

		ScrollList_Friends.Init(List_Friends.Count, Change_ScrlllList);
	}

	/// <summary>
	/// Fills the first inactive slot of 0 and 1. When both slots are active no slot changes, but
	/// the friend is still added to the list once and the count still rises.
	/// </summary>
	public void Select_FriendTeam(PlayData_Friend friend)
	{
		if(!Team_Friends[0].gameObject.activeSelf)
		{
			Team_Friends[0].gameObject.SetActive(true);
			Team_Friends[0].Set_Data(this, friend);
		}
		else if(!Team_Friends[1].gameObject.activeSelf)
		{
			Team_Friends[1].gameObject.SetActive(true);
			Team_Friends[1].Set_Data(this, friend);
		}
		
		if(List_SelectedFriends.IndexOf(friend) == -1)
		{
			List_SelectedFriends.Add(friend);
		}
		SelectedCount++;
	}
	
	public void Release_Boss ()
	{
		ScrollList_Friends.RemoveAll();
		List_Friends.Clear();
		for(int i = 0; i < List_SelectedFriends.Count; i++)
		{
			List_SelectedFriends[i].IsSelected = false;
		}
		List_SelectedFriends.Clear();
		
		if(UnitObj_Boss != null) {
			Destroy(UnitObj_Boss.gameObject);
			UnitObj_Boss = null;
		}
	}

	public void Release_FriendTeam(PlayData_Friend friend)
	{
		for(int i = 0; i < Team_Friends.Length; i++)
		{
			// Clears only the first active slot whose Data_User matches this friend.
			if(Team_Friends[i].gameObject.activeSelf && Team_Friends[i].Data_User == friend) {
				Team_Friends[i].Data_User = null;
				Team_Friends[i].gameObject.SetActive(false);
				break;
			}
		}
		if(List_SelectedFriends.IndexOf(friend) != -1)
		{
			List_SelectedFriends.Remove(friend);
		}
		SelectedCount--;
	}
	
	/// <summary>
	/// Scroll-list callback that binds a recycled row to the List_Friends entry at the same index.
	/// </summary>
	private void Change_ScrlllList(UIListItem item, int index)
	{
		UIScrollItem_BossFriend items = item.Target.GetComponent<UIScrollItem_BossFriend>();
		items.Set_Data(this, List_Friends[index]);
	}

	public void Set_Boss_Info(int nBoss)
	{
		Selected_Boss_Index = nBoss;
		
		// Boss unit IDs step by 100 from 8100, so nBoss 2 gives 8300.
		int unitIndex = 8100 + nBoss * 100;

		Data_Unit unitData = Document.Data.Get_UnitData(unitIndex);
		// UnitObj_Boss keeps the spawned model under monster_transform so Release_Boss can destroy
		// it.
		GameObject unitobj = NGUITools.AddChild(monster_transform, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		UnitObj_Boss = unitobj.GetComponent<UIItem_Unit>();
		Debug.Log(UnitObj_Boss);
		// Two hero indexes get their own scale after the shared Set_3DHero call, and the first
		// also gets a rotation. All other heroes keep what Set_3DHero applied.
		if(unitData.Hero_Index == 9000) {
			UnitObj_Boss.Set_3DHero(this, unitData, 152, false, false, false);
			UnitObj_Boss.Hero_Transform.localScale = new Vector3(456, 456, 100);
			UnitObj_Boss.Hero_Transform.localEulerAngles = new Vector3(0, 150, 0);
		}
		else if(unitData.Hero_Index == 8500) {
			UnitObj_Boss.Set_3DHero(this, unitData, 152, false, false, false);
			UnitObj_Boss.Hero_Transform.localScale = new Vector3(200, 200, 100);
		}
		else
			UnitObj_Boss.Set_3DHero(this, unitData, 152, false, false, false);		

		Boss_Info_Text[0].text = Document.Get_HashText_Name(unitData);
		Boss_Info_Text[1].text = Document.Get_HashText_Description(unitData);
	}

	public void OnClick_Party()
	{
		// Swaps the 2D background for the 3D one and hides this screen. Back_PartyPopup shows the
		// screen again.
		Manager_MainMenu.Instance.BG_3D_In.SetActive(true);
		Manager_MainMenu.Instance.BG_2D.gameObject.SetActive(false);
		gameObject.SetActive(false);
		UIPopup_Contents outContents;
		Popup = Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Party, this, null, Back_PartyPopup, null, out outContents);
		PartyContents = (UIPopup_Contents_Party)outContents;
	}
	
	private void Back_PartyPopup(UIPopup popup)
	{
		gameObject.SetActive(true);
	}
	private void Back_FriendPopup(UIPopup popup)
	{
		gameObject.SetActive(true);
	}
	private void Back_ShopPopup(UIPopup popup)
	{
		gameObject.SetActive(true);
	}
	
	public void OnClick_Shop()
	{
		gameObject.SetActive(false);
		
		UIPopup_Contents outContents;
		Popup = Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Shop, this, null, Back_ShopPopup, null, out outContents);
		ShopContents = (UIPopup_Contents_Shop)outContents;
	}

	public void OnClick_StartGame ()
	{
		// Zero tickets offers the shop. Zero or one selected friend asks for confirmation before
		// the raid. Two or more friends start the raid at once.
		if(Document.PlayingData.LeftTicket == 0)
		{
			Manager_Popup.Create_YesNo(Popup_Size.Small, DelegateYes_BuyTicket, null,
				TranslateMessage.Write(Message_Translate.질답_티켓부족_상점));
		}
		else if(List_SelectedFriends.Count == 0)
		{
			Manager_Popup.Create_YesNo(Popup_Size.Small, DelegateYes_ProcessRaid, null,
				TranslateMessage.Write(Message_Translate.질답_티켓부족_보스_용병단0_진행));
		}
		else if(List_SelectedFriends.Count == 1)
		{
			Manager_Popup.Create_YesNo(Popup_Size.Small, DelegateYes_ProcessRaid, null,
				TranslateMessage.Write(Message_Translate.질답_티켓부족_보스_용병단1_진행));
		}
		else
		{
			Manager_Platform.Instance.Data_eye_Event("BOSS_RAID");
			Start_BossRaid();
		}
	}
	
	/// <summary>
	/// Resets every Raid_Rent_Friends slot to -1, then writes the selected friends' user IDs from
	/// index 0 and clears their IsSelected flags. List_SelectedFriends must not hold more entries
	/// than the array has slots. Selected_Stage stays -1 if Set_Boss_Info was never called.
	/// </summary>
	private void Start_BossRaid()
	{
		Document.PlayingData.Selected_World = 50;
		Document.PlayingData.Selected_Stage = Selected_Boss_Index;
		for(int i = 0; i < Document.PlayingData.Raid_Rent_Friends.Length; i++)
			Document.PlayingData.Raid_Rent_Friends[i] = -1;
		
		for (int i = 0; i < List_SelectedFriends.Count; i++) 
		{
			Document.PlayingData.Raid_Rent_Friends[i] = List_SelectedFriends[i].DBData.UserID;
			List_SelectedFriends[i].IsSelected=false;
		}
		Manager_MainMenu.Instance.Start_BattleScene();
	}
	
	private void DelegateYes_ProcessRaid(UIPopup popup)
	{
		Start_BossRaid();
	}
	
	private void DelegateYes_BuyTicket(UIPopup popup)
	{
		Manager_Popup.Instance.Show_ShopPopup(3);
	}

	/// <summary>
	/// Clears the selection flags and the scroll list and resets its position and clip offset. It
	/// then moves the friend panel far along z rather than deactivating it.
	/// </summary>
	public void OnClick_PopupClose ()
	{
		for(int i = 0; i < List_SelectedFriends.Count; i++)
		{
			if(List_SelectedFriends[i] != null) List_SelectedFriends[i].IsSelected = false;
		}

		List_SelectedFriends.Clear();
		ScrollList_Friends.RemoveAll();
		ScrollList_Friends.transform.localPosition = new Vector3 (-7, -29, 0);
		ScrollList_Friends.panel.clipOffset = new Vector2(-4, 0);
		ObjRoot_BossFriend.transform.localPosition = new Vector3(0, 0, 10000);
	}
}
