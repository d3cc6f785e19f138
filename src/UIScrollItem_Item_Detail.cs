/*
 * A detail panel for one piece of equipment. It shows the item's name, grade, stats, sell price
 * and set bonuses, and offers equip or unequip, sell and upgrade actions. Set_Data fills the panel
 * from the saved item and the parent detail view. OnClick_Button routes each button value to a
 * server request, a popup, or the parent's upgrade views. Each request adds its returned ID to
 * nNetworkStatus and Result_Network subtracts the reported ID, so clicks are ignored while a
 * request is pending or while IsEnable is false. After a successful equip or unequip, the item
 * lists are rebuilt and the detail view is released.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UIScrollItem_Item_Detail : UIControl {
    /// <summary>
    /// The hero selected in the parent detail view; equip requests act on this hero.
    /// </summary>
    public PlayData_Hero Target_Hero
    {
        get
        {
            return Parents_DetailView.Current_Hero;
        }
    }

    public UIControl_ItemDetailView Parents_DetailView;
    public UILabel Text_Name;
    public UILabel Text_MainStat;
    public UILabel Text_Description;
    public UILabel[] Text_OptionStat;
    public UILabel Text_Set_Name;
    public UILabel[] Text_Set_Value;
    public UIScrollItem_Item Control_Item;
    public UILabel Text_SellCost;
    public UISprite Spr_Grade;
    public UILabel Text_UpgradeDescription;

    public UIButton Button_Equip;
    public UIButton Button_Compair;
    public UIButton Button_Force;
    public UIButton Button_Sell;
    public ItemView_Type ViewType;

    /// <summary>
    /// A running sum of outstanding request IDs; any value above zero blocks OnClick_Button.
    /// </summary>
    public int nNetworkStatus = 0;
    /// <summary>
    /// The item displaced by a pending equip, together with its hero, kept so that a failed request
    /// can give the item back to that hero.
    /// </summary>
    private PlayData_ItemEquip Prev_EquipItem;
    private PlayData_Hero Prev_Hero;
    public PlayData_ItemEquip Save_EquipItem;
    /// <summary>
    /// The static item definition, looked up by the saved item's Item_Index.
    /// </summary>
    public Data_EquipItem Data
    {
        get
        {
            return Document.Data.List_EquipItemData[Save_EquipItem.Item_Index];
        }
    }
    public List<PlayData_EquipOption> ListOptions = new List<PlayData_EquipOption>();
    public UISprite[] List_SprGrades = new UISprite[6];

    public bool IsEnable = true;

    /// <summary>
    /// An equipped item's sell button is left unchanged, so it cannot be enabled here.
    /// </summary>
    public void Set_Enable(bool isEnable)
    {
        Button_Equip.isEnabled = isEnable;
        if (!this.Save_EquipItem.IsEquiped)
        {
            Button_Sell.isEnabled = isEnable;
        }
    }


    /// <summary>
    /// Rebuilds the detail view's list, then the list of the parent if it is one of the three
    /// handled types; for any other parent, only the first rebuild happens.
    /// </summary>
    private void Reset_ItemList()
    {
        Parents_DetailView.Make_ItemList();
        Debug.LogWarning("Reset_ItemList : " + Parents_DetailView.Parents_Control.GetType());
        if (Parents_DetailView.Parents_Control is UIPopup_Contents_Item)
        {
            UIPopup_Contents_Item parents = (UIPopup_Contents_Item)Parents_DetailView.Parents_Control;
            parents.Reset_ItemList();
        }
        else if (Parents_DetailView.Parents_Control is UIScrollItem_Unit_Info)
        {
            UIScrollItem_Unit_Info parents = (UIScrollItem_Unit_Info)Parents_DetailView.Parents_Control;
            parents.Reset_ItemList();
        }
        else if (Parents_DetailView.Parents_Control is UIControl_EquipItemList)
        {
            UIControl_EquipItemList parents = (UIControl_EquipItemList)Parents_DetailView.Parents_Control;
            parents.Reset_ItemList();
        }
    }

    /// <summary>
    /// On a confirmed equip, an item already worn in that slot has its owner cleared locally before
    /// the request is sent; Result_Network restores the owner on failure.
    /// </summary>
    private void Equip_DelegateYes(UIPopup popup)
    {
        int nEquipPatrsIndex = Util.Get_EquipParts_Index(Parents_DetailView.Current_EquipItem);
        Prev_EquipItem = null;
        // −1 in List_EquipIDs marks an empty slot.
        if (Target_Hero.List_EquipIDs[nEquipPatrsIndex] != -1)
        {
            // 이미 착용중인 아이템이 있다.
            PlayData_ItemEquip tmp = Document.PlayingData.Get_EquipItem(Target_Hero.List_EquipIDs[nEquipPatrsIndex]);
            Prev_EquipItem = tmp;
            Prev_Hero = Target_Hero;
            tmp.DBData.HeroID = -1;
        }

        IsEnable = false;
        // The returned value is added here and the nMessageID reported to Result_Network is
        // subtracted there, so the two must match for nNetworkStatus to return to zero.
        this.nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_HeroEquip, Result_Network, Parents_DetailView.Current_Hero.ID, Parents_DetailView.Current_EquipItem.ID);
    }

    private void DelegatePopup_Cancel(UIPopup popup)
    {
        Debug.LogWarning("DelegatePopup_Cancel");
        IsEnable = true;
    }

    /// <summary>
    /// Given to the sell popup along with DelegatePopup_Cancel. This one rebuilds the lists and
    /// closes the panel, while the cancel one only re-enables clicks.
    /// </summary>
    private void DelegatePopup_Back(UIPopup popup)
    {
        IsEnable = false;
        Reset_ItemList();
        Parents_DetailView.Release(0.2f);
    }

    private void DelegatePopup_OneSellEquip(UIPopup popup)
    {
    }

    /// <summary>
    /// Every branch that sends a request or opens a popup with delegates clears IsEnable first, so
    /// further clicks wait until a result or a popup delegate sets it again.
    /// </summary>
    public void OnClick_Button(UIMessage msg)
    {
        if (!IsEnable || nNetworkStatus > 0)
            return;

        Debug.Log("OnClick_Button : " + msg.Value);
        if (msg.Value == (int)Message_Value.Yes)           // 확인
        {
            // An equipped item is released immediately; an unequipped one asks for confirmation
            // first, and that leads to Equip_DelegateYes.
            if (Parents_DetailView.Current_EquipItem.IsEquiped)
            {
                IsEnable = false;
                this.nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Release_HeroEquip, Result_Network, Parents_DetailView.Current_Hero.ID, Parents_DetailView.Current_EquipItem.ID);
            }
            else
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, Equip_DelegateYes, null, TranslateMessage.Write(Message_Translate.경고_장비착용));
            }
        }
        else if (msg.Value == (int)Message_Value.No)       // 취소
        {
            // This branch only shows a notice and sends no request.
            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_장비_비교준비));
        }
        else if (msg.Value == (int)Message_Value.Middle)   // 판매
        {
            IsEnable = false;
            // Selling is handled by the popup, which is given this panel and the saved item.
            Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.SellEquipment, this, Save_EquipItem, DelegatePopup_Back, DelegatePopup_Cancel);
        }
        else if (msg.Value == (int)Message_Value.Other)    // 강화
        {
            IsEnable = false;
            // Inside the upgrade view this item becomes upgrade material; elsewhere it opens the
            // upgrade view.
            if (ViewType == ItemView_Type.Upgrade_View)
            {
                    Parents_DetailView.Set_Material(Save_EquipItem);
            }
            else
            {
                // Items with 10 or more upgrades get an alert instead of the upgrade view.
                if (Save_EquipItem.Force_Count >= 10)
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_강화_제한));
                }
                else
                {
                    Parents_DetailView.Show_Upgrade_View(Save_EquipItem);
                }
            }
        }
    }

    /// <summary>
    /// Negative result codes are failures: clicks are re-enabled and any displaced item gets its
    /// previous hero back. Successes rebuild the lists, close the panel and play the matching
    /// sound.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID);
        if (error < 0)
        {
            IsEnable = true;
            if (msg == Network_Message_Type.Set_HeroEquip && Prev_EquipItem != null)
            {
                Prev_EquipItem.DBData.HeroID = Prev_Hero.ID;
                Prev_EquipItem = null;
            }
        }
        else
        {
            switch (msg)
            {
                case Network_Message_Type.Set_HeroEquip:
                    {
                        Reset_ItemList();
                        Parents_DetailView.Release(0.2f);
                        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_007_GEAREQUIP);
                    }
                    break;

                case Network_Message_Type.Release_HeroEquip:
                    {
                        // On release, the owner is cleared locally only after the server confirms.
                        Parents_DetailView.Current_EquipItem.DBData.HeroID = -1;
                        Reset_ItemList();
                        Parents_DetailView.Release(0.2f);
                        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_008_GEARCLEAR);
                    }
                    break;
            }
        }
        // Runs on both failure and success, so every reply lowers the pending count.
        this.nNetworkStatus -= nMessageID;
    }

    public void OnClick_Close()
    {
        IsEnable = false;
        Parents_DetailView.Release(0.2f);
    }

    /// <summary>
    /// When viewType is Upgrade_View, parents.Parents_Control must be a UIControl_EquipItemList,
    /// because it is cast to one.
    /// </summary>
    public void Set_Data(ItemView_Type viewType, UIControl_ItemDetailView parents, PlayData_ItemEquip saveData)
    {
        ViewType = viewType;
        Spr_Grade.Set_ChangeSprite (string.Format ("grade_{0:00}", saveData.Grade));
        Debug.Log(string.Format("UIScrollItem_Item_Detail : {0}, {1}", parents.name, saveData.Data.Idx));
        Parents_DetailView = parents;
        Save_EquipItem = saveData;
        Button_Compair.isEnabled = false;
        Control_Item.Set_Data(parents.Parents_Control, Save_EquipItem, false, false);

        Text_Name.text = Document.Get_HashText_Name (Data);
        if (viewType == ItemView_Type.Upgrade_View)
        {
            Button_Force.Label.GetComponent<UILocalize>().key = "Material";
            Button_Force.isEnabled = false;
            UIControl_EquipItemList itemList = (UIControl_EquipItemList)Parents_DetailView.Parents_Control;
            // Only items of the same grade as the upgrade target can be picked as material; the
            // target itself and items of other grades get a notice and a disabled button.
            if (itemList.Left_UpgradeView.Target_Data == saveData)
            {
                Text_UpgradeDescription.text = TranslateMessage.Write(Message_Translate.알림_장비강화_대상);
            }
            else if (itemList.Left_UpgradeView.Target_Data.Grade == saveData.Grade)
            {
                Button_Force.isEnabled = true;
                Text_UpgradeDescription.text = string.Empty;
            }
            else
            {
                Text_UpgradeDescription.text = TranslateMessage.Write(Message_Translate.알림_장비강화_실패_등급);
            }
            Button_Compair.gameObject.SetActive(false);
            Button_Sell.gameObject.SetActive(false);
            Button_Equip.gameObject.SetActive(false);
        }
        else if (saveData.IsEquiped)
        {
            // An equipped item gets a relabelled equip button and cannot be sold.
            Button_Equip.mText = TranslateMessage.Write(Message_Translate.표시_해제);
            Button_Equip.gameObject.SetActive(true);
            Button_Sell.isEnabled = false;
        }

        // Upgraded items get a prefix, so an item with 3 upgrades is named "+3 name".
        if (Save_EquipItem.Force_Count > 0)
        {
            Text_Name.text = string.Format("+{0} {1}", Save_EquipItem.Force_Count, Text_Name.text);
        }

        // ListOptions[0] is the main stat, and the remaining options fill Text_OptionStat in
        // order. Labels past the option count are blanked, so the list must hold at least the main
        // stat.
        ListOptions = DB.Instance.Get_ItemOptions(Save_EquipItem.ID);
        if (Save_EquipItem.Force_Count == 0)
        {
            Text_MainStat.text = Util.Get_OptionNameValue(ListOptions[0]);
            for (int index = 0; index < Text_OptionStat.Length; index++)
            {
                if (index + 1 < ListOptions.Count)
                {
                    Text_OptionStat[index].text = Util.Get_OptionNameValue(ListOptions[index + 1]);
                }
                else
                {
                    Text_OptionStat[index].text = string.Empty;
                }
            }
        }
        else
        {
            // Upgraded items show values from Get_OptionValue_Forced with the upgrade count
            // instead of the plain option value.
            Text_MainStat.text = string.Format("{0} : {1}", Util.Get_OptionName(ListOptions[0].Option), Util.Get_OptionValue_Forced(ListOptions[0], Save_EquipItem.Force_Count));
            for (int index = 0; index < Text_OptionStat.Length; index++)
            {
                if (index + 1 < ListOptions.Count)
                {
                    Text_OptionStat[index].text = string.Format("{0} : {1}", Util.Get_OptionName(ListOptions[index + 1].Option), Util.Get_OptionValue_Forced(ListOptions[index + 1], Save_EquipItem.Force_Count));
                }
                else
                {
                    Text_OptionStat[index].text = string.Empty;
                }
            }
        }

        // The sell price is the first entry under a key built from the grade; for example, grade 3
        // reads cost_sell_equip_item3.
        Text_SellCost.text = string.Format("{0:#,###,###}", Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_equip_item{0}", Save_EquipItem.Grade)][0].ToString());

        // Set labels are cleared first so that an item with no set shows none left over from a
        // previous item.
        Text_Set_Name.text = string.Empty;
        for (int index = 0; index < Text_Set_Value.Length; index++)
        {
            Text_Set_Value[index].text = string.Empty;
        }

        Data_SetItem setData = Document.Data.Get_SetItemData(saveData.Data);
        if (setData != null)
        {
            Debug.LogWarning("이녀석은 세트아이템!!!");
            Text_Set_Name.text = Document.Get_HashText_Name(setData);
            List<Data_SetOption> setOption = Document.Data.Get_SetOption(setData.Idx);
            // Each set bonus takes one Text_Set_Value label in order, so there must be at least as
            // many labels as set options.
            for (int index = 0; index < setOption.Count; index++)
            {
                Text_Set_Value[index].text = TranslateMessage.Format(Message_Translate.표시_장비부위, setOption[index].ItemOptionCount, Util.Get_OptionNameValue(setOption[index].Option, setOption[index].Operation, setOption[index].Value));

                // A bonus is white when the hero's count from Check_SetItem_HaveCount reaches its
                // required count, and gray otherwise; bonuses on an unequipped item are always
                // gray.
                if (saveData.IsEquiped)
                {
                    int nEquipCount = Util.Check_SetItem_HaveCount(parents.Current_Hero, saveData, ref setData);
                    if (setOption[index].ItemOptionCount <= nEquipCount)
                    {
                        Text_Set_Value[index].color = Color.white;
                    }
                    else
                    {
                        Text_Set_Value[index].color = Color.gray;
                    }
                }
                else
                {
                    Text_Set_Value[index].color = Color.gray;
                }
            }
        }
    }
}
