/*
 * Shows one chat message at a time as a timed banner. Show_Alarm decides whether an incoming log
 * may replace the one on screen. Set_Alarm formats and colours the text by message type, shows the
 * panel and starts a countdown in Left_Time. LateUpdate runs the countdown down each frame and
 * hides the banner at zero, while Idle_Time grows whenever nothing is shown.
 */
using UnityEngine;

public class UIControl_ChatAlarm : MonoBehaviour 
{
	public UIPanel Pnl_Alarm;
	public GameObject Obj_BG;
	public UILabel Text_AlarmMessage;

	public float Idle_Time = 0;
	public float Left_Time = 0;

	public Chatting_Log Current_Data;

	public TweenPosition TW_Position;

	// Use this for initialization
	void Awake () 
	{	  
		// Panel and background start hidden, so nothing appears until Set_Alarm turns them on.
		Pnl_Alarm.gameObject.SetActive(false);
		Obj_BG.gameObject.SetActive(false);
	}

	public void Show_Alarm(Chatting_Log log)
	{
		// 현재 알람이 보이고 있다.
		if(Left_Time > 0)
		{			
			// While a banner is still counting down, only System messages replace it; other types
			// are dropped, not queued.
			if(log.MsgType == Chat_Message_Type.System)
			{
				Set_Alarm(log);
			}
		}
		else
		{
			Set_Alarm(log);
		}

	}

	void Set_Alarm(Chatting_Log log)
	{
		string msg = null;

		Current_Data = log;

		Debug.LogWarning("Set Alarm : " + log.MsgType);

		if(Current_Data.MsgType == Chat_Message_Type.System)
		{
			msg = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
			
			Text_AlarmMessage.color = Color.yellow;
		}
		else if(Current_Data.MsgType == Chat_Message_Type.Normal)
		{
			msg = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);
			
			Text_AlarmMessage.color = Color.white * 1.0f;
		}
		else if(Current_Data.MsgType == Chat_Message_Type.Whisper)
		{
			msg = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);			
			Text_AlarmMessage.color = new Color(0.38f, 0.76f, 1);
		}
		else if(Current_Data.MsgType == Chat_Message_Type.Get_Hero)
		{
			Data_Unit unitData = Document.Data.Get_UnitData(Current_Data.Data_Index);

			Debug.Log(Current_Data.UserName);

			// Get_Hero uses a translated format with three arguments: the user name, the unit name
			// looked up through Data_Index, and the message.
			msg = string.Format( TranslateMessage.Write( Message_Translate.표시_님이3 ), Current_Data.UserName, Document.Get_HashText_Name(unitData), Current_Data.Message);								
			
			Text_AlarmMessage.color = Color.yellow; 
			
			Debug.Log(msg);
		}
		else if(Current_Data.MsgType == Chat_Message_Type.Get_Item)
		{
			msg = string.Format("{0}: {1}", Current_Data.UserName, Current_Data.Message);				
			Text_AlarmMessage.color = Color.yellow; 
		}
		else
		{
			// Any other message type returns before the panel is touched, so the current banner
			// and its timer stay as they are.
			return;
		}

		Current_Data = log;

		Pnl_Alarm.gameObject.SetActive(true);
		Obj_BG.SetActive(true);
		Idle_Time = 0;
		Text_AlarmMessage.text = msg;

		Debug.Log("Text_AlarmMessage.width : " + Text_AlarmMessage.width);

		// Text wider than the panel gets 8 seconds and a played position tween to scroll it; text
		// that fits gets 6 seconds, and the tween is only reset to its start.
		if(Text_AlarmMessage.width > Pnl_Alarm.width)
		{
			Left_Time = 8.0f;

			TW_Position.ResetToBeginning();
			TW_Position.Play();
		}
		else
		{
			Left_Time = 6.0f;
			TW_Position.ResetToBeginning();
		}
	}

	void LateUpdate()
	{
		// Crossing zero calls Hide_Alarm once; after that only Idle_Time grows until the next
		// Set_Alarm.
		if(Left_Time > 0)
		{
			Left_Time -= Time.deltaTime;

			if(Left_Time <= 0)
			{
				Hide_Alarm();
			}
		}
		else
		{
			Idle_Time += Time.deltaTime;
		}
	}

	void Hide_Alarm()	
	{
		Text_AlarmMessage.text = string.Empty;
		Pnl_Alarm.gameObject.SetActive(false);
		Obj_BG.SetActive(false);		
	}
	
}
