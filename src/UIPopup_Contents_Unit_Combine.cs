/*
 * Lets the player pick a material hero to combine into a target hero, showing the target's stats,
 * the gold cost and whether combining is allowed. InitPopup_Hero binds the target, fills the
 * shared party list and calls Update_UI. Clicking a unit in that list goes through
 * OnMessage_ClickUnit to Set_MaterialUnit, which shows the material and refreshes the checks. The
 * action runs Combine_Process, which sends a Combine_Hero request and waits for nNetworkStatus to
 * return to zero through Result_Network. After that it closes this popup and its Unit_Info parent.
 * The party list is shared, so OnClick_Close releases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_Contents_Unit_Combine : UIPopup_Contents {

    /// <summary>
    /// The party list is a shared singleton that this popup fills on open and releases on close.
    /// </summary>
    public UIControl_PartyView_Scroll PartyView {
        get { return UIControl_PartyView_Scroll.Instance; }
    }

    public UIControl_HeroInformation Control_HeroInfo;

    public Transform Hero_Transform;
    PlayData_Hero Target_Hero;
    public Transform Material_Transform;

    public UIItem_Unit Target_HeroItem;

    public UILabel Text_HeroName;
    public UILabel Text_HeroDescription;
    public UILabel Text_UnitType;
    public UILabel Text_ATK;
    public UILabel Text_DEF;
    public UILabel Text_HP;
    public UILabel Text_Level;
    public UILabel Text_Force;
    public UISprite Spr_Grade;
    public UISprite Spr_Class;
    
    public bool IsTeamSetting = false;
    /// <summary>
    /// Adds up the values returned by Send_NetworkMessage and is reduced by each reply;
    /// Combine_Process waits until it is back to 0.
    /// </summary>
    public int nNetworkStatus = 0;
    public ResultCode resultCode;

    public GameObject Obj_Hero;
    public GameObject Obj_HeroMaterial;

    public UIScrollItem_Unit ScrollItem_Unit;

    public UILabel Text_ForceChance;
    public UILabel Text_Cost_Gold;
    public UILabel Text_Description;
    public UIButton Button_ReleaseEquip;
    public UIButton Button_Action;
    public UILabel Text_Button_ReleaseEquip;
    public UILabel Text_Action;

    /// <summary>
    /// Stays -1 until a successful Combine_Hero reply sets it.
    /// </summary>
    private int NewHeroID = -1; 

    /// <summary>
    /// Indexed by the target's grade, e.g. grade 3 costs 4000 gold.
    /// </summary>
    private int[] nGradeCost = new int[] { 0, 1000, 1500, 4000, 6000, 8000, 12000 };

    public ForceView_Type ViewType;

    int Cost {
        get { return nGradeCost[Target_Hero.Data.Grade]; }
    }

    public void InitPopup_Hero(UIPopup popup, ForceView_Type type, object data) {
        ParentsPopup = popup;
        Parents_Control = popup.Parents_Control;

        Target_Hero = (PlayData_Hero)data;
        ViewType = type;

        if (type == ForceView_Type.ForceView) {
            // Both view types build the same list and differ only in the item view type.
            PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Force_List, 1, Target_Hero, true);
        } else {
            PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Combine_List, 1, Target_Hero, true);
        }

        GameObject obj = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
        Target_HeroItem = obj.GetComponent<UIItem_Unit>();
        Target_HeroItem.Set_Data(this, Target_Hero, 192f, false, false, false);

        Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", Target_Hero.Data.Grade));
        Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)Target_Hero.Base.UnitType));

        Update_UI();
    }

    void Update_UI() {
        Text_Level.text = string.Format("Lv.{0}", Target_Hero.Hero_Level);
        Text_HeroName.text = Document.Get_HashText_Name(Target_Hero.Data);

        // Force_Count equal to Grade + 1 counts as maxed; e.g. grade 3 shows "Max" at 4 forces and
        // "(+2)" at 2.
        if (Target_Hero.Force_Count == Target_Hero.Data.Grade + 1) {
            Text_Force.text = "Max";
        } else if (Target_Hero.Force_Count > 0) {
            Text_Force.text = string.Format("(+{0})", Target_Hero.Force_Count);
        } else {
            Text_Force.text = string.Empty;
        }

        Text_UnitType.text = Target_Hero.Base.GetUnitTypeString();

        // Each stat is computed with the simulator formula and compared with the target item's
        // BattleData. Any difference is shown as a green NGUI-coloured bonus, e.g. 500 against 560
        // gives "500 [00FF00]+60".
        int atk = Util.Calc_Simulator_Stat(30, Target_Hero.Hero_Level, Target_Hero.Data.Max_ATK, Target_Hero.Force_Count, Target_Hero.Special_Force_Count);
        int def = Util.Calc_Simulator_Stat(30, Target_Hero.Hero_Level, Target_Hero.Data.Max_DEF, Target_Hero.Force_Count, Target_Hero.Special_Force_Count);
        int hp = Util.Calc_Simulator_Stat(30, Target_Hero.Hero_Level, Target_Hero.Data.Max_HP, Target_Hero.Force_Count, Target_Hero.Special_Force_Count);

        if (atk == Target_HeroItem.MyUnit.BattleData.ATK) {
            Text_ATK.text = string.Format("{0}", atk);
        } else {
            Text_ATK.text = string.Format("{0} [00FF00]+{1}", atk, Target_HeroItem.MyUnit.BattleData.ATK - atk);
        }

        if (def == Target_HeroItem.MyUnit.BattleData.DEF) {
            Text_DEF.text = string.Format("{0}", def);
        } else {
            Text_DEF.text = string.Format("{0} [00FF00]+{1}", def, Target_HeroItem.MyUnit.BattleData.DEF - def);
        }

        if (hp == Target_HeroItem.MyUnit.BattleData.MaxHP) {
            Text_HP.text = string.Format("{0}", hp);
        } else {
            Text_HP.text = string.Format("{0} [00FF00]+{1}", hp, Target_HeroItem.MyUnit.BattleData.MaxHP - hp);
        }

        // With an all-'#' format a cost of 0 (grade 0) prints as an empty string.
        Text_Cost_Gold.text = string.Format("{0:#,###,###}", Cost);
        Text_ForceChance.text = TranslateMessage.Write(Message_Translate.표시_합성_확률100);

        // Descriptions are checked in order, so a later check overwrites the equipment warning.
        // The action is enabled only for a material at level 30 or above with CanCombine true, and
        // only when the player's gold covers Cost; equipped items don't block it.
        if (Material_Hero != null) {
            if (Material_Hero.Count_EquipedItem > 0) {
                Button_ReleaseEquip.isEnabled = true;
                Text_Description.text = TranslateMessage.Write(Message_Translate.알림_합성_실패_장비);
            } else {
                Button_ReleaseEquip.isEnabled = false;
                Text_Description.text = string.Empty;
            }

            if (Material_Hero.Hero_Level < 30) {
                Button_Action.isEnabled = false;
                Text_Description.text = TranslateMessage.Write(Message_Translate.Info_Combine_Fail_Level);
            } else if (!Material_Hero.CanCombine) {
                Button_Action.isEnabled = false;
                Text_Description.text = TranslateMessage.Write(Message_Translate.Info_Combine_Fail_NotEnoughForce);
            } else if (Document.PlayingData.Gold < Cost) {
                Button_Action.isEnabled = false;
                Text_Cost_Gold.color = Color.red;
                Text_Description.text = TranslateMessage.Write(Message_Translate.Info_Combine_NotEnoughGold);
            } else {
                Button_Action.isEnabled = true;
                Text_Cost_Gold.color = Color.white;
            }
        } else {
            Button_ReleaseEquip.isEnabled = false;
            Button_Action.isEnabled = false;
            if (Document.PlayingData.Gold < Cost) {
                Text_Description.text = TranslateMessage.Write(Message_Translate.Info_Combine_NotEnoughGold);
                Text_Cost_Gold.color = Color.red;
            } else {
                Text_Description.text = TranslateMessage.Write(Message_Translate.Info_Combine_SelectMaterial);
                Text_Cost_Gold.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Works on the selected material. If the items it has equipped would not fit in the free
    /// inventory, it shows a failure; e.g. Max_Inventory 100, 98 held and 3 equipped gives 101 &gt;
    /// 100. Otherwise it shows the success alert and refreshes the UI.
    /// </summary>
    void Release_AllEquipment() {
        Debug.LogError("장비는 해제할 수 없습니다.");
        if (ScrollItem_Unit != null) {
            if (Document.PlayingData.Max_Inventory < Document.PlayingData.Get_EquipItem_InventoryList().Count + ScrollItem_Unit.Data_Hero.Count_EquipedItem) {
                Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_RemovedEquip_Fail_NotEnoughInven));
                return;
            } else {
                Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_RemovedEquip_Success));
                Update_UI();
            }
        }
    }

    public void OnClick_ReleaseEquips() {
        // 모든 장비는 해제할 수 없다.
        Release_AllEquipment();
    }

    /// <summary>
    /// Equipped materials go through a yes/no confirmation and then DelegateYes_Combine. The direct
    /// path disables the button first so the request can't be sent twice.
    /// </summary>
    public void OnClick_Action() {
        if (ScrollItem_Unit == null) {
            Manager_Popup.Create_Alert( TranslateMessage.Write(Message_Translate.Info_Combine_SelectMaterial));
            return;
        }

        if (ScrollItem_Unit.Data_Hero.Count_EquipedItem > 0) {
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegateYes_Combine, null, TranslateMessage.Write(Message_Translate.질답_합성_장비_진행));
        } else {
            Button_Action.isEnabled = false;
            StartCoroutine(Combine_Process());
        }
    }

    /// <summary>
    /// Value 1 repeats OnClick_Action but does not disable Button_Action; value 0 does nothing.
    /// </summary>
    public void OnClick_Button(UIMessage msg) {
        switch (msg.Value) { 
        case 0:
            break;
        case 1:
            if (ScrollItem_Unit == null) {
                Manager_Popup.Create_Alert( TranslateMessage.Write(Message_Translate.Info_Combine_SelectMaterial));
                return;
            }

            if (ScrollItem_Unit.Data_Hero.Count_EquipedItem > 0) {
                Manager_Popup.Create_YesNo(Popup_Size.Small, DelegateYes_Combine, null, TranslateMessage.Write(Message_Translate.질답_합성_장비_진행));
            } else {
                StartCoroutine(Combine_Process());
            }
            break;
        }
    }

    void DelegateYes_ResultPopup(UIPopup popup) {
        OnClick_Close();
    }

    void DelegateYes_Combine(UIPopup popup) {
        StartCoroutine(Combine_Process());
    }

    /// <summary>
    /// Failed replies skip the result but still decrement nNetworkStatus, so Combine_Process ends.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData) {
        // The if guards the whole switch, and Combine_Hero is the only message handled.
        if (error == ResultCode.OK)
        switch (msg) {
        case Network_Message_Type.Combine_Hero:
            resultCode = error;

            // On success the reply data is the new hero's ID. That hero opens in a GetHero popup,
            // and the target's item is hidden.
            NewHeroID = (int)objResultData;

            PlayData_Hero hero = Document.PlayingData.Get_MYHero(NewHeroID);

            Target_HeroItem.gameObject.SetActive(false);

            Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.GetHero, this, Util.MakeArgs(hero, Show_Get_Hero_Type.Combine_Result));

            // A chat announcement is posted only for results of grade 5 or above.
            if (hero.Data.Grade >= 5) {
                Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero, TranslateMessage.Write(Message_Translate.Info_SuccessCombination), hero.Hero_Index);
            }

            break;
        }

        nNetworkStatus -= nMessageID;
    }
    
    IEnumerator Combine_Process() {
        Debug.LogWarning("합성진행!!");

        // Material_Hero must be set. The callers check ScrollItem_Unit, which Set_MaterialUnit
        // assigns together with Material_Hero.
        nNetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Combine_Hero, Result_Network, Target_Hero.ID, Material_Hero.ID, 1);

        Debug.Log("!+! : " + nNetworkStatus);

        yield return new WaitForSeconds(1.2f);

        Debug.Log(nNetworkStatus);

        // Waits at least 1.2 s, then checks every frame until every pending reply has been counted
        // back.
        while (nNetworkStatus != 0) {
            yield return 0;
        }

        // The cast is done before closing and requires this popup to have been opened from a
        // UIPopup_Contents_Unit_Info; any other parent throws InvalidCastException.
        var parents = (UIPopup_Contents_Unit_Info)Parents_Control;

        OnClick_Close();

        // Closes the parent info popup as well, after this one has released the party list.
        parents.OnClick_Close();

        Debug.Log((int)resultCode);

        yield break;
    }

    void Delegate_Back(UIPopup popup) {
        Debug.Log(NewHeroID);
        // Refreshes the party view with the hero from NewHeroID, which is -1 unless a combine
        // succeeded.
        UIPopup_Contents_Party.Instance.Refresh_PartyView_SelectedHero(Document.PlayingData.Get_MYHero(NewHeroID));
    }

    public override void OnClick_Close() {
        // Pairs with Create_HeroList in InitPopup_Hero, since the list is a shared singleton.
        PartyView.Release_HeroList();
        base.OnClick_Close();
    }

    PlayData_Hero Material_Hero;

    public void Set_MaterialUnit(PlayData_Hero hero) {
        // Destroys the previous material object first, so only one material is shown at a time.
        if (Obj_HeroMaterial != null) Destroy(Obj_HeroMaterial);

        Debug.Log("Set_MaterialUnit : " + hero.Data.Name);

        Obj_HeroMaterial = NGUITools.AddChild(Material_Transform.gameObject, Manager_MainUIResource.Instance.Prefab_ScrollItem_Unit.gameObject);
        ScrollItem_Unit = Obj_HeroMaterial.GetComponent<UIScrollItem_Unit>();
        ScrollItem_Unit.Set_Data(this, PartyView, hero, UIScrollItem_Unit_ViewType.Material_View, true);
        Material_Hero = hero;

        Update_UI();
    }

    public void OnMessage_ClickUnit(object obj) {
        Debug.Log("PartyView : OnMessage_ClickUnit() : " + this.ViewType);

        // Expects the clicked object to be a UIScrollItem_Unit; anything else makes this cast
        // throw.
        UIScrollItem_Unit item = (UIScrollItem_Unit)obj;

        Set_MaterialUnit(item.Data_Hero);
    }
}
