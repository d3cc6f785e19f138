/*
 * Shows the monthly attendance reward calendar and a list of daily rewards per VIP level. When a
 * saved calendar exists and has not expired, Set_Data builds both views from it. Otherwise it
 * sends a Get_Calendar_Reward_List request, and Result_Network stores the reply through
 * Document.AppData.Set_Calendar before building the same two views. isLoaded becomes true only
 * after the VIP view is built, and the VIP buttons do nothing until then.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 출석 보상 달력 팝업.
/// </summary>
public class UIPopup_Contents_Calendar : UIPopup_Contents
{
	public UILabel Label_VipIndex;

    bool isLoaded = false;
	/// <summary>
	/// VIP level whose daily rewards are on screen. It starts at the player's VIP level as given,
	/// and the previous/next buttons keep it between 0 and 9.
	/// </summary>
	int VipRewardView_Index;
    bool isFirst = false;

	public List<UIControl_CalendarItem> List_CalendarItem = new List<UIControl_CalendarItem>();
	public List<UIControl_DailyVipReward> List_DailyVipReward = new List<UIControl_DailyVipReward>();

	public new void Set_Data(bool isFirst)
	{
        this.isFirst = isFirst;

		Label_Title.text = TranslateMessage.Format(Message_Translate.표시_출석보상, System.DateTime.Now.Month);

		if(Document.AppData.SaveCalendar.IsNull() || Document.AppData.SaveCalendar.IsExpired())
		{
			// 서버에서 받아오자.
			Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Calendar_Reward_List, this.Result_Network, null);
			// A missing or expired saved calendar stops here, and the UI is built later in
			// Result_Network once the server replies.
			return;
		}

		InitCalendarUI();

		InitDailyVipRewardUI();
	}

	void InitCalendarUI()
	{
		int Length = Document.AppData.SaveCalendar.Get_Length();
		// The calendar always has 35 slots. Slots at or past Length are deactivated but still
		// receive the container for their index and an UpdateUIs call.
		for(int i=0; i<35; ++i)
		{
			if(i < Length)
			{
				List_CalendarItem[i].SetActive(true, Document.AppData.SaveCalendar.Get_Container(i));
			}
			else
			{
				List_CalendarItem[i].SetActive(false, Document.AppData.SaveCalendar.Get_Container(i));
			}
            List_CalendarItem[i].UpdateUIs(isFirst);
		}
	}

	void InitDailyVipRewardUI()
	{
		VipRewardView_Index = Document.PlayingData.VIP_Level;
		isLoaded = true;
		SetDailyVipReward();
	}

	public void SetDailyVipReward()
	{
		Label_VipIndex.text = string.Format("VIP {0}", VipRewardView_Index);

		List<PlayData_VipReward_Item>  arrList_Items = Document.AppData.SaveVip.GetDailyRewardItems(VipRewardView_Index);

		int Length = arrList_Items.Count;
		// Every reward slot is visited, and those beyond the reward count are hidden with null
		// data; for example, 3 items and 5 slots hide slots 3 and 4.
		for(int i=0; i<List_DailyVipReward.Count; ++i)
		{
			if(i < Length) List_DailyVipReward[i].SetActive(true, arrList_Items[i]);
			else           List_DailyVipReward[i].SetActive(false, null);
		}
	}

	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		// Negative result codes count as failure and are dropped without feedback, which leaves
		// isLoaded false so the VIP buttons stay inert.
		if((int)error < 0)
		{
			return;
		}

		if(msg == Network_Message_Type.Get_Calendar_Reward_List)
		{
			Document.AppData.Set_Calendar();

			InitCalendarUI();

			InitDailyVipRewardUI();
		}
	}

	#region Click UI

	public void OnClick_Vip()
	{
		if(isLoaded == false) return;
		// Closes this popup before opening the VIP info popup, which receives this control as its
		// parent.
		OnClick_Close();
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.VipInfo, this, null);
	}

	public void OnClick_VipNext()
	{
		if(isLoaded == false) return;

		if(VipRewardView_Index < 9)
		{
			++VipRewardView_Index;
			SetDailyVipReward();
		}
	}

	public void OnClick_VipPre()
	{
		if(isLoaded == false) return;

		if(VipRewardView_Index > 0)
		{
			--VipRewardView_Index;
			SetDailyVipReward();
		}
	}
	#endregion
}
