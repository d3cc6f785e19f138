/*
 * Shows the end-of-battle result panel and handles its buttons. Show_Result reads the stage status
 * and battle type from Manager_Stage. From these it picks the visible detail view
 * (Current_View_Index), the cost icon and value, and the button layout (Current_Button_Type),
 * disables every button, and starts Start_Process. Start_Process fills rewards and hero cards,
 * plays the show tween and the damage animations, then runs Fail_Process or Success_Process;
 * Success_Process runs Exp_Process, Reward_Normal_Process and then a per-type coroutine found by
 * name, and re-enables the buttons when done. OnClick_ResultButton routes the chosen button to a
 * replay, next-stage or menu call, and IsClickProcess locks out further clicks once one starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlUI_Result_Battle : UIControl
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken; a later Awake on another
    /// copy replaces it.
    /// </summary>
    private static ControlUI_Result_Battle m_this = null;
    public static ControlUI_Result_Battle Instance
    {
        get { return m_this; }
    }

    public UILabel Header_Title;
    public UILabel Text_MapName;
    public UILabel Text_Reward_Exp;
    public UILabel Text_Reward_Gold;
    /// <summary>
    /// Both VIP labels are cleared at the start of every Start_Process and are only filled when the
    /// matching VIP bonus is above zero.
    /// </summary>
    public UILabel Text_VIP_Exp;
    public UILabel Text_VIP_Gold;

    /// <summary>
    /// Assigned in Reward_Normal_Process when a hero reward card is instantiated next to the
    /// equipment slots; stays unset when no hero is rewarded.
    /// </summary>
    public UIScrollItem_Unit Reward_Unit;

    /// <summary>
    /// Start_Process and the enemy toggle address indexes 0 to 3 directly, so at least four entries
    /// must be wired.
    /// </summary>
    public List<UIItem_NewResultUnit> List_ResultUnits = new List<UIItem_NewResultUnit>();

    /// <summary>
    /// Equipment rewards fill slots from index 0 in reward order, and a hero card is placed on the
    /// slot at index nGetEquipItemCount. Slot 0 is also reused for the fixed tower and daily
    /// dungeon reward.
    /// </summary>
    public List<UIScrollItem_Item> List_RewardItems = new List<UIScrollItem_Item>();

    public GameObject Obj_Root_Result;
    public GameObject Obj_Root_Reward;

    public UISprite Spr_Cost_Left;
    public UISprite Spr_Cost_Right;

    public UILabel Text_Cost_Left;
    public UILabel Text_Cost_Right;

    /// <summary>
    /// Show_Result hides indexes 0 and 2 or moves 0 and 1, so at least three buttons are needed;
    /// all are disabled while the result animates.
    /// </summary>
    public List<UIButton> List_Buttons = new List<UIButton>();

    /// <summary>
    /// Detail views by index as chosen in Show_Result: 0 colosseum, 1 time attack, 2 guild raid, 3
    /// boss raid clear, 4 generic failure, 5 guild battle. The per-type coroutines write into
    /// List_Text_Datas and List_Objects of the current one.
    /// </summary>
    public List<ControlUI_Result_DetailView> List_Obj_RootView = new List<ControlUI_Result_DetailView>();

    /// <summary>
    /// -1 means no detail view: the show loop in Show_Result then hides every entry, as happens for
    /// a cleared stage, tower or daily dungeon.
    /// </summary>
    public int Current_View_Index = -1;

    public List<UIToggle> List_Toggle_Team = new List<UIToggle>();
    public List<UIButton> List_Toggle_Button_Team = new List<UIButton>();
    public int nSelected_Team = 0;
    /// <summary>
    /// Tracks which team the cards currently show (0 own heroes, 1 enemies);
    /// OnClick_PVP_Toggle_Team reloads the cards only when the value changes.
    /// </summary>
    public int Prev_Selected_Toggle_Team = 0;

    /// <summary>
    /// Read through on every access, so it always reflects the stage manager's current play data.
    /// </summary>
    public PlayData_StagePlay PlayStage
    {
        get { return Manager_Stage.Instance.PlayData_Stage; }
    }

    //====================================== Encap Data
    public Item_Type Pay_CostType = Item_Type.Energy;
    /// <summary>
    /// Defaults used until Show_Result overwrites them per battle type; a non-Energy type swaps
    /// both cost sprites to its item icon.
    /// </summary>
    public int Pay_Cost_Value = 5;

    public iTweenEvent TweenEvent_Show;

    /// <summary>
    /// Layout set by Show_Result: 0 keeps all three buttons, 1 keeps only index 1, 2 keeps indexes
    /// 0 and 1 moved to x = -120 and +120 and hides index 2.
    /// </summary>
    public int Current_Button_Type = 0;
    /// <summary>
    /// One flag per result unit, allocated in Exp_Process; Exp_Process waits until every flag is
    /// true.
    /// </summary>
    bool[] isExpProgressEnd;
    /// <summary>
    /// Once true, OnClick_ResultButton and Click_Process_StageFail ignore further clicks; in the
    /// handlers below it is cleared again only when the next stage data is missing.
    /// </summary>
    public bool IsClickProcess = false;
    private void Awake()
    {
        m_this = this;
    }

    /// <summary>
    /// Incremented in Start_Process while counting rewards, then read by Reward_Normal_Process to
    /// place the hero card after the equipment slots.
    /// </summary>
    private int nGetEquipItemCount = 0;
    private int nGetHeroItemCount = 0;

    /// <summary>
    /// msg.Value is the pressed button index. Clicks are dropped while a network request is pending
    /// (NetworkStatus above zero) or a click is already being processed. Boss raid, daily dungeon
    /// and guild raid only react to index 1, matching their single-button layout.
    /// </summary>
    public void OnClick_ResultButton(UIMessage msg)
    {
        if (Manager_Stage.Instance.NetworkStatus > 0
            || IsClickProcess == true)
            return;

        // A lost colosseum or guild battle is retried with its own ticket or play-count check below.
        if (PlayStage.PlayStatus == StagePlay_Status.Fail && PlayStage.BattleType != Battle_Type.Colosseum && PlayStage.BattleType != Battle_Type.Guild_Battle)
            Click_Process_StageFail(msg.Value);
        else
        {
            // For the ticket-based modes index 0 retries after a resource check and index 1 leaves
            // to the world map.
            switch (PlayStage.BattleType)
            {
                case Battle_Type.Stage:
                    Click_Process_StageClear(msg.Value); break;
                case Battle_Type.Boss_Raid:
                    {
                        if (msg.Value == 1)
                            Manager_Stage.Instance.OnClick_GoMainMenu();
                    } break;
                case Battle_Type.Colosseum:
                    {
                        if (msg.Value == 0)
                        {
                            // Retry needs LeftTicket of at least Cost_PVP; with 1 ticket left and
                            // a cost of 2 the alert is shown, and its callback goes to the main
                            // menu.
                            if (Document.PlayingData.LeftTicket < Document.ServerData.Cost_PVP)
                            {
                                Manager_Popup.Create_Alert(
                                    DelegatePopup_GoMainMenu,
                                    TranslateMessage.Write(Message_Translate.Alert_Colo_NotEnoughTicket_Main));

                                return;
                            }

                            // Locked before the stage call so a second tap during the transition
                            // is dropped by the guard at the top.
                            IsClickProcess = true;
                            Manager_Stage.Instance.Replay_CurrentStage();
                        }
                        else if (msg.Value == 1)
                        {
                            IsClickProcess = true;
                            Manager_Stage.Instance.OnClick_GoWorldMap();
                        }
                    } break;
                case Battle_Type.Guild_Battle:
                    {
                        if (msg.Value == 0)
                        {
                            // A guild battle retry needs at least one remaining play; 0 or a
                            // negative count shows the alert.
                            if (Document.PlayingData.MyGuild_Battle.Left_Play_Count <= 0)
                            {
                                Manager_Popup.Create_Alert(
                                    DelegatePopup_GoMainMenu,
                                    TranslateMessage.Write(Message_Translate.알림_길드점령전_도전회수부족));
                                return;
                            }

                            IsClickProcess = true;
                            Manager_Stage.Instance.Replay_CurrentStage();
                        }
                        else if (msg.Value == 1)
                        {
                            IsClickProcess = true;
                            Manager_Stage.Instance.OnClick_GoWorldMap();
                        }

                    } break;
                case Battle_Type.Daily_Dungeon:
                    {
                        if (msg.Value == 1)
                            Manager_Stage.Instance.OnClick_GoMainMenu();
                    } break;
                case Battle_Type.Guild_Raid:
                    {
                        if (msg.Value == 1)
                            Manager_Stage.Instance.OnClick_GoMainMenu();
                    }break;
                case Battle_Type.Time_Attack:
                    {
                        if (msg.Value == 0)
                        {
                            // Time attack retries are charged against the same Cost_PVP value as
                            // the colosseum.
                            if (Document.PlayingData.LeftTicket < Document.ServerData.Cost_PVP)
                            {
                                Manager_Popup.Create_Alert(
                                    DelegatePopup_GoMainMenu,
                                    TranslateMessage.Write(Message_Translate.Alert_TimeAttack_NotEnoughTicket_Main));
                                return;
                            }

                            IsClickProcess = true;
                            Manager_Stage.Instance.Replay_CurrentStage();
                        }
                        else if (msg.Value == 1)
                        {
                            IsClickProcess = true;
                            Manager_Stage.Instance.OnClick_GoWorldMap();
                        }
                    } break;
                // Button 0 here plays the next stage instead of replaying, and is checked against
                // Cost_Tower.
                case Battle_Type.Tower:
                    {
                        if (msg.Value == 0)
                        {
                            if (Document.PlayingData.LeftTicket < Document.ServerData.Cost_Tower)
                            {
                                Manager_Popup.Create_Alert(
                                    DelegatePopup_GoMainMenu,
                                    TranslateMessage.Write(Message_Translate.Alert_Tower_NotEnoughTicket_Main));
                                return;
                            }

                            Manager_Stage.Instance.Play_NextStage();
                        }
                        else if (msg.Value == 1)
                        {
                            Manager_Stage.Instance.OnClick_GoWorldMap();
                        }
                    } break;
            }
        }
    }

    /// <summary>
    /// Index 0 replays the selected stage, 1 returns to the main menu, 2 plays the next stage. The
    /// lock is set first and stays set when a check fails, so the alert's callback is then the way
    /// forward. Both play paths check energy, hero inventory room and equipment inventory room in
    /// that order.
    /// </summary>
    private void Click_Process_StageClear(int nButtonIndex)
    {
        IsClickProcess = true;

        if (nButtonIndex == 0)
        {
            Data_Stage data = Document.PlayingData.Get_Selected_Stage();

            if (Document.PlayingData.LeftEnergy < data.Payment_Cost)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughEnergy_Main));
                return;
            }

            // Passes only when at least two hero slots are free: with a max of 50, 48 heroes gives
            // 49 >= 50 false and passes, while 49 gives 50 >= 50 and alerts.
            if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughHeroInven_Main));
                return;
            }

            // Passes only when at least five item slots are free: with a max of 100, 95 items
            // gives 99 and passes, 96 gives 100 and alerts.
            if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughEquipInven_Main));
                return;
            }

            Manager_Stage.Instance.Replay_CurrentStage();
        }
        else if (nButtonIndex == 1)
        {
            Manager_Stage.Instance.OnClick_GoMainMenu();
        }
        else if (nButtonIndex == 2)
        {
            Data_Stage data = Document.PlayingData.Get_Next_Stage();

            // With no next stage the lock is released so the player can pick another button.
            if (data == null)
            {
                Debug.LogError("다음 스테이지 정보가 없습니다.");
                IsClickProcess = false;
                return;
            }

            if (Document.PlayingData.LeftEnergy < data.Payment_Cost)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughEnergy_Main));
                return;
            }

            if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughHeroInven_Main));
                return;
            }

            if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughEquipInven_Main));
                return;
            }

            Manager_Stage.Instance.Play_NextStage();
        }
    }

    /// <summary>
    /// Handles a lost stage: index 0 retries with the same energy and inventory checks as a clear,
    /// index 1 goes to the main menu. The object is hidden before any check, so it stays hidden
    /// even when an alert stops the retry.
    /// </summary>
    private void Click_Process_StageFail(int nButtonIndex)
    {
        if (IsClickProcess == true || Manager_Stage.Instance.NetworkStatus > 0)
            return;

        IsClickProcess = true;

        GameObject.Find("xo_00").gameObject.SetActive(false);

        if (nButtonIndex == 0)
        {
            Data_Stage data = Document.PlayingData.Get_Selected_Stage();

            if (Document.PlayingData.LeftEnergy < data.Payment_Cost)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughEnergy_Main));
                return;
            }


            if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughHeroInven_Main));
                return;
            }


            if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
            {
                Manager_Popup.Create_Alert(
                    DelegatePopup_GoMainMenu,
                    TranslateMessage.Write(Message_Translate.Alert_NotEnoughEquipInven_Main));
                return;
            }

            Manager_Stage.Instance.Replay_CurrentStage();
        }
        else if (nButtonIndex == 1)
        {
            Manager_Stage.Instance.OnClick_GoMainMenu();
        }
    }

    /// <summary>
    /// Callback for every alert raised by these handlers; it ignores which popup sent it, keeps the
    /// lock and returns to the main menu.
    /// </summary>
    private void DelegatePopup_GoMainMenu(UIPopup popup)
    {
        IsClickProcess = true;

        Manager_Stage.Instance.OnClick_GoMainMenu();
    }

    /// <summary>
    /// Configures the panel for the finished battle and starts the animation coroutine. Everything
    /// it sets (view index, cost, button type) is read later by Start_Process and the per-type
    /// coroutines, so it must run before them.
    /// </summary>
    public void Show_Result()
    {
        // Moves the panel to its parent's local origin so it is on screen when shown.
        this.transform.localPosition = new Vector3(0, 0, 0);

        if (Manager_Stage.Instance.StageStatus == StagePlay_Status.Fail)
        {
            // Failure defaults to the generic failure view with the reward root hidden; colosseum
            // and guild battle override the view with their ranking panels.
            Current_View_Index = 4;

            Obj_Root_Reward.gameObject.SetActive(false);

            switch (Manager_Stage.Instance.BattleType)
            {
                case Battle_Type.Stage:
                    {
                        Pay_CostType = Item_Type.Energy;
                        // A lost stage shows two buttons, retry and main menu, and the retry cost
                        // is the selected stage's energy cost.
                        Current_Button_Type = 2;

                        Data_Stage data = Document.PlayingData.Get_Selected_Stage();

                        Pay_Cost_Value = data.Payment_Cost;
                    } break;
                case Battle_Type.Boss_Raid:
                    {
                        Current_Button_Type = 1;

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                    } break;
                case Battle_Type.Colosseum:
                    {
                        Current_View_Index = 0;

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                        Current_Button_Type = 2;
                    } break;
                case Battle_Type.Guild_Battle:
                    {
                        Current_View_Index = 5;

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                        Current_Button_Type = 2;
                    } break;
                case Battle_Type.Tower:
                    {
                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;

                        Current_Button_Type = 1;
                    } break;
                case Battle_Type.Daily_Dungeon:
                    {
                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;

                        Current_Button_Type = 1;

                    } break;
                case Battle_Type.Guild_Raid:
                    {
                        // Guild raid leaves Pay_CostType and Pay_Cost_Value as they were, which on
                        // a first show are the Energy and 5 defaults.
                        Current_Button_Type = 1;
                        break;
                    }
                case Battle_Type.Time_Attack:
                    {
                        Obj_Root_Reward.gameObject.SetActive(false);
                        Current_Button_Type = 1;

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                    } break;
            }

        }
        else
        {
            switch (Manager_Stage.Instance.BattleType)
            {
                case Battle_Type.Stage:
                    {
                        // A cleared stage hides the result root and keeps the reward root, with
                        // energy costs written into the labels below.
                        Obj_Root_Result.gameObject.SetActive(false);

                        Pay_CostType = Item_Type.Energy;
                        Current_Button_Type = 0;
                        Pay_Cost_Value = 5;

                        bool IsHasNext = false;

                        // Stage indexes 0 to 8 have a next-stage button; at index 9 the layout
                        // falls back to type 2, dropping it.
                        if (Manager_Stage.Instance.PlayData_Stage.Stage_Index < 9)
                            IsHasNext = true;

                        // When the script manager forces a return to the menu, only the middle
                        // button is kept and the cost labels are left untouched.
                        if (Manager_Script.Instance.CheckForceBattleToMenu())
                        {
                            Current_Button_Type = 1;
                            break;
                        }
                        else
                        {
                            Data_Stage data = Document.PlayingData.Get_Selected_Stage();

                            if (data != null)
                                Text_Cost_Left.text = data.Payment_Cost.ToString();

                            if (IsHasNext)
                            {
                                Data_Stage data2 = Document.PlayingData.Get_Next_Stage();

                                if (data2 != null)
                                    Text_Cost_Right.text = data2.Payment_Cost.ToString();
                            }
                            else
                            {
                                Current_Button_Type = 2;
                            }
                        }
                    } break;
                case Battle_Type.Boss_Raid:
                    {
                        Current_View_Index = 3;
                        Current_Button_Type = 1;

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                    } break;
                case Battle_Type.Colosseum:
                    {
                        Current_View_Index = 0;
                        Obj_Root_Reward.gameObject.SetActive(false);

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                        Current_Button_Type = 2;
                    } break;
                case Battle_Type.Guild_Battle:
                    {
                        Current_View_Index = 5;
                        Obj_Root_Reward.gameObject.SetActive(false);

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                        Current_Button_Type = 2;
                    } break;
                case Battle_Type.Tower:
                    {
                        Obj_Root_Result.gameObject.SetActive(false);

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;

                        Current_Button_Type = 1;
                    } break;
                case Battle_Type.Daily_Dungeon:
                    {
                        Obj_Root_Result.gameObject.SetActive(false);

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;

                        Current_Button_Type = 1;

                    } break;
                case Battle_Type.Guild_Raid:
                    {
                        Obj_Root_Reward.gameObject.SetActive(false);
                        Current_View_Index = 2;
                        Current_Button_Type = 1;
                        break;
                    }
                case Battle_Type.Time_Attack:
                    {
                        Obj_Root_Reward.gameObject.SetActive(false);
                        Current_View_Index = 1;
                        Current_Button_Type = 2;

                        Pay_CostType = Item_Type.Ticket;
                        Pay_Cost_Value = 2;
                        
                        // Hides the record marker of the time attack view; Time_Attack_Process
                        // shows it again when this run equals the best time.
                        List_Obj_RootView[Current_View_Index].List_Objects[0].gameObject.SetActive(false);
                    } break;
            }
        }

        Set_MapName();

        // Shows only the view at Current_View_Index; a -1 index hides them all.
        for (int i = 0; i < List_Obj_RootView.Count; i++)
        {
            if (i == Current_View_Index)
            {
                if (List_Obj_RootView[i] != null)
                    List_Obj_RootView[i].gameObject.SetActive(true);
            }
            else
            {
                List_Obj_RootView[i].gameObject.SetActive(false);
            }
        }

        // Guild battle shows remaining over maximum plays in place of a cost and hides its cost
        // icon.
        if (Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)
        {
            Text_Cost_Left.text = string.Format("{0}/{1}",
                                    Document.PlayingData.MyGuild_Battle.Left_Play_Count,
                                    Document.PlayingData.MyGuild_Battle.Max_Play_Count);
            Spr_Cost_Left.gameObject.SetActive(false);
        }
        // A cleared stage keeps the costs of this and the next stage written above.
        else if (Manager_Stage.Instance.StageStatus == StagePlay_Status.Fail || Manager_Stage.Instance.BattleType != Battle_Type.Stage)
        {
            Text_Cost_Left.text = Pay_Cost_Value.ToString();
            Text_Cost_Right.text = Pay_Cost_Value.ToString();
        }

        // The sprite name is the enum value times ten, padded to four digits: a value of 3 gives
        // "item_type_icon_0030". Energy keeps the sprite already set on the prefab.
        if (Pay_CostType != Item_Type.Energy)
        {
            Spr_Cost_Left.Set_ChangeSprite(string.Format("item_type_icon_{0:0000}", (int)Pay_CostType * 10), 0, 0);
            Spr_Cost_Right.Set_ChangeSprite(string.Format("item_type_icon_{0:0000}", (int)Pay_CostType * 10), 0, 0);
        }

        // Buttons stay disabled until Fail_Process or Success_Process finish, so no choice can be
        // made mid-animation.
        for (int i = 0; i < List_Buttons.Count; i++)
        {
            List_Buttons[i].isEnabled = false;
        }

        // Team toggles start hidden; only the colosseum and guild battle coroutines show them
        // again.
        for (int i = 0; i < List_Toggle_Button_Team.Count; i++)
        {
            List_Toggle_Button_Team[i].gameObject.SetActive(false);
        }

        switch (Current_Button_Type)
        {
            // Type 0 keeps all three buttons in their prefab positions.
            case 0:
                {
                } break;
            case 1:
                {
                    List_Buttons[0].gameObject.SetActive(false);
                    List_Buttons[2].gameObject.SetActive(false);
                } break;
            case 2:
                {
                    List_Buttons[0].transform.localPosition = new Vector3(-120, 0, 0);
                    List_Buttons[1].transform.localPosition = new Vector3(120, 0, 0);
                    List_Buttons[2].gameObject.SetActive(false);
                } break;
        }

        StartCoroutine(Start_Process());
    }

    /// <summary>
    /// Fills the reward labels, hero cards and reward slots, plays the show tween, then after one
    /// second starts the damage animation on all four cards at once. After another 1.5 seconds it
    /// hands over to the fail or success flow.
    /// </summary>
    IEnumerator Start_Process()
    {
        Text_VIP_Exp.text = string.Empty;
        Text_VIP_Gold.text = string.Empty;

        if (PlayStage.PlayStatus == StagePlay_Status.Fail)
        {
            // A failed battle shows zero rewards regardless of any values in the play data.
            Text_Reward_Exp.text = "0";
            Text_Reward_Gold.text = "0";
        }
        else
        {
            // A zero gain leaves the label as set on the prefab. The format groups thousands:
            // 1234567 becomes "1,234,567", and 0 still prints "0".
            if (PlayStage.Clear_Exp > 0)
            {
                if (PlayStage.Clear_VIP_Exp > 0)
                {
                    Text_VIP_Exp.text = string.Format("(VIP {0}% Up!)", Document.PlayingData.Get_VIP_Exp_Bonus);
                }

                Text_Reward_Exp.text = string.Format("{0:#,###,##0}", PlayStage.Clear_Exp);
            }

            if (PlayStage.Clear_Gold > 0)
            {
                if (PlayStage.Clear_VIP_Gold > 0)
                {
                    Text_VIP_Gold.text = string.Format("(VIP {0}% Up!)", Document.PlayingData.Get_VIP_Gold_Bonus);
                }

                Text_Reward_Gold.text = string.Format("{0:#,###,##0}", PlayStage.Clear_Gold);
            }
        }

        // This assumes exactly 4 result units; a team with fewer checked hero units fills fewer.
        for (int i = 0; i < Mathf.Min(4, Manager_Stage.Instance.List_CheckHeroUnits.Count); i++)
        {
            List_ResultUnits[i].Set_Data(
                Manager_Stage.Instance.List_CheckHeroUnits[i].PlayData,
                Manager_Stage.Instance.List_CheckHeroUnits[i].BattleData, true);
        }
        // Entries of -1 in Reward_Indexes are empty and skipped; the rest are tallied into the two
        // counters by package type.
        if (PlayStage.Reward_Count > 0)
        {
            for (int i = 0; i < PlayStage.Reward_Indexes.Length; i++)
            {
                if (PlayStage.Reward_Indexes[i] != -1)
                {
                    PlayData_RewardItem reward = Document.PlayingData.Get_Reward(PlayStage.Reward_Indexes[i]);
                    if (reward.PackageType == Item_Type.EquipItem)
                        nGetEquipItemCount++;
                    else if (reward.PackageType == Item_Type.Hero)
                        nGetHeroItemCount++;
                }
            }

            // Keeps the first equipment-plus-hero slots and disables the rest: with 2 equipment
            // rewards, 1 hero and 5 slots, slots 0 to 2 stay and 3 and 4 are disabled.
            for (int i = 0; i < List_RewardItems.Count; i++)
            {
                if (i < nGetEquipItemCount)
                    continue;
                if (i < nGetEquipItemCount + nGetHeroItemCount)
                    continue;

                List_RewardItems[i].Set_Enable(false);
            }
        }
        else
        {
            // With no rewards every slot is hidden outright rather than shown disabled.
            for (int i = 0; i < List_RewardItems.Count; i++)
            {
                List_RewardItems[i].gameObject.SetActive(false);
            }
        }

        if (PlayStage.BattleType == Battle_Type.Tower ||
                PlayStage.BattleType == Battle_Type.Daily_Dungeon)
        {
            // Tower and daily dungeon show their fixed reward in slot 0 even when the play data
            // lists no rewards.
            List_RewardItems[0].gameObject.SetActive(true);
        }

        TweenEvent_Show.Play();

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(List_ResultUnits[i].Damage_Process());
        }

        yield return new WaitForSeconds(1.5f);

        // A status that is neither Fail nor Clear starts neither flow, and the buttons then remain
        // disabled.
        if (Manager_Stage.Instance.StageStatus == StagePlay_Status.Fail)
        {
            StartCoroutine(
                    Fail_Process());
        }
        else if (Manager_Stage.Instance.StageStatus == StagePlay_Status.Clear)
        {
            StartCoroutine(
                    Success_Process());
        }
    }

    /// <summary>
    /// Colosseum and guild battle use translated titles; every other type copies the map label text
    /// from the stage manager.
    /// </summary>
    void Set_MapName()
    {
        switch (PlayStage.BattleType)
        {
            case Battle_Type.Colosseum:
                {
                    Text_MapName.text = TranslateMessage.Write(Message_Translate.표시_콜로세움);
                } break;
            case Battle_Type.Guild_Battle:
                {
                    Text_MapName.text = TranslateMessage.Write(Message_Translate.길드점령전);
                } break;
            default:
                {
                    Text_MapName.text = Manager_Stage.Instance.Text_MapInfo.text;
                } break;
        }
    }

    /// <summary>
    /// On a loss, colosseum and guild battle still animate their ranking panels; other types just
    /// wait 1.5 seconds before enabling the buttons.
    /// </summary>
    IEnumerator Fail_Process()
    {
        if (PlayStage.BattleType == Battle_Type.Colosseum)
        {
            yield return StartCoroutine(Colosseum_Process());
        }
        else if (PlayStage.BattleType == Battle_Type.Guild_Battle)
        {
            yield return StartCoroutine(Guild_Battle_Process());
        }
        else
        {
            yield return new WaitForSeconds(1.5f);
        }
        
        for (int i = 0; i < List_Buttons.Count; i++)
        {
            List_Buttons[i].isEnabled = true;
        }
    }

    /// <summary>
    /// Runs in order: experience bars, reward reveals, then the battle type's own coroutine, and
    /// only after all of them enables the buttons and plays the closing sound.
    /// </summary>
    IEnumerator Success_Process()
    {
        if (PlayStage.Clear_Exp > 0)
        {
            yield return StartCoroutine(Exp_Process());
        }

        if (PlayStage.Reward_Count > 0)
        {
            yield return StartCoroutine(
                Reward_Normal_Process());
        }

        // The name comes from the enum member, so Battle_Type.Guild_Raid becomes
        // "Guild_Raid_Process". StartCoroutine with a string looks the method up by name on this
        // component, so an enum member and its coroutine below must keep matching names.
        string ProcessName =
            string.Format("{0}_Process", Manager_Stage.Instance.BattleType.ToString());

        yield return StartCoroutine(ProcessName);

        for (int i = 0; i < List_Buttons.Count; i++)
        {
            List_Buttons[i].isEnabled = true;
        }

        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_005_GUILDBOXOPEN);
    }

    /// <summary>
    /// Reveals rewards among the first Reward_Count entries of Reward_Indexes. Each equipment
    /// reward fills the next slot with a box effect and a 0.5 second pause, and grade 6 or higher
    /// also posts a chat message. A hero reward is revealed last as a new unit card on the slot
    /// after the equipment; if several heroes are listed, only the last one is shown.
    /// </summary>
    IEnumerator Reward_Normal_Process()
    {
        int nRewardHeroID = -1;
        int nCurrent_RewardEquip = 0;
        for (int i = 0; i < PlayStage.Reward_Count; i++)
        {
            if (PlayStage.Reward_Indexes[i] == -1)
                continue;

            PlayData_RewardItem reward = Document.PlayingData.Get_Reward(PlayStage.Reward_Indexes[i]);

            if (reward.PackageType == Item_Type.Hero)
            {
                // Stores the reward index, not the hero, so the reward is looked up again after
                // the equipment loop.
                nRewardHeroID = PlayStage.Reward_Indexes[i];
            }
            else if (reward.PackageType == Item_Type.EquipItem)
            {
                Debug.Log(reward.ID + " : " + reward.ItemID);
                PlayData_ItemEquip equip = Document.PlayingData.Get_EquipItem(reward.ItemID);

                List_RewardItems[nCurrent_RewardEquip].Set_Data(this, equip, true, false);
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
                Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림,
                    List_RewardItems[nCurrent_RewardEquip].gameObject, List_RewardItems[nCurrent_RewardEquip].transform.position);

                nCurrent_RewardEquip++;

                // The grade is used directly as an index into Util.EquipGradeName for the
                // announcement text.
                if (equip.Grade >= 6)
                {
                    Data_EquipItem dataItem = Document.Data.Find_EquipItem(equip.Item_Index);

                    string mapName = Text_MapName.text;

                    Manager_Chatting.Instance.Set_ChatMessage(
                        Chat_Message_Type.Get_Item,
                        string.Format(TranslateMessage.Write(Message_Translate.표시_장비_획득),
                                        mapName,
                                        Util.EquipGradeName[(int)equip.Grade],
                                        Document.Get_HashText_Name(dataItem)),
                                        -1);
                }

                yield return new WaitForSeconds(0.5f);
            }
        }

        if (nRewardHeroID != -1)
        {
            // Instantiates the unit prefab under the slots' parent, puts it at the slot's position
            // scaled to 0.8, and disables the slot it covers.
            GameObject obj = NGUITools.AddChild(
                List_RewardItems[nGetEquipItemCount].transform.parent.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);

            Reward_Unit = obj.GetComponent<UIScrollItem_Unit>();
            obj.transform.localPosition = List_RewardItems[nGetEquipItemCount].transform.localPosition;
            obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            List_RewardItems[nGetEquipItemCount].Set_Enable(false);

            Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
            Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, 
                Reward_Unit.gameObject, Reward_Unit.transform.position);

            // One short pause after the box effect before the hero card is filled and activated.
            yield return new WaitForSeconds(0.1f);

            PlayData_RewardItem reward = Document.PlayingData.Get_Reward(nRewardHeroID);

            Reward_Unit.gameObject.SetActive(true);

            PlayData_Hero rewardHero = Document.PlayingData.Get_MYHero(reward.ItemID);

            Reward_Unit.Set_Data(null, null, rewardHero, UIScrollItem_Unit_ViewType.Reward_View, true);

            // Heroes of grade 5 or higher are announced in chat with the map name.
            if (rewardHero.Data.Grade >= 5)
            {
                Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero,
                    TranslateMessage.Format(Message_Translate.Info_GetHero_Map, Text_MapName.text),
                        rewardHero.Hero_Index);
            }
        }
    }
    /// <summary>
    /// ResultUnit은 4개임.
    /// </summary>
    IEnumerator Exp_Process()
    {
        // For each card, derives the starting level from the hero's exp total before the battle.
        // Heroes already at level 30 are marked done; the others animate concurrently through
        // Exp_Progress. The wait loops poll one frame at a time until every flag is true, so
        // Success_Process continues only after the slowest bar.
        Debug.Log("Exp_Process()");

        isExpProgressEnd = new bool[List_ResultUnits.Count];

        for (int i = 0; i < List_ResultUnits.Count; i++)
        {
            PlayData_Hero hero = Document.PlayingData.Get_MYHero(PlayStage.Play_HeroIDs[i]);
            int nStartExp = PlayStage.Play_HeroTotalExps[i];
            int nStartLevel =
                Document.Instance.Calc_UnitLevel(hero.Data.Grade, 1, nStartExp);

            if (nStartLevel >= 30)
            {
                isExpProgressEnd[i] = true;
            }
            else
            {
                StartCoroutine(
                    Exp_Progress(i,
                    hero.Data.Grade,
                    nStartLevel,
                    nStartExp,
                    PlayStage.Clear_Exp));
            }
        }

        for (int i = 0; i < List_ResultUnits.Count; i++)
        {
            while (isExpProgressEnd[i] == false)
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Animates one card's bar from its pre-battle exp by nGetExp, carrying overflow into level-ups
    /// and stopping at level 30. The rate is 0.84 times the gain per second, so any gain takes
    /// about 1.2 seconds: 1000 exp moves at 840 per second.
    /// </summary>
    IEnumerator Exp_Progress(int nIndex, int nGrade, int nStartLevel, int nStartExp, int nGetExp)
    {
        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_016_EXPUP);

        float fExpIncreasePerSecond = nGetExp * 0.84f;

        isExpProgressEnd[nIndex] = false;

        // nExpMax is treated as the span of the current level and nCurrentExp as progress inside
        // it, found by subtracting Get_ExpMax of the level below from the total.
        int nExpMax = Document.Instance.Get_ExpCurrent(nGrade, nStartLevel);
        int nCurrentExp = nStartExp - Document.Instance.Get_ExpMax(nGrade, nStartLevel - 1);

        if (nIndex == 0)
        {
            Debug.Log("Exp Progress Enter");
            Debug.Log(Document.Instance.Get_ExpMax(nGrade, nStartLevel));
            Debug.Log("L : " + nStartLevel + " : " + nCurrentExp + " / " + nExpMax + " + " + nGetExp);
        }

        int nLevel = nStartLevel;

        int nTimeExp = 0;

        while (nGetExp >= 0)
        {
            // The cast truncates; a step is at least 1 exp, so a small gain or a high frame rate
            // still fills the bar (50 exp at 60 fps: (int)(42 / 60) = 0 becomes 1 a frame).
            nTimeExp = Mathf.Max(1, (int)((float)fExpIncreasePerSecond * Time.deltaTime));
            nGetExp -= nTimeExp;
            nCurrentExp += nTimeExp;

            // Strictly greater: landing exactly on the span keeps the level with a full bar. With
            // a span of 100, 95 plus a step of 10 gives 105, which carries 5 into the next level.
            if (nCurrentExp > nExpMax)
            {
                nCurrentExp -= nExpMax;
                nLevel++;

                // At level 30 the bar is pinned full and the animation stops, dropping any
                // leftover gain.
                if (nLevel >= 30)
                {
                    List_ResultUnits[nIndex].Set_Progress(1.0f, nLevel);
                    break;
                }

                nExpMax = Document.Instance.Get_ExpCurrent(nGrade, nLevel);

                List_ResultUnits[nIndex].Set_Progress(1.0f, nLevel);

                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_LEVEL_UP);
            }

            // The last step can overshoot the gain; adding the negative remainder trims it back.
            // With 3 exp left and a step of 5, nGetExp becomes -2 and nCurrentExp is reduced by 2.
            if (nGetExp < 0)
            {
                if (nIndex == 0)
                {
                    Debug.Log(string.Format("{0}, {1}, {2} ---- {3}", nGetExp, nCurrentExp, nExpMax, (float)nCurrentExp / (float)nExpMax));
                }

                nCurrentExp += nGetExp;
            }

            List_ResultUnits[nIndex].Set_Progress((float)nCurrentExp / (float)nExpMax, nLevel);

            // Ends once the gain is used up; a zero gain still takes one step of 1 and the trim
            // above cancels it.
            if (nGetExp <= 0)
                break;

            yield return 0;
        }

        isExpProgressEnd[nIndex] = true;
    }

    /// <summary>
    /// Plain stages have nothing type-specific to show; this just yields one frame.
    /// </summary>
    IEnumerator Stage_Process()
    {
        Debug.Log("Stage_Process");

        yield return 0;
    }

    /// <summary>
    /// Shows the tower stage's fixed reward in slot 0, read from AppData's tower list at
    /// Selected_Stage, with its icon and count.
    /// </summary>
    IEnumerator Tower_Process()
    {
        Debug.Log("Tower_Process()");

        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
        Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림,
            List_RewardItems[0].gameObject, List_RewardItems[0].transform.position);
        SaveData_TowerStage serverTower = Document.AppData.List_TowerStages[Document.PlayingData.Selected_Stage];

        Manager_Icon.Instance.Set_IconByRewardType(List_RewardItems[0].Icon,
                    serverTower.Reward_Type,
                    serverTower.Reward_Item_Index, 100, 100);

        List_RewardItems[0].Icon.transform.localPosition = new Vector3(0, 15, 0);
        List_RewardItems[0].Text_ItemName.text = string.Format("X {0}", serverTower.Reward_Count);

        yield return 0;
    }

    IEnumerator Boss_Raid_Process()
    {
        Debug.Log("Boss_Raid_Process()");

        yield return 0;
    }

    /// <summary>
    /// Counts a label from nStart to nEnd over roughly fTime seconds, advancing by deltaTime each
    /// fixed-update wait, then writes the exact end value and plays a ding. Ranks count down from
    /// 99999, so the value visibly climbs to the player's place.
    /// </summary>
    IEnumerator MeterToText(UILabel label, int nStart, int nEnd, float fTime, bool isThreeMark)
    {
        float fPercent = 0.0f;
        while (fPercent < 1.0f)
        {
            if (isThreeMark)
            {
                // Formatting the float with this pattern rounds to a whole number, so 1234.6 shows
                // as "1,235".
                label.text = string.Format("{0:#,###,##0}", Mathf.Lerp((float)nStart, (float)nEnd, fPercent));
            }
            else
            {
                // The cast truncates toward zero instead of rounding.
                label.text = string.Format("{0}", (int)Mathf.Lerp((float)nStart, (float)nEnd, fPercent));
            }

            fPercent += Time.deltaTime / fTime;

            yield return new WaitForFixedUpdate();
        }

        if (isThreeMark)
        {
            label.text = string.Format("{0:#,###,##0}", (int)nEnd);
        }
        else
        {
            label.text = string.Format("{0}", (int)nEnd);
        }

        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_039_NEWDING, Vector3.zero);

        yield return 0;
    }

    /// <summary>
    /// Same timing as MeterToText, but each value is passed through Util.MiSecondToString for
    /// display.
    /// </summary>
    IEnumerator MeterToTimeText(UILabel label, int nStart, int nEnd, float fTime)
    {
        float fPercent = 0.0f;
        while (fPercent < 1.0f)
        {
            label.text = Util.MiSecondToString((int)Mathf.Lerp((float)nStart, (float)nEnd, fPercent));

            fPercent += Time.deltaTime / fTime;

            yield return new WaitForFixedUpdate();
        }

        label.text = Util.MiSecondToString((int)nEnd);

        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_039_NEWDING, Vector3.zero);

        yield return 0;
    }

    /// <summary>
    /// Switches the four cards between the player's checked heroes (0) and the enemy's (1). The
    /// enemy branch reads four entries unconditionally, so List_CheckEnemyUnits needs at least
    /// four.
    /// </summary>
    public void OnClick_PVP_Toggle_Team(UIMessage msg)
    {
        Debug.Log("OnClick_PVP_Toggle_Team : " + msg.Value);
        if (Prev_Selected_Toggle_Team != msg.Value)
        {
            Debug.Log("Click!");
            switch (msg.Value)
            {
                case 0:
                    {
                        for (int i = 0; i < Mathf.Min(4, Manager_Stage.Instance.List_CheckHeroUnits.Count); i++)
                        {
                            List_ResultUnits[i].Set_Data(
                                Manager_Stage.Instance.List_CheckHeroUnits[i].PlayData,
                                Manager_Stage.Instance.List_CheckHeroUnits[i].BattleData, false);
                        }
                    } break;
                case 1:
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            List_ResultUnits[i].Set_Data(
                                Manager_Stage.Instance.List_CheckEnemyUnits[i].PlayData,
                                Manager_Stage.Instance.List_CheckEnemyUnits[i].BattleData, false);
                        }
                    } break;
            }

            Prev_Selected_Toggle_Team = msg.Value;
        }
    }

    /// <summary>
    /// Shows the team toggles and animates the guild battle panel: rank, total points, then guild
    /// battle points. The list lookup uses Selected_Stage - 1 while the user lookup takes
    /// Selected_Stage itself. The points label is animated and then replaced by the formatted
    /// contribution text.
    /// </summary>
    IEnumerator Guild_Battle_Process()
    {
        Debug.Log("GuildBattle_Process()");

        for (int i = 0; i < List_Toggle_Button_Team.Count; i++)
        {
            List_Toggle_Button_Team[i].gameObject.SetActive(true);
        }

        PlayData_GuildBattleInfo gbInfo = Document.PlayingData.List_GuildBattle[Document.PlayingData.Selected_Stage - 1];
        PlayData_GuildBattleUser myGBInfo = Document.PlayingData.MyGuild_User.Get_GuildBattleInfo(Document.PlayingData.Selected_Stage);

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[0],
            99999, gbInfo.Ranking, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[1],
            0, gbInfo.Total_BattlePoint, 0.4f, true));

        List_Obj_RootView[Current_View_Index].List_Text_Datas[1].text = string.Format(TranslateMessage.Write(Message_Translate.표시_기여점수),
                gbInfo.Total_BattlePoint, myGBInfo.Battle_Point);

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[2],
            0, (int)Document.PlayingData.UserDB.GB_Point, 0.4f, false));

        // The bonus line is filled only for a positive bonus, otherwise cleared so an earlier
        // value does not linger.
        if ((int)Document.PlayingData.UserDB.GB_Continuos_Point > 0)
        {
            List_Obj_RootView[Current_View_Index].List_Text_Datas[3].text =
                string.Format(TranslateMessage.Write(Message_Translate.표시_연승보너스), Document.PlayingData.UserDB.GB_Continuos_Point);
        }
        else
        {
            List_Obj_RootView[Current_View_Index].List_Text_Datas[3].text =
                string.Empty;
        }

        List_Obj_RootView[Current_View_Index].List_Text_Datas[4].text =
            string.Format(TranslateMessage.Write(Message_Translate.Info_ContinuousWin), Document.PlayingData.UserDB.GB_Continuos_Win_Count);

        // Streak marker appears from three consecutive wins upward.
        if ((int)Document.PlayingData.UserDB.GB_Continuos_Win_Count > 2)
        {
            List_Obj_RootView[Current_View_Index].List_Objects[0].gameObject.SetActive(true);
        }
        else
        {
            List_Obj_RootView[Current_View_Index].List_Objects[0].gameObject.SetActive(false);
        }

        yield return 0;
    }

    /// <summary>
    /// Colosseum counterpart of the guild battle panel: rank counts down from 99999, then points
    /// and point change count up, followed by the bonus line, the streak text and the streak marker
    /// for three or more wins.
    /// </summary>
    IEnumerator Colosseum_Process()
    {
        Debug.Log("Colosseum_Process()");

        for (int i = 0; i < List_Toggle_Button_Team.Count; i++)
        {
            List_Toggle_Button_Team[i].gameObject.SetActive(true);
        }

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[0],
            99999, Document.PlayingData.UserDB.PVP_Rank, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[1],
            0, Document.PlayingData.UserDB.PVP_Point, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[2],
            0, Document.PlayingData.UserDB.PVP_ChangePoint, 0.4f, false));

        if (Document.PlayingData.UserDB.PVP_ContinuePoint > 0)
        {
            List_Obj_RootView[Current_View_Index].List_Text_Datas[3].text =
                string.Format(TranslateMessage.Write(Message_Translate.표시_연승보너스), Document.PlayingData.UserDB.PVP_ContinuePoint);
        }
        else
        {
            List_Obj_RootView[Current_View_Index].List_Text_Datas[3].text =
                string.Empty;
        }

        List_Obj_RootView[Current_View_Index].List_Text_Datas[4].text =
            string.Format(TranslateMessage.Write(Message_Translate.Info_ContinuousWin), Document.PlayingData.UserDB.PVP_Continuos_Win_Count);

        if ((int)Document.PlayingData.UserDB.PVP_Continuos_Win_Count > 2)
        {
            List_Obj_RootView[Current_View_Index].List_Objects[0].gameObject.SetActive(true);
        }
        else
        {
            List_Obj_RootView[Current_View_Index].List_Objects[0].gameObject.SetActive(false);
        }

        yield return 0;
    }

    /// <summary>
    /// Animates the guild raid panel: own raid rank, total damage, this battle's damage, boss HP
    /// counting down from its maximum to what is left, and the default reward order.
    /// </summary>
    IEnumerator Guild_Raid_Process()
    {
        Debug.Log("Guild_Raid_Process()");

        yield return 0;

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[0],
            99999, Document.PlayingData.MyGuild_User.RaidRanking, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[1],
            0, Document.PlayingData.MyGuild_User.Total_RaidDamage, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[2],
            0, (int)Manager_Stage.Instance.User_StageDamage, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[3],
            (int)Document.PlayingData.GuildRaidInfo.Max_BossHP, (int)Document.PlayingData.GuildRaid.Left_BossHP, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[4],
            0, Document.PlayingData.GuildRaidInfo.Default_RewardOrder, 0.4f, false));

    }

    /// <summary>
    /// Animates rank, best time and this run's time, then clear and bonus gold. The record marker
    /// and text appear between them when this run's time equals the stored best.
    /// </summary>
    IEnumerator Time_Attack_Process()
    {
        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[0],
            99999, PlayStage.DBData.TimeAttack_Rank, 0.4f, true));

        yield return StartCoroutine(MeterToTimeText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[1],
            0, PlayStage.DBData.TimeAttack_BestTime, 0.4f));

        yield return StartCoroutine(MeterToTimeText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[2],
            0, Manager_Stage.Instance.NUser_PlayTime, 0.4f));

        if (Manager_Stage.Instance.NUser_PlayTime == PlayStage.DBData.TimeAttack_BestTime)
        {
            List_Obj_RootView[Current_View_Index].List_Objects[0].gameObject.SetActive(true);
            List_Obj_RootView[Current_View_Index].List_Text_Datas[5].text = TranslateMessage.Write(Message_Translate.표시_기록갱신);
        }

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[3],
            0, PlayStage.DBData.TimeAttack_Clear_Gold, 0.4f, true));

        yield return StartCoroutine(MeterToText(
            List_Obj_RootView[Current_View_Index].List_Text_Datas[4],
            0, PlayStage.DBData.TimeAttack_Bonus_Gold, 0.4f, true));

        yield return 0;

        Debug.Log("Time_Attack_Process()"); 

        yield return 0;
    }

    /// <summary>
    /// Shows the daily dungeon reward in slot 0: the dungeon comes from AppData at Selected_Stage
    /// and its reward row from Selected_Leveling.
    /// </summary>
    IEnumerator Daily_Dungeon_Process()
    {
        Debug.Log("Daily_Dungeon_Process()");

        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
        Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림,
            List_RewardItems[0].gameObject, List_RewardItems[0].transform.position);
        SaveData_DailyDungeon currentDungeon = Document.AppData.List_DailyDungeons[Document.PlayingData.Selected_Stage];

        Manager_Icon.Instance.Set_IconByRewardType(List_RewardItems[0].Icon,
                    currentDungeon.List_RewardItems[Document.PlayingData.Selected_Leveling].PackageType,
                    currentDungeon.List_RewardItems[Document.PlayingData.Selected_Leveling].ItemID, 100, 100);

        List_RewardItems[0].Icon.transform.localPosition = new Vector3(0, 15, 0);
        List_RewardItems[0].Text_ItemName.text = string.Format("X {0}", currentDungeon.List_RewardItems[Document.PlayingData.Selected_Leveling].ValueCount);

        yield return 0;
    }
}
