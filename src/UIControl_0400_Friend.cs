/*
 * Drives a tabbed friend panel. The List tab copies and sorts the locally held friends, the
 * Recommend and Request tabs ask the server and fill in when Result_Network gets the reply, and
 * the Find tab waits for OnSummit_Find. All tabs share List_Friends as the row source for the
 * current scroll panel, which Make_List rebuilds and ChangeIndexDelegate_FriendList fills row by
 * row. Row actions store the clicked row in Current_Item so the reply can update or remove it, and
 * NetworkStatus blocks new row actions while a reply is outstanding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;

public class UIControl_0400_Friend : UIControl
{
	/// <summary>
	/// Indexed by the Friend_List_Type value of the active tab through Current_List, so element
	/// order must follow the enum values.
	/// </summary>
	public UIDraggablePanel2[] ScrollList_FriendList;

	public UILabel Text_FriendCount;
	public UILabel Text_FindResult;

	public UIScrollItem_FriendList Current_Item;
	public UIInput Input_Search;

	public List<PlayData_Friend> List_Friends = new List<PlayData_Friend>();
	public Friend_List_Type TapType = Friend_List_Type.None;
	public GameObject InvitationReward;
	public List<UIControl_InviteTab_Item> List_InvitationReward;
	public GameObject InvitationReward_ForKakao;
	public List<UIControl_InviteTab_Item> List_InvitationReward_ForKakao;

	/// <summary>
	/// Sum of the IDs returned by Send_NetworkMessage, reduced by each reply's nMessageID in
	/// Result_Network; row actions treat any positive value as a pending request.
	/// </summary>
	public int NetworkStatus = 0;

	private static UIControl_0400_Friend m_this = null;
	public static UIControl_0400_Friend Instance { get { return m_this; } }

	public UIDraggablePanel2 Current_List { get { return ScrollList_FriendList[CurrentTap]; } }

	public int CurrentTap { get { return (int)TapType; } set { TapType = (Friend_List_Type)value; } }

	public override void OnPanel_Enter()
	{
		base.OnPanel_Enter();

		if (TapType == Friend_List_Type.None)
		{
			TapType = Friend_List_Type.List;
		}

		StartCoroutine(Init_Tap_List());
	}


	IEnumerator Init_Tap_List()
	{
		yield return 0;

		Debug.Log("Init Tap List : " + TapType);
		// Each tab starts empty; the network tabs stay empty until Result_Network adds the reply
		// data and calls Make_List.
		List_Friends.Clear();
		Current_List.RemoveAll();

		Text_FriendCount.text = string.Empty;
		Text_FindResult.text = string.Empty;

		if (TapType == Friend_List_Type.List)
		{
			List_Friends.AddRange(Document.PlayingData.List_Friends);

			List_Friends.Sort(Sort_FriendList);

			Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_친구목록, List_Friends.Count, 50);

			if (List_Friends.Count == 0)
			{
				Text_FindResult.transform.localPosition = new Vector3(0, -45, -10);
				Text_FindResult.text = TranslateMessage.Write(Message_Translate.알림_친구없음);
			}

			StartCoroutine(Make_List());
		}
		else if (TapType == Friend_List_Type.Recommend)
		{
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Recommend, Result_Network);
		}
		else if (TapType == Friend_List_Type.Request)
		{
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_RequestList, Result_Network);
		}
		else if (TapType == Friend_List_Type.Find)
		{

		}
	}

	/// <summary>
	/// Sends a name search after trimming the text and clearing the input box; a name shorter than
	/// 4 by Util.GetStringLength only raises an alert and sends nothing.
	/// </summary>
	public void OnSummit_Find()
	{
		string strName = Input_Search.label.text;
		Debug.Log("OnSummit_Find : " + strName);

		strName = strName.Trim();
		Input_Search.value = string.Empty;
		Input_Search.isSelected = false;

		int nLength = Util.GetStringLength(strName);
		Debug.Log("find length");
		if (nLength < 4)
		{
			Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_친구검색조건));
			return;
		}


		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Find, Result_Network, strName);
	}

	void UpdateInvitationRewardList()
	{
		// The Kakao store build shows its own reward panel with five entries, other platforms the
		// four-entry panel; both read the first entries of
		// Document.AppData.List_Invitation_Reward, which must hold at least that many.
		if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_KakaoStore)
		{
			InvitationReward.SetActive(false);
			InvitationReward_ForKakao.SetActive(true);

			for (int i = 0; i < 5; i++)
			{
				List_InvitationReward_ForKakao[i].UpdateUIs(Document.AppData.List_Invitation_Reward[i]);
			}
		}
		else
		{
			InvitationReward.SetActive(true);
			InvitationReward_ForKakao.SetActive(false);

			for (int i = 0; i < 4; i++)
			{
				List_InvitationReward[i].UpdateUIs(Document.AppData.List_Invitation_Reward[i]);
			}
		}
	}

	/// <summary>
	/// Rebuilds the current panel for List_Friends.Count rows, with short waits between clearing,
	/// creating the rows and resetting the scroll position.
	/// </summary>
	IEnumerator Make_List()
	{
		Current_List.RemoveAll();
		yield return new WaitForSeconds(0.02f);

		Current_List.Init(List_Friends.Count, ChangeIndexDelegate_FriendList);

		yield return new WaitForSeconds(0.02f);
		Current_List.ResetPosition();
	}



	void Invoke_ScrollList()
	{
		Current_List.transform.localPosition = new Vector3(0, 0, 0);
		Current_List.panel.clipOffset = new Vector2(0, 0);
	}

	public override void OnPanel_Exit()
	{
		base.OnPanel_Exit();
		List_Friends.Clear();
	}

	/// <summary>
	/// Orders friends who can receive energy first, then by latest Last_LoginTime, then by higher
	/// ID; for example, two energy-ready friends with equal login times and IDs 7 and 3 sort as 7
	/// before 3.
	/// </summary>
	int Sort_FriendList(PlayData_Friend a, PlayData_Friend b)
	{
		if (a.Can_SendEnergy && (!b.Can_SendEnergy)) return -1;
		if ((!a.Can_SendEnergy) && b.Can_SendEnergy) return 1;

		if (a.Last_LoginTime > b.Last_LoginTime) return -1;
		if (a.Last_LoginTime < b.Last_LoginTime) return 1;

		if (a.ID > b.ID) return -1;
		return 1;
	}

	/// <summary>
	/// Called by the scroll panel for each row it shows; binds row nIndex to List_Friends[nIndex]
	/// and passes the current tab type along.
	/// </summary>
	void ChangeIndexDelegate_FriendList(UIListItem item, int nIndex)
	{
		UIScrollItem_FriendList m_Scroll_FriendList = item.Target.GetComponent<UIScrollItem_FriendList>();
		m_Scroll_FriendList.Set_Data(this, TapType, List_Friends[nIndex]);
	}	

	void Release_Current_Tap()
	{
	}	

	public void OnClick_Toggle_Tap(UIMessage msg)
	{
		// Clicking the active tab does nothing, except on the Recommend tab, where it asks the
		// server for a fresh recommendation list.
		if (TapType != Friend_List_Type.Recommend && msg.Value == CurrentTap)
			return;

		// Cleared before CurrentTap changes, because Current_List then points at the new tab's
		// panel.
		Current_List.RemoveAll();

		CurrentTap = msg.Value;

		StartCoroutine(Init_Tap_List());
	}

	/// <summary>
	/// Each row action is ignored while NetworkStatus is positive and records the row so
	/// Result_Network can update it.
	/// </summary>
	public void On_Send_HandShake(UIScrollItem_FriendList item)
	{
		if(NetworkStatus>0)
			return;

		Current_Item = item;
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Handshake_Send, Result_Network, item.Data.UserID);
	}

	public void On_Allow_HandShake(UIScrollItem_FriendList item)
	{
		if(NetworkStatus>0)
			return;

		Current_Item = item;
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Handshake_OK, Result_Network, item.Data.UserID);
	}

	public void On_Deny_HandShake(UIScrollItem_FriendList item)
	{
		if(NetworkStatus>0)
			return;

		Current_Item = item;
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Handshake_Deny, Result_Network, item.Data.UserID);
	}

	public void On_Send_Friend_Energy(UIScrollItem_FriendList item)
	{
		if(NetworkStatus>0)
			return;

		Current_Item = item;
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Send_Energy, Result_Network, item.Data.DBData.UserID);
	}

	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		
		// Reduced before the error check, so a failed reply also unblocks row actions.
		NetworkStatus -= nMessageID;

		if (error < 0)
		{
		}
		else
		{
			// Energy sends and friend requests return early, leaving the list as it is and
			// skipping the rebuild at the end.
			if (msg == Network_Message_Type.Friend_Send_Energy)
			{
				Current_Item = null;

				return;
			}
			else if (msg == Network_Message_Type.Friend_Delete)
			{
				// Removes the friend from the local list and the row at Current_Item.Index,
				// updates the count, then falls through to the rebuild below.
				List_Friends.Remove(Current_Item.Data);
				Current_List.RemoveItem(Current_Item.Index);
				Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_친구목록, List_Friends.Count, 50);
			}
			else if (msg == Network_Message_Type.Friend_Handshake_Send)
			{
				Current_Item.SentRequest();
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_친구신청_성공));
				Current_Item = null;
				return;
			}
			else if (msg == Network_Message_Type.Friend_Handshake_OK)
			{
				// Accepting and denying both also drop the request from PlayingData's request ID
				// list and request list before showing the remaining count.
				Document.PlayingData.List_RequestFriendIDs.Remove(Current_Item.Data.UserID);
				Document.PlayingData.List_RequestFriends.Remove(Current_Item.Data);
				List_Friends.Remove(Current_Item.Data);
				Current_List.RemoveItem(Current_Item.Index);

				Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_친구신청_건, List_Friends.Count);
			}
			else if (msg == Network_Message_Type.Friend_Handshake_Deny)
			{
				Document.PlayingData.List_RequestFriendIDs.Remove(Current_Item.Data.UserID);
				Document.PlayingData.List_RequestFriends.Remove(Current_Item.Data);
				List_Friends.Remove(Current_Item.Data);
				Current_List.RemoveItem(Current_Item.Index);

				Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_친구신청_건, List_Friends.Count);
			}
			else if (msg == Network_Message_Type.Friend_Recommend)
			{
				List_Friends.AddRange(Document.PlayingData.List_RecommendFriends);

				Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_추천친구, List_Friends.Count);
			}
			else if (msg == Network_Message_Type.Friend_Find)
			{
				// Cleared first because repeated searches on the Find tab would otherwise append
				// to earlier results.
				List_Friends.Clear();
				List_Friends.AddRange(Document.PlayingData.List_FindFriends);

				Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_검색, List_Friends.Count);

				if (List_Friends.Count == 0)
				{
					Text_FindResult.transform.localPosition = new Vector3(10, -98, -10);
					Text_FindResult.text = TranslateMessage.Write(Message_Translate.알림_검색결과없음);
				}
				else
				{
					Text_FindResult.text = string.Empty;
				}
			}
			else if (msg == Network_Message_Type.Get_Invited_Platform_Friends)
			{
			}
			else if (msg == Network_Message_Type.Friend_RequestList)
			{
				List_Friends.AddRange(Document.PlayingData.List_RequestFriends);
				Text_FriendCount.text = TranslateMessage.Format(Message_Translate.표시_친구신청_건, List_Friends.Count);
			}

			// Every successful reply that did not return early, including ones with no branch of
			// their own, rebuilds the panel from List_Friends.
			StartCoroutine(Make_List());
		}
	}

	public void On_Send_Delete_Friend(UIScrollItem_FriendList item)
	{
		if(NetworkStatus>0)
			return;

		Current_Item = item;
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Friend_Delete, Result_Network, item.Data.UserID);
	}
}
