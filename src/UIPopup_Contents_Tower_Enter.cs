/*
 * Shows the entry screen for the next tower floor: its title, ticket cost, reward, monster lineup
 * and a team selector. Starting the game checks the player's tickets against the stage cost. If
 * there are too few, it offers the shop instead. Otherwise it runs a roulette highlight over the
 * unit items that stops on a randomly chosen index, and that index is passed to
 * Parents.Start_Battle_Stage. The isAnim flag blocks closing and starting again while the roulette
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_Contents_Tower_Enter : UIPopup_Contents {

    public UIControl_Select_Team Control_SelectTeam;
    public List<UIScrollItem_Unit> List_UnitItems = new List<UIScrollItem_Unit>();
    public UILabel Text_Title;
    public UILabel Text_TowerStageCost;
    public UITexture Texture_RewardIcon;
    public UILabel Text_RewardCount;
    public UIControl_Tower Parents;

    /// <summary>
    /// Set by OnClick_PlayGame and cleared only in Invoke_Init; while it is true, close and play
    /// are ignored.
    /// </summary>
    bool isAnim;

    public void Init_Popup() {
        gameObject.SetActive(true);
        Invoke_Init();
    }

    void Invoke_Init() {
        // Max_Clear_Tower is shown plus one as the floor number and used unchanged as the index
        // into the stage lists, so floor N reads entry N-1.
        Text_Title.text = TranslateMessage.Format(Message_Translate.Info_TowerFloor, Document.PlayingData.Max_Clear_Tower + 1);

        SaveData_TowerStage stageData = Document.AppData.List_TowerStages[Document.PlayingData.Max_Clear_Tower];
        Data_Fantasy_Stage fantasyData = Document.Data.Find_FantasyStage(Document.PlayingData.Max_Clear_Tower);

        Text_TowerStageCost.text = stageData.Ticket_Cost.ToString();
        Manager_Icon.Instance.Set_IconByRewardType(Texture_RewardIcon, stageData.Reward_Type, stageData.Reward_Item_Index, 100, 100);
        Text_RewardCount.text = string.Format("x{0}", stageData.Reward_Count);


        for (int i = 0; i < List_UnitItems.Count; i++) {
            // Unit items beyond the stage's monster count are hidden; if there are more monsters
            // than items, the extra monsters are not shown.
            if (i < fantasyData.List_FantasyStage_Monsters.Count) {
                List_UnitItems[i].gameObject.SetActive(true);
                Data_Unit data = Document.Data.Get_UnitData(fantasyData.List_FantasyStage_Monsters[i]);
                List_UnitItems[i].Set_Data(this, data, false);
            } else {
                List_UnitItems[i].gameObject.SetActive(false);
            }
        }

        isAnim = false;

        // Clears any highlight left over from an earlier roulette.
        for (int i = 0; i < List_UnitItems.Count; i++) {
            List_UnitItems[i].Obj_Sprite_Selected.SetActive(false);
        }

        Control_SelectTeam.Init();
    }

    public override void OnClick_Close() {
        if (isAnim) return;

        Parents.Close_Enter_Popup();
    }

    public void OnClick_PlayGame() {
        if (isAnim) return;

        isAnim = true;

        Manager_Platform.Instance.Data_eye_Event("Ordeal_Tower");

        StartCoroutine(AnimateSelection());
    }

    void DelegatePopup_YesChargeTicket(UIPopup popup) {
        // Opens shop page 3 when the player agrees to buy tickets.
        Manager_Popup.Instance.Show_ShopPopup(3);
    }

    IEnumerator AnimateSelection()
    {
        Data_Fantasy_Stage stage = Document.Data.Find_FantasyStage(Document.PlayingData.Max_Clear_Tower);
        // The check uses the fantasy stage's Payment_Cost, not the Ticket_Cost shown on the label.
        if (Document.PlayingData.LeftTicket < stage.Payment_Cost)
        {
            Parents.Close_Enter_Popup();
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesChargeTicket, null,
                TranslateMessage.Write(Message_Translate.질답_티켓부족_상점));
        }
        else
        {
            // 랜덤으로 선택하기
            int selected = UnityEngine.Random.Range(0, List_UnitItems.Count);

            // 선택 이펙트
            int loopCount = 5;
            // selected is in 0..Count-1, because the integer Random.Range excludes its upper
            // bound. The highlight moves through every item 5 times. Each step waits 0.02 s in the
            // first two passes and 0.02·i in the later ones (0.04, 0.06, 0.08), so the roulette
            // slows down.
            for (int i = 0; i < loopCount; i++)
            {
                for (int j = 0; j < List_UnitItems.Count; j++)
                {
                    if (i < 2)
                    {
                        yield return new WaitForSeconds(0.02f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.02f * i);
                    }

                    if (j == 0)
                    {
                        // At j == 0 the highlight wraps around from the last item.
                        List_UnitItems[List_UnitItems.Count - 1].Obj_Sprite_Selected.SetActive(false);
                        List_UnitItems[j].Obj_Sprite_Selected.SetActive(true);
                    }
                    else
                    {
                        List_UnitItems[j - 1].Obj_Sprite_Selected.SetActive(false);
                        List_UnitItems[j].Obj_Sprite_Selected.SetActive(true);
                    }

                    // On the last pass this inner break also ends the outer loop, because i is
                    // already at its last value, so the highlight stays on the selected item.
                    if (i == (loopCount - 1) && j == selected)
                    {
                        break;
                    }
                }
            }

            // Reports the cost and the current ticket count to the analytics call; no tickets are
            // taken off in this method.
            Manager_Platform.Instance
                .Data_eye_coin_consume("Tower_start", "Ticket", stage.Payment_Cost, Document.PlayingData.LeftTicket);
            yield return new WaitForSeconds(1f);

            // 배틀 시작
            Parents.Start_Battle_Stage(selected);
        }
    }

}
