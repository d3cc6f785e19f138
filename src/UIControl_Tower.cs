/*
 * Shows tower floors and the countdown to the daily reset. Init marks each floor as cleared, next
 * or locked from Max_Clear_Tower and computes the next reset time. LateUpdate refreshes the
 * countdown each frame and reruns Init once that time has passed. Start_Battle_Stage launches the
 * next floor.
 */
using System;
using UnityEngine;

public class UIControl_Tower : UIControl
{
	public UIControl_TowerItem[ ] Tower_Items;
	public UIControl_TowerReward Tower_Reward;
	public UIPopup_Contents_Tower_Enter Popup_Tower_Enter;

	public UILabel Text_RemainedTime;
	public DateTime Target_Refresh_Time;

	public void Init( )
	{
		for( int i = 0; i < Tower_Items.Length; i++ )
		{
			int idx = i;

			// State 0 marks cleared floors, 1 the next floor and 2 everything above it. With
			// Max_Clear_Tower 3, items 0 to 2 get 0 and item 3 gets 1; displayed floor numbers
			// start at 1.
			if( idx < Document.PlayingData.Max_Clear_Tower )
				Tower_Items[ i ].Set_Data( 0, idx + 1 );
			else if( idx == Document.PlayingData.Max_Clear_Tower )
				Tower_Items[ i ].Set_Data( 1, idx + 1 );
			else
				Tower_Items[ i ].Set_Data( 2, idx + 1 );
		}

		DateTime clac = new DateTime( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day );

		// Before the reset hour the target is today's reset; from that hour on it is tomorrow's,
		// made by adding 24 hours to midnight.
		if( DateTime.Now.Hour < Document.AppData.Reset_Time_Tower )
			Target_Refresh_Time = clac.AddHours( Document.AppData.Reset_Time_Tower );
		else
			Target_Refresh_Time = clac.AddHours( Document.AppData.Reset_Time_Tower + 24 );
	}

	public void LateUpdate( )
	{
		if( DateTime.Now.Hour < Document.AppData.Reset_Time_Tower )
		{
			// With reset hour 5 at 03:20:10 this gives 1h 39m 50s; at second 0, the 60 seconds
			// roll over into the minutes.
			TimeSpan left = new TimeSpan( Document.AppData.Reset_Time_Tower - 1 - DateTime.Now.Hour, 59 - DateTime.Now.Minute, 60 - DateTime.Now.Second );
			Text_RemainedTime.text = TranslateMessage.Format( Message_Translate.Info_Tower_RemainedTime, left );
		}
		else
		{
			TimeSpan left = new TimeSpan( 24 + Document.AppData.Reset_Time_Tower - 1 - DateTime.Now.Hour, 59 - DateTime.Now.Minute, 60 - DateTime.Now.Second );
			Text_RemainedTime.text = TranslateMessage.Format( Message_Translate.Info_Tower_RemainedTime, left );
		}

		TimeSpan span = Target_Refresh_Time - DateTime.Now;

		if( span.TotalSeconds < 0 )
		{
			Init( );
		}
	}

	private int nNetworkStatus = 0;

	public void Result_Network( Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData )
	{
		Debug.Log( name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData );

		nNetworkStatus -= nMessageID;
	}

	public void Select_Floor( )
	{
		Popup_Tower_Enter.Init_Popup( );
	}

	public void Close_Enter_Popup( )
	{
		Popup_Tower_Enter.gameObject.SetActive( false );
	}

	public void Start_Battle_Stage( int selectedMonsterSet )
	{
		Debug.Log( "Enter Tower" );
		Popup_Tower_Enter.gameObject.SetActive( false );

		Document.PlayingData.Selected_World = 70;
		// Max_Clear_Tower serves as the zero-based index of the next floor, matching the state 1
		// item in Init.
		Document.PlayingData.Selected_Stage = Document.PlayingData.Max_Clear_Tower;
		Document.PlayingData.Selected_Tower_Floor_Variation = selectedMonsterSet;

		Manager_MainMenu.Instance.Start_BattleScene( );
	}
}
