/*
 * Shows the guild raid panel. On Init it requests guild info, skills and the member list, resets
 * the member scroll view, relabels the parent's first four guild buttons, copies the raid state
 * from Document.PlayingData and draws it. Update_UI turns that state into the boss HP bar, the
 * participant count, the time text, the start button and a win or lose mark. LateUpdate counts
 * Refresh_Left_Time down and, once it is below zero with no request pending, sends a raid refresh
 * request. Refresh_RaidInfo redraws and restarts the countdown from the server's refresh interval.
 */
using UnityEngine;

public class UIControl_9201_Tap_Main : UIControl_Guild
{
	public UIProgressBar	Progress_BossRaid_HP;

	public UILabel Text_BossRaid_Title;
	public UILabel Text_BossRaid_LeftTime;
	public UILabel Text_BossRaid_NumberOfUsers;
	public UILabel Text_BossRaid_HP_Progress;

	public	UIButton Btn_StartGame;

	public PlayData_GuildRaid	Data_Raid;
	public SaveData_GuildRaidInfo	Data_RaidInfo;

	public UITexture		Texture_RaidMark;
	public UITexture		Texture_BossFace;

	/// <summary>
	/// Seconds until the next raid refresh request; LateUpdate stops counting while a request is
	/// pending, and Refresh_RaidInfo resets it.
	/// </summary>
	public float			Refresh_Left_Time = 60f;

	UIControl_9200_HaveGuild Parents_Have_Guild;

	System.DateTime			EndTime;

	/// <summary>
	/// True only for the Master grade.
	/// </summary>
	bool IsMaster { get { 
			if( Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master ) return true;
			return false;
		}}

