/*
 * Popup for selling equipment: Init_Popup_SellEquip fills the name, sell price and option labels
 * for one item, and the player then sells either that item or, after a yes/no confirmation, every
 * item of its grade. Both sales report to Result_Network, which shows a success alert whose
 * dismissal closes the popup. nNetworkStatus sums pending message IDs to block a second request.
 */
using System;
using UnityEngine;

public class UIPopup_Contents_Sell_Equip : UIPopup_Contents
{
  public UIScrollItem_Item Obj_Equip_Item = null;
  public PlayData_ItemEquip PlaydataEquip;
  public UILabel Text_ItemName;
  public UILabel Text_SellCost;
  public UILabel[] Text_ItemOptions;
  int nTargetGrade = 0;
  int nNetworkStatus;


  public void Init_Popup_SellEquip(UIControl parents, PlayData_ItemEquip equip)
  {
    this.Parents_Control = parents;
    PlaydataEquip = equip;

    this.Obj_Equip_Item.Set_Data(this, equip, false, false);

    this.Text_ItemName.color = Color.white;

    // The grade color tag comes before the name, and enhanced items get a plus prefix, e.g.
    // Force_Count 3 gives "+3[tag] name".
    if (equip.Force_Count == 0)
      this.Text_ItemName.text = string.Format("[{0}]{1}", Util.Str_Grade_Color[equip.Grade], Document.Get_HashText_Name(equip.Data));
    else
      this.Text_ItemName.text = string.Format("+{0}[{1}] {2}", equip.Force_Count, Util.Str_Grade_Color[equip.Grade], Document.Get_HashText_Name(equip.Data));

    // The price is read from the data dictionary under a key built from the grade, e.g. grade 2
    // reads the first entry of "cost_sell_equip_item2".
    this.Text_SellCost.text = string.Format("{0:#,###,###}", Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_equip_item{0}", this.PlaydataEquip.Grade)][0].ToString());

    var list_PlayData_EquipOption = DB.Instance.Get_ItemOptions(equip.ID);
    // Labels beyond the item's option count are blanked, so no text from an earlier item remains.
    for (int i = 0; i < Text_ItemOptions.Length; i++)
    {
      if (i < list_PlayData_EquipOption.Count)
        this.Text_ItemOptions[i].text = Util.Get_OptionNameValue(list_PlayData_EquipOption[i]);
      else
        this.Text_ItemOptions[i].text = string.Empty;
    }
  }

    
    // 그레이드에 해당하는 모든 아이템 판매.
    public void OnClick_Sell_AllGrade()
    {
      if (nNetworkStatus > 0)
        return;

      // The grade only names the group in the confirmation text; the request itself sends this
      // item's ID.
      nTargetGrade = PlaydataEquip.Grade;

      string gradeName = Util.EquipGradeName[nTargetGrade];
      Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_Sell_All, null, TranslateMessage.Format(Message_Translate.YesNo_SellEquip, gradeName));
    }

    void DelegatePopup_Sell_All(UIPopup popup)
    {
      // Checked again because the dialog can be answered after another sale has been sent.
      if (nNetworkStatus > 0)
        return;
      
      nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Sell_EquipItem_SameGrades, Result_Network, PlaydataEquip.ID);
    }

    // 현재 창에 띄워진 아이템 한개의 판매.
    public void OnClick_Sell_This()
    {
      if (nNetworkStatus > 0)
        return;
      nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Sell_EquipItem_Once, Result_Network, PlaydataEquip.ID);
    }

    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
      UnityEngine.Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
      // Any non-negative result counts as success for both kinds of sale.
      if (error >= 0)
      {
          switch (msg)
          {
            case Network_Message_Type.Sell_EquipItem_Once:
            case Network_Message_Type.Sell_EquipItem_SameGrades :
              {
                Manager_Popup.Create_Alert(Delegate_SellOK, TranslateMessage.Write(Message_Translate.Info_SellEquip_Success));
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_015_SHOPSELL);
              }
              break;
          }
      }

      nNetworkStatus -= nMessageID;
    }

    void Delegate_SellOK(UIPopup popup)
    {
      OnClick_Close();
    }
}
