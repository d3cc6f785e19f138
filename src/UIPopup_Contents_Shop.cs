/*
 * Drives a shop popup: it sets up category panels and tabs, turns hero draws and item purchases
 * into confirmation popups, sends the matching network requests and reacts to their replies. A buy
 * starts in Buy_ShopPackage or Buy_ShopPackage10, which store Selected_Package. The confirmation
 * callbacks then call Gacha_Hero or send billing or item requests, and Result_Network reads
 * Selected_Package and nGachaHeroShopIndex again to show the result. nNetworkStatus adds up the
 * ids returned by Send_NetworkMessage and Result_Network subtracts each reply's id, so new buys
 * are ignored while any request is open. The free-draw flags and the two timers come from the
 * GET_FREE_GACHA reply and are cleared again after a free draw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIPopup_Contents_Shop : UIPopup_Contents
{
    /// <summary>
    /// Count of back-to-back cash hero draws. It is raised by each cash or free draw result and
    /// reset by an honor draw or any other purchase. While it is above zero, Gacha_Hero charges 85%
    /// for shop position 0, and the count is sent along with each draw request.
    /// </summary>
    public int Monster_ContinuosCount;
    public UIToggle[] Toggle_Taps;

    /// <summary>
    /// Sum of the message ids of requests still waiting for a reply. Every buy entry point returns
    /// early while it is above zero.
    /// </summary>
    private int nNetworkStatus;
    private ResultCode resultCode;

    public ResourceUse_Type Current_Shop = ResourceUse_Type.None;
	public GameObject RootObj;
	public GameObject Obj_Network_Block;
	
	/// <summary>
	/// Package chosen by the last Buy_ShopPackage call. Popup callbacks, Gacha_Hero and
	/// Result_Network all read it later, so it must stay set until the reply arrives.
	/// </summary>
	public PlayData_Shop_Package Selected_Package;

	public List<GameObject> List_SubPanels = new List<GameObject>();
	public List<UIControl_ShopCategory> List_ShopCategorys = new List<UIControl_ShopCategory>();

    private int Last_UIIndex = -1;
    /// <summary>
    /// Result popup passed in for a repeat draw. It is closed before an alert or a new result popup
    /// is shown, then set to null.
    /// </summary>
    public UIPopup_Contents_Get_Hero Last_GachaHero_UI;

    public String Log = string.Empty;

    public UIButton Btn_PaymentList;
    public UIButton Btn_Coupon;

    public List<int> GachaHeros10 = new List<int>();

    private int prevPanel = -1;
    public int Current_TapIndex = -1;

    /// <summary>
    /// Whether the free draw is available, for shop position 0 (Free_1) and position 1 (Free_2).
    /// They are only honored when AppVersion is at least 1009.
    /// </summary>
    public bool Free_1 = false;
    public bool Free_2 = false;

    /// <summary>
    /// Base values for the free-draw countdown buttons. GET_FREE_GACHA adds the server's remain_mi
    /// to them, and a successful free draw resets them.
    /// </summary>
    private int Hero_timer1 = 2880;
    private int Hero_timer2 = 720;
	
	// 영웅 뽑기
	private int nGachaHeroShopIndex = -1;

    /// <summary>
    /// Hides the input-blocking overlay at start. It also hides the coupon button when the platform
    /// index is 2 and the iOS review flag is set.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Obj_Network_Block.gameObject.SetActive(false);
        if (Btn_Coupon != null)
        {
            if (Util.Get_Platform_Index() == 2)
            {
                if (Global.IsIOSReviewVersion)
                {
                    Btn_Coupon.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// nTapIndex must be a valid index into Toggle_Taps and List_ShopCategorys, because both are
    /// indexed with it at the end.
    /// </summary>
    public void Init(int nTapIndex)
    {
        Debug.Log("Init!! : " + nTapIndex);
        this.Current_TapIndex = nTapIndex;
        Debug.LogWarning("Here : 여기왔어!! : " + this.Current_TapIndex);
        Debug.LogWarning("Here : 여기왔어!! : " + List_ShopCategorys.Count.ToString());
        // More than one category means the full shop: each category i is filled as
        // (Shop_Category)i and hidden, and only the selected tab's category is shown below. With a
        // single category, only the hero draw panel is used.
        if (List_ShopCategorys.Count > 1)
        {
			if (Manager_MainMenu.Instance != null)
				Manager_MainMenu.Instance.IsShowShop = true;

            Label_Title.text = TranslateMessage.Write(Message_Translate.Info_Shop);
            for(int i=0; i<List_ShopCategorys.Count; i++)
            {
                List_ShopCategorys[i].Set_Data(this, (Shop_Category)i);
                List_ShopCategorys[i].gameObject.SetActive(false);
            }
        }
        else
        {
            Label_Title.text = TranslateMessage.Write(Message_Translate.Info_Pup);
            List_ShopCategorys[0].Set_Data(this, Shop_Category.Hero);
            // From version 1009 on, the free-draw state is requested from the server and applied
            // in Result_Network. Older versions just show the base timers.
            if (Manager_Game.Instance.AppVersion >= 1009)
                nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.GET_FREE_GACHA, new Network_Result(Result_Network));
            else
            {
                List_ShopCategorys[0].List_ShopItems[1].Set_Button(Hero_timer2);
                List_ShopCategorys[0].SlotIcon.Set_Button(Hero_timer1);
            }
        }

        Toggle_Taps[Current_TapIndex].value = true;
        List_ShopCategorys[Current_TapIndex].gameObject.SetActive(true);

    }

    /// <summary>
    /// Undoes the IsShowShop flag set by Init, refreshes the main screen and makes the main menu
    /// the previous menu.
    /// </summary>
    public override void OnClick_Close()
	{
		base.OnClick_Close();
		
		if (Manager_MainMenu.Instance != null)
		{
			Manager_MainMenu.Instance.IsShowShop = false;
			
			if (UIControl_0000_Main.Instance != null)
				UIControl_0000_Main.Instance.Update_UI();
			
			Manager_MainMenu.Instance.PrevMenu = MainMenu_Menu.Main;
		}
	}
	
	public void OnClick_PreviewPremium()
	{
		this.OnClick_Close();	
		Manager_MainMenu.Instance.OnDelayCallMenuPreviewPremium();
	}	
	
	public void OnClick_PreviewHonor()
	{
		base.OnClick_Close();
		Manager_MainMenu.Instance.OnDelayCallMenuPreviewHonor();
	}
	

    private void Purchase_Fail(String str)
    {
        Obj_Network_Block.gameObject.SetActive(false);
    }

    private void Purchase_JobEnd(String str)
    {
        Obj_Network_Block.gameObject.SetActive(false);
        List_ShopCategorys[Current_TapIndex].Set_Data(this, (Shop_Category)Current_TapIndex);
    }

    /// <summary>
    /// Current_TapIndex must already be a valid panel index (Init sets it), because the old panel
    /// is hidden through it before switching to msg.Value.
    /// </summary>
    public void OnClick_MainTap(UIMessage msg)
    {
        List_SubPanels[Current_TapIndex].gameObject.SetActive(false);

        this.Current_TapIndex = msg.Value;

        List_SubPanels[Current_TapIndex].gameObject.SetActive(true);
    }

    public void OnClick_UseCoupon()
    {
        Debug.LogWarning("Coupon");
        Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UseCoupon);
    }

    public void OnClick_ShowPaymentList()
    {
        Debug.LogWarning("PaymentList");
    }

    /// <summary>
    /// Hero packages go through the inventory and currency checks in Shop_Buy_Unit. Every other
    /// category gets a plain yes/no purchase prompt.
    /// </summary>
    public void Buy_ShopPackage(PlayData_Shop_Package package)
    {
        if (nNetworkStatus > 0)
            return;

        Debug.LogWarning("Buy_ShopPackage : " + package.Category);
        Selected_Package = package;

        if (package.Category == Shop_Category.Hero)
            Shop_Buy_Unit(package);
        else
            Shop_Buy_Item(package);

    }

    /// <summary>
    /// Ten-draw purchase, handled only for hero packages. Other categories are ignored.
    /// </summary>
    public void Buy_ShopPackage10(PlayData_Shop_Package package)
    {
        if (nNetworkStatus > 0)
            return;

        Debug.LogWarning("Buy_ShopPackage 10 : " + package.Title);
        Selected_Package = package;

        if (package.Category == Shop_Category.Hero)
        {
            Shop_Buy_Unit10(package);
        }
    }

    private void Shop_Buy_Item(PlayData_Shop_Package package)
    {
        Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Popup_Buy_Yes, null, TranslateMessage.Format(Message_Translate.YesNo_Purchase, package.Title));
    }

    /// <summary>
    /// Real-money packages first reserve a bill with the platform index, package id and market. The
    /// reply starts the in-app purchase in Result_Network, and the blocking overlay stays up until
    /// then. Other pay types buy directly with the package cost, and their reply lands in the
    /// generic success branch of Result_Network.
    /// </summary>
    private void Delegate_Popup_Buy_Yes(UIPopup popup)
    {
        if (Selected_Package.PayType == Item_Type.Money)
        {
            Debug.Log(string.Format("Platform : {0}, Package : {1}, Market : {2}", Util.Get_Platform_Index(), Selected_Package.ID, Manager_Game.Instance.MarketPlatform));
            Obj_Network_Block.gameObject.SetActive(true);

            nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Billing_Reserve, new Network_Result(Result_Network), Util.Get_Platform_Index(), Selected_Package.ID, (int)Manager_Game.Instance.MarketPlatform);
        }
        else
        {
            nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Buy_Shop_Item, new Network_Result(Result_Network), Selected_Package.ID, Selected_Package.Cost);
        }
    }

    /// <summary>
    /// Checks hero inventory room first, then the currency for the package's pay type, and picks
    /// the matching prompt. Only the yes/no prompts lead on to Gacha_Hero, through
    /// PopupDelegate_Monster_Yes.
    /// </summary>
    private void Shop_Buy_Unit(PlayData_Shop_Package package)
    {
		if (Document.PlayingData.List_Inventory_Hero.Count >= Document.PlayingData.Max_HeroInventoryCount)
		{
			Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
		}
		else
		{
            if (package.PayType == Item_Type.Cash)
            {			
				// The shortage prompt is skipped when a free draw is flagged. If AppVersion is
				// below 1009 in that case, the paid confirmation is shown instead of the free one.
				if (Document.PlayingData.Cash < package.Cost && !Free_1)
				{
					Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ChargeCash, null, TranslateMessage.Format(Message_Translate.YesNo_GetHero_NotEnoughGem_Charge, package.Cost));
				}
                else if (Free_1 && Manager_Game.Instance.AppVersion >= 1009)
                {
                    Current_Shop = ResourceUse_Type.Buy_Cash_Unit;
                    Manager_Popup.Create_YesNo(Popup_Size.Small, PopupDelegate_Monster_Yes, null, TranslateMessage.Format(Message_Translate.표시_프리미엄_무료구매));
                }
				else
				{
                    Current_Shop = ResourceUse_Type.Buy_Cash_Unit;
					Manager_Popup.Create_YesNo(Popup_Size.Small, PopupDelegate_Monster_Yes, null, TranslateMessage.Format(Message_Translate.YesNo_GetHeroPremium, package.Cost));
				}
            }
            else if (package.PayType == Item_Type.Honor)
            {
				if (Document.PlayingData.HonorPoint < package.Cost && !Free_2)
                {
					Manager_Popup.Create_Alert(TranslateMessage.Format(Message_Translate.Info_NeededHonorPoint, package.Cost));
                }
                else if (Free_2 && Manager_Game.Instance.AppVersion >= 1009)
                {
                    Current_Shop = ResourceUse_Type.Buy_Honor_Unit;
                    Manager_Popup.Create_YesNo(Popup_Size.Small, PopupDelegate_Monster_Yes, null, TranslateMessage.Format(Message_Translate.표시_일반_무료구매));
                }
				else
				{
                    Current_Shop = ResourceUse_Type.Buy_Honor_Unit;
					Manager_Popup.Create_YesNo(Popup_Size.Small, PopupDelegate_Monster_Yes, null, TranslateMessage.Format(Message_Translate.YesNo_GetHeroNormal, package.Cost));
				}
            }
            Last_UIIndex = package.Shop_Position;
        }
    }


    /// <summary>
    /// Needs room for all ten heroes and a fixed price of 1250, not the package cost. For example,
    /// 95 heroes with a maximum of 100 gives 105 &gt; 100, so the inventory-expand prompt appears.
    /// </summary>
    private void Shop_Buy_Unit10(PlayData_Shop_Package package)
    {
        int cost = 1250;
        if (Document.PlayingData.List_Inventory_Hero.Count + 10 > Document.PlayingData.Max_HeroInventoryCount)
        {
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
        }
        else
        {
            if (Document.PlayingData.Cash < cost)
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ChargeCash, null, TranslateMessage.Format(Message_Translate.YesNo_GetHero_NotEnoughGem_Charge, package.Cost));
            }
            else
            {
                Current_Shop = ResourceUse_Type.Buy_Cash_Unit;
                Manager_Popup.Create_YesNo(Popup_Size.Small, PopupDelegate_Monster10_Yes, null, TranslateMessage.Format(Message_Translate.YesNo_GetHeroPremium, cost));
            }
            Last_UIIndex = package.Shop_Position;
        }
    }

	/// <summary>
	/// Picks the request from Selected_Package.Shop_Position. Position 0 is paid with cash and
	/// position 1 with honor points, and a flagged free draw is sent as SET_FREE_GACHA with slot 1
	/// or 2. Any other position does nothing.
	/// </summary>
	public void Gacha_Hero(UIPopup_Contents_Get_Hero popupHero)
	{
		if (nNetworkStatus > 0)
			return;

        Last_GachaHero_UI = popupHero;
        
        int cost = Selected_Package.Cost;

        if (Selected_Package.Shop_Position == 0)
        {
            if (this.Monster_ContinuosCount > 0)
            {
                // Discount for consecutive draws, truncated to int. For example, cost 300 gives
                // (int)(300 * 0.85f) = 255. Only the cash check uses the discounted value.
                cost = (int)((float)Selected_Package.Cost * 0.85f);
            }
            // A full inventory, where the maximum is less than or equal to the count, closes any
            // result popup before alerting. This way the alert is not hidden behind it.
            if (Document.PlayingData.Max_HeroInventoryCount <= Document.PlayingData.List_Inventory_Hero.Count)
            {
                if (Last_GachaHero_UI != null)
                {
                    Last_GachaHero_UI.OnClick_Close();
                    Last_GachaHero_UI = null;
                }
                Manager_Popup.Create_Alert(Message_Translate.Info_NotEnoughHeroInven);
            }
            else if (Free_1 && Manager_Game.Instance.AppVersion >= 1009)
            {
                nGachaHeroShopIndex = 0;
                nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.SET_FREE_GACHA, new Network_Result(Result_Network), Item_Type.Cash,
                                                                       nGachaHeroShopIndex, Monster_ContinuosCount, 1);
            }
            else if (Document.PlayingData.Cash >= cost)
            {
                nGachaHeroShopIndex = 0;
                nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Buy_GachaHero_Cash, new Network_Result(Result_Network), Item_Type.Cash,
                                                                       nGachaHeroShopIndex, Monster_ContinuosCount);
            }
            else
            {
                if (Last_GachaHero_UI != null)
                {
                    Last_GachaHero_UI.OnClick_Close();
                    Last_GachaHero_UI = null;
                }
                Manager_Popup.Create_Alert(Message_Translate.Info_NotEnoughGem);
            }
        }
        else if (Selected_Package.Shop_Position == 1)
        {
            if (Document.PlayingData.Max_HeroInventoryCount <= Document.PlayingData.List_Inventory_Hero.Count)
            {
                if (Last_GachaHero_UI != null)
                {
                    Last_GachaHero_UI.OnClick_Close();
                    Last_GachaHero_UI = null;
                }
                Manager_Popup.Create_Alert(Message_Translate.Info_NotEnoughHeroInven);
            }
            else if (Free_2 && Manager_Game.Instance.AppVersion >= 1009)
            {
                // The free honor-slot draw also sets nGachaHeroShopIndex to 0, so its reply is
                // shown through the same single-hero branch as cash draws.
                nGachaHeroShopIndex = 0;
                nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.SET_FREE_GACHA, new Network_Result(Result_Network), Item_Type.Cash,
                                                                               nGachaHeroShopIndex, Monster_ContinuosCount, 2);
            }
            else if (Document.PlayingData.HonorPoint >= cost)
            {
                // The honor draw does not touch nGachaHeroShopIndex. Its reply has its own
                // Buy_GachaHero_Honor branch in Result_Network.
                nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Buy_GachaHero_Honor, new Network_Result(Result_Network), Item_Type.Honor,
                                                                       0, Monster_ContinuosCount);
            }
            else
            {
                Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_NotEnoughHonorPoint));
            }
        }
    }

    private void PopupDelegate_Monster_Yes(UIPopup popup)
    {
        Gacha_Hero(null);
    }

    /// <summary>
    /// The ten-draw request sends no extra arguments. The GetHero10 popup shows the result, and a
    /// hero list refresh follows in Result_Network.
    /// </summary>
    private void PopupDelegate_Monster10_Yes(UIPopup popup)
    {
        if (nNetworkStatus > 0)
            return;
        Last_GachaHero_UI = null;

        nGachaHeroShopIndex = 0;
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Buy_GachaHero10_Cash, new Network_Result(Result_Network));
    }

	/// <summary>
	/// From tab 0 this opens a shop popup on tab 5. Otherwise it switches this popup's toggle to
	/// tab 5 and shows only sub-panel 5.
	/// </summary>
	private void DelegatePopup_ChargeCash (UIPopup popup)
	{
        if (this.Current_TapIndex == 0)
        {
            Manager_Popup.Instance.Show_ShopPopup(5);
        }
        else
        {
            Toggle_Taps[5].value = true;
            for (int i = 0; i < this.List_SubPanels.Count; i++)
            {
                if (i == 5)
                    List_SubPanels[i].gameObject.SetActive(true);
                else
                    List_SubPanels[i].gameObject.SetActive(false);
            }
        }
	}


    private void DelegatePopup_ExpandInventory(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(1);
    }


	/// <summary>
	/// Single callback for every request this popup sends. A negative code only lowers the overlay.
	/// Otherwise the branch is chosen by message type, and objResultData is cast to whatever that
	/// type returns. The pending id is subtracted in both cases.
	/// </summary>
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
        Debug.Log(base.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID);
        if (error < 0)
        {
            Obj_Network_Block.gameObject.SetActive(false);
        }
        else
        {
        Debug.Log("!! : " + nNetworkStatus);
        resultCode = error;
        Debug.Log(objResultData);
        Show_Get_Hero_Type heroType = Show_Get_Hero_Type.None;
		if (msg == Network_Message_Type.Buy_GachaHero_Cash || msg == Network_Message_Type.SET_FREE_GACHA)
		{
			// Index 0 means a single hero id came back. The earlier result popup is closed first,
			// the streak grows by one and a GetHero popup is opened with the package.
			if (nGachaHeroShopIndex == 0)
			{
				PlayData_Hero tempData = Document.PlayingData.Get_MYHero((int)objResultData);

                if (Last_GachaHero_UI != null)
                {
                    Last_GachaHero_UI.OnClick_Close();
                    Last_GachaHero_UI = null;
                }

                Monster_ContinuosCount += 1;
                heroType = Show_Get_Hero_Type.Gacha_Cash;
                Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.None, Popup_Contents.GetHero, this, Util.MakeArgs(tempData, heroType, Selected_Package));

                // Grade 5 and above from a cash or free draw is announced in chat. The honor
                // branch below uses grade 4.
                if (tempData.Data.Grade >= 5)
                {
                    Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero, TranslateMessage.Write(Message_Translate.Info_GetHeroPremium), tempData.Hero_Index);
                }

                Obj_Network_Block.gameObject.SetActive(false);
			}
			else if (nGachaHeroShopIndex == 99)
			{
				StartCoroutine(Hero_Process((int[])objResultData));
			}

            // After a free draw, the flag of the slot that was used is cleared and its timer and
            // button go back to the base value. Position 0 maps to the SlotIcon and any other
            // position to shop item 1.
            if (msg == Network_Message_Type.SET_FREE_GACHA)
            {
                if (Selected_Package.Shop_Position == 0)
                {
                    Free_1 = false;
                    Hero_timer1 = 2880;
                    List_ShopCategorys[0].SlotIcon.Set_Button(Hero_timer1);
                }
                else
                {
                    Free_2 = false;
                    Hero_timer2 = 720;
                    List_ShopCategorys[0].List_ShopItems[1].Set_Button(Hero_timer2);
                }
            }

			// Reset so that a later reply that did not set the index is not handled as a hero
			// draw.
			nGachaHeroShopIndex = -1;
		}
        else if (msg == Network_Message_Type.Buy_GachaHero10_Cash)
        {

            Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.GetHero10, this, objResultData);

            Obj_Network_Block.gameObject.SetActive(false);

        }
        else if (msg == Network_Message_Type.Buy_GachaHero_Honor)
        {
            PlayData_Hero tempData = Document.PlayingData.Get_MYHero((int)objResultData);
            heroType = Show_Get_Hero_Type.Gacha_Honor;
            Monster_ContinuosCount = 0;
            Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.None, Popup_Contents.GetHero, this, Util.MakeArgs(tempData, heroType));

            if (tempData.Data.Grade >= 4)
            {
                Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero, TranslateMessage.Write(Message_Translate.Info_GetHeroNormal), tempData.Hero_Index);
            }

            Obj_Network_Block.gameObject.SetActive(false);
        }
		else if (msg == Network_Message_Type.Billing_Reserve)
		{
			// The reserve reply is an object array holding the product id and the payload, which
			// are passed straight to the in-app purchase manager.
			object[] objArray = (object[])objResultData;
			string productID = (string)objArray[0];
			string payload = (string)objArray[1];
			Debug.Log(string.Format("Billing Reserve : PID : {0}, Payload : {1}", productID, payload));
			
			int nIABResult = Manager_IAB.Instance.Purchase(productID, payload);
			Debug.Log ("Return code : " + nIABResult);

			DCAccount.addTag("Inapp", productID);
		}
        else if (msg == Network_Message_Type.GET_FREE_GACHA)
        {
            Hero_timer1 = 2880;
            Hero_timer2 = 720;
            // The reply is a JSON string. Without a freegachaInfo key, both draws are treated as
            // free with zero timers.
            string sRet = (string)objResultData;

            if (sRet.Contains("freegachaInfo"))
            {
                Dictionary<string, object> dicResult = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(sRet, typeof(Dictionary<string, object>));
                Dictionary<string, object> dicResultData = (Dictionary<string, object>)dicResult["freegachaInfo"];

                // Entries are keyed "1", "2" and so on up to the entry count. gachaType "1"
                // updates slot 1 and any other type updates slot 2. A draw is free once base plus
                // remain_mi is zero or less. For example, 2880 + (-2880) = 0 sets Free_1.
                for (int i = 0; i < dicResultData.Count; i++)
                {
                    Dictionary<string, object> freeGachaData = (Dictionary<string, object>)dicResultData[(i + 1).ToString()];

                    if (freeGachaData["gachaType"].ToString() == "1")
                    {
                        Hero_timer1 += int.Parse(freeGachaData["remain_mi"].ToString());
                        if (Hero_timer1 > 0)
                            Free_1 = false;
                        else
                            Free_1 = true;
                    }
                    else
                    {
                        Hero_timer2 += int.Parse(freeGachaData["remain_mi"].ToString());
                        if(Hero_timer2 > 0)
                            Free_2 = false;
                        else
                            Free_2 = true;
                    }
                }
            }
            else
            {
                Hero_timer1 = 0;
                Hero_timer2 = 0;
                Free_1 = true;
                Free_2 = true;
            }

            List_ShopCategorys[0].List_ShopItems[1].Set_Button(Hero_timer2);
            List_ShopCategorys[0].SlotIcon.Set_Button(Hero_timer1);
        }
		else
		{
			// Every other successful reply counts as a finished purchase: it plays the buy sound,
			// alerts the player and ends the draw streak.
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_014_SHOPBUY);
			Manager_Popup.Create_Alert(Message_Translate.Info_CompletePurchasing);
			Monster_ContinuosCount = 0;
            Obj_Network_Block.gameObject.SetActive(false);
		}

        if (UIControl_0600_Quest.Instance != null)
            UIControl_0600_Quest.Instance.SetRefreshTime();
        }

        // Runs for errors too, so a failed request does not keep blocking new buys.
        nNetworkStatus -= nMessageID;

        // After a ten-draw, the hero list is requested again even when the reply was an error.
        if(msg == Network_Message_Type.Buy_GachaHero10_Cash)
             HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅목록); // 정보 받아오기
	}

    /// <summary>
    /// Rebuilds the shop only when tab 5 is shown.
    /// </summary>
    public void RefreshItemList()
    {
        if (this.Current_TapIndex == 5)
        {
             Init(5);
        }
    }

    /// <summary>
    /// Handles an array of hero ids one per frame. For each id it closes any open result popup and
    /// raises the draw streak.
    /// </summary>
    private IEnumerator Hero_Process(int[] arrayHero)
    {
        for (int i = 0; i < arrayHero.Length; i++)
        {
            PlayData_Hero newUnit = Document.PlayingData.Get_MYHero(arrayHero[i]);

            if (Last_GachaHero_UI != null)
            {
                Last_GachaHero_UI.OnClick_Close();
                Last_GachaHero_UI = null;
            }

            Monster_ContinuosCount += 1;
            yield return 0;
        }
    }

    public void Set_Events()
    {
    }

    public void Release_Events()
    {
    }


    /// <summary>
    /// Looks from the newest popup down for another open shop popup and releases its events,
    /// stopping at the first one found, then sets this popup's events.
    /// </summary>
    void OnEnable()
    {
        Debug.Log("OnEnable");
        if (Manager_Popup.Instance.List_Popups.Count > 0)
        {
            for (int i = Manager_Popup.Instance.List_Popups.Count - 1; i >= 0; i--)
            {
                if (Manager_Popup.Instance.List_Popups[i].Contents == Popup_Contents.Shop || Manager_Popup.Instance.List_Popups[i].Contents == Popup_Contents.ShopHero_TW)
                {
                    Debug.Log("상점 두개 열렸음 이벤트 제거");
                    UIPopup_Contents_Shop tempPopup = Manager_Popup.Instance.List_Popups[i].ContentsData.GetComponent<UIPopup_Contents_Shop>();
                    if (tempPopup != this)
                    {
                        tempPopup.Release_Events();
                        break;
                    }

                }
            }
            Set_Events();
        }

    }

    /// <summary>
    /// The reverse of OnEnable: gives events back to the newest other shop popup, then releases
    /// this popup's own.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("OnDisable");
        if (Manager_Popup.Instance.List_Popups.Count > 0)
        {
            for (int i = Manager_Popup.Instance.List_Popups.Count - 1; i >= 0; i--)
            {
                if (Manager_Popup.Instance.List_Popups[i].Contents == Popup_Contents.Shop || Manager_Popup.Instance.List_Popups[i].Contents == Popup_Contents.ShopHero_TW)
                {
                    Debug.Log("마지막 상점에 이벤트 반환");
                    UIPopup_Contents_Shop tempPopup = Manager_Popup.Instance.List_Popups[i].ContentsData.GetComponent<UIPopup_Contents_Shop>();
                    if (tempPopup != this)
                    {
                        tempPopup.Set_Events();
                        break;
                    }
                }
            }
            Release_Events();
        }

    }

    void PopupDelegate_Monster_NoContinuos(UIPopup popup)
    {
        Monster_ContinuosCount = 0;
    }

}
