/*
 * Runs the daily dungeon entry screen. Init picks level 1 and records the server-adjusted day, and
 * Update_UI shows today's dungeon, the play count and the rewards. OnClick_StartGame stores the
 * choice in Document.PlayingData and starts the battle. LateUpdate watches for a change in the
 * server-adjusted day and requests a refresh; a successful reply records the new day and redraws.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIControl_DailyDungeon : MonoBehaviour
{
	public UIControl_Select_Team Control_SelectTeam;
	public UILabel Text_Title;
	public UILabel Text_Cost;
	
	public UIButton Btn_StartGame;
	public UILabel Text_LeftCount;

	public UISprite Spr_Selected;
	public List<UIButton> List_ButtonLevel = new List<UIButton>();
	public List<UITexture> List_RewardTexture = new List<UITexture>();
	public List<UILabel> List_RewardCount = new List<UILabel>();
	public SaveData_DailyDungeon Current_DailyDungeon;

	public int Selected_Level = -1;
	
	/// <summary>
	/// Sum of in-flight message IDs. While it is nonzero, LateUpdate sends no refresh and
	/// OnClick_StartGame does nothing.
	/// </summary>
	private int nNetworkStatus = 0;
	
	public int PrevDate = -1;
	
	public void Init()
	{
		Control_SelectTeam.Init();
		Selected_Level = 1;
		//점검기간, 날짜변경시간 처리에 대한 변경적용
		PrevDate = System.DateTime.Now.AddSeconds(Document.ServerData.Gap_Seconds).Day; 
		Update_UI();
	}

	public void OnClick_Close()
	{
		UIControl_0700_Game_Single_New.Instance.OnClick_BackStep();
		Document.PlayingData.Selected_Leveling = 0;
	}

	public void OnClick_StartGame()
	{
		if(nNetworkStatus == 0) {
			Document.PlayingData.Selected_Leveling = Selected_Level;
			Document.PlayingData.Selected_Stage = Document.PlayingData.Today_DailyDungeonIndex;
			Document.PlayingData.Selected_World = 110;
			Manager_Platform.Instance.Data_eye_Event("DailyDungeon");
			Manager_MainMenu.Instance.Start_BattleScene();
		}
	}
	
	public void OnClick_Leveling(UIMessage msg)
	{
		Selected_Level = msg.Value;
		Update_UI();
	}
	
	void LateUpdate()
	{
		if(nNetworkStatus == 0)
		{
			// Only the day of the month is compared, so any change, such as 31 to 1, sends the
			// refresh.
			if(PrevDate != System.DateTime.Now.AddSeconds(Document.ServerData.Gap_Seconds).Day)
				nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Refresh_List, Result_Network);
		}
	}
	
	void Update_UI()
	{
		// DayOfWeek runs from 0 for Sunday to 6 for Saturday, so List_DailyDungeons needs seven
		// entries.
		Current_DailyDungeon = Document.AppData.List_DailyDungeons[(int)(System.DateTime.Now.AddSeconds(Document.ServerData.Gap_Seconds).DayOfWeek)];
		
		Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_요일던전요일), Util.Get_DayOfWeek(-1));
		Text_LeftCount.text = string.Format("{0}/{1}", Document.PlayingData.Left_DailyDungeonPlay, Document.ServerData.Max_DailyDungenPlay);

		for(int i = 0; i < List_RewardTexture.Count; i++)
		{
			Manager_Icon.Instance.Set_IconByRewardType(List_RewardTexture[i], Current_DailyDungeon.List_RewardItems[i].PackageType, Current_DailyDungeon.List_RewardItems[i].ItemID, 100, 100);
			List_RewardCount[i].text = string.Format("x{0:#,###,##0}", Current_DailyDungeon.List_RewardItems[i].ValueCount);
		}

		// Selected_Level must be a valid index into List_ButtonLevel.
		Spr_Selected.transform.position = List_ButtonLevel[Selected_Level].transform.position;
	}

	private void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		if((int)error == 0)
		{
			PrevDate = System.DateTime.Now.AddSeconds(Document.ServerData.Gap_Seconds).Day;
			Update_UI();
		}
		// Subtracted on success and on failure, which lets LateUpdate retry after a failed
		// refresh.
		nNetworkStatus -= nMessageID;
	}
}
