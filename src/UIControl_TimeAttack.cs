/*
 * Screen for time-attack stages. Init requests the stage list, and a successful reply builds the
 * stage rows and the team panel, then selects stage 0. Selecting a stage updates its title, its
 * limit, and the player's rank and best record. The ranking and reward tabs fill virtual scroll
 * views for the selected stage. Current_Tab controls which clicks are allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class UIControl_TimeAttack : UIControl
{
    /// <summary>
    /// One row per stage slot, created in SetStages and matched by position to
    /// List_TimeAttackStages.
    /// </summary>
    public List<UIScrollItem_TimeAttack> List_TimeAttack_Stage_Items = new List<UIScrollItem_TimeAttack>();
    public List<Data_PVP_Reward_Container> List_RewardContainer = new List<Data_PVP_Reward_Container>();
    public List<UIDraggablePanel2> List_ScrollViews = new List<UIDraggablePanel2>();
    /// <summary>
    /// Snapshot of the selected stage's rankers. ChangeIndexDelegate_RankingUser reads it by index,
    /// so it must match the count passed to ScrollView_Ranking.Init.
    /// </summary>
    public List<PlayData_TimeAttack_User> List_Rankers = new List<PlayData_TimeAttack_User>();
    public List<UIScrollItem_Unit> List_MyUnits = new List<UIScrollItem_Unit>();

    public UIControl_Select_Team Control_SelectTeam;

    public UITable Table_Stages;

    public GameObject Ranking;
    public UILabel Text_RankingTabDesc;

    public GameObject Reward;
    public UILabel Text_RewardTabDesc;

    public UIDraggablePanel2 ScrollView_Ranking;

    public UIDraggablePanel2 ScrollView_Reward;

    public UILabel Text_Title;
    public UILabel Text_Limit;
    public UILabel Text_MyRank;
    public UILabel Text_BestRecord;

    /// <summary>
    /// Reads by Selected_Stage, which starts at -1, so this and MyInfo only work after SetStage has
    /// run.
    /// </summary>
    public PlayData_TimeAttack_Stage StageInfo
    {
        get { return Document.PlayingData.List_TimeAttackStages[Selected_Stage]; }
    }

    public PlayData_TimeAttack_User MyInfo
    {
        get { return Document.PlayingData.List_TimeAttackStages[Selected_Stage].My_TimeAttack_Info; }
    }

    private const int MaxStages = 9;

    /// <summary>
    /// 0 is the stage view, 1 the ranking popup and 2 the reward popup; -1 until Init runs.
    /// </summary>
    int Current_Tab = -1;

    int NetworkStatus = 0;

    public int Selected_Stage = -1;

    public void Init()
    {
        Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_TimeAttackInfo_List, Result_Network);

        Current_Tab = 0;

        Ranking.SetActive(false);
        Reward.SetActive( false );
    }

    void SetStages()
    {
        // With no stage data yet, four stages are generated with user counts 0, 1000, 2000 and
        // 3000, best times from 10 to 99 via Random.Range, and limits 0, 1, 2 and 2.
        if (Document.PlayingData.List_TimeAttackStages.Count == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                PlayData_TimeAttack_Stage stage = new PlayData_TimeAttack_Stage();
                stage.Stage_Index = i;
                stage.Play_User_Count = i * 1000;
                stage.Best_ClearTime = Random.Range(10, 100);
                stage.Limit = i;

                if (i == 3)
                    stage.Limit = i - 1;

                Document.PlayingData.List_TimeAttackStages.Add(stage);
            }
        }

        // 테이블을 생성한다
        if (List_TimeAttack_Stage_Items.Count != MaxStages)
        {
            // Rows are only built when the list doesn't already hold MaxStages entries, so later
            // replies reuse the existing rows.
            for (int i = 0; i < MaxStages; i++)
            {
                GameObject obj = NGUITools.AddChild(Table_Stages.gameObject, Manager_MainUIResource.Instance.Prefab_ScrollItem_TimeAttack.gameObject);
                UIScrollItem_TimeAttack item = obj.GetComponent<UIScrollItem_TimeAttack>();

                List_TimeAttack_Stage_Items.Add(item);
            }

            Table_Stages.Reposition();
        }

        // Rows past the end of the stage data get null, so every row is filled even when fewer
        // stages exist.
        for (int i = 0; i < List_TimeAttack_Stage_Items.Count; i++)
        {
            if (Document.PlayingData.List_TimeAttackStages.Count > i)
                List_TimeAttack_Stage_Items[i].Set_Data(this, Document.PlayingData.List_TimeAttackStages[i]);
            else
                List_TimeAttack_Stage_Items[i].Set_Data(this, null);
        }

        // Stage 0 is selected by default; when the list started empty, the generated data above
        // provides it.
        SetStage(0);
    }

    void SetStage(int stageNum)
    {
        Debug.Log("Stage Num " + stageNum);

        // 스테이지 누른 곳 체크 되게
        for (int i = 0; i < List_TimeAttack_Stage_Items.Count; i++)
        {
            if (i == stageNum)
            {
                List_TimeAttack_Stage_Items[i].Select(true);
            }
            else
            {
                List_TimeAttack_Stage_Items[i].Select(false);
            }
        }

        // stageNum indexes the stage data directly, so it has to be below
        // List_TimeAttackStages.Count.
        Text_Title.text = Document.PlayingData.List_TimeAttackStages[stageNum].Title;

        Text_Limit.text = GetLimitName(Document.PlayingData.List_TimeAttackStages[stageNum].Limit);

        // Selected_Stage is set before Update_UI because StageInfo and MyInfo read it.
        Selected_Stage = stageNum;

        Update_UI();
    }

    void SetTeam()
    {
        Control_SelectTeam.Init();
    }

    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

        // Stage and team setup run only on a successful Get_TimeAttackInfo_List reply; the message
        // ID is subtracted whatever the outcome.
        if (error == ResultCode.OK)
        {
            switch (msg)
            {
                case Network_Message_Type.Get_TimeAttackInfo_List:
                    SetStages();
                    SetTeam();
                    break;
            }
        }

        NetworkStatus -= nMessageID;
    }

    public void OnClick_Stage(int stageNum)
    {
        // Stage changes are ignored while the ranking or reward popup is open.
        if (Current_Tab == 0)
            SetStage(stageNum);
    }

    public void OnClick_ClosePopup()
    {
        // Returning to tab 0 re-enables OnClick_Stage and lets the next tab click rebuild its
        // list.
        Current_Tab = 0;
        Ranking.SetActive(false);
        Reward.SetActive(false);
    }

    public void OnClick_RankTab()
    {
        if (Current_Tab == 1)
            return;

        Current_Tab = 1;

        Ranking.SetActive(true);
        Reward.SetActive(false);

        // The scroll view is emptied and moved back to its origin before the ranker snapshot is
        // rebuilt for the selected stage.
        List_Rankers.Clear( );
        ScrollView_Ranking.RemoveAll( );
        ScrollView_Ranking.panel.clipOffset = new Vector2(0, 0);
        ScrollView_Ranking.transform.localPosition = Vector3.zero;

        List_Rankers.AddRange(Document.PlayingData.List_TimeAttackStages[Selected_Stage].List_Rankers);        

        ScrollView_Ranking.Init(List_Rankers.Count, ChangeIndexDelegate_RankingUser);

        if (List_Rankers.Count == 0)
            Text_RankingTabDesc.text = TranslateMessage.Write(Message_Translate.알림_빈_콜로세움);
        else
            Text_RankingTabDesc.text = string.Empty;
    }

    void ChangeIndexDelegate_RankingUser(UIListItem item, int nIndex)
    {
        item.Target.GetComponent<UIScrollItem_RankFriend>().Set_Data(this, List_Rankers[ nIndex ]);
        return;
    }

    public void OnClick_RewardTab()
    {
        if (Current_Tab == 2)
            return;

        Current_Tab = 2;
        Ranking.SetActive(false);
        Reward.SetActive( true );

        ScrollView_Reward.RemoveAll();
        ScrollView_Reward.panel.clipOffset = new Vector2(0, 0);
        ScrollView_Reward.transform.localPosition = Vector3.zero;

        List_RewardContainer.Clear();

        for( int i = 0; i < Document.Data.List_PVP_Rewards.Count; i++ )
        {
            // Only rewards whose Mode is TimeAttack and whose TargetIndex equals the zero-based
            // Selected_Stage are listed.
            if( Document.Data.List_PVP_Rewards[ i ].Mode == global::Mode_Reward.TimeAttack && Document.Data.List_PVP_Rewards[ i ].TargetIndex == Selected_Stage )
                List_RewardContainer.Add( Document.Data.List_PVP_Rewards[ i ] );
        }
        ScrollView_Reward.Init( List_RewardContainer.Count, ChangeIndexDelegate_PVPRankingReward );
    }

    void ChangeIndexDelegate_PVPRankingReward(UIListItem item, int nIndex)
    {
        item.Target.GetComponent<UIScrollItem_RankingReward>().Set_Data( List_RewardContainer[ nIndex ] );
        return;
    }

    /// <summary>
    /// Unlike OnClick_RewardTab, this collects every TimeAttack reward regardless of stage and
    /// fills the second entry of List_ScrollViews.
    /// </summary>
    void Init_RankingReward()
    {
        List_RewardContainer.Clear();

        for( int i = 0; i < Document.Data.List_PVP_Rewards.Count; i++ )
        {
            if( Document.Data.List_PVP_Rewards[ i ].Mode == Mode_Reward.TimeAttack )
                List_RewardContainer.Add( Document.Data.List_PVP_Rewards[ i ] );
        }

        List_ScrollViews[ 1 ].Init( List_RewardContainer.Count, ChangeIndexDelegate_RankingReward );
    }

    void ChangeIndexDelegate_RankingReward(UIListItem item, int nIndex)
    {
        item.Target.GetComponent<UIScrollItem_RankingReward>().Set_Data( List_RewardContainer[ nIndex ] );
        return;
    }

    public void Update_UI()
    {
        // Uses the first format when the rank is above the player count, otherwise the second.
        // Both get the rank and the rank divided by the player count; for example, rank 50 of 1000
        // players gives 0.05.
        if (StageInfo.Play_User_Count < MyInfo.Ranking)
            Text_MyRank.text = string.Format(TranslateMessage.Write(Message_Translate.표시_순위1), MyInfo.Ranking, MyInfo.Ranking / (float)StageInfo.Play_User_Count);
        else
            Text_MyRank.text = string.Format(TranslateMessage.Write(Message_Translate.표시_순위2), MyInfo.Ranking, MyInfo.Ranking / (float)StageInfo.Play_User_Count);

        // A ClearTime of 999999999 selects the no-record text; any other value is formatted by
        // Util.MiSecondToString.
        if (MyInfo.ClearTime == 999999999)
            Text_BestRecord.text = TranslateMessage.Write(Message_Translate.표시_클리어기록없음);
        else
            Text_BestRecord.text = Util.MiSecondToString(MyInfo.ClearTime);
    }

    public void OnClick_StartGame()
    {
        // World 100 and the chosen stage are stored in PlayingData before the battle scene is
        // started.
        Document.PlayingData.Selected_World = 100;
        Document.PlayingData.Selected_Stage = Selected_Stage;
        Manager_Platform.Instance.Data_eye_Event("TimeAttack");
        
        Manager_MainMenu.Instance.Start_BattleScene();

    }

    public string GetLimitName(int type)
    {
        // The int Limit is cast to TimeAttackLimit; any value outside the three handled cases
        // returns an error string containing the raw value.
        switch ((TimeAttackLimit)type)
        {
            case TimeAttackLimit.S이하도전가능:
                return TranslateMessage.Write(Message_Translate.표시_도전가능_S);

            case TimeAttackLimit.SS이하도전가능:
                return TranslateMessage.Write(Message_Translate.표시_도전가능_SS);

            case TimeAttackLimit.SSS이하도전가능:
                return TranslateMessage.Write(Message_Translate.표시_도전가능_SSS);

            default:
                return string.Format("TimeAttackLimit Error " + type);
        }
    }
}
