/*
 * Runs the hero detail view and dispatches its buttons by message value. Value 0 places the
 * current hero on the parent party screen, 2 and 3 open the normal and special enhancement popups,
 * and 4 asks to dismiss the hero. The enhancement popups hide this object, and their back
 * delegates rebuild the party scroll, show this view again and refresh it with the enhanced hero.
 * Dismissal sends a Sell_Hero request counted in NetworkStatus, which blocks the buttons until
 * Result_Network counts the reply back. A successful reply removes the hero from the party list
 * and closes the view.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 용병 정보창에서 안의 세부 하위 정보들을 관리하는 클래스입니다.
/// </summary>
public class UIPopup_Contents_Unit_Info : UIPopup_Contents
{
	public UIControl_HeroDetailView Control_HeroListView;
	public UIControl_HeroInformation Current_HeroInfo { get { return Control_HeroListView.Currenet_HeroInfo; } }
	public UIControl_EquipItemList Control_EquipItemList;

	public List<UIButton> List_ControlButtons = new List<UIButton>();
	public PlayData_Hero Current_Hero { get { return Control_HeroListView.Current_Hero; } }
	public GameObject Button_Special;

    public PlayData_Hero Start_Hero;
    public bool IsItemShow;
    public UIViewport Viewport;
 
	/// <summary>
	/// Raised by the return value of Send_NetworkMessage and lowered by each reply's nMessageID.
	/// </summary>
	int NetworkStatus = 0;

    public void OnChanged_Current_Hero()
    {
        Control_EquipItemList.Set_ComparisonIndicator();
        CheckSpecialForceButton();
    }

    /// <summary>
    /// Only grade 6 heroes get the special enhancement button, matching the check in
    /// Show_SpecialForcePopup.
    /// </summary>
    public void CheckSpecialForceButton()
    {
        if (Current_Hero.Data.Grade == 6)
            Button_Special.SetActive(true);
        else
            Button_Special.SetActive(false);
    }

    public void Select_EquipItem(PlayData_ItemEquip equipItem)
    {
        this.Control_EquipItemList.Select_EquipItem(equipItem);
    }

    public void Show_ItemListView(PlayData_ItemEquip equipItem)
    {
        this.Control_EquipItemList.Select_InventoryItem(equipItem);
    }

    /// <summary>
    /// Turns the current hero info collider off while item details are shown and back on when they
    /// are hidden; nothing changes when there is no hero info.
    /// </summary>
    public void Show_ItemDetail(bool isShow)
    {
        IsItemShow = isShow;
        if(Current_HeroInfo != null)
        {
            Debug.LogWarning("Show_ItemDetail : " + isShow);
            Debug.LogWarning("Current_HeroInfo : " + Current_HeroInfo.name);

            if (!IsItemShow)
            {                
                Current_HeroInfo.collider.enabled = true;
            }
            else
            {
                Current_HeroInfo.collider.enabled = false;
            }
        }
    }

    public void Show_EquipItem()
    {        
        Current_HeroInfo.Show_EquipItem();
    }

	/// <summary>
	/// Assigns the main camera to the viewport before the list and equipment views are initialised,
	/// then sets the special button for the starting hero.
	/// </summary>
	public void Set_Data(PlayData_Hero heroData)
	{
		Debug.Log(heroData.Data.Title);
		Start_Hero = heroData;
        Viewport.sourceCamera = Camera.main;
		Control_HeroListView.Init(this, Start_Hero);        
		Control_EquipItemList.Init(this);        
        CheckSpecialForceButton();
	}

	public void OnClick_button(UIMessage msg)
	{
		if (NetworkStatus > 0)
			return;

		// Values other than 0, 2, 3 and 4 do nothing.
		switch (msg.Value)
		{
			case 0: // -- 배치 클릭
				Debug.LogWarning("배치 클릭 : " + Parents_Control.GetType());

                // Heroes with JobProcessing status cannot be placed; otherwise the parent must be
                // a party screen for the cast below to succeed.
                if (this.Current_Hero.DBData.Status == Status_TableItem.JobProcessing)
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Arrange_Fail_Tour));
                    return;
                }

				((UIPopup_Contents_Party)Parents_Control).Set_PartyUnit(Current_Hero);

				Manager_Popup.Close_Popup(ParentsPopup);
				break;
			case 2: // -- 강화

				Debug.LogWarning("강화 클릭");
				Show_ForcePopup();
                     

				break;
            case 3: // -- 특수 강화
                Debug.LogWarning("특수 강화 클릭");
                Show_SpecialForcePopup();

				break;

			case 4: // -- 돌려보내기
				Debug.LogWarning("해고 클릭");

                if (this.Current_Hero.DBData.Status == Status_TableItem.JobProcessing)
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Dismiss_Fail_Tour));
                    return;
                }

                if (Current_Hero.IsTeamSetting)
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Dismiss_Fail_Party));
                }
                else
                {
                    // The key has no separator, e.g. grade 2 reads cost_sell_unit2, and only entry
                    // 0 is shown in the prompt.
                    int nCost = Document.PlayingData.Dictionary_Datas["cost_sell_unit" + Current_Hero.Data.Grade][0];

                    Manager_Popup.Create_YesNo(
                           Popup_Size.Small
                           , DelegatePopup_SellMonster_Yes
                           , null
                           , TranslateMessage.Format(Message_Translate.YesNo_DismissHero, Document.Get_UnitName(Current_Hero), nCost));                    
                }
				
				break;
		}
	}

	/// <summary>
	/// Heroes on tour are refused; otherwise a party parent gets IsUpdate set, this view hides, and
	/// the UnitForce popup opens with the current hero as data.
	/// </summary>
	public void Show_ForcePopup()
	{
        // 탐색 중인 용병이면 강화창 불가
        if(Current_Hero.IsTour)
        {
            Manager_Popup.Create_Alert(
                TranslateMessage.Write(Message_Translate.알림_강화_실패_탐험));
            return;
        }

        if(Parents_Control is UIPopup_Contents_Party)
        {
            UIPopup_Contents_Party par = (UIPopup_Contents_Party)Parents_Control;
            par.IsUpdate = true;
        }

		this.gameObject.SetActive(false);

		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, 
			Popup_Contents.UnitForce, this, Current_Hero, DelegatePopup_ForcePopupBack);
	}

	/// <summary>
	/// Checks grade first and tour status second, then opens the popup the same way as
	/// Show_ForcePopup.
	/// </summary>
	public void Show_SpecialForcePopup()
	{
	    // 등급이 낮은 용병이면 강화창 불가
        if (Current_Hero.Data.Grade != 6)
        {
            Manager_Popup.Create_Alert(
                TranslateMessage.Write(Message_Translate.알림_초강실패_등급));
            return;
        }

	    // 탐색 중인 용병이면 강화창 불가
        if(Current_Hero.IsTour)
        {
            Manager_Popup.Create_Alert(
                TranslateMessage.Write(Message_Translate.표시_특영실패_투어));
            return;
        }

        if (Parents_Control is UIPopup_Contents_Party)
        {
            UIPopup_Contents_Party par = (UIPopup_Contents_Party)Parents_Control;
            par.IsUpdate = true;
        }

		this.gameObject.SetActive(false);

		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, 
			Popup_Contents.UnitSpecialForce, this, Current_Hero, DelegatePopup_SForcePopupBack);
	}
    /// <summary>
    /// Rebuilds the shared party scroll in Party_List mode, since the force screen had filled it in
    /// Force_List mode, then shows this view again on the enhanced hero.
    /// </summary>
    private void DelegatePopup_ForcePopupBack(UIPopup popup)
    {
        Debug.Log("강화 팝업에서 되돌아옴");
        UIControl_PartyView_Scroll.Instance.Create_HeroList(Parents_Control, UIScrollItem_Unit_ViewType.Party_List, false);

        UIPopup_Contents_Unit_Force contents = (UIPopup_Contents_Unit_Force)popup.ContentsData;        
        this.gameObject.SetActive(true);
        this.Control_HeroListView.Refresh(contents.Target_Hero);
    }
    /// <summary>
    /// A non-null resultRecruit from the special screen closes this view; otherwise the view is
    /// restored the same way as after normal enhancement.
    /// </summary>
    private void DelegatePopup_SForcePopupBack(UIPopup popup)
    {
        if (((UIPopup_Contents_Unit_Special_Force)popup.ContentsData).resultRecruit != null)
        {
            this.OnClick_Close();            
        }
        else
        {

            Debug.Log("특수 강화 팝업에서 되돌아옴");
            UIControl_PartyView_Scroll.Instance.Create_HeroList(Parents_Control, UIScrollItem_Unit_ViewType.Party_List, false);

            UIPopup_Contents_Unit_Special_Force contents = (UIPopup_Contents_Unit_Special_Force)popup.ContentsData;
            this.gameObject.SetActive(true);
            this.Control_HeroListView.Refresh(contents.Target_Hero);
        }
    }

	void DelegatePopup_SellMonster_Yes(UIPopup popup)
	{
		Debug.LogWarning("DelegatePopup_SellMonster_Yes()");
        NetworkStatus += Manager_Network.Send_NetworkMessage(
            Network_Message_Type.Sell_Hero
            , Result_Network, Current_Hero.ID);
	}

    /// <summary>
    /// Only a successful Sell_Hero reply acts; failures and other messages only lower the counter.
    /// </summary>
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

        if (error >= 0)
        {
            switch (msg)
            {
                case Network_Message_Type.Sell_Hero:
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Dismiss_Success));

                    if (this.Parents_Control.GetType() == typeof(UIPopup_Contents_Party))
                    {                    
                        ((UIPopup_Contents_Party)Parents_Control).Show_ScrollList(true);
                    }

                    UIControl_PartyView_Scroll.Instance.PartView_Remove(Current_Hero);

                    this.OnClick_Close();
                    break;
            }
        }
        // 신호 감소
        NetworkStatus -= nMessageID;
    }
}
