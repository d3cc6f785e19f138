/*
 * Runs the PVP screen with three tabs: 0 lists top rankers, 1 lists friends, and 2 lists reward
 * tables filtered by a sub-tab. Init fills the rank, point, win and streak labels and the team
 * units, then opens tab 0. Tabs 0 and 1 send a request and draw in Result_Network according to
 * Current_Tap. NetworkStatus sums in-flight message IDs and blocks tab clicks while positive. Tab
 * 2 builds its list locally through a delayed Invoke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIControl_PVP : UIControl
{
	public UIControl_Select_Team Control_SelectTeam;
	public UILabel Text_Ranking;
	public UILabel Text_RankPoint;
	public UILabel Text_Record;
	public UILabel Text_Continuos;
	public UILabel Text_TapDescription;

	public UITable Table_HeroItem;
	public List<UIScrollItem_Unit> List_MyUnits = new List<UIScrollItem_Unit>();
	
	public List<UIDraggablePanel2> List_ScrollViews = new List<UIDraggablePanel2>();
	public List<PlayData_Friend> List_Friends = new List<PlayData_Friend>();

	private int NetworkStatus = 0;

	public int Current_Tap = -1;
	public int Reward_Tap = -1;
	
	List<Data_PVP_Reward_Container> List_RewardContainer = new List<Data_PVP_Reward_Container>();
	public void Init()
	{
		Control_SelectTeam.Init();

		// Rank as a fraction of all users; rank 50 of 1000 gives 0.05. A rank above the user
		// count, or zero users with a positive rank (giving infinity), shows 99999999 and 1
		// instead.
		float fPer = (float)Document.PlayingData.PVP_Rank / Document.PlayingData.PVP_Users;
		if(fPer > 1.0f)
			Text_Ranking.text = TranslateMessage.Format(Message_Translate.표시_PVP_순위, 99999999, 1);
		else
			Text_Ranking.text = TranslateMessage.Format(Message_Translate.표시_PVP_순위, Document.PlayingData.PVP_Rank, fPer);
		Text_RankPoint.text = string.Format("{0:#,###,##0}", Document.PlayingData.PVP_Point);
		Text_Record.text = string.Format("W{0}", Document.PlayingData.PVP_Win);
		
		if(Document.PlayingData.PVP_Continuos_Win_Count == 0)
		{
			Text_Continuos.gameObject.SetActive(false);
		}
		else
		{
			Text_Continuos.gameObject.SetActive(true);
			Text_Continuos.text = TranslateMessage.Format(Message_Translate.Info_ContinuousWin, Document.PlayingData.PVP_Continuos_Win_Count);
			
		}
		
		for(int i = 0; i < List_MyUnits.Count; i++)
		{
			List_MyUnits[i].Set_Data(this, Document.PlayingData.Find_AllHero(Document.PlayingData.Current_Team.List_HeroID[i]), false, false);
		}

		Set_Tap(0);
	}
	
	public void OnClick_EditTeam()
	{
		Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.표시_구현중));//치장용
	}
	
	public void OnClick_Tap(UIMessage msg)
	{
		if(NetworkStatus > 0) return;
		Set_Tap(msg.Value);
	}
	
	private void Set_Tap(int nTapIndex)
	{
		Debug.LogWarning("Set_Tap : " + nTapIndex);
		// Picking the current tab again does nothing, so Init's Set_Tap(0) is skipped when tab 0
		// is already current.
		if(Current_Tap == nTapIndex) return;
		
		Current_Tap = nTapIndex;
		switch(Current_Tap)
		{
		case 0:
			List_ScrollViews[0].panel.clipOffset = new Vector2(0, 0);
			List_ScrollViews[0].transform.localPosition = Vector3.zero;
			Text_TapDescription.text = TranslateMessage.Write(Message_Translate.알림_정보받는중);
			NetworkStatus +=Manager_Network.Send_NetworkMessage(Network_Message_Type.Rank_Top_Info, Result_Network, null);
			Reward_Tap = -1;
			break;
		case 1:
			List_ScrollViews[1].panel.clipOffset = new Vector2(0, 0);
			List_ScrollViews[1].transform.localPosition = Vector3.zero;
			Text_TapDescription.text = TranslateMessage.Write(Message_Translate.알림_정보받는중);
			// Cleared here because Set_Tap_FriendRanking appends to the list on each reply.
			List_Friends.Clear();
			NetworkStatus +=Manager_Network.Send_NetworkMessage(Network_Message_Type.Rank_Friend_Info, Result_Network, null);
			// Reset so that returning to tab 2 rebuilds sub-tab 0, since Set_Tap_PVPRanking_Reward
			// ignores a sub-tab equal to Reward_Tap.
			Reward_Tap = -1;

			break;
		case 2:
			List_ScrollViews[2].RemoveAll();
			Text_TapDescription.text = string.Empty;
			Set_Tap_PVPRanking_Reward(0);
			break;
		}
	}
	
	public void OnClick_RankingRewardTap(UIMessage msg)
	{
		Set_Tap_PVPRanking_Reward(msg.Value);
	}
	
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		// Any non-negative code counts as success. The redraw follows Current_Tap when the reply
		// arrives, not the tab that sent the request.
		if((int)error >= 0)
		{
			switch(msg)
			{
			case Network_Message_Type.User_Rank:
			case Network_Message_Type.Rank_Top_Info:
			case Network_Message_Type.Rank_Friend_Info:
				switch(Current_Tap)
				{
				case 0:
					Set_Tap_AllRanking();
					break;
				case 1:
					Set_Tap_FriendRanking();
					break;
				}
				break;
			}
		}
		
		NetworkStatus -= nMessageID;
	}
	
	public void Set_Tap_PVPRanking_Reward(int nSubTap)
	{
		// The list is cleared now and filled 0.1 seconds later by Init_PVPRaking_Reward, which
		// Invoke calls by name.
		if(Reward_Tap == nSubTap) return;
		Reward_Tap = nSubTap;
		
		List_ScrollViews[2].RemoveAll();
		List_ScrollViews[2].panel.clipOffset = new Vector2(0, 0);
		List_ScrollViews[2].transform.localPosition = Vector3.zero;
		Invoke("Init_PVPRaking_Reward",0.1f);
	}
	
	private void Init_PVPRaking_Reward()
	{
		List_RewardContainer.Clear();
		// Keeps, in source order, the PVP-mode rewards whose Type equals Reward_Tap cast to
		// PVP_Reward_Type.
		for(int i = 0; i < Document.Data.List_PVP_Rewards.Count ; i++)
		{
			if(Document.Data.List_PVP_Rewards[i].Mode == Mode_Reward.PVP 
			   && Document.Data.List_PVP_Rewards[i].Type == (PVP_Reward_Type)Reward_Tap)
			{
				List_RewardContainer.Add(Document.Data.List_PVP_Rewards[i]);
			}
		}
		List_ScrollViews[2].Init(List_RewardContainer.Count, ChangeIndexDelegate_PVPRankingReward);
	}
	
	private void ChangeIndexDelegate_PVPRankingReward(UIListItem item, int nIndex)
	{
		item.Target.GetComponent<UIScrollItem_RankingReward>().Set_Data(List_RewardContainer[nIndex]);
	}
	
	public void Set_Tap_FriendRanking()
	{
		// With no friends, only the notice text is set and scroll view 1 is not initialised.
		if(Document.PlayingData.List_Friends.Count == 0) 
		{
			Text_TapDescription.text = TranslateMessage.Write(Message_Translate.알림_친구없음);
		}
		else
		{
			List_Friends.AddRange(Document.PlayingData.List_Friends);
			List_Friends.Sort(Sort_FriendList);
			Text_TapDescription.text = string.Empty;
			List_ScrollViews[1].Init(List_Friends.Count, ChangeIndexDelegate_FriendUser);		
		}
	}
	
	public void Set_Tap_AllRanking()
	{
		if(Document.PlayingData.List_Rankers.Count == 0) 
		{
			Text_TapDescription.text = TranslateMessage.Write(Message_Translate.알림_빈_콜로세움);
		}
		else
		{
			Text_TapDescription.text = string.Empty;
			List_ScrollViews[0].Init(Document.PlayingData.List_Rankers.Count, ChangeIndexDelegate_RankingUser);
		}
	}
	
	/// <summary>
	/// Lower PVP_Rank first, then higher PVP_Point, then lower UserID. For two friends at rank 3
	/// with 900 and 700 points, the one with 900 comes first.
	/// </summary>
	private int Sort_FriendList(PlayData_Friend a, PlayData_Friend b)
	{
		if(a.PVP_Rank < b.PVP_Rank) return -1;
		if(a.PVP_Rank > b.PVP_Rank) return 1;
		if(a.PVP_Point > b.PVP_Point) return -1;
		if(a.PVP_Point < b.PVP_Point) return 1;
		if(a.UserID < b.UserID) return -1;
		if(a.UserID > b.UserID) return 1;
		return 0;
	}

	private void ChangeIndexDelegate_FriendUser(UIListItem item, int nIndex)
	{
		item.Target.GetComponent<UIScrollItem_RankFriend>().Set_Data(this, List_Friends[nIndex]);
	}
	
	private void ChangeIndexDelegate_RankingUser(UIListItem item, int nIndex)
	{
		item.Target.GetComponent<UIScrollItem_RankFriend>().Set_Data(this, Document.PlayingData.List_Rankers[nIndex]);
	}
}