	public override void Init (UIControl_9200_HaveGuild parents)
	{
		base.Init (parents);
		// Each send adds its returned message ID to nNetworkStatus; while the sum is nonzero
		// OnClick_StartGame does nothing, and while it is positive LateUpdate skips the countdown.
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Info, new Network_Result(Result_Network), Document.PlayingData.UserDB.Guild_ID);
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Skill, new Network_Result(Result_Network));
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_User_List, new Network_Result(Result_Network), Document.PlayingData.UserDB.Guild_ID, Guild_User_Status.Enable);

		ScrollView_GuildUser.RemoveAll();
		ScrollView_GuildUser.ResetPosition();

		Parents_Control.Control_GuildInfo.List_Buttons[0].Label.text = TranslateMessage.Write(Message_Translate.표시_길드정보);
		Parents_Control.Control_GuildInfo.List_Buttons[1].Label.text = TranslateMessage.Write(Message_Translate.표시_길드순위);
		Parents_Control.Control_GuildInfo.List_Buttons[2].Label.text = TranslateMessage.Write(Message_Translate.표시_길드레이드);
		Parents_Control.Control_GuildInfo.List_Buttons[3].Label.text = TranslateMessage.Write(Message_Translate.표시_길드스킬);

		Data_Raid = Document.PlayingData.GuildRaid;
		// The raid info is looked up only for an ID that is not -1 and lies inside the list;
		// otherwise Data_RaidInfo keeps its earlier value.
		if( Data_Raid.RaidInfoID != -1 && Data_Raid.RaidInfoID < Document.AppData.List_GuildRaidInfo.Count )
			 Data_RaidInfo = Document.AppData.List_GuildRaidInfo[Data_Raid.RaidInfoID];
		if(Data_Raid.Status != Guild_Raid_Status.None)
			EndTime = Data_Raid.StartTime.AddSeconds( Document.ServerData.Gap_Seconds ).AddMinutes(Data_RaidInfo.EndTimeMinute);
			
		Update_UI();
	}

	public void OnClick_StartGame()
	{
		if(nNetworkStatus != 0) return;

		// Sets a fixed world number and the raid's stage before switching to the battle scene.
		Document.PlayingData.Selected_World = 80;
		Document.PlayingData.Selected_Stage =  Data_RaidInfo.StageIndex;
		Manager_MainMenu.Instance.Start_BattleScene();
	}

	public override void Update_UI ()
	{
		// The button starts hidden and disabled on every redraw, and only the Play branch shows it
		// again.
		Btn_StartGame.isEnabled = false;
		Btn_StartGame.gameObject.SetActive ( false );
		if (Data_Raid.Status == Guild_Raid_Status.None) 
		{
			Texture_RaidMark.gameObject.SetActive ( false );
		} 
		else 
		{
			// These ratios feed both the bar and the percent texts: 250,000 left of 1,000,000
			// gives 0.25 and "250,000 / 1,000,000 (25%)", and 7 of 20 members playing shows 35%.
			float bossHpPercent = (float)Data_Raid.Left_BossHP / (float)Data_RaidInfo.Max_BossHP;
			float playingUserPercent = (float)Data_Raid.Count_Play_User / (float)Document.PlayingData.MyGuild.User_Count;

			Data_Unit unitdata = Document.Data.Get_UnitData ( Data_RaidInfo.BossIdx );
			// The boss portrait name is the unit's container index times ten, e.g. 12 gives
			// icon_hero_120.png.
			string strIconName = string.Format ("icon_hero_{0}.png", unitdata.Container_Index * 10);
			Debug.Log ( strIconName );
			Manager_Icon.Instance.Set_Resource_Icon(Texture_BossFace, strIconName, 0, 0);

			Text_BossRaid_Title.text = Data_RaidInfo.Title;
			Text_BossRaid_NumberOfUsers.text = string.Format ( TranslateMessage.Write(Message_Translate.표시_참가인원), Data_Raid.Count_Play_User, Document.PlayingData.MyGuild.User_Count, Mathf.RoundToInt ( playingUserPercent * 100) );
			Progress_BossRaid_HP.value = bossHpPercent;
			Text_BossRaid_HP_Progress.text =  string.Format("{0:#,###,###,##0} / {1:#,###,###,##0} ({2}%)", Data_Raid.Left_BossHP,Data_RaidInfo.Max_BossHP,  Mathf.RoundToInt ( bossHpPercent * 100) );

			if (Data_Raid.Status == Guild_Raid_Status.Play ) 
			{
				Btn_StartGame.gameObject.SetActive ( true );
				// During Play the button is visible but enabled only while tries remain.
				if( Data_Raid.Left_RaidPlayCount > 0 ) Btn_StartGame.isEnabled = true;
				else Btn_StartGame.isEnabled = false;

				Text_BossRaid_LeftTime.text = string.Format (TranslateMessage.Write(Message_Translate.표시_생성), Util.TimeToAgo( Data_Raid.StartTime ) );
				Btn_StartGame.mText = string.Format(TranslateMessage.Write(Message_Translate.표시_도전), Data_Raid.Left_RaidPlayCount, Document.ServerData.Max_RaidPlayCount);

				Texture_RaidMark.gameObject.SetActive ( false );
			}
			// This is a separate if, so a Play raid matches none of the branches below and keeps
			// the mark hidden; Closing and Closed both show the win mark, while Fail shows the
			// lose mark and leaves the time text unchanged.
			if (Data_Raid.Status == Guild_Raid_Status.Closing) 
			{
				Texture_RaidMark.gameObject.SetActive ( true );
				Text_BossRaid_LeftTime.text = TranslateMessage.Write(Message_Translate.표시_마감중);
				Btn_StartGame.gameObject.SetActive ( false );
				Manager_Icon.Instance.Set_Resource_Icon(Texture_RaidMark, "mark_win.png", 186, 186);
			} 
			else if (Data_Raid.Status == Guild_Raid_Status.Closed) 
			{
				Texture_RaidMark.gameObject.SetActive ( true );
				Text_BossRaid_LeftTime.text = TranslateMessage.Write(Message_Translate.표시_레이드종료);
				Btn_StartGame.gameObject.SetActive ( false );
				Manager_Icon.Instance.Set_Resource_Icon(Texture_RaidMark, "mark_win.png", 186, 186);
			}
			else if (Data_Raid.Status == Guild_Raid_Status.Fail)
			{
				Texture_RaidMark.gameObject.SetActive ( true );
				Btn_StartGame.gameObject.SetActive ( false );
				Manager_Icon.Instance.Set_Resource_Icon(Texture_RaidMark, "mark_lose.png", 186, 186);
			}
		}
	}

	void Refresh()
	{
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Raid_Refresh_Info, new Network_Result(Result_Network));
	}

	void LateUpdate () 
	{
		if (nNetworkStatus > 0)
			return;
		
		Refresh_Left_Time -= Time.deltaTime;
		// Once the countdown passes zero a refresh is sent; its pending ID then makes LateUpdate
		// return early, so no further refresh goes out while the count is positive.
		if(Refresh_Left_Time < 0f )
			Refresh();
	}

	public override void Refresh_RaidInfo ()
	{
		Update_UI ();
		// Restarts the countdown from the server's refresh interval after redrawing.
		Refresh_Left_Time = Document.ServerData.GuildRaid_Refresh_Time;
	}
}
