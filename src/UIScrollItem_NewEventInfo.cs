/*
 * One reward row for an event. Set_Data writes the cost range text, calls SetRewardState for the
 * claim button and progress bar, then fills up to four reward slots. OnClick_This sends an
 * analytics event and asks the quest control to claim by event ID. Status, cost and range come
 * from the first entry of Event.Event, and each entry fills one reward slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollItem_NewEventInfo : cUIScrollListBase {

    public UIButton Btn_Reward;
    public UILabel Text_TermsStart;
    public UILabel Text_TermsEnd;
    public UILabel Text_ProgressBar;
    public UIProgressBar ProgressBar;
    /// <summary>
    /// Reward slots are matched by position with SpriteBG; Set_Data touches indices 0 to 3 of both.
    /// </summary>
    public List<GameObject> ListReward = new List<GameObject>();

    public UIControl_0600_Quest Parents_QuestControl;
    public int ViewIndex = -1;


    public PlayData_NewEventList Event;

    public UISprite[] SpriteBG = new UISprite[4];

    public void OnClick_This()
    {
        if (Event == null)
        {
            return;
        }

        // The same code pairs as on the event group button choose the analytics name; the claim
        // request is sent whatever the pair.
        if (Event.Event[0].payEventType == 1 )
        {
            if (Event.Event[0].payEventItem == 7)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_complete_1_payment");//이벤트 완료 1회 결제시 
            }else if(Event.Event[0].payEventItem ==1 ){
                Manager_Platform.Instance.Data_eye_Event("Event_complete_1_consume");//이벤트 완료 1회 소비시 
            }
        }
        else if(Event.Event[0].payEventType == 2 )
        {
            if (Event.Event[0].payEventItem == 7)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_complete_total_payment");//이벤트 완료 누적 결제시 
            }
            else if (Event.Event[0].payEventItem == 1)
            {
                Manager_Platform.Instance.Data_eye_Event("Event_complete_total_consume");//이벤트 완료 누적 소비시 
            }
        }
        Debug.Log("Get Reward about New Event ");
        Parents_QuestControl.Send_Get_NewEventReward(this,Event.ID);
    }

    public void Set_Data(UIControl_0600_Quest Paretns, PlayData_NewEventList Data, int nViewIndex) {
        Parents_QuestControl = Paretns;
        Event = Data;
        ViewIndex = nViewIndex;

        // The code pair picks a translated template, filled with minCost for the start label and
        // with maxCost, after "~ ", for the end label. Other pairs leave both labels unchanged.
        if (Data.Event[0].payEventType == 1)
        {
            if (Data.Event[0].payEventItem == 7)
            {
                Text_TermsStart.text = string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_1회결제),Data.Event[0].minCost);
                Text_TermsEnd.text = "~ "+string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_1회결제),Data.Event[0].maxCost);
                Debug.Log("  1회 결제   :  " + Text_TermsEnd.text);
            }
            else if (Data.Event[0].payEventItem == 1)
            {
                Text_TermsStart.text = string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_1회소비), Data.Event[0].minCost);
                Text_TermsEnd.text = "~ " + string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_1회소비), Data.Event[0].maxCost);
                Debug.Log("  1회 소비   :  " + Text_TermsEnd.text);
            }
        }
        else if (Data.Event[0].payEventType == 2)
        {
            if (Data.Event[0].payEventItem == 7)
            {
                Text_TermsStart.text = string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_누적결제), Data.Event[0].minCost);
                Text_TermsEnd.text = "~ "+string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_누적결제), Data.Event[0].maxCost);
                Debug.Log("  표시_뉴이벤트_누적결제   :  " + Text_TermsEnd.text);
            }
            else if (Data.Event[0].payEventItem == 1)
            {
                Text_TermsStart.text = string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_누적소비), Data.Event[0].minCost);
                Text_TermsEnd.text = "~ " + string.Format(TranslateMessage.Write(Message_Translate.표시_뉴이벤트_누적소비), Data.Event[0].maxCost);
                Debug.Log("  표시_뉴이벤트_누적소비   :  " + Text_TermsEnd.text);
            }
        }
       

        // SetRewardState reads the Event field, so it must run after the assignment above.
        SetRewardState();
        int i = 0;
        foreach (TableItem_NewEvent RewardItem in Data.Event)
        {
            // An entry with a count of 0 or less gets a blank slot and a hidden background.
            // Otherwise the slot shows a 60x60 icon and a count text such as "x5".
            if (RewardItem.itemCount <=0)
            {
                SpriteBG[i].alpha = 0;
                Util.Find_ChildObject(ListReward[i].transform, "Text_Count").GetComponent<UILabel>().text = string.Empty;
                Util.Find_ChildObject(ListReward[i].transform, "Texture_Icon").GetComponent<UITexture>().mainTexture = null;
            }
            else
            {
                SpriteBG[i].alpha = 1;
                UITexture ObjTexture =  Util.Find_ChildObject(ListReward[i].transform, "Texture_Icon").GetComponent<UITexture>();
                if (ObjTexture != null)
                {
                    Manager_Icon.Instance.Set_IconByRewardType(ObjTexture, (Item_Type)RewardItem.itemType, RewardItem.itemIndex, 60, 60);
                }
                Util.Find_ChildObject(ListReward[i].transform, "Text_Count").GetComponent<UILabel>().text = "x" + RewardItem.itemCount;
            }
            i++;
        }
        // Slots past the last entry are blanked so a reused row shows no old rewards; with two
        // entries, slots 2 and 3 are cleared.
        for (; i < 4; i++)
        {
            SpriteBG[i].alpha = 0;
            Util.Find_ChildObject(ListReward[i].transform, "Text_Count").GetComponent<UILabel>().text = string.Empty;
            Util.Find_ChildObject(ListReward[i].transform, "Texture_Icon").GetComponent<UITexture>().mainTexture = null;
        }


      
    }

    /// <summary>
    /// 뉴 이벤트 보상의 수령 완료, 수령 가능, 수령 불가능 상황을 표기해 주는 함수
    /// </summary>
    public void SetRewardState()
    {
        // isobtainable 0 disables the button and its label pulse, and 1 enables both. 2 disables
        // them and resets any scale the pulse left on the label. Other values leave the button
        // unchanged.
        if (Event.Event[0].isobtainable == 0)//0 수령 불가
        {
            Btn_Reward.isEnabled = false;
            Btn_Reward.Label.GetComponent<TweenScale>().enabled = false;
            Btn_Reward.Label.text = TranslateMessage.Write(Message_Translate.표시_뉴이벤트_진행중);
            
        }
        else if (Event.Event[0].isobtainable == 1)//1 수령 가능
        {
            Btn_Reward.isEnabled = true;
            Btn_Reward.Label.GetComponent<TweenScale>().enabled = true;
            Btn_Reward.Label.text = TranslateMessage.Write(Message_Translate.표시_뉴이벤트_수령가능);
        } else if (Event.Event[0].isobtainable == 2)//2 수령 완료
        {
            Btn_Reward.isEnabled = false;
            Btn_Reward.Label.GetComponent<TweenScale>().enabled = false;
            Btn_Reward.Label.transform.localScale = Vector3.one;
            Btn_Reward.Label.text = TranslateMessage.Write(Message_Translate.표시_뉴이벤트_이미수령);
        }

        // Progress is cost divided by maxCost, capped at 1: a cost of 150 against 100 fills the
        // bar, while the label still reads 150/100.
        var progress = (float)Event.Event[0].cost / Event.Event[0].maxCost;
        if (progress > 1.0f)
            progress = 1.0f;

        ProgressBar.value = progress;
        Text_ProgressBar.text = string.Format("{0}/{1}", Event.Event[0].cost, Event.Event[0].maxCost);
	}
}
