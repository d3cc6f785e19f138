/*
 * Runs the single-player mode selection screen. It picks a mode number, sets the title and
 * background for that mode, and shows only the matching object from List_ObjModes. OnPanel_Enter
 * takes the first mode from Manager_Game's pending menu queue, or falls back to the world map.
 * Button handlers call Set_Mode, Select_World or Select_Boss, which write the player's choice into
 * Document.PlayingData before a child controller's Init reads it. Modes 3, 8 and 9 can wait on
 * network replies, which are counted in NetworkStatus and finished in Result_Network. Set_WorldMap
 * sets locks and quest markers from progress data, and LateUpdate re-applies the boss button locks
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Modes Control. 게이밍(맵선택)??
/// </summary>
public class UIControl_0700_Game_Single_New : UIControl
{
    // Menus
    public UILabel Text_Title;

    // Mode Objects
    public GameObject[] List_ObjModes;
    /// <summary>
    /// Per-mode child controllers. Set_Mode, Result_Network and Select_Boss or Select_World call
    /// Init on the one for the chosen mode, after the selection values in Document.PlayingData are
    /// written.
    /// </summary>
    public UIControl_WorldStage Control_WorldStage;
    public UIControl_Boss Control_Boss;
    public UIControl_PVP Control_PVP;
    public UIControl_Tower Control_Tower;
    public UIControl_Tour Control_Tour;
    public UIControl_TimeAttack Control_TimeAttack;
    public UIControl_DailyDungeon Control_DailyDungeon;
    public UIControl_9300_GuildRaid Control_GuildRaid;
    public UIControl_9400_GuildBattle Control_GuildBattle;

    // Main
    public List<UIToggle> List_Toggle_Leveling;
    /// <summary>
    /// World buttons and their mark sprites are indexed together by world number. Set_WorldMap and
    /// LateUpdate assume List_SprWorldMark is at least as long as List_BtnWorlds.
    /// </summary>
    public List<UIButton> List_BtnWorlds;
    public List<UISprite> List_SprWorldMark;
    /// <summary>
    /// Boss buttons. LateUpdate reads a four-digit unit index from each button's name, so the names
    /// must hold digits at characters 9 to 12.
    /// </summary>
    public List<UIButton> List_Btn_Boss;
    /// <summary>
    /// Mode buttons. Set_WorldMap locks indexes 0 to 3 by progress, and Awake hides all of them
    /// under the platform and review-version check.
    /// </summary>
    public List<UIButton> list_Btn_Mode;
    
    /// <summary>
    /// Lock captions shown over the matching list_Btn_Mode buttons when Set_WorldMap disables them.
    /// </summary>
    public UILabel Text_BtnLock_PVP;
    public UILabel Text_BtnLock_Tower;
    public UILabel Text_BtnLock_Tour;
    public UILabel Text_BtnLock_TimeAttack;

    /// <summary>
    /// Cost captions. The stage cost is written as the fixed text "5", while boss and PVP costs
    /// come from Document.ServerData.
    /// </summary>
    public UILabel Text_Stage_Cost;
    public UILabel Text_Boss_Cost;
    public UILabel Text_PVP_Cost;
    public UISprite Spr_Question;
    public UISprite Spr_NewCompletedTour;

    // Network
    int NetworkStatus = 0;

    // Selected Mode
    public int Selected_Mode = -1;

    /// <summary>
    /// Main BG
    /// </summary>
    public UITexture Texture_MainBG;

    /// <summary>
    /// Static handle set in Awake. If more than one instance wakes, the last one to run Awake is
    /// what Instance returns.
    /// </summary>
    static UIControl_0700_Game_Single_New m_this = null;
    public static UIControl_0700_Game_Single_New Instance { get { return m_this; } }

    // Use this for initialization
    void Awake()
    {
        m_this = this;
        // When Util.Get_Platform_Index() returns 2 and Global.IsIOSReviewVersion is set, every
        // mode button is deactivated. Set_WorldMap also hides their lock captions under the same
        // condition.
        if (Util.Get_Platform_Index() == 2 && Global.IsIOSReviewVersion)
        {
            foreach (UIButton btnMode in list_Btn_Mode)
            {
                btnMode.gameObject.SetActive(false);
            }
        }
    }

    public override void OnPanel_Enter()
    {
        // Resetting Selected_Mode to -1 makes sure the Set_Mode call below is never skipped by its
        // same-mode guard, even if the panel is re-entered with the mode it had before.
        base.OnPanel_Enter();

        Selected_Mode = -1;

        Debug.LogWarning("Leveling : " + Document.PlayingData.Selected_Leveling);
        Debug.LogWarning("Leveling : " + Document.PlayingData.Selected_Leveling);
        Debug.LogWarning("Leveling : " + Document.PlayingData.Selected_Leveling);

        Debug.Log("!! : " + Manager_Game.Instance.List_MenuLoading.Count);

        Text_Stage_Cost.text = "5";
        Text_Boss_Cost.text = Document.ServerData.Cost_BossRaid.ToString();
        Text_PVP_Cost.text = Document.ServerData.Cost_PVP.ToString();

        // A queued menu entry is consumed here, so it opens the screen only once. int.Parse throws
        // on a non-numeric entry, and the entry has already been read but not yet removed when
        // that happens.
        if (Manager_Game.Instance.List_MenuLoading.Count > 0)
        {
            int nMode = int.Parse(Manager_Game.Instance.List_MenuLoading[0]);

            Manager_Game.Instance.List_MenuLoading.RemoveAt(0);

            Set_Mode(nMode);
        }
        else
        {
            Set_Mode(0);
        }

    }

    /// <summary>
    /// Sets HasCompletedTour to true if any tour in List_Tours has status Ready_Reward, and false
    /// otherwise, including when the list is empty. Set_WorldMap reads this flag to show
    /// Spr_NewCompletedTour.
    /// </summary>
    void CheckTourList()
    {
        int nCount = 0;

        for (int i = 0; i < Document.PlayingData.List_Tours.Count; i++)
        {
            if (Document.PlayingData.List_Tours[i].TourStatus == Tour_Status.Ready_Reward) {
                nCount++;
            }
        }

        if (nCount > 0)
        {
            Document.PlayingData.HasCompletedTour = true;
        }
        else
        {
            Document.PlayingData.HasCompletedTour = false;
        }
    }

    #region [ UI 이벤트 ]

    /// <summary>
    /// 뒤로가기버튼 클릭시 이전으로 이동.
    /// </summary>
    public void OnClick_BackStep()
    {
        Debug.LogWarning("OnClick_BackStep : " + Selected_Mode);

        // Mode 0 leaves the screen entirely. Every other mode returns to the world map through
        // Set_Mode(0), after any mode-specific cleanup.
        switch (Selected_Mode)
        {
            case 0: // Story, World Map
                Manager_MainMenu.Instance.OnClick_Back();
                break;
            case 1: // In World Map, Select Story
                Set_Mode(0);
                break;
            case 2: // Boss
                Control_Boss.Release_Boss();
                Set_Mode(0);
                break;
            // CheckTourList must run before Set_Mode(0), because Set_Mode(0) redraws the world map
            // and reads HasCompletedTour to decide whether the new-tour sprite shows.
            case 5: // Tour
                Control_Tour.PartyView.Hide_HeroList();
                CheckTourList();
                Set_Mode(0);
                break;
            default:
                Set_Mode(0);
                break;
        }
    }

    /// <summary>
    /// 파티 정보 갱신.
    /// </summary>
    public void OnClick_HeroParty()
    {
        // Swaps to the 3D background and moves this panel to local z 10000 while the party popup
        // is open. Close_HeroPopup is passed as the popup's close callback and undoes both steps.
        Manager_MainMenu.Instance.BG_3D_In.SetActive(true);
        Manager_MainMenu.Instance.BG_2D.gameObject.SetActive(false);

        transform.localPosition = new Vector3(0, 0, 10000);

        UIPopup_Contents popup;
        Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Party, this, null, Close_HeroPopup, null, out popup);
    }

    /// <summary>
    /// 레벨 선택.
    /// </summary>
    public void OnClick_Level(UIMessage msg)
    {
        // Stores the chosen difficulty level and redraws the map without changing Selected_Mode.
        // The toggles, world buttons, boss buttons and quest marker all depend on
        // Selected_Leveling.
        Document.PlayingData.Selected_Leveling = msg.Value;
        Set_WorldMap();
    }

    public void Close_HeroPopup(UIPopup popup)
    {
        transform.localPosition = new Vector3(0, 0, 0);

        Manager_MainMenu.Instance.BG_3D_In.SetActive(false);
        Manager_MainMenu.Instance.BG_2D.gameObject.SetActive(true);
    }

    /// <summary>
    /// 레벨 외의 모드 선택.
    /// </summary>
    public void OnClick_OtherMode(UIMessage msg)
    {
        // On content versions below 1007, only modes 3 to 7 open directly. Mode 8 also needs
        // version 1004 or higher, mode 9 always shows "Coming soon", and any other value does
        // nothing. From version 1007 on, every value goes straight to Set_Mode.
        if (Document.ServerData.Version_Contents < 1007)
        {
            switch (msg.Value)
            {
                case 9:
                    Manager_Popup.Create_Alert(new string[] { "Coming soon" });
                    break;

                case 8:
                    if (Document.ServerData.Version_Contents >= 1004)
                        Set_Mode(msg.Value);
                    else
                        Manager_Popup.Create_Alert(new string[] { "Coming soon" });
                    break;

                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    Set_Mode(msg.Value);
                    break;
            }
        }
        else
            Set_Mode(msg.Value);
    }

    public void OnClick_Toggle_Leveling(UIMessage msg) {
    }

    /// <summary>
    /// 보스 선택.
    /// </summary>
    public void OnClick_Boss(UIMessage msg)
    {
        Select_Boss(msg.Value);
    }

    /// <summary>
    /// 월드 선택.
    /// </summary>
    public void OnClick_World(UIMessage msg)
    {
        Select_World(msg.Value);
    }

    /// <summary>
    /// 전투 시작.
    /// </summary>
    public void OnClick_StartGame()
    {
        // Mode 1 runs three checks in order and stops at the first that fails, each offering a
        // shop popup. The stage is found from the current Selected_Leveling, Selected_World and
        // Selected_Stage, which Select_World and Control_WorldStage set.
        if (Selected_Mode == 1)         // 스테이지
        {
            Data_Stage stage = Document.Data.Find_Stage(Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage);
            if (Document.PlayingData.LeftEnergy < stage.Payment_Cost)
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesChargeEnergy, null, TranslateMessage.Write(Message_Translate.경고_에너지부족_상점));
                return;
            }

            // Blocks when one more hero would reach the cap. For example, with 49 heroes and a max
            // of 50, 49 + 1 >= 50 stops the battle.
            if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
                return;
            }

            // Leaves room for four more items. For example, with a max of 100, a count of 96
            // already blocks, because 96 + 4 >= 100.
            if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughEquipInven_Expand));
                return;
            }

            Manager_MainMenu.Instance.Start_BattleScene();
        }
        else if (Selected_Mode == 2)
        {
            // 보스는 호출하지 않음.
        }
        else if (Selected_Mode == 3)     // 아레나전
        {
            // Only exactly zero tickets blocks the start here.
            if (Document.PlayingData.LeftTicket == 0)
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesChargeTicket, null, TranslateMessage.Write(Message_Translate.질답_티켓부족_상점));
                return;
            }

            // Arena battles use fixed selection values, which Start_BattleScene is then left to
            // read.
            Document.PlayingData.Selected_World = 60;
            Document.PlayingData.Selected_Stage = 0;
            Manager_MainMenu.Instance.Start_BattleScene();
        }
    }

    /// <summary>
    /// Yes-callbacks for the popups in OnClick_StartGame. Each one opens Show_ShopPopup with a
    /// different index.
    /// </summary>
    void DelegatePopup_YesExpandInventory(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(1);
    }

    void DelegatePopup_YesChargeEnergy(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(2);
    }

    void DelegatePopup_YesChargeTicket(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(3);
    }

    #endregion

    #region 모드

    /// <summary>
    /// Switches to a mode and does nothing if it is already selected. Modes 3, 8 and 9 return early
    /// and leave OnOff_Mode_Object to Result_Network when they must wait for the server. The other
    /// modes fall through to it at the end.
    /// </summary>
    void Set_Mode(int nMode)
    {
        if (nMode == Selected_Mode)
            return;

        Selected_Mode = nMode;

        switch (Selected_Mode)
        {
            case 0:     // Main
                Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_월드맵);
                // The world map redraw runs on every return to mode 0, so locks and markers
                // reflect progress made in other modes.
                Set_WorldMap();
                break;
            case 1:
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_모험하기);
                break;
            case 2:
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_보스레이드);
                break;
            case 3:         // 콜로세움
                Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                Debug.Log("Manager_Network.Send_NetworkMessage");
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_콜로세움);
                // The request's message id is added to NetworkStatus, and Result_Network subtracts
                // it again. The PVP object and Control_PVP.Init are only shown once the counter is
                // back to zero.
                NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.User_Rank, Result_Network, null);
                return;
            case 4:         // 시련의탑
                Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_tower.png", 1287, 724);
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_시련의탑);
                Control_Tower.Init();
                break;
            case 5:
                Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_용병탐험);
                Control_Tour.Init();
                break;
            case 6:         // 타임어택
                Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                Text_Title.text = TranslateMessage.Write(Message_Translate.표시_타임어택);
                Control_TimeAttack.Init();
                break;
            case 7:         // 요일던전
                Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                Text_Title.text = TranslateMessage.Write(Message_Translate.요일던전);
                Control_DailyDungeon.Init();
                break;
            case 8:
                // A negative Guild_ID means no guild. The mode falls back to 0 with an alert, and
                // no mode object is toggled.
                if (Document.PlayingData.UserDB.Guild_ID < 0)
                {
                    Manager_Popup.Create_Alert(new string[] { TranslateMessage.Write(Message_Translate.알림_길드레이드불가) });
                    Selected_Mode = 0;
                }
                else if (Document.PlayingData.MyGuild_User == null)
                {
                    // The guild member list is fetched first when it is not cached. Result_Network
                    // then finishes the setup for mode 8 or 9, whichever is still selected.
                    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_User_List, Result_Network, Document.PlayingData.UserDB.Guild_ID, Guild_User_Status.Enable);
                }
                else
                {
                    OnOff_Mode_Object();
                    Text_Title.text = TranslateMessage.Write(Message_Translate.길드레이드);
                    Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                    Control_GuildRaid.Init(this);
                }
                return;
            case 9:
                // Mode 9 uses the same guild-list wait as mode 8 but has no guild-membership check
                // of its own.
                if (Document.PlayingData.MyGuild_User == null)
                {
                    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_User_List, Result_Network, Document.PlayingData.UserDB.Guild_ID, Guild_User_Status.Enable);
                }
                else
                {
                    OnOff_Mode_Object();
                    Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                    Text_Title.text = TranslateMessage.Write(Message_Translate.길드점령전);
                    Control_GuildBattle.Init(this);
                }
                return;
        }

        OnOff_Mode_Object();
    }


    /// <summary>
    /// Activates only the entry whose index equals Selected_Mode. With -1, or a mode past the
    /// array's end, every entry is deactivated.
    /// </summary>
    void OnOff_Mode_Object()
    {
        for (int i = 0; i < List_ObjModes.Length; i++)
        {
            if (i == Selected_Mode)
                List_ObjModes[i].SetActive(true);
            else
                List_ObjModes[i].SetActive(false);
        }
    }

    /// <summary>
    /// 서버 응답.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

        // The reply's id is subtracted before the error check, so NetworkStatus stays balanced
        // even when a request fails. For example, with requests 7 and 9 pending (status 16), the
        // reply to 7 leaves 9, and only the reply to 9 brings it to zero.
        NetworkStatus -= nMessageID;

        // On an error reply the mode object is never shown, and the child controller is not
        // initialised.
        if (error < 0)
            return;

        switch (msg)
        {
            case Network_Message_Type.User_Rank:
                if (NetworkStatus == 0)
                {
                    OnOff_Mode_Object();
                    Control_PVP.Init();
                }
                break;

            case Network_Message_Type.Guild_User_List:
                if (NetworkStatus == 0)
                {
                    OnOff_Mode_Object();

                    // Selected_Mode decides which guild screen the member list was fetched for, so
                    // it must not change while the request is pending.
                    if (Selected_Mode == 8)
                    {
                        Text_Title.text = TranslateMessage.Write(Message_Translate.길드레이드);
                        Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                        Control_GuildRaid.Init(this);
                    }
                    else if (Selected_Mode == 9)
                    {
                        Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_map.png", 1287, 724);
                        Text_Title.text = TranslateMessage.Write(Message_Translate.길드점령전);
                        Control_GuildBattle.Init(this);
                    }
                }
                break;
        }

    }

    #endregion

    #region [ World Map ]

    /// <summary>
    /// Shows the quest marker, creating it lazily under the world-stage panel at half size.
    /// </summary>
    void Show_Spr_Question()
    {
        // Spr_Question is created only once and then reused. Each placement in Set_WorldMap moves
        // the same sprite, so the last placement wins.
        if (Spr_Question == null)
        {
            Spr_Question = NGUITools.AddChild(Control_WorldStage.gameObject, Manager_Resource.Instance.Prefab_Spr_Question.gameObject).GetComponent<UISprite>();
            Spr_Question.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        Spr_Question.gameObject.SetActive(true);
    }

    /// <summary>
    /// 월드맵 세팅.
    /// </summary>
    void Set_WorldMap()
    {
        // Mode buttons are locked by the highest cleared stage level: below 6 locks index 2, below
        // 8 (or a content version of 1002 or lower) locks index 0, below 101 locks index 1, and
        // below 104 locks index 3.
        if (Document.PlayingData.Get_MaxLevelWorldStage < 6)
        {
            Text_BtnLock_Tour.gameObject.SetActive(true);
            Text_BtnLock_Tour.text = TranslateMessage.Write(Message_Translate.표시_탐험_오픈_목표);
            list_Btn_Mode[2].isEnabled = false;
        }

        // The PVP caption shows "Coming Soon" on content version 1002 or lower, and the unlock
        // goal text otherwise.
        if (Document.PlayingData.Get_MaxLevelWorldStage < 8 || Document.ServerData.Version_Contents <= 1002)
        {
            if (Document.ServerData.Version_Contents > 1002)
            {
                Text_BtnLock_PVP.text = TranslateMessage.Write(Message_Translate.표시_콜로세움_오픈_목표);
            }
            else
            {
                Text_BtnLock_PVP.text = "Coming Soon";
            }
            Text_BtnLock_PVP.gameObject.SetActive(true);
            list_Btn_Mode[0].isEnabled = false;
        }

        if (Document.PlayingData.Get_MaxLevelWorldStage < 101)
        {
            Text_BtnLock_Tower.gameObject.SetActive(true);
            Text_BtnLock_Tower.text = TranslateMessage.Write(Message_Translate.Info_Open_Tower);
            list_Btn_Mode[1].isEnabled = false;
        }

        if (Document.PlayingData.Get_MaxLevelWorldStage < 104)
        {
            Text_BtnLock_TimeAttack.gameObject.SetActive(true);
            Text_BtnLock_TimeAttack.text = TranslateMessage.Write(Message_Translate.표시_길드_오픈_목표);
            list_Btn_Mode[3].isEnabled = false;
        }

        if (Document.PlayingData.HasCompletedTour)
        {
            Spr_NewCompletedTour.gameObject.SetActive(true);
        }
        else
        {
            Spr_NewCompletedTour.gameObject.SetActive(false);
        }

        // Leveling Stage Toggle
        for (int i = 0; i < List_Toggle_Leveling.Count; i++)
        {
            GameObject go = List_Toggle_Leveling[i].transform.FindChild("Spr_Lock").gameObject;

            if (i <= Document.PlayingData.Max_Leveling)
            {
                go.gameObject.SetActive(false);

                if (i == Document.PlayingData.Selected_Leveling)
                {
                    List_Toggle_Leveling[i].value = true;
                }
                else
                {
                    List_Toggle_Leveling[i].GetComponent<UIButton>().isEnabled = true;
                }
            }
            else
            {
                go.gameObject.SetActive(true);
                List_Toggle_Leveling[i].GetComponent<UIButton>().isEnabled = false;
            }

            // Toggle 2 is forced locked below content version 1004, whatever the player's
            // progress, because this check runs after the progress check.
            if (i == 2 && Document.ServerData.Version_Contents < 1004)
            {
                go.gameObject.SetActive(true);
                List_Toggle_Leveling[i].GetComponent<UIButton>().isEnabled = false;
            }
        }

        // The marker is hidden before the quest checks below, so it only shows again if one of
        // them places it.
        if (Spr_Question != null)
            Spr_Question.gameObject.SetActive(false);

        // At the highest unlocked difficulty, worlds up to Current_Max_World open and later ones
        // lock. For example, with a Current_Max_World of 2, worlds 0 to 2 show "stage_open" and 3
        // onward are disabled. At a lower difficulty, every world opens.
        if (Document.PlayingData.Selected_Leveling == Document.PlayingData.Max_Leveling)
        {
            for (int i = 0; i < List_BtnWorlds.Count; i++)
            {
                List_BtnWorlds[i].Label.text = Document.Get_HashText_Name(Document.Data.Find_World(i));
                List_BtnWorlds[i].gameObject.SetActive(true);

                List_SprWorldMark[i].Set_ChangeSprite("stage_lock");

                if (i > Document.PlayingData.Current_Max_World)
                {
                    List_BtnWorlds[i].isEnabled = false;
                    List_SprWorldMark[i].Set_ChangeSprite("stage_lock");
                }
                else {
                    List_SprWorldMark[i].Set_ChangeSprite("stage_open");
                }
            }
        }
        else if (Document.PlayingData.Selected_Leveling < Document.PlayingData.Max_Leveling)
        {
            // 이전 월드 최대 레벨
            for (int i = 0; i < List_BtnWorlds.Count; i++)
            {
                List_SprWorldMark[i].Set_ChangeSprite("stage_open");
                List_BtnWorlds[i].Label.text = Document.Get_HashText_Name(Document.Data.Find_World(i));
                List_BtnWorlds[i].GetComponent<UIButton>().isEnabled = true;
            }
        }

        // Entries whose Idx is 5 or higher are skipped. Boss names use the list position i, so i =
        // 2 reads unit 8100 + 200 = 8300.
        for (int i = 0; i < Document.Data.List_WorldData.Count; i++)
        {
            if (Document.Data.List_WorldData[i].Idx >= 5) // 던전 수평
                continue;

            List_Btn_Boss[i].Label.text = Document.Get_HashText_Name(Document.Data.Get_UnitData(8100 + i * 100)); // 보스 이름.

            if (Document.PlayingData.Selected_Leveling < Document.PlayingData.Max_Leveling)
            {
                List_Btn_Boss[i].isEnabled = true;
                List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;
            }
            else if (Document.PlayingData.Selected_Leveling == Document.PlayingData.Max_Leveling)
            {
                // At the highest difficulty, a boss opens once its world index is below
                // Max_Clear_World. The one extra combination checked below also opens it.
                if (i < Document.PlayingData.Max_Clear_World)
                {
                    List_Btn_Boss[i].isEnabled = true;
                    List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                    List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;
                }
                else
                {
                    if (Document.PlayingData.Max_Leveling == 2
                        && Document.PlayingData.Max_Clear_World == 3
                        && Document.PlayingData.Max_Clear_Stage == 8)
                    {
                        List_Btn_Boss[i].isEnabled = true;
                        List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                        List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;

                        Debug.Log("Enable");
                    }
                    else
                    {
                        List_Btn_Boss[i].isEnabled = false;
                        List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 1f;
                        List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 0f;

                        Debug.Log("Disable");
                    }
                }
            }
        }


        // For the selected difficulty, the marker goes on the first world with a quest. The break
        // there only ends the inner loop, so a later difficulty with a quest can still move the
        // marker. For another difficulty, it goes 60 units left of its toggle, and the break ends
        // the whole loop.
        for (int i = 0; i < 3; i++)
        {
            if (i == Document.PlayingData.Selected_Leveling)
            {
                for (int j = 0; j < Document.Data.List_WorldData.Count; j++)
                {
                    if (Manager_Script.Instance.Have_Quest_World(Document.PlayingData.Selected_Leveling, j))    // 몬스터 카드
                    {
                        Show_Spr_Question();
                        Spr_Question.transform.position = List_SprWorldMark[j].transform.position;

                        break;
                    }
                }
            }
            else
            {
                if (Manager_Script.Instance.Have_Quest_Level(i))
                {
                    Show_Spr_Question();
                    Spr_Question.transform.position = List_Toggle_Leveling[i].transform.position;
                    Spr_Question.transform.localPosition += new Vector3(-60f, 0f, 0f);


                    break;
                }
            }
        }

        // Boss quests are checked last, at stage 50. The marker ends up 80 units left of the last
        // boss button that has one, overriding any earlier placement.
        for (int i = 0; i < List_Btn_Boss.Count; i++) {
            if (Manager_Script.Instance.Have_Quest_Stage(Document.PlayingData.Selected_Leveling, 50, i))
            {
                Show_Spr_Question();
                Spr_Question.transform.position = List_Btn_Boss[i].transform.position;
                Spr_Question.transform.localPosition += new Vector3(-80f, 0f, 0f);
            }
        }

        // Runs last so the lock captions stay hidden under this condition, even after the checks
        // above turned them on.
        if (Util.Get_Platform_Index() == 2 && Global.IsIOSReviewVersion)
        {
            Text_BtnLock_PVP.gameObject.SetActive(false);
            Text_BtnLock_Tower.gameObject.SetActive(false);
            Text_BtnLock_Tour.gameObject.SetActive(false);
            Text_BtnLock_TimeAttack.gameObject.SetActive(false);
        }
    }


    #endregion


    void LateUpdate()
    {
        // 다른 항목에서도 보스버튼에 대한 이벤트가 일어나기에 LateUpdate로 이벤트 확인.

        for (int i = 0; i < List_Btn_Boss.Count; i++)
        {
            // Reads the four characters at position 9 of the button name as a unit index. For
            // example, a name like "Btn_Boss_8300" gives 8300. int.Parse throws if those
            // characters are not digits, and Substring throws if the name is shorter than 13
            // characters.
            int nWorldIdx = int.Parse(List_Btn_Boss[i].name.Substring(9, 4));

            int boss = i;

            // The button with index 9000 is treated as boss 9 for the Max_Clear_World comparison.
            // List position i stands for the boss number otherwise.
            if (nWorldIdx == 9000)
                boss = 9;

            // Runs every frame because other parts of the screen also change the boss buttons.
            // Re-applying here after those changes keeps the names and locks matching the current
            // progress.
            List_Btn_Boss[i].Label.text = Document.Get_HashText_Name(Document.Data.Get_UnitData(nWorldIdx)); // 보스 이름.

            if (Document.PlayingData.Selected_Leveling < Document.PlayingData.Max_Leveling)
            {
                List_Btn_Boss[i].isEnabled = true;
                List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;
            }
            else if (Document.PlayingData.Selected_Leveling == Document.PlayingData.Max_Leveling)
            {
                if (boss < Document.PlayingData.Max_Clear_World)
                {
                    List_Btn_Boss[i].isEnabled = true;
                    List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                    List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;
                }
                else
                {
                    if (Document.PlayingData.Max_Leveling == 2
                        && Document.PlayingData.Max_Clear_World == 5
                        && Document.PlayingData.Max_Clear_Stage == 8)
                    {
                        List_Btn_Boss[i].isEnabled = true;
                        List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                        List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;
                    }
                    else
                    {
                        List_Btn_Boss[i].isEnabled = false;
                        List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 1f;
                        List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 0f;
                    }
                }

            }

            // The 9000 button copies the enabled state of List_Btn_Boss[3] as it stands at this
            // point in the loop. That state is this frame's only if index 3 was already processed.
            if (nWorldIdx == 9000)
            {
                if (List_Btn_Boss[3].isEnabled)
                {
                    List_Btn_Boss[i].isEnabled = true;
                    List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 0;
                    List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 1f;
                }
                else {
                    List_Btn_Boss[i].isEnabled = false;
                    List_Btn_Boss[i].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 1f;
                    List_Btn_Boss[i].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 0f;
                }
            }
        }

        // Below content version 1007, world 5 and boss buttons 5 and 6 are forced locked after the
        // loop, so they stay closed whatever the progress checks decided.
        if (Document.ServerData.Version_Contents < 1007)
        {
            // Hide New World
            List_BtnWorlds[5].isEnabled = false;
            List_SprWorldMark[5].Set_ChangeSprite("stage_lock");

            List_Btn_Boss[5].isEnabled = false;
            List_Btn_Boss[5].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 1f;
            List_Btn_Boss[5].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 0f;

            List_Btn_Boss[6].isEnabled = false;
            List_Btn_Boss[6].transform.FindChild("Spr_Lock").GetComponent<UISprite>().alpha = 1f;
            List_Btn_Boss[6].transform.FindChild("Spr_Boss").GetComponent<UISprite>().alpha = 0f;
        }
    }

    /// <summary>
    /// Boss 9 uses background "bg_world_03.png". Other bosses use their own two-digit number, so
    /// boss 2 gives "bg_world_02.png". Selected_Boss is written before Set_Mode and before
    /// Control_Boss reads it.
    /// </summary>
    void Select_Boss(int nBossIndex)
    {
        Document.PlayingData.Selected_Boss = nBossIndex;

        if(nBossIndex==9)Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, "bg_world_03.png", 1287, 724);
        else Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, string.Format("bg_world_{0:00}.png", Document.PlayingData.Selected_Boss), 1287, 724);

        Set_Mode(2);
        Control_Boss.Init();
        Control_Boss.Set_Boss_Info(nBossIndex);
    }

    void Select_World(int nWorld)
    {
        Document.PlayingData.Selected_World = nWorld;

        // Uses the same two-digit file naming as Select_Boss. For example, world 4 loads
        // "bg_world_04.png".
        Manager_Icon.Instance.Set_Resource_Icon(Texture_MainBG, string.Format("bg_world_{0:00}.png", Document.PlayingData.Selected_World), 1287, 724);

        Set_Mode(1);

        bool bSelected = false;

        // Resumes the last played stage only when it was in this same world and that world counts
        // as cleared, either through a lower difficulty or a world index below Max_Clear_World. A
        // StagePlayID of -1 means there is no record to resume.
        if (Document.PlayingData.Last_StagePlay != null && Document.PlayingData.Last_StagePlay.StagePlayID != -1)
        {
            PlayData_StagePlay plays = Document.PlayingData.Last_StagePlay;

            if (plays.Leveling < Document.PlayingData.Max_Leveling)
            {
                if (plays.World_Index == Document.PlayingData.Selected_World)
                {
                    Document.PlayingData.Selected_World = plays.World_Index;
                    Document.PlayingData.Selected_Stage = plays.Stage_Index;
                    bSelected = true;
                }
            }
            else if (plays.World_Index < Document.PlayingData.Max_Clear_World)
            {
                if (plays.World_Index == Document.PlayingData.Selected_World)
                {
                    Document.PlayingData.Selected_World = plays.World_Index;
                    Document.PlayingData.Selected_Stage = plays.Stage_Index;
                    bSelected = true;
                }
            }
        }

        // Without a resume, cleared worlds open at stage 9, and the frontier world opens at the
        // next uncleared stage, capped at 9. For example, a Max_Clear_Stage of 4 gives 5, and 8 or
        // higher gives 9.
        if (!bSelected)
        {
            if (Document.PlayingData.Selected_Leveling < Document.PlayingData.Max_Leveling)
            {
                Document.PlayingData.Selected_Stage = 9;
                bSelected = true;
            }
            else if (Document.PlayingData.Selected_World < Document.PlayingData.Max_Clear_World)
            {
                Document.PlayingData.Selected_Stage = 9;
                bSelected = true;
            }
            else
            {
                Document.PlayingData.Selected_Stage = Mathf.Min(Document.PlayingData.Max_Clear_Stage + 1, 9);
            }
        }

        // The selection is written first because Control_WorldStage reads Selected_World and
        // Selected_Stage during Init and Set_Data.
        Control_WorldStage.Init(nWorld);
        Control_WorldStage.Set_Data();
    }
}
