/*
 * Drives the screen that upgrades one target equipment item by consuming a material item. Init
 * sets the target and clears the material, Set_Material fills the material slot, and both end in
 * Update_UI, which shows the cost and option values at the current and next upgrade level and
 * enables the button only when a material is set. OnClick_Upgrade sends the upgrade request to the
 * server while the level is below 10, and Result_Network refreshes this screen and the parent list
 * on success. IsEnable blocks repeated clicks while a request is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_Item_UpgradeView : UIControl
{
    public UIScrollItem_Item ScrollItem_Target;
    public UIScrollItem_Item ScrollItem_Material;

    public UILabel Text_Item_Name;
    public UILabel[] List_Text_Option_Title;
    public UILabel[] List_Text_Option_Prev;
    public UILabel[] List_Text_Option_Next;
    public GameObject[] List_Option_Upgrade_Indicator;

    public UISprite Spr_Grade;

    public UILabel Text_Cost;

    public UIButton Btn_Upgrade;

    public UIScrollItem_Item_Detail Detail_Item;

    public PlayData_ItemEquip Target_Data = null;
    public PlayData_ItemEquip Material_Data = null;

    public UIControl_EquipItemList Parents_EquipView = null;

    public GameObject Obj_UIEffect_Target = null;
    public GameObject Obj_UIEffect_Material = null;

    List<PlayData_EquipOption> ListOptions = null;
    /// <summary>
    /// Adds the value returned by each Send_NetworkMessage and subtracts the message ID passed back
    /// to Result_Network.
    /// </summary>
    public int nNetworkStatus = 0;

    /// <summary>
    /// Gate for OnClick_Upgrade: cleared when a request is sent and by Update_UI when no material
    /// is set, and set again by Result_Network or by Update_UI when a material is present.
    /// </summary>
    public bool IsEnable = true;
    public void Init(UIControl_EquipItemList parents, PlayData_ItemEquip itemTarget)
    {
        this.Parents_EquipView = parents;
        Target_Data = itemTarget;
        Material_Data = null;

        // The grade is formatted with two digits, so grade 3 selects the sprite "grade_03".
        Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", itemTarget.Grade));
        this.ScrollItem_Target.Set_Data(this, Target_Data, false, false);
        // A null item shows the material slot as empty.
        this.ScrollItem_Material.Set_Data(this, null, false, false);

        Update_UI();
    }

    public void Set_Material(PlayData_ItemEquip itemMaterial)
    {
        Material_Data = itemMaterial;
        
        this.ScrollItem_Material.Set_Data(this, itemMaterial, true, false);

        Update_UI();
    }

    public void OnClick_Upgrade()
    {
        if (!IsEnable)
        {
            return;
        }

        // Force_Count below 10 allows another upgrade. The cost is looked up under a key built
        // from the grade and indexed by the next level. Example: grade 2 at level 4 reads
        // "cost_item_upgrade_grade_2" entry 5.
        if (Target_Data.Force_Count < 10)
        {
            // Reports the honor spent, together with the player's current HonorPoint, to the
            // platform manager before the request is sent.
            Manager_Platform.Instance.Data_eye_coin_consume("Buy_Hero", "Honor", Document.PlayingData.Dictionary_Datas[string.Format("cost_item_upgrade_grade_{0}", Target_Data.Grade)][Target_Data.Force_Count + 1], Document.PlayingData.HonorPoint);

            // Needs Material_Data to be set, since its ID is sent with the target's ID; Update_UI
            // keeps the button disabled while it is missing.
            nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Force_EquipItem, Result_Network, Target_Data.ID, Material_Data.ID);
            IsEnable = false;
        }
        else 
        {
            // At the level cap no request is sent: the material effect is hidden, the material
            // slot is redrawn, and a limit alert is shown.
            Obj_UIEffect_Material.SetActive(false);
            this.ScrollItem_Material.Set_Data(this, Material_Data, true, false);
            Manager_Popup.Create_Alert(TranslateMessage.Write( Message_Translate.알림_강화_제한));
        }
    }
    
    void DelegatePopup_Back(UIPopup popup)
    {

    }
    void DelegatePopup_OneSellEquip(UIPopup popup)
    {

    }

    public void OnClick_Close()
    {
        Parents_EquipView.Close_UpgradeView();
    }

    void Update_UI()
    {
        // Options are reloaded from the DB for the target on every call, so values shown after a
        // successful upgrade use fresh data.
        ListOptions = DB.Instance.Get_ItemOptions(Target_Data.ID);

        // Levels up to 9 show a next-level preview. Example: level 9 shows "+10" in the name and
        // option values for level 10, while level 10 shows "-" as the cost, "+10" in the name, and
        // no next values.
        if (Target_Data.Force_Count <= 9)
        {
            Text_Cost.text = Document.PlayingData.Dictionary_Datas[string.Format("cost_item_upgrade_grade_{0}", Target_Data.Grade)][Target_Data.Force_Count + 1].ToString();

            Text_Item_Name.text = string.Format("+{0} {1}", (Target_Data.Force_Count + 1), Document.Get_HashText_Name(Target_Data.Data));

            // Rows beyond the item's option count are blanked and their indicators hidden; the
            // four label arrays are indexed with the title array's length.
            for (int i = 0; i < List_Text_Option_Title.Length; ++i)
            {
                if (i < ListOptions.Count)
                {
                    List_Text_Option_Title[i].text = Util.Get_OptionName(ListOptions[i].Option);
                    // "[00FF00]...[-]" is NGUI colour markup that prints the value in green.
                    List_Text_Option_Prev[i].text = string.Format("[00FF00]+{0}[-]", Util.Get_OptionValue(ListOptions[i], Target_Data.Force_Count));
                    List_Text_Option_Next[i].text = string.Format("[00FF00]+{0}[-]", Util.Get_OptionValue(ListOptions[i], Target_Data.Force_Count + 1));
                    List_Option_Upgrade_Indicator[i].SetActive(true);
                }
                else
                {
                    List_Text_Option_Title[i].text = string.Empty;
                    List_Text_Option_Prev[i].text = string.Empty;
                    List_Text_Option_Next[i].text = string.Empty;
                    List_Option_Upgrade_Indicator[i].SetActive(false);
                }
            }
        }
        else
        {
            Text_Cost.text = "-";
            Text_Item_Name.text = string.Format("+{0} {1}", Target_Data.Force_Count, Document.Get_HashText_Name(Target_Data.Data));

            for (int i = 0; i < List_Text_Option_Title.Length; ++i)
            {
                if (i < ListOptions.Count)
                {
                    List_Text_Option_Title[i].text = Util.Get_OptionName(ListOptions[i].Option);
                    List_Text_Option_Prev[i].text = string.Format("[00FF00]+{0}[-]", Util.Get_OptionValue(ListOptions[i], Target_Data.Force_Count));
                    List_Text_Option_Next[i].text = string.Empty;
                    List_Option_Upgrade_Indicator[i].SetActive(false);
                }
                else
                {
                    List_Text_Option_Title[i].text = string.Empty;
                    List_Text_Option_Prev[i].text = string.Empty;
                    List_Text_Option_Next[i].text = string.Empty;
                    List_Option_Upgrade_Indicator[i].SetActive(false);
                }
            }
        }

        // A missing material or one with ID -1 disables both the button and the click gate; any
        // other material enables them.
        if (Material_Data == null || Material_Data.ID == -1)
        {
            Obj_UIEffect_Material.SetActive(false);
            IsEnable = false;
            Btn_Upgrade.isEnabled = false;
        }
        else
        {
            Obj_UIEffect_Material.SetActive(true);
            IsEnable = true;
            Btn_Upgrade.isEnabled = true;
        }
    }

    /// <summary>
    /// On OK the material is used up, so it is cleared and the parent's detail pane and item list
    /// are refreshed before the target is redrawn. On any other result nothing else changes, so the
    /// same material stays selected for a retry.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        if (error == ResultCode.OK)
        {
            Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_039_ITEMREINFORCE);

            Material_Data = null;
            ScrollItem_Material.Set_Data(this, null, false, false);
            Parents_EquipView.Close_RightDetail();
            Parents_EquipView.Reset_ItemList();

            ScrollItem_Target.Update_UI();

            Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_018_장비강화성공, this.ScrollItem_Target.gameObject, this.ScrollItem_Target.transform.position);
            Update_UI();
        }
        // Runs for every result, after Update_UI on the success path.
        IsEnable = true;
        nNetworkStatus-= nMessageID;
    }
    /// <summary>
    /// Forwards the item's saved equipment data to the parent so it opens that item's detail.
    /// </summary>
    public void Show_DetailView(UIScrollItem_Item item)
    {
        Parents_EquipView.Select_Item(item.Save_EquipData);
    }
}
