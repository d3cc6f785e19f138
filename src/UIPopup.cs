/*
 * Builds a popup. Init wires the Yes and No buttons to this component's handlers according to the
 * popup type. Load_Conetents then instantiates the contents prefab for the requested
 * Popup_Contents, parents it here and hands popupData to the matching contents class. Prefabs are
 * loaded from Resources on first use and cached in Manager_Popup by enum value. The Yes and No
 * handlers run the caller's delegate, if one was given, and then close through Manager_Popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopup : UIControl
{
    public Popup_Contents           Contents;
    public Delegate_Popup           Delegate_Yes;
    public Delegate_Popup           Delegate_No;

    public UIButton                 Button_Yes;
    public UIButton                 Button_No;
    public UIPanel                  Panel;
	public UIButton                 Button_Block;
	public UISprite                 Spr_BG;
    public UIPopup_Contents         ContentsData;
    public UIPopup_Contents Init(Popup_Size size, Popup_Type type, Popup_Contents contents, object data, Delegate_Popup delYes, Delegate_Popup delNo)
    {
        // The null binds to the params array itself, so messages is null rather than an array
        // holding one null string.
        return Init(size, type, contents, data, delYes, delNo, null);
    }
	
    public UIPopup_Contents Init(Popup_Size size, Popup_Type type, Popup_Contents contents, object data, Delegate_Popup delYes, Delegate_Popup delNo, params string[] messages)
    {
        this.Delegate_Yes = delYes;
        this.Delegate_No = delNo;

        // OK gives a single centered Yes button: without delYes it just closes, with one it runs
        // the delegate first. The No button is destroyed.
        if (type == Popup_Type.OK)
        {
            if(delYes != null)
            {
                UIButtonMessage msg = this.Button_Yes.gameObject.AddComponent<UIButtonMessage>();
                msg.target = this.gameObject;
                msg.functionName = "OnClick_Yes";
            }
            else
            {
                UIButtonMessage msg = this.Button_Yes.gameObject.AddComponent<UIButtonMessage>();
                msg.target = this.gameObject;
                msg.functionName = "OnClick_Close";
            }
            
            this.Button_Yes.transform.localPosition = new Vector3(0, this.Button_Yes.transform.localPosition.y, 0);
            // Label_Yes
            Util.Find_ChildObject(Button_Yes.transform, "Label_Yes").GetComponent<UILabel>().text = "확인";
            GameObject.Destroy(this.Button_No.gameObject);
        }
        else if (type == Popup_Type.YesNo)
        {
            Debug.Log("here");
            // YesNo: each button sends its own handler name to this object.
            UIButtonMessage yes = this.Button_Yes.gameObject.AddComponent<UIButtonMessage>();
            yes.target = this.gameObject;
            yes.functionName = "OnClick_Yes";
            Debug.Log("here2");

            UIButtonMessage no = this.Button_No.gameObject.AddComponent<UIButtonMessage>();
            no.target = this.gameObject;
            no.functionName = "OnClick_No";
        }            
        else if (type == Popup_Type.Back)
        {
            // Back wires only the Yes button, and only for non-Empty sizes; No gets no handler
            // here.
            if (size == Popup_Size.Empty)
            {
                // 빈 팝업사이즈에는 yes버튼이 없다
            }
            else
            {
                UIButtonMessage callback = this.Button_Yes.gameObject.AddComponent<UIButtonMessage>();
                callback.target = this.gameObject;
                callback.functionName = "OnClick_Yes";
            }
        }


        return this.Load_Conetents(size, contents, data, messages);
    }

    UIPopup_Contents Load_Conetents(Popup_Size size, Popup_Contents contents, object popupData, params string[] messages)
    {
        // Prefabs are cached by the enum's int value, so List_Prefab_Contents needs a slot for
        // each value. If the resource is missing, Resources.Load returns null and the slot stays
        // null, so the load is tried again on the next call.
        if (Manager_Popup.Instance.List_Prefab_Contents[(int)contents] == null)
        {
            // For example, a value 3 named Stage would give
            // popup_prefabs/Popup_003_PopupContents_Stage.
            string sPath = string.Format("popup_prefabs/Popup_{0:D3}_PopupContents_{1}", (int)contents, contents.ToString());
            Debug.Log("Popup Resource Path : " + sPath);

            UIPopup_Contents PrefabContent = Resources.Load<UIPopup_Contents>(sPath);
            Manager_Popup.Instance.List_Prefab_Contents[(int)contents] = PrefabContent;
        }

        // For an active prefab, instantiating runs the contents' Awake, and with it OnPanel_Enter,
        // before Data and ParentsPopup are set below.
        this.ContentsData = Instantiate(Manager_Popup.Instance.List_Prefab_Contents[(int)contents]) as UIPopup_Contents;

        this.ContentsData.transform.parent = this.transform;
        this.ContentsData.transform.localScale = new Vector3(1f, 1f, 1f);

		// Empty popups center the contents; other sizes raise them by 40 units.
		if(size == Popup_Size.Empty) {
			this.ContentsData.transform.localPosition = new Vector3(0f, 0f, 0f);
		} else {
			this.ContentsData.transform.localPosition = new Vector3(0f, 40f, 0f);
		}

        // Assigned before the per-type setup so each contents class can read Data and ParentsPopup
        // during it.
        this.ContentsData.Data = popupData;
        this.ContentsData.ParentsPopup = this;

        if(contents == Popup_Contents.Normal)
        {
            // 보상 알림 팝업

            // 기존의 설명라벨을 상속과 동시에 오버라이딩 해버리자!!
            this.ContentsData.Label_MainDescription.SetAnchor(this.Spr_BG.gameObject, 36, 36, -36, -36);
            // Normal popups require messages[0]. Literal "\n" sequences become real line breaks.
            this.ContentsData.Label_MainDescription.text = messages[0].Replace("\\n", System.Environment.NewLine);
        }
        else if (contents == Popup_Contents.Stage)
        {
            // Each branch casts popupData to the type its contents class expects, so passing
            // another type throws InvalidCastException.
            UIPopup_Contents_Stage popup = (UIPopup_Contents_Stage)this.ContentsData;
            Data_World data = (Data_World)popupData;

            Debug.Log(data.Name);
        }
        else if (contents == Popup_Contents.UnitInfo)
        {
            UIPopup_Contents_Unit_Info popup = (UIPopup_Contents_Unit_Info)this.ContentsData;
            popup.Set_Data((PlayData_Hero)popupData);
        }
        else if(contents == Popup_Contents.UnitForce)
        {
            UIPopup_Contents_Unit_Force popup = (UIPopup_Contents_Unit_Force)this.ContentsData;
            popup.InitPopup_Hero(this, ForceView_Type.ForceView, popupData);
        }
        else if(contents == Popup_Contents.UnitSpecialForce)
        {
            UIPopup_Contents_Unit_Special_Force popup = (UIPopup_Contents_Unit_Special_Force)this.ContentsData;
            popup.InitPopup_Hero(this, ForceView_Type.SpecialForceView, popupData);
        }
        else if (contents == Popup_Contents.UnitRecruitConfirm)
        {
            UIPopup_Contents_Unit_Recruit_Confirm popup = (UIPopup_Contents_Unit_Recruit_Confirm)this.ContentsData;
            popup.InitPopup_WithHero(this, popupData);
        }
        else if (contents == Popup_Contents.UnitRecruitResult)
        {
            UIPopup_Contents_Unit_Recruit_Result popup = (UIPopup_Contents_Unit_Recruit_Result)this.ContentsData;
            popup.InitPopup_WithHero(this, popupData);
        }
        else if (contents == Popup_Contents.Shop)
        {
            Debug.Log("상점팝업을 보여주시오");
            // Shop, ShopHero and ShopHero_TW all take an int and use the same contents class.
            UIPopup_Contents_Shop popup = (UIPopup_Contents_Shop)this.ContentsData;
            popup.Init((int)popupData);
        }
        else if (contents == Popup_Contents.ShopHero)
        {
            Debug.Log("상점팝업을 보여주시오");
            UIPopup_Contents_Shop popup = (UIPopup_Contents_Shop)this.ContentsData;
            popup.Init((int)popupData);
        }
        else if (contents == Popup_Contents.ShopHero_TW)
        {
            Debug.Log("상점팝업을 보여주시오");
            UIPopup_Contents_Shop popup = (UIPopup_Contents_Shop)this.ContentsData;
            popup.Init((int)popupData);
        }
        else if(contents == Popup_Contents.UnitUpgrade)
        {
            UIPopup_Contents_Unit_Upgrade popup = (UIPopup_Contents_Unit_Upgrade)this.ContentsData;
            popup.InitPopup();
        }
		else if (contents == Popup_Contents.Equipment )
		{
			UIPopup_Contents_Item popup = (UIPopup_Contents_Item)this.ContentsData;
			popup.InitPopup_Item(this, popupData);
		}
        else if (contents == Popup_Contents.GetHero)
		{
            UIPopup_Contents_Get_Hero popup = (UIPopup_Contents_Get_Hero)this.ContentsData;
            popup.InitPopup_Hero(this, popupData);
        }
        else if (contents == Popup_Contents.GetHero10)
        {
            UIPopup_Contents_Get_Hero10 popup = (UIPopup_Contents_Get_Hero10)this.ContentsData;
            popup.Init(this, popupData);
        }
        else if (contents == Popup_Contents.ForceFail)
        {
            // ForceFail reuses the Get_Hero contents class with the same setup call.
            UIPopup_Contents_Get_Hero popup = (UIPopup_Contents_Get_Hero)this.ContentsData;
            popup.InitPopup_Hero(this, popupData);
        }
        else if (contents == Popup_Contents.Party)
        {
            Debug.LogWarning("UIPopup_Contents_Party");
            UIPopup_Contents_Party popup = (UIPopup_Contents_Party)ContentsData;
        }
        else if (contents == Popup_Contents.RaidSelectFriend)
        {
            Debug.LogWarning("UIPopup_Contents_Boss_Friend");
            UIPopup_Contents_Boss_Friend popup = (UIPopup_Contents_Boss_Friend)ContentsData;
        }
        else if (contents == Popup_Contents.GetEquipment )
        {
			// Only the Panel object is moved to layer 18, for the equipment get and sell popups.
			this.Panel.gameObject.layer = 18;
			Debug.LogWarning("UIPopup_Contents_Get_Item");
            UIPopup_Contents_Get_Item popup = (UIPopup_Contents_Get_Item)this.ContentsData;
			popup.Init_Popup_GetEquip(this.Parents_Control, (PlayData_ItemEquip)popupData);
        }
        else if (contents == Popup_Contents.SellEquipment )
        {
			this.Panel.gameObject.layer = 18;
			Debug.LogWarning("UIPopup_Contents_Sell_Equip");
            UIPopup_Contents_Sell_Equip popup = (UIPopup_Contents_Sell_Equip)this.ContentsData;
			popup.Init_Popup_SellEquip(this.Parents_Control, (PlayData_ItemEquip)popupData);
        }
        else if (contents == Popup_Contents.StageEnter)
		{
            UIPopup_Contents_Stage_Enter popup = (UIPopup_Contents_Stage_Enter)this.ContentsData;
            popup.Init_Popup((Data_Stage)popupData);
        }
		else if (contents == Popup_Contents.Notice )
		{
			UIPopup_Contents_Event popup = (UIPopup_Contents_Event)this.ContentsData;
			popup.Init_Popup((PlayData_Notice)popupData);
		}
		else if (contents == Popup_Contents.EventShop )
		{
			UIPopup_Contents_EventShop popup = (UIPopup_Contents_EventShop)this.ContentsData;
			popup.Init_Popup((PlayData_Notice[])popupData);
		}
        else if (contents == Popup_Contents.Calendar )
        {
            UIPopup_Contents_Calendar popup = (UIPopup_Contents_Calendar)this.ContentsData;
            popup.Set_Data((bool)popupData);
        }
        else if(contents == Popup_Contents.TourResult)
        {
            UIPopup_Contents_Tour_Result popup = (UIPopup_Contents_Tour_Result)this.ContentsData;
            popup.Set_CurrentTour((int)popupData);
        }
        else if(contents == Popup_Contents.FriendParty)
        {
            UIPopup_Contents_FriendParty popup = (UIPopup_Contents_FriendParty)this.ContentsData;
            object[] objs = popupData as object[];
            // FriendParty expects an object[] holding an int, a string and a List<int>, in that
            // order.
            popup.Set_Data((int)objs[0], (string)objs[1], (List<int>)objs[2]);
        }
        else if(contents == Popup_Contents.Select_Team)
        {
            UIPopup_Contents_Select_Team popup = (UIPopup_Contents_Select_Team)this.ContentsData;
            popup.Set_Data();
        }
        

        // 파티클을 사용할 경우 깊이를 증가시키기 위함
		UIPanel[] panels = this.ContentsData.transform.GetComponentsInChildren<UIPanel>();
		for(int i=0; i<panels.Length; i++)
		{
			// Offsets each child panel by this popup's panel depth; for example, a child at 2
			// under a popup at 10 becomes 12.
			panels[i].depth += this.GetComponent<UIPanel>().depth;
		}
		
		//Button_Block
		if(!this.ContentsData.IsBlock)
        {
			// Contents with IsBlock false hide Button_Block.
			Button_Block.gameObject.SetActive(false);
		}


		return this.ContentsData;
	}

    public void OnClick_Close()
    {
        Manager_Popup.Close_Popup(this);
    }

    public void OnClick_Yes()
    {
        // The delegate runs before the close, while the popup and its ContentsData still exist.
        if (this.Delegate_Yes != null)
            this.Delegate_Yes(this);

        this.OnClick_Close();
    }

    public void OnClick_No()
    {
        if (this.Delegate_No != null)
            this.Delegate_No(this);

        this.OnClick_Close();
    }
}
