/*
 * One button in a list of event groups. Set_Data shows the group title and a countdown to the
 * start, or to the end once the group has started. OnClick_This sends an analytics event and asks
 * the quest control to show the group's events. Both read only the first event of the first list
 * entry, so the group needs at least one of each.
 */
using UnityEngine;

public class UIScrollItem_NewEventButton : cUIScrollListBase {
    public UILabel Text_Title;
	public UILabel Text_Terms;
	public UIButton Btn_GetReward;

    public TableItem_NewEventGroup EventGroup;

    public UIControl_0600_Quest Parents_QuestControl;
    public int ViewIndex = -1;


    public void OnClick_This()
    {
        if (EventGroup == null)
        {
            return;
        }
        // The first event's payEventType and payEventItem pair chooses the analytics name. Any
        // other pair sends nothing but still opens the list.
        if (EventGroup.EventList[0].Event[0].payEventType == 1)
        {
            if (EventGroup.EventList[0].Event[0].payEventItem == 7)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_Click_1_payment");//이벤트 오픈 1회 결제시 
            }
            else if (EventGroup.EventList[0].Event[0].payEventItem == 1)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_Click_1_consume");//이벤트 오픈 1회 소비시 
            }
        }
        else if (EventGroup.EventList[0].Event[0].payEventType == 2)
        {
            if (EventGroup.EventList[0].Event[0].payEventItem == 7)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_Click_total_payment");//이벤트 오픈  누적 결제시 
            }
            else if (EventGroup.EventList[0].Event[0].payEventItem == 1)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_Click_total_consume");//이벤트 오픈 누적 소비시 
            }
        }

        Parents_QuestControl.SetEventList(EventGroup);

        Debug.Log("UIScrollItem_NewEventButton::OnClick_This()");
    }

	public void Set_Data(UIControl_0600_Quest Paretns, TableItem_NewEventGroup group, int nViewIndex){
		ViewIndex = nViewIndex;
		Parents_QuestControl = Paretns;
		EventGroup = group;

        Text_Title.text = group.EventTitle;
        // Titles of 7 or more characters lose one font step per character, so 10 characters give
        // size 30.
        if (group.EventTitle.Length >= 7)
        {
            Text_Title.fontSize = 40-group.EventTitle.Length;
        }
        // Before the start date the label counts down to it; from then on it counts down to the
        // end date, in whole days and hours.
        if (System.DateTime.Compare(System.DateTime.Now, group.EventList[0].Event[0].startDate) < 0)
        {
            System.TimeSpan timeSpan = group.EventList[0].Event[0].startDate - System.DateTime.Now;
            Text_Terms.text = string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_시작시간), timeSpan.Days, timeSpan.Hours);
        }
        else
        {
            System.TimeSpan timeSpan = group.EventList[0].Event[0].endDate - System.DateTime.Now;
            Text_Terms.text = string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_종료시간), timeSpan.Days, timeSpan.Hours);
        }
	}
}
