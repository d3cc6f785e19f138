/*
 * Shows a guild raid screen with a boss panel and four overlay tabs: raid setup, guild shop,
 * ranking and rewards. Init stores the caller and runs Set_Tap(0). Set_Tap picks the tab and the
 * raid info, then calls Update_UI to fill labels, the boss model, HP bar and any empty scroll
 * list. Open, reward and refresh requests go through Manager_Network with Result_Network as
 * callback. The shared nNetworkStatus counter blocks new requests and the periodic refresh in
 * LateUpdate while a result is outstanding.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIControl_9300_GuildRaid : UIControl
{
    /// <summary>
    /// Team selector child control, initialised at the start of every Init call.
    /// </summary>
    public UIControl_Select_Team Control_SelectTeam;

    #region <<<< Object 변수 >>>>
    public GameObject[] Obj_Taps;
    public GameObject Obj_BossPosition;
    /// <summary>
    /// Boss model instance under Obj_BossPosition, destroyed and recreated on every Update_UI call
    /// while a raid exists.
    /// </summary>
    public UIItem_Unit UnitObj_Boss;

    public UILabel Text_LeftTime;
    public UILabel Text_Title;

    public UIProgressBar Progress_BossHP;
    public UILabel Text_BossHP;

    public UILabel Text_RaidTitle;
    public UILabel Text_RaidDescription;
    public UIButton Btn_Set_Boss;
    public UIButton Btn_Guild_Shop;
    public UIButton Btn_GetReward;
    public UIButton Btn_RankingView;
    public UIButton Btn_RewardView;
    public UIButton Btn_StartGame;

    //영웅 보여주기
    public UITable Table_TeamHeroes;
    public UILabel Text_LeftPlayCount;
    public UILabel Text_CanGetRewardCount;

    public UILabel Text_GuildAP;
    public UILabel Text_MyOrderPoint2;
    public UIDraggablePanel2 ScrollView_RaidInfo;
    public UIDraggablePanel2 ScrollView_GuildShop;
    public UIDraggablePanel2 ScrollView_Ranking;
    public UIDraggablePanel2 ScrollView_Reward;
    #endregion

    [System.NonSerialized]
    public PlayData_GuildRaid Data_Raid;
    [System.NonSerialized]
    public SaveData_GuildRaidInfo Data_RaidInfo;
    public List<UIScrollItem_Unit> List_MyUnits = new List<UIScrollItem_Unit>();

    /// <summary>
    /// Pending-request guard: each send adds the value Send_NetworkMessage returns, and
    /// Result_Network subtracts the nMessageID it receives; any non-zero value blocks clicks,
    /// messages and the timed refresh.
    /// </summary>
    public int nNetworkStatus;

    #region <<<< 탭 변수 >>>>
    /// <summary>
    /// Reward rows for the current raid info, kept between visits to tab 4 and rebuilt only when
    /// the first entry's InfoID no longer matches.
    /// </summary>
    public List<SaveData_GuildRaidRewardInfo> List_RewardInfo = new List<SaveData_GuildRaidRewardInfo>();
    /// <summary>
    /// -1 until the first Set_Tap; 0 is the main view with no overlay tab, 1 to 4 select an
    /// overlay.
    /// </summary>
    public int Current_Tap = -1;
    public DateTime EndTime;
    /// <summary>
    /// Seconds until the next automatic refresh; after a successful refresh it is reset from the
    /// server's GuildRaid_Refresh_Time.
    /// </summary>
    public float Refresh_Left_Time = 60.0f;
    #endregion


    #region <<<< Guild_Raid_Info 변수 >>>>
    public List<PlayData_GuildUserInfo> List_Ranking_Users = new List<PlayData_GuildUserInfo>();
    #endregion

    #region <<<< 부모 타입 >>>>
    /// <summary>
    /// Only one parent is set, depending on which Init overload ran; the other stays null.
    /// </summary>
    UIControl_0900_Guild Parents_Guild;
    UIControl_0700_Game_Single_New Parents_Single;
    #endregion

    public void Init(UIControl_0900_Guild parents)
    {
        Parents_Guild = parents;


        Init();
    }

    public void Init(UIControl_0700_Game_Single_New parents)
    {
        Parents_Single = parents;

        Init();
    }

    /// <summary>
    /// Disables start, reward view and ranking view when no raid is running. The reward button is
    /// left to Set_Tap, which sets it from Is_CanGetReward.
    /// </summary>
    void Init()
    {
        Data_Raid = Document.PlayingData.GuildRaid;

        Control_SelectTeam.Init();

        if (Data_Raid.Status == Guild_Raid_Status.None)
        {
            Text_RaidTitle.text = TranslateMessage.Write(Message_Translate.알림_진행레이드없음);
            Text_RaidDescription.text = TranslateMessage.Write(Message_Translate.알림_보스설정_설명);
            Text_LeftTime.text = string.Empty;

            Progress_BossHP.gameObject.SetActive(false);

            Btn_StartGame.isEnabled = false;
            Btn_RewardView.isEnabled = false;
            Btn_RankingView.isEnabled = false;

            Btn_GetReward.isEnabled = false;
        }
        else
        {
            Btn_StartGame.isEnabled = true;
            Btn_RewardView.isEnabled = true;
            Btn_RankingView.isEnabled = true;
        }

        Set_Tap(0);
    }

    /// <summary>
    /// Asks the server for fresh raid info; the reply is handled in Result_Network under
    /// Guild_Raid_Refresh_Info.
    /// </summary>
    void Refresh()
    {
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Raid_Refresh_Info, Result_Network);
    }

    /// <summary>
    /// Counts down only while no request is pending. Once the timer drops below zero, Refresh
    /// raises nNetworkStatus, which stops further sends until the result arrives.
    /// </summary>
    void LateUpdate()
    {
        if (nNetworkStatus > 0)
            return;

        Refresh_Left_Time -= Time.deltaTime;

        if (Refresh_Left_Time < 0.0f)
        {
            Refresh();
        }
    }

    public void Update_UI()
    {
        Debug.Log("Update_UI()");

        // The trailing 0 placeholder keeps zero visible: 1234567 shows as "1,234,567" and 0 as
        // "0".
        Text_MyOrderPoint2.text = string.Format("{0:#,###,##0}", Document.PlayingData.UserDB.Order);
        Text_GuildAP.text = string.Format("{0:#,###,###,##0} AP", Document.PlayingData.MyGuild.AP);

        switch (Current_Tap)
        {
            case 1:
                // Each tab list is built only while its ItemCount is 0, so returning to a tab
                // reuses the earlier list. The ranking list is rebuilt after a refresh because
                // Result_Network resets its ItemCount.
                if (ScrollView_RaidInfo.ItemCount == 0)
                {
                    ScrollView_RaidInfo.Init(Document.AppData.List_GuildRaidInfo.Count, ChangeIndexDelegate_RaidInfo);
                }
                break;
            case 2:
                if (ScrollView_GuildShop.ItemCount == 0)
                {
                    ScrollView_GuildShop.Init(Document.AppData.List_GuildShopItems.Count, ChangeIndexDelegate_GuildShop);
                }
                break;
            case 3: //랭킹
                if (ScrollView_Ranking.ItemCount == 0)
                {
                    Make_GuildRaid_Ranking();
                    ScrollView_Ranking.Init(List_Ranking_Users.Count, ChangeIndexDelegate_GuildRaidRanking);
                }
                break;
            case 4: //보상
                if (ScrollView_Reward.ItemCount == 0)
                {
                    // Drops the cached rewards when they belong to a different raid info than the
                    // current one.
                    if ((List_RewardInfo.Count > 0) &&
                        (List_RewardInfo[0].InfoID != Document.PlayingData.GuildRaidInfo.ID))
                    {
                        List_RewardInfo.Clear();
                    }

                    if (List_RewardInfo.Count == 0)
                    {
                        for (int i = 0; i < Document.AppData.List_GuildRaidRewardInfo.Count; i++)
                        {
                            if (Document.AppData.List_GuildRaidRewardInfo[i].InfoID == Document.PlayingData.GuildRaidInfo.ID)
                            {
                                List_RewardInfo.Add(Document.AppData.List_GuildRaidRewardInfo[i]);
                            }
                        }
                    }

                    ScrollView_Reward.Init(List_RewardInfo.Count, ChangeIndexDelegate_GuildReward);
                }
                break;
        }

        // Everything below depends on Data_RaidInfo having been set by Set_Tap from a valid
        // RaidInfoID.
        if (Document.PlayingData.GuildRaid.Status == Guild_Raid_Status.None)
        {
            Progress_BossHP.gameObject.SetActive(false);
        }
        else
        {
            Progress_BossHP.gameObject.SetActive(true);

            Text_LeftTime.text = string.Format(TranslateMessage.Write(Message_Translate.표시_생성), Util.TimeToAgo(Data_Raid.StartTime));
            Text_GuildAP.text = string.Format("{0:#,###,###,##0} AP", Document.PlayingData.MyGuild.AP);

            // Removes the previous boss model so repeated updates do not stack copies under
            // Obj_BossPosition.
            if (UnitObj_Boss != null)
            {
                Destroy(UnitObj_Boss.gameObject);
            }

            int idx = Data_RaidInfo.BossIdx;
            Data_Unit data = Document.Data.Get_UnitData(idx);

            GameObject tObj = NGUITools.AddChild(Obj_BossPosition, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
            UnitObj_Boss = tObj.GetComponent<UIItem_Unit>();
            Debug.Log(UnitObj_Boss);
            // Units whose Container_Index is 900 get an extra fixed scale and a rotation of 150
            // degrees around Y after the model is placed.
            if (data.Container_Index == 900)
            {
                UnitObj_Boss.Set_3DHero(this, data, 152.0f);
                UnitObj_Boss.Hero_Transform.localScale = new Vector3(456.0f, 456.0f, 100.0f);
                UnitObj_Boss.Hero_Transform.localEulerAngles = new Vector3(0.0f, 150.0f, 0.0f);
            }
            else
            {
                data = Document.Data.Get_UnitData(idx);
                UnitObj_Boss.Set_3DHero(this, data, 152.0f);
            }

            // Casting to float avoids integer division: 6 players out of 20 gives 0.3, shown as 30
            // percent.
            float ap = (float)Data_Raid.Count_Play_User / Document.PlayingData.MyGuild.User_Count;
            Text_RaidDescription.text = string.Format(TranslateMessage.Write(Message_Translate.표시_참가인원), Data_Raid.Count_Play_User, Document.PlayingData.MyGuild.User_Count, Mathf.RoundToInt(ap * 100.0f));
            Text_LeftTime.text = string.Format(TranslateMessage.Write(Message_Translate.표시_생성), Util.TimeToAgo(Data_Raid.StartTime));

            Text_RaidTitle.text = Data_RaidInfo.Title;

            // Remaining HP as a 0 to 1 fraction for the bar: 2500 of 10000 gives 0.25, and the
            // label reads "2,500 / 10,000 (25%)".
            float bossHp = (float)Data_Raid.Left_BossHP / Data_RaidInfo.Max_BossHP;
            string imageName = string.Format("icon_hero_{0}.png", Data_RaidInfo.BossIdx);
            Debug.Log(imageName);
            Progress_BossHP.value = bossHp;

            Text_BossHP.text = string.Format("{0:#,###,###,##0} / {1:#,###,###,##0} ({2}%)", Data_Raid.Left_BossHP, Data_RaidInfo.Max_BossHP, Mathf.RoundToInt(bossHp * 100.0f));


            if (Data_Raid.Status == Guild_Raid_Status.Play)
            {

                // The start button is enabled only while the raid is in Play and plays remain.
                if (Data_Raid.Left_RaidPlayCount > 0)
                {
                    Btn_StartGame.isEnabled = true;
                }
                else
                {
                    Btn_StartGame.isEnabled = false;
                }

                // Shows remaining plays against the server maximum, for example "2 / 3".
                Text_LeftPlayCount.text = string.Format("{0} / {1}", Data_Raid.Left_RaidPlayCount, Document.ServerData.Max_RaidPlayCount);
                Text_LeftTime.text = string.Format(TranslateMessage.Write(Message_Translate.표시_생성), Util.TimeToAgo(Data_Raid.StartTime));
            }
            else if (Data_Raid.Status == Guild_Raid_Status.Closing)
            {
                Btn_StartGame.isEnabled = false;
                Text_LeftPlayCount.text = string.Format("{0} / {1}", Data_Raid.Left_RaidPlayCount, Document.ServerData.Max_RaidPlayCount);
                Text_LeftTime.text = TranslateMessage.Write(Message_Translate.표시_마감중);
                Btn_StartGame.mText = TranslateMessage.Write(Message_Translate.알림_마감중);
            }
            else if (Data_Raid.Status == Guild_Raid_Status.Closed)
            {
                Text_LeftTime.text = TranslateMessage.Write(Message_Translate.알림_레이드성공);
                Btn_StartGame.isEnabled = false;
                Btn_StartGame.mText = TranslateMessage.Write(Message_Translate.표시_레이드성공);
            }
            else if (Data_Raid.Status == Guild_Raid_Status.Fail)
            {
                Text_LeftTime.text = TranslateMessage.Write(Message_Translate.알림_레이드실패);
                Btn_StartGame.isEnabled = false;
                Btn_StartGame.mText = TranslateMessage.Write(Message_Translate.표시_레이드완료);
            }
        }
    }

    #region <<<< 보상받기, 시작하기 버튼 >>>>

    /// <summary>
    /// Starts a raid battle only if no request is pending and both inventories have room for the
    /// battle's results.
    /// </summary>
    public void OnClick_StartGame()
    {
        if (nNetworkStatus != 0)
        {
            return;
        }

        // Requires two free hero slots: with a maximum of 100, a count of 99 gives 99 + 1 >= 100
        // and opens the expand prompt instead.
        if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
        {
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
            return;
        }

        // Requires five free item slots, using the same >= test with a margin of 4.
        if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
        {
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughEquipInven_Expand));
            return;
        }

        // World 80 with the raid's StageIndex identifies the raid stage for the battle scene that
        // starts next.
        Document.PlayingData.Selected_World = 80;
        Document.PlayingData.Selected_Stage = Data_RaidInfo.StageIndex;
        Manager_MainMenu.Instance.Start_BattleScene();
    }

    /// <summary>
    /// Yes on either inventory prompt opens the shop popup with argument 1; No does nothing.
    /// </summary>
    void DelegatePopup_YesExpandInventory(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(1);
    }

    /// <summary>
    /// Sends the reward claim; the amount received is shown by Result_Network.
    /// </summary>
    public void OnClick_GetReward()
    {
        if (nNetworkStatus != 0)
        {
            return;
        }

        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Raid_Recv_Reward, Result_Network);
    }
    #endregion

    #region <<<< 탭 열고 닫기 >>>>
    public void OnClick_CloseTap()
    {
        Set_Tap(0);
    }

    public void OnClick_RankingTap()
    {
        Set_Tap(3);
    }

    public void OnClick_RewardTap()
    {
        Set_Tap(4);
    }

    /// <summary>
    /// The shop tab opens only when the server's Version_Contents is at least 1004; below that a
    /// notice is shown and the tab stays unchanged.
    /// </summary>
    public void OnClick_GuildShop()
    {
        if (Document.ServerData.Version_Contents < 1004)
        {
            Manager_Popup.Create_Alert("Coming soon !");
            return;
        }

        Set_Tap(2);
    }

    public void OnClick_SetBoss()
    {
        Set_Tap(1);
    }

    /// <summary>
    /// Moves tab panels 1 and up: the chosen one to z -400 and the rest to z 100000. Panel 0 is
    /// never moved, and Set_Tap(0) pushes every overlay away.
    /// </summary>
    void Set_Tap(int nTap)
    {
        for (int i = 1; i < Obj_Taps.Length; i++)
        {
            if (nTap == i)
            {
                Obj_Taps[i].gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -400.0f);
            }
            else
            {
                Obj_Taps[i].gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 100000.0f);
            }
        }

        Current_Tap = nTap;

        // Enables the reward button and shows the claimable count only when Is_CanGetReward is
        // positive.
        Debug.LogWarning(Document.PlayingData.GuildRaid.Is_CanGetReward);
        if (Document.PlayingData.GuildRaid.Is_CanGetReward > 0)
        {
            Text_CanGetRewardCount.text = Document.PlayingData.GuildRaid.Is_CanGetReward.ToString();
            Btn_GetReward.isEnabled = true;
        }
        else
        {
            Btn_GetReward.isEnabled = false;
        }

        Progress_BossHP.gameObject.SetActive(true);
        if ((Data_Raid.RaidInfoID != -1) && (Data_Raid.RaidInfoID < Document.AppData.List_GuildRaidInfo.Count))
        {
            Data_RaidInfo = Document.AppData.List_GuildRaidInfo[Data_Raid.RaidInfoID];
        }

        if (Data_Raid.Status != Guild_Raid_Status.None)
        {
            // Raid end time is start time plus the server gap plus the raid length: a gap of 30
            // seconds and 60 minutes ends 1 hour 30 seconds after StartTime.
            EndTime = Data_Raid.StartTime.AddSeconds(Document.ServerData.Gap_Seconds).AddMinutes(Data_RaidInfo.EndTimeMinute);
        }

        Update_UI();

        if (nNetworkStatus != 0)
        {
            return;
        }
    }
    #endregion

    #region <<<< New Draggalbe Panel >>>>
    /// <summary>
    /// Fills one set-boss row from the raid info at the same index, passing this control to the
    /// row.
    /// </summary>
    void ChangeIndexDelegate_RaidInfo(UIListItem item, int index)
    {
        UIScrollItem_SetBoss tItem = item.Target.GetComponent<UIScrollItem_SetBoss>();
        tItem.Set_Data(this, Document.AppData.List_GuildRaidInfo[index]);
    }
    #endregion

    /// <summary>
    /// nMsg 0 asks the server to open a raid, with nValue sent as the request argument; other
    /// values are ignored, and so is every message while a request is pending.
    /// </summary>
    public void OnExcute_Message(int nMsg, int nValue)
    {
        if (nNetworkStatus != 0)
        {
            return;
        }

        switch (nMsg)
        {
            case 0:
                #region <<<< 레이드 시작 요청 >>>>
                nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Raid_Open, Result_Network, nValue);
                #endregion
                break;
        }
    }

    /// <summary>
    /// The status-dependent UI is updated only on OK, but the message id is always subtracted.
    /// That way a failed request still releases the pending guard.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
        if (error == ResultCode.OK)
        {
            switch (msg)
            {
                case Network_Message_Type.Guild_Raid_Open:
                    {
                        // After a raid opens, the current tab is redrawn so the new status, boss
                        // and buttons appear.
                        Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_보스레이드_오픈));

                        #region <<<< 탭 정보 업데이트 >>>>
                        Set_Tap(Current_Tap);
                        Update_UI();
                        #endregion
                    }
                    break;
                case Network_Message_Type.Guild_Raid_Recv_Reward:
                    {
                        Set_Tap(Current_Tap);
                        // The result object is unboxed as the reward amount; a null result shows
                        // 0.
                        int result = 0;
                        if (objResultData != null)
                        {
                            result = (int)objResultData;
                        }
                        Manager_Popup.Create_Alert(string.Format(TranslateMessage.Write(Message_Translate.알림_보스레이드_보상), result));
                    }
                    break;
                case Network_Message_Type.Guild_Raid_Refresh_Info:
                    {
                        // Clearing the ranking count forces Make_GuildRaid_Ranking to run again on
                        // the next ranking view.
                        ScrollView_Ranking.ItemCount = 0;
                        Set_Tap(Current_Tap);
                        Refresh_Left_Time = Document.ServerData.GuildRaid_Refresh_Time;
                    }
                    break;
            }
        }

        nNetworkStatus -= nMessageID;
    }

    /// <summary>
    /// Builds the ranking from guild members whose status is Enable, sorts them and writes 1-based
    /// positions into each member's RaidRanking.
    /// </summary>
    void Make_GuildRaid_Ranking()
    {
        List_Ranking_Users.Clear();

        for (int i = 0; i < Document.PlayingData.List_GuildUserInfo.Count; i++)
        {
            if (Document.PlayingData.List_GuildUserInfo[i].User_Status == Guild_User_Status.Enable)
            {
                List_Ranking_Users.Add(Document.PlayingData.List_GuildUserInfo[i]);
            }
        }

        List_Ranking_Users.Sort(Sort_Ranking);

        for (int i = 0; i < List_Ranking_Users.Count; i++)
        {
            List_Ranking_Users[i].RaidRanking = i + 1;
        }
    }

    /// <summary>
    /// Orders by total raid damage from high to low; on equal damage the lower UserID comes first.
    /// For example, 500 ranks above 300, and with equal damage user 3 ranks above user 7.
    /// </summary>
    int Sort_Ranking(PlayData_GuildUserInfo a, PlayData_GuildUserInfo b)
    {
        if (a.Total_RaidDamage > b.Total_RaidDamage)
            return -1;

        if (a.Total_RaidDamage < b.Total_RaidDamage)
            return 1;

        if (a.UserID < b.UserID)
            return -1;

        return 1;
    }
    /// <summary>
    /// Fills one ranking row from the sorted member list at the given index.
    /// </summary>
    void ChangeIndexDelegate_GuildRaidRanking(UIListItem item, int index)
    {
        UIScrollItem_GuildRaidRanking tItem = item.Target.GetComponent<UIScrollItem_GuildRaidRanking>();
        tItem.Set_Data(List_Ranking_Users[index]);
    }

    /// <summary>
    /// Fills one shop row from the guild shop item at the given index, passing this control to the
    /// row.
    /// </summary>
    void ChangeIndexDelegate_GuildShop(UIListItem item, int index)
    {
        Debug.Log(index);
        UIScrollItem_GuildShop tItem = item.Target.GetComponent<UIScrollItem_GuildShop>();
        tItem.Set_Data(this, Document.AppData.List_GuildShopItems[index]);
    }

    /// <summary>
    /// Fills one reward row from the cached reward list built in Update_UI.
    /// </summary>
    void ChangeIndexDelegate_GuildReward(UIListItem item, int index)
    {
        UIScrollItem_GuildReward tItem = item.Target.GetComponent<UIScrollItem_GuildReward>();
        tItem.Set_Data(List_RewardInfo[index]);
    }
}
