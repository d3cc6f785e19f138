/*
 * Shows one quest row: title, optional time left, reward icon and count, and progress. The reward
 * button is enabled once progress reaches the target. Clicking a finished quest opens a share
 * popup when the quest control's Current_Tap is 3; otherwise it asks the control to grant this
 * row's reward.
 */
using UnityEngine;

public class UIScrollItem_Quest : cUIScrollListBase {  
    public PlayData_Quest Current_Quest = null;

    public UISprite Spr_Clear;
    public UITexture Texture_Reward;
    public UIButton Btn_GetReward;
    public UILabel Text_Title;
    public UILabel Text_Description;
    public UILabel Text_LeftTime;
    public UILabel Text_RewardCount;
    public UILabel Text_Progress;
    
    
    public UIProgressBar ProgressBar;

    public UIControl_0600_Quest Parents_QuestControl = null;
    public int ViewIndex = -1;
  
    public void Set_Data(UIControl_0600_Quest Paretns, PlayData_Quest questData, int nViewIndex) {
        ViewIndex = nViewIndex;
        Parents_QuestControl = Paretns;

        Current_Quest = questData;
        // Only time-limited quests show the time left until End_Time.
        if (questData.IsTimeLimit == true) {
            Text_LeftTime.text = Util.TimeToLeft(questData.End_Time);
        } else {
            Text_LeftTime.text = string.Empty;
        }
        
        Text_Title.text = "● " + questData.Title;
        // Counts above 1 show in italic markup with group separators, so 12345 shows as x12,345; a
        // count of 1 or less shows nothing.
        if (questData.Reward_Count > 1) {
            Text_RewardCount.text = string.Format("[i]x{0:#,###,##0}[/i]", questData.Reward_Count);
        } else {
            Text_RewardCount.text = string.Empty;
        }
        
        Manager_Icon.Instance.Set_IconByRewardType(Texture_Reward, Current_Quest.Reward_Type, Current_Quest.Reward_ItemIndex, 100, 100);
        
        Text_Description.text = string.Format("{0}", questData.Description);
        
        // The bar shows progress over target, capped at 1, and the text never shows more than the
        // target: 7 of 5 reads "5 / 5" with a full bar.
        var progress = (float) questData.Progress_Count / questData.Target_Count;
        
        if (progress > 1.0f)
            progress = 1.0f;
        
        if (questData.Progress_Count > questData.Target_Count) {
            Text_Progress.text = string.Format("{0:#,###,###,###,##0} / {0:#,###,###,###,##0}", questData.Target_Count);
        } else {
            Text_Progress.text = string.Format("{0:#,###,###,###,##0} / {1:#,###,###,###,##0}", questData.Progress_Count, questData.Target_Count);
        }
        ProgressBar.value = progress;
        // Reaching the target shows the clear mark and enables the button; OnClick_This repeats
        // the same test before acting.
        if (questData.Progress_Count >= questData.Target_Count) {
            Spr_Clear.alpha = 1;
			Btn_GetReward.Label.text = TranslateMessage.Write(Message_Translate.표시_보상받기);
            Btn_GetReward.isEnabled = true;
        } else {
            Spr_Clear.alpha = 0;
			Btn_GetReward.Label.text = TranslateMessage.Write(Message_Translate.표시_진행중);
            Btn_GetReward.isEnabled = false;
        }
    }



    public void OnClick_This() {
        if (Current_Quest.Progress_Count >= Current_Quest.Target_Count) {
            if (Parents_QuestControl.Current_Tap == 3) {
                UIPopup_Contents poppContents = null;
                // Both popup callbacks do nothing. The quest and this row go to the share
                // contents, and this row is kept as the control's SelectQuest.
                UIPopup popup = Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.FacebookShare, this, this, new Delegate_Popup(DelegatePopup_Back), new Delegate_Popup(DelegatePopup_Cancel), out poppContents);
                ((UIPopup_Contents_FacebookShare)poppContents).Set_Data(Parents_QuestControl, Current_Quest, this);
                Parents_QuestControl.SelectQuest = this;

            } else {
                Parents_QuestControl.Get_RewardQuest(this);
            }
        }
    }

    private void DelegatePopup_Back(UIPopup popup) {

    }
    private void DelegatePopup_Cancel(UIPopup popup) {

    }
}
