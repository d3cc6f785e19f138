/*
 * Drives the guild battle screen. Init resets state and starts Init_Process, which waits for any
 * guild member list request, loads and sorts reward data once, picks which battle to show and
 * opens tab 0. Every outgoing request adds the value returned by
 * Manager_Network.Send_NetworkMessage to nNetworkStatus, and Result_Network subtracts the reply's
 * message ID, so most actions and refreshes are skipped while that counter is nonzero. LateUpdate
 * updates the countdown on each idle frame and calls Refresh, which asks for battle info again
 * when the battle window opens or closes or the last refresh is over five minutes old. Update_UI
 * redraws the labels, buttons, owner markers and the open tab's list from Document.PlayingData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIControl_9400_GuildBattle : UIControl
{
	public List<UISprite> List_Spr_Owners = new List<UISprite>();
	public List<UILabel> List_Text_Owners = new List<UILabel>();
	public List<SaveData_GuildRaidRewardInfo> List_RewardInfo = new List<SaveData_GuildRaidRewardInfo>();

	public UIControl_Select_Team Control_SelectTeam;

	/// <summary>
	/// Zero-based position in List_Data_Battle; lookups by battle number pass Select_Battle_Index +
	/// 1.
	/// </summary>
	public int Select_Battle_Index = 0;

	public GameObject[] Obj_Taps;
	public UIItem_Unit UnitObj_Boss;
	public UILabel Text_Title;

	public UILabel Text_RaidTitle;
	public UILabel Text_GuildRanking;
	public UILabel Text_MyPoint;
	public UILabel Text_LeftTime;

	public UIButton Btn_Guild_Info;
	public UIButton Btn_GetReward;
	public UIButton Btn_Guild_Shop;

	public UIButton Btn_RankingView;
	public UIButton Btn_RewardView;
	public UIButton Btn_StartGame;

	public UILabel Text_MyOrder;

	public List<UIToggle> List_Toggle_Battle = new List<UIToggle>();

	public UILabel Text_LeftPlayCount;

	public UIControl_0700_Game_Single_New Parents;

	public UILabel Text_Description_RankingUser;
	public UILabel Text_CanGetRewardCount;

	/* 그룹원 랭킹 */
	public UIDraggablePanel2 ScrollView_RankingMyGuild;

	PlayData_GuildBattleUser MyBattleUserInfo;
	bool IsInit;
	/// <summary>
	/// Sum of the IDs of requests still awaiting a reply; it returns to zero only if each reply's
	/// nMessageID equals the value Send_NetworkMessage returned for that request.
	/// </summary>
	public int nNetworkStatus;

	/* 길드 상점 */
	public UIDraggablePanel2 ScrollView_GuildShop;
	/* 길드 랭킹 */
	public UIDraggablePanel2 ScrollView_RankingGuild;
	/* 길드 보상 */
	public UIDraggablePanel2 ScrollView_Reward;

	/// <summary>
	/// -1 means no tab has been applied yet, so the first Set_Tap(0) is not skipped by its same-tab
	/// check.
	/// </summary>
	public int Current_Tap = -1;
	public List<PlayData_GuildBattleUser> List_GuildBattle_Users = new List<PlayData_GuildBattleUser>();

	public List<PlayData_GuildBattle_Guild_Ranking> List_GuildBattle_Ranking = new List<PlayData_GuildBattle_Guild_Ranking>();
	public List<PlayData_GuildUserInfo> List_Ranking_Users = new List<PlayData_GuildUserInfo>();



	public PlayData_GuildBattle Data_Battle {
		get {
			return Document.PlayingData.MyGuild_Battle;
		}
	}
	public List<PlayData_GuildBattleInfo> List_Data_Battle {
		get {
			return Document.PlayingData.List_GuildBattle;
		}
	}

	public PlayData_GuildBattleInfo Current_Battle {
		get {
			// Throws if Select_Battle_Index is outside List_Data_Battle, so the index must stay
			// within the battle list.
			return this.List_Data_Battle [this.Select_Battle_Index];
		}
	}

	public void Init(UIControl_0700_Game_Single_New parents)
	{
		this.Current_Tap = -1;
		this.Parents = parents;

		this.Select_Battle_Index = 0;


		this.Control_SelectTeam.Init();

		// Init_Process runs as a coroutine because it yields frames until pending requests are
		// answered.
		StartCoroutine(this.Init_Process());
	}

	IEnumerator Init_Process()
	{
		this.Refresh();

		// A Guild_ID below zero means no guild; the member list is fetched only while the player's
		// own member entry is missing, because Update_UI reads MyGuild_User.
		if (Document.PlayingData.UserDB.Guild_ID >= 0 && Document.PlayingData.MyGuild_User == null) {
			this.nNetworkStatus += Manager_Network.Send_NetworkMessage (
				Network_Message_Type.Guild_User_List,
				this.Result_Network,
				Document.PlayingData.UserDB.Guild_ID,
				Guild_User_Status.Enable);
		}

		// Yields one frame at a time until every request sent here and in Refresh has been
		// answered.
		while (this.nNetworkStatus > 0)
			yield return 0;
		this.IsInit = true;
		/* 보상 정보 */
		if (this.List_RewardInfo.Count == 0) {
			this.List_RewardInfo.AddRange (Document.AppData.List_GuildBattleRewardInfo);
			this.List_RewardInfo.Sort (this.Sort_GuildBattleReward);
		}

		int nMinPoint = 0;

		// After a match in world 120, the value OnClick_StartGame sets, the battle just played is
		// selected again by subtracting 1 from its stage number.
		if (Document.PlayingData.Last_StagePlay.World_Index == 120) {
			this.Select_Battle_Index = Document.PlayingData.Last_StagePlay.Stage_Index - 1;

		} else {
			// Otherwise the battle with the highest Total_BattlePoint is chosen. The strict
			// comparison keeps the first of equal scores, and if every score is zero the index
			// stays at 0. Example: points 0, 40, 40 select index 1.
			for (int a = 0; a < this.List_Data_Battle.Count; ++a) {
				if (this.List_Data_Battle [a].Total_BattlePoint > nMinPoint) {
					this.Select_Battle_Index = a;
					nMinPoint = this.List_Data_Battle [a].Total_BattlePoint;
				}
			}
		}
		// List_Toggle_Battle needs an entry for every battle index.
		this.List_Toggle_Battle [this.Select_Battle_Index].value = true;

		// Init reset Current_Tap to -1, so this applies tab 0 and runs Update_UI.
		this.Set_Tap (0);
	}

	public void OnClick_Battle(UIMessage msg)
	{
		// msg.Value carries the zero-based battle index; clicking the battle that is already
		// selected does nothing.
		if (msg.Value != this.Select_Battle_Index) {
			this.Select_Battle_Index = msg.Value;
			this.Update_UI ();
		}
	}

	void Refresh()
	{
		// Skipped while any request is pending, so an answer must arrive before the next check can
		// send again.
		if (nNetworkStatus != 0)
			return;

		// A request is sent only when GuildBattleState changes, and the state is set at once so
		// the next frame does not send again. This window is 10 seconds later than the one in
		// LateUpdate. Example: with Gap_Seconds 0 and a start at 20:00:00, the countdown switches
		// at 20:00:00 but the request goes out at 20:00:10.
		if (Util.TimeIn (this.Data_Battle.StartTime.AddSeconds(Document.ServerData.Gap_Seconds + 10), this.Data_Battle.EndTime.AddSeconds(Document.ServerData.Gap_Seconds + 10))) {
			if (Document.PlayingData.GuildBattleState != GuildBattle_State.Battle) {
				this.nNetworkStatus += Manager_Network.Send_NetworkMessage (Network_Message_Type.Guild_Battle_Info, this.Result_Network);
				Document.PlayingData.GuildBattleState = GuildBattle_State.Battle;
				return;
			}
		} else if (Document.PlayingData.GuildBattleState != GuildBattle_State.Wait) {
			this.nNetworkStatus += Manager_Network.Send_NetworkMessage (Network_Message_Type.Guild_Battle_Info, this.Result_Network);
			Document.PlayingData.GuildBattleState = GuildBattle_State.Wait;
			return;
		}

		// Periodic refresh once the stored refresh time is more than five minutes behind the local
		// clock; this method does not update Last_Time_GuildBattle_Refresh.
		if (Document.PlayingData.Last_Time_GuildBattle_Refresh.AddMinutes (5) < System.DateTime.Now) {
			this.nNetworkStatus += Manager_Network.Send_NetworkMessage (Network_Message_Type.Guild_Battle_Info, this.Result_Network);
		}
	}

	void LateUpdate()
	{
		// While replies are pending, the countdown and Refresh are paused.
		if (this.nNetworkStatus > 0)
			return;

		// Inside the shifted battle window it shows the time left until EndTime; outside it, the
		// next StartTime.
		if (Util.TimeIn (this.Data_Battle.StartTime.AddSeconds(Document.ServerData.Gap_Seconds), this.Data_Battle.EndTime.AddSeconds(Document.ServerData.Gap_Seconds))) {
			this.Text_LeftTime.text = string.Format (TranslateMessage.Write (Message_Translate.표시_남은시간), Util.TimeToLeft_Format (this.Data_Battle.EndTime));
		} else {
			this.Text_LeftTime.text = string.Format (TranslateMessage.Write (Message_Translate.표시_다음점령전시간), this.Data_Battle.StartTime);
		}

		this.Refresh ();
	}

	public void Update_UI()
	{
		// Example: 1234567 shows as 1,234,567, and 0 shows as 0.
		this.Text_MyOrder.text = string.Format ("{0:#,###,##0}", Document.PlayingData.UserDB.Order);
		this.Text_RaidTitle.text = string.Format (TranslateMessage.Write (Message_Translate.표시_점령전명), this.Current_Battle.BattleName);

		// Is_CanGetReward is a count; when it is zero the count label keeps its old text and only
		// the button is disabled.
		if (Document.PlayingData.MyGuild_Battle.Is_CanGetReward > 0) {
			this.Text_CanGetRewardCount.text = Document.PlayingData.MyGuild_Battle.Is_CanGetReward.ToString ();
			this.Btn_GetReward.isEnabled = true;
		} else
			this.Btn_GetReward.isEnabled = false;


		// Not in a guild: fixed play count text, guild and start buttons off, and the per-guild
		// section below is skipped.
		if (Document.PlayingData.UserDB.Guild_ID < 0) {
			this.Text_LeftPlayCount.text = "0 / 10";
			this.Text_GuildRanking.text = TranslateMessage.Write (Message_Translate.알림_가입한길드없음);
			this.Text_MyPoint.text = TranslateMessage.Write (Message_Translate.표시_길드포인트);

			this.Btn_Guild_Info.isEnabled = false;
			this.Btn_StartGame.isEnabled = false;
		} else {
			if (Document.PlayingData.UserDB.Guild_ID < 0)
				return;
			
			this.Text_LeftPlayCount.text = string.Format ("{0} / {1}", this.Data_Battle.Left_Play_Count, this.Data_Battle.Max_Play_Count);
			if (this.Current_Battle.Total_BattlePoint == 0) {
				this.Text_GuildRanking.text = TranslateMessage.Write (Message_Translate.표시_참여한길드원없음);
			} else
				this.Text_GuildRanking.text = string.Format (TranslateMessage.Write (Message_Translate.표시_점령전순위), this.Current_Battle.Ranking, this.Current_Battle.Total_BattlePoint);


			// Battle numbers are one-based, hence the +1. This needs MyGuild_User, which
			// Init_Process fetches when it is missing.
			this.MyBattleUserInfo = Document.PlayingData.MyGuild_User.Get_GuildBattleInfo (this.Select_Battle_Index + 1);
			if (this.MyBattleUserInfo != null) {
				this.Text_MyPoint.text = string.Format (TranslateMessage.Write (Message_Translate.표시_점령전점수), this.MyBattleUserInfo.Battle_Point);
			} else {
				this.Text_MyPoint.text = TranslateMessage.Write (Message_Translate.알림_참여정보없음);
			}

			// Uses the unshifted server times, unlike LateUpdate and Refresh, which add
			// Gap_Seconds. Outside the window, starting a game is disabled while the ranking and
			// reward views stay enabled.
			if (Util.TimeIn (this.Data_Battle.StartTime, this.Data_Battle.EndTime)) {
				this.Text_LeftTime.text = string.Format (TranslateMessage.Write (Message_Translate.표시_남은시간), Util.TimeToLeft_Format (this.Data_Battle.EndTime));

				this.Btn_StartGame.isEnabled = true;
				this.Btn_RewardView.isEnabled = true;
				this.Btn_RankingView.isEnabled = true;
			} else {
				this.Text_LeftTime.text = string.Format (TranslateMessage.Write (Message_Translate.표시_남은시간), this.Data_Battle.StartTime);

				this.Btn_StartGame.isEnabled = false;
				this.Btn_RewardView.isEnabled = true;
				this.Btn_RankingView.isEnabled = true;
			}

			if (Document.PlayingData.Last_Time_GuildBattle_Refresh.AddMinutes (5) < System.DateTime.Now) {
				this.Refresh ();
			}
		}

		/* 다른그룹 점령상태 */
		for (int a = 0; a < this.List_Data_Battle.Count; ++a) {
			// List_Spr_Owners and List_Text_Owners are indexed by battle, so each needs at least
			// as many entries as List_Data_Battle; a battle with no owner name hides its marker.
			if (string.IsNullOrEmpty (this.List_Data_Battle [a].OnwerGuildName)) {
				this.List_Spr_Owners [a].gameObject.SetActive (false);
			} else {
				this.List_Spr_Owners [a].gameObject.SetActive (true);
				this.List_Text_Owners [a].text = this.List_Data_Battle [a].OnwerGuildName;
			}
		}

		/* 탭 별 UI 갱신 */
		if (this.Current_Tap == 0) {
			
		}else if (this.Current_Tap == 1) {
			/* 그룹원 순위 */
			this.Make_GuildBattle_Users ();
			// The member ranking is rebuilt and the scroll view re-initialised on every Update_UI
			// while tab 1 is open.
			this.ScrollView_RankingMyGuild.Init (this.List_GuildBattle_Users.Count, this.ChangeIndexDelegate_UserBattleRanking);
			if (this.List_GuildBattle_Users.Count == 0) {
				this.Text_Description_RankingUser.text = TranslateMessage.Write (Message_Translate.알림_참여한길드원없음);
			} else
				this.Text_Description_RankingUser.text = string.Empty;
		} else if (this.Current_Tap == 2) {
			/* 길드 상점 */
			if (this.ScrollView_GuildShop.ItemCount == 0)
				this.ScrollView_GuildShop.Init (Document.AppData.List_GuildShopItems.Count, this.ChangeIndexDelegate_GuildShop);
		} else if (this.Current_Tap == 3) {
			/* 길드 순위 */
			this.Make_GuildBattle_Ranking ();
			// The guild ranking is rebuilt on every redraw, unlike the shop and reward lists,
			// which are built once, only while their scroll views are empty.
			this.ScrollView_RankingGuild.Init (this.List_GuildBattle_Ranking.Count, this.ChangeIndexDelegate_GuildBattleRanking);
		} else if (this.Current_Tap == 4) {
			/* 보상 */
			if (this.ScrollView_Reward.ItemCount == 0)
				this.ScrollView_Reward.Init (this.List_RewardInfo.Count, this.ChangeIndexDelegate_GuildReward);
		}
	}

	void Make_GuildBattle_Users()
	{
		// Collects each member's entry for the selected battle, skipping members without one, then
		// numbers them in sorted order so equal points still get distinct ranks. Example: points
		// 500, 300, 300 with IDs 7, 2, 9 give ranks 1 (ID 7), 2 (ID 2) and 3 (ID 9).
		List_GuildBattle_Users.Clear ();
		for (int a = 0; a < Document.PlayingData.List_GuildUserInfo.Count; ++a) {
			PlayData_GuildBattleUser User = Document.PlayingData.List_GuildUserInfo [a].Get_GuildBattleInfo (this.Select_Battle_Index + 1);

			if (User != null)
				List_GuildBattle_Users.Add (User);
		}

		List_GuildBattle_Users.Sort (this.Sort_GuildBattleUser);
		for (int a = 0; a < List_GuildBattle_Users.Count; ++a)
			List_GuildBattle_Users [a].Battle_Ranking = a + 1;
	}

	int Sort_GuildBattleUser(PlayData_GuildBattleUser a, PlayData_GuildBattleUser b)
	{
		// Higher Battle_Point comes first; equal points fall back to the lower UserID.
		if (a.Battle_Point > b.Battle_Point)
			return -1;
		if (a.Battle_Point < b.Battle_Point)
			return 1;

		if (a.UserID < b.UserID)
			return -1;
		if (a.UserID > b.UserID)
			return 1;
		return 0;
	}

	int Sort_GuildBattleReward(SaveData_GuildRaidRewardInfo a, SaveData_GuildRaidRewardInfo b)
	{
		// Rewards with TargetBattleID -1 sort after all others; the rest sort by TargetBattleID,
		// then by StartRank, both ascending. Example: (-1,1), (2,5), (1,3), (2,1) sort to (1,3),
		// (2,1), (2,5), (-1,1).
		if (a.TargetBattleID != -1 && b.TargetBattleID == -1) {
			return -1;
		}
		if (a.TargetBattleID == -1 && b.TargetBattleID != -1) {
			return 1;
		}

		if (a.TargetBattleID < b.TargetBattleID)
			return -1;
		if (a.TargetBattleID > b.TargetBattleID)
			return 1;

		if (a.StartRank < b.StartRank)
			return -1;
		if (a.StartRank > b.StartRank)
			return 1;
		return 0;
	}

	/* 게임 시작 */
	public void OnClick_StartGame()
	{
		// Ignored while a request is pending.
		if (this.nNetworkStatus != 0)
			return;

		// With no plays left, a yes/no popup offers a reset, showing Reset_Cost and
		// Play_Reset_Count, and the battle is not started.
		if (this.Data_Battle.Left_Play_Count <= 0) {
			string Text = string.Format(TranslateMessage.Write (Message_Translate.알림_점령전플레이소진), 
				this.Data_Battle.Reset_Cost,
				this.Data_Battle.Play_Reset_Count);
			
			Manager_Popup.Create_YesNo (Popup_Size.Small, this.PopupResult_Yes_BuyShopCount, null, 
				Text);
		} else {
			// Init_Process reads world 120 back on return to select this battle again.
			Document.PlayingData.Selected_World = 120;
			Document.PlayingData.Selected_Stage = this.Current_Battle.Battle_ID;

			Manager_Platform.Instance.Data_eye_Event ("GuildBattle");
			Manager_MainMenu.Instance.Start_BattleScene ();
		}
	}

	void PopupResult_Yes_BuyShopCount(UIPopup popup)
	{
		// With too little cash, a second popup leads to the shop; otherwise the ticket purchase
		// request is sent.
		if (Document.PlayingData.Cash < this.Data_Battle.Reset_Cost) {
			string Text = TranslateMessage.Write(Message_Translate.알림_수정부족);
			Manager_Popup.Create_YesNo (Popup_Size.Small, this.PopupResult_Yes_BuyCash, null,
				Text);
		} else {
			this.nNetworkStatus += Manager_Network.Send_NetworkMessage (
				Network_Message_Type.Guild_Battle_Buy_Ticket,
				this.Result_Network);
		}
	}

	void PopupResult_Yes_BuyCash(UIPopup popup)
	{
		Manager_Popup.Instance.Show_ShopPopup(5);
	}

	public void OnClick_GetReward()
	{
		if (this.nNetworkStatus != 0)
			return;


		this.nNetworkStatus += Manager_Network.Send_NetworkMessage (
			Network_Message_Type.Guild_Battle_Recv_Reward,
			this.Result_Network);
	}

	public void OnClick_CloseTap()
	{
		this.Set_Tap (0);
	}

	public void OnClick_RankingTap()
	{
		this.Set_Tap (3);
	}

	public void OnClick_RewardTap()
	{
		this.Set_Tap (4);
	}

	public void OnClick_GuildShop()
	{
		this.Set_Tap (2);
	}

	public void OnClick_SetBoss()
	{
		this.Set_Tap (1);
	}



	void Set_Tap(int nTap)
	{
		// Choosing the current tab again does nothing, not even a redraw.
		if (this.Current_Tap == nTap)
			return;


		// Starts at 1, so Obj_Taps[0] is never moved. The chosen panel is placed at z -400 and the
		// others are pushed to z 100000 rather than being deactivated.
		for (int a = 1; a < this.Obj_Taps.Length; ++a) {

			if (nTap == a) {
				this.Obj_Taps [a].gameObject.transform.localPosition = new Vector3 (0, 0, -400);

			} else {
				this.Obj_Taps [a].gameObject.transform.localPosition = new Vector3 (0, 0, 100000);
			}
		}
		this.Current_Tap = nTap;
		this.Update_UI ();
	}

	void ChangeIndexDelegate_RaidInfo(UIListItem item, int index)
	{
		UIScrollItem_SetBoss ScrollItem = item.Target.GetComponent<UIScrollItem_SetBoss>();
	}

	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		UnityEngine.Debug.Log (this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

		// Errors skip the per-message handling but still redraw the screen and lower the pending
		// count.
		if (error != 0) {
		
		} else {
			switch (msg) {
			case Network_Message_Type.Guild_Battle_Buy_Ticket:
				/* 티켓 구입 */
				if (UIControl_0600_Quest.Instance != null)
				{
					UIControl_0600_Quest.Instance.SetRefreshTime();
				}
				break;
			case Network_Message_Type.Guild_Battle_Recv_Reward:
				// The reward reply may carry the rank as a boxed int; a null result shows rank 0.
				int Rank = 0;
				if (objResultData != null)
					Rank = (int)objResultData;

				/* 보상 받음 */
				Manager_Popup.Create_Alert(string.Format(TranslateMessage.Write (Message_Translate.알림_점령전보상), Rank));
				break;
			case Network_Message_Type.Guild_Battle_Info:
				break;
			}
		}

		// Runs before the counter is lowered, so a Refresh reached through Update_UI still sees
		// this reply as pending and sends nothing.
		this.Update_UI ();

		// Must pair with the += done when the request was sent; otherwise the counter never
		// returns to zero and the screen stays blocked.
		this.nNetworkStatus -= nMessageID;
	}

	void Make_GuildBattle_Ranking()
	{
		// Keeps guilds that have points, plus the player's own guild even at zero points, limited
		// to the selected battle's one-based Battle_ID.
		this.List_GuildBattle_Ranking.Clear ();
		for (int a = 0; a < Document.PlayingData.List_Guild_Battle_Rankings.Count; ++a) {
			if ((Document.PlayingData.List_Guild_Battle_Rankings [a].Guild_BattlePoint == 0)
			    && (Document.PlayingData.List_Guild_Battle_Rankings[a].ID != Document.PlayingData.UserDB.Guild_ID)
			    )
				continue;
			
			if(Document.PlayingData.List_Guild_Battle_Rankings[a].Battle_ID == this.Select_Battle_Index + 1)
				this.List_GuildBattle_Ranking.Add (Document.PlayingData.List_Guild_Battle_Rankings [a]);
		}
		this.List_GuildBattle_Ranking.Sort (this.Sort_GuildBattleRanking);
	}

	int Sort_GuildBattleRanking(PlayData_GuildBattle_Guild_Ranking a, PlayData_GuildBattle_Guild_Ranking b)
	{
		// Order: more points first, then more playing members, then the lower guild ID.
		if (a.Guild_BattlePoint > b.Guild_BattlePoint)
			return -1;
		if (a.Guild_BattlePoint < b.Guild_BattlePoint)
			return 1;

		if (a.Count_Play_User > b.Count_Play_User)
			return -1;
		if (a.Count_Play_User < b.Count_Play_User)
			return 1;

		if (a.ID < b.ID)
			return -1;
		if (a.ID > b.ID)
			return 1;
		return 0;
	}

	void ChangeIndexDelegate_UserBattleRanking(UIListItem item, int index)
	{
		UIScrollItem_GuildRaidRanking ScrollItem = item.Target.GetComponent<UIScrollItem_GuildRaidRanking>();
		// Called by the scroll view for each visible row; index is a position in
		// List_GuildBattle_Users as built by Make_GuildBattle_Users.
		ScrollItem.Set_Data_BattleUser(this.List_GuildBattle_Users[index]);
	}

	void ChangeIndexDelegate_GuildBattleRanking(UIListItem item, int index)
	{
		UIScrollItem_GuildBattle_Ranking ScrollItem = item.Target.GetComponent<UIScrollItem_GuildBattle_Ranking>();
		ScrollItem.Set_Data(this.List_GuildBattle_Ranking[index]);
	}

	void ChangeIndexDelegate_GuildShop(UIListItem item, int index)
	{
		UnityEngine.Debug.Log (index);
		UIScrollItem_GuildShop ScrollItem = item.Target.GetComponent<UIScrollItem_GuildShop>();
		// The shop row receives this control as well as its item.
		ScrollItem.Set_Data(this, Document.AppData.List_GuildShopItems[index]);
	}

	void ChangeIndexDelegate_GuildReward(UIListItem item, int index)
	{
		UIScrollItem_GuildReward ScrollItem = item.Target.GetComponent<UIScrollItem_GuildReward>();
		ScrollItem.Set_Data_GuildBattle(this.List_RewardInfo[index]);
	}
}
