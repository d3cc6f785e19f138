/*
 * Popup content listing world rankers and ranking rewards. Entering the panel writes the player's
 * rank and total points, empties both scroll views, and fills them 0.2 seconds later from the
 * AppData lists.
 */
using UnityEngine;

public class UIControl_WorldRanking : UIPopup_Contents
{
    public UILabel Text_MyRankingInfo;

    public UIDraggablePanel2 ScrollView_Ranking;
    public UIDraggablePanel2 ScrollView_Reward;
    public override void OnPanel_Enter()
    {
        base.OnPanel_Enter();
        SetInfo();
    }

    public override void OnClick_Close()
    {
        base.OnClick_Close();
    }

    public void SetInfo()
    {
        Text_MyRankingInfo.text = TranslateMessage.Format(Message_Translate.표시_월드랭킹_내정보, Document.AppData.WorldRanking_Myinfo.myrank, Document.AppData.WorldRanking_Myinfo.mytotalPoint);

        ScrollView_Ranking.RemoveAll();
        ScrollView_Reward.RemoveAll();
        // Invoke looks the method up by name, so renaming Init_WorldRanking_Info stops the lists
        // from filling without a compile error.
        Invoke("Init_WorldRanking_Info", 0.2f);
    }

    void Init_WorldRanking_Info()
    {
        // Each delegate indexes the AppData list whose count is passed here, so those lists must
        // not shrink while shown.
        ScrollView_Ranking.Init(Document.AppData.List_WorldRanking.Count, ChangeIndexDelegate_RankingUser);
        ScrollView_Reward.Init(Document.AppData.List_WorldRankingReward.Count, ChangeIndexDelegate_RankingReward);
    }

    void ChangeIndexDelegate_RankingUser(UIListItem item, int nIndex)
    {
        item.Target.GetComponent<UIScrollItem_WorldRanker>().Set_Data(this, Document.AppData.List_WorldRanking[nIndex]);
        return;
    }

    void ChangeIndexDelegate_RankingReward(UIListItem item, int nIndex)
    {
        item.Target.GetComponent<UIScrollItem_WorldRankReward>().Set_Data(this, Document.AppData.List_WorldRankingReward[nIndex]);
        return;
    }
}
