/*
 * Shows the result of a finished tour: the hero who went on it, the EXP gained and up to two item
 * slots that are revealed one by one. Set_CurrentTour loads the tour, binds the hero and places
 * the item slots according to how many rewards there are and how many of them are not EXP. It then
 * starts Reward_Open_Process, which plays the reveal effects and fills each slot in reward order.
 * The isOpening flag, set at the start and cleared when the reveal ends, keeps the popup from
 * closing while the reveal is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_Contents_Tour_Result : UIPopup_Contents {

    public UILabel Text_NoReward;
    public UIScrollItem_Item[] Items;
    public UIScrollItem_Unit Tour_Unit;
    public UILabel Text_Exp;
    public PlayData_Tour Current_Tour;

    /// <summary>
    /// True from Set_CurrentTour until Reward_Open_Process finishes; OnClick_Close checks it.
    /// </summary>
    bool isOpening = true;

    public void Set_CurrentTour(int index) {
        isOpening = true;

        Current_Tour = Document.PlayingData.List_Tours[index];

        // Looks up the tour's hero by ID among the player's heroes; if no hero matches, Tour_Unit
        // is left as it was.
        for (int i = 0; i < Document.PlayingData.List_HeroDatas.Count; i++) {
            if (Document.PlayingData.List_HeroDatas[i].ID == Current_Tour.HeroId) {
                Set_TourUnit(Document.PlayingData.List_HeroDatas[i]);
                break;
            }
        }

        Debug.Log("reward count : " + Current_Tour.List_Rewards.Count);
        
        // Hero_Exp rewards only feed Text_Exp and take no slot, so rewardCount is the number of
        // slots needed. For example, rewards [EXP, equip] give a total of 2 and a rewardCount of
        // 1, so one centred slot is shown.
        int rewardCount = 0;
        for (int i = 0; i < Current_Tour.List_Rewards.Count; i++) {
            PlayData_RewardItem ri = Document.PlayingData.Get_Reward(Current_Tour.List_Rewards[i]);
            if (ri.PackageType == Item_Type.Hero_Exp) continue;
            rewardCount++;
        }

        if (Current_Tour.List_Rewards.Count == 0) {
            Text_NoReward.gameObject.SetActive(true);
        } else if (Current_Tour.List_Rewards.Count == 1) {
            if (rewardCount == 0) {
                Text_NoReward.gameObject.SetActive(true);
            } else {
                // With one reward that is not EXP there is no Hero_Exp entry, so the label keeps
                // this zero.
                Text_Exp.text = string.Format("EXP : {0:#,###,##0}", 0);
                Items[0].gameObject.SetActive(true);
                Items[0].transform.localPosition = Vector3.zero;
                Items[1].gameObject.SetActive(false);
            }
        } else if (Current_Tour.List_Rewards.Count == 2) {
            if (rewardCount == 1) {
                Items[0].gameObject.SetActive(true);
                Items[0].transform.localPosition = Vector3.zero;
                Items[1].gameObject.SetActive(false);
            } else {
                // Two rewards that don't fit the case above get both slots, placed 80 units left
                // and right of centre.
                Text_Exp.text = string.Format("EXP : {0:#,###,##0}", 0);
                Items[0].gameObject.SetActive(true);
                Items[0].transform.localPosition = Vector3.left * 80f;
                Items[1].gameObject.SetActive(true);
                Items[1].transform.localPosition = Vector3.right * 80f;
            }
        } else if (Current_Tour.List_Rewards.Count == 3) {
            Items[0].gameObject.SetActive(true);
            Items[0].transform.localPosition = Vector3.left * 80f;
            Items[1].gameObject.SetActive(true);
            Items[1].transform.localPosition = Vector3.right * 80f;
        }

        // Runs the reveal as a coroutine, so this method returns before any slot is filled.
        StartCoroutine(Reward_Open_Process());
    }

    void Set_TourUnit(PlayData_Hero hero) {
        Tour_Unit.Set_Data(this, hero);
    }

    IEnumerator Reward_Open_Process() {
        int itemCount = 0;

        // itemCount moves on only for Hero and EquipItem rewards, so the slots fill in reward
        // order with EXP skipped. Any other package type is ignored.
        for (int i = 0; i < Current_Tour.List_Rewards.Count; i++) {
            PlayData_RewardItem reward = Document.PlayingData.Get_Reward(Current_Tour.List_Rewards[i]);

            Debug.Log(reward.PackageType);

            if (reward.PackageType == Item_Type.Hero_Exp) {
                Text_Exp.text = string.Format("EXP : {0:#,###,##0}", reward.ValueCount);
            } else if (reward.PackageType == Item_Type.Hero) {
                // A hero reward is shown as a new unit prefab, created next to the slot, placed on
                // it and scaled to 0.8. The slot itself is then disabled beneath it.
                GameObject obj = NGUITools.AddChild(Items[itemCount].transform.parent.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
                UIScrollItem_Unit Reward_Unit = obj.GetComponent<UIScrollItem_Unit>();

                obj.transform.localPosition = Items[itemCount].transform.localPosition;
                obj.transform.localScale = Vector3.one * 0.8f;

                Items[itemCount].Set_Enable(false);

                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_HP_DRINK_POTION, Vector3.zero);
                Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Unit.gameObject, Reward_Unit.transform.position);

                // Each hero takes 0.1 s before it appears and 0.3 s after being filled, so 0.4 s
                // in all; an equipment reward waits 0.5 s before its icon is set.
                yield return new WaitForSeconds(0.1f);

                Reward_Unit.gameObject.SetActive(true);

                Data_Unit unit = Document.Data.Get_UnitData(reward.ItemID);
                Data_Unit_Container con = Document.Data.Find_UnitContainer(unit.Container_Index);
                // Hero_Index is padded to four digits, e.g. 7 gives "icon_hero_0007.png".
                string fileName = string.Format("icon_hero_{0:0000}.png", unit.Hero_Index);
                Manager_Icon.Instance.Set_Resource_Icon(Reward_Unit.Texture_UnitFace, fileName, 130, 130);
                Reward_Unit.Spr_Grade.Set_ChangeSprite(string.Format("mini_grade_{0:00}", unit.Grade));
                Reward_Unit.Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)con.UnitType));
                Reward_Unit.Spr_Grade.color = Color.white;
                Reward_Unit.Spr_Class.color = Color.white;
                Reward_Unit.Text_Name.text = Document.Get_HashText_Name(unit);
                Reward_Unit.Spr_Max.alpha = 0f;
                Reward_Unit.Text_Force.text = string.Empty;
                Reward_Unit.Text_Level.text = "Lv.1";

                yield return new WaitForSeconds(0.3f);

                itemCount++;
            } else if (reward.PackageType == Item_Type.EquipItem) {
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
                Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Items[itemCount].gameObject, Items[itemCount].transform.position);

                // Turns off click-to-info on the slot being revealed.
                Items[itemCount].Is_ClickToShowInfomation = false;
                yield return new WaitForSeconds(0.5f);

                // reward.ItemID is used directly as the index into List_EquipItemData, both for
                // the icon name (padded to five digits) and for the item data.
                Manager_Icon.Instance.Set_Resource_Icon(Items[itemCount].Icon, string.Format("equip_item_{0:00000}.png", reward.ItemID), 100, 100);
                Items[itemCount].Text_ItemName.text = Document.Get_HashText_Name(Document.Data.List_EquipItemData[reward.ItemID]);

                // The MaxGrade sprite, e.g. grade 3 gives "slot_item_03", is used both as the
                // button's normal sprite and as the slot background.
                string sprName = string.Format("slot_item_{0:00}", Document.Data.List_EquipItemData[reward.ItemID].MaxGrade);

                Items[itemCount].Btn_Grade.normalSprite = sprName;
                Items[itemCount].Spr_BG.Set_ChangeSprite(sprName);

                itemCount++;
            }
        }

        // Only now can OnClick_Close go through.
        isOpening = false;
    }

    public override void OnClick_Close() {
        if (isOpening) return;
        base.OnClick_Close();
    }

}
