/*
 * Drives the mail panel: tab 0 lists news notices, and tabs 1 to 4 list mails from
 * Document.PlayingData filtered by package type. Each tab owns one scroll view in
 * ScrollView_Mails. A tab change rebuilds the filtered list and reinitialises that tab's scroll
 * view, whose row callbacks fill items from List_Notice or List_Mails. Claiming one mail or all
 * mails goes through Manager_Network, and Result_Network applies the reply: it shows reward
 * popups, posts chat messages for high grades, logs analytics and updates the lists. NetworkStatus
 * keeps a sum of pending request IDs, and new claims are refused while it is nonzero.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIControl_0200_Mail : UIControl 
{
	/// <summary>
	/// Set in Awake, so Instance returns whichever instance woke last.
	/// </summary>
	static UIControl_0200_Mail m_this = null;
	public static UIControl_0200_Mail Instance
	{
		get { return m_this; }
	}

	/// <summary>
	/// Opens the cafe page in the browser unless the platform index is 2 and
	/// Global.IsIOSReviewVersion is set.
	/// </summary>
	public void OnClick_GoCafe()
	{
		bool val = true;
		if(Util.Get_Platform_Index() == 2 && Global.IsIOSReviewVersion)
		{
			val = false;
		}

		if(val)
			Application.OpenURL("http://cafe.example/");
	}
	
	public UIButton Btn_Read_All_Mail;
	
	public UIDraggablePanel2[] ScrollView_Mails;
	public UIScrollItem_Mail Prefab_Mail;
	public UIScrollItem_Mail Selected_Mail;
	public UITable Table_Mail;
	public UILabel Text_Empty;
	/// <summary>
	/// Sum of the message IDs returned by Send_NetworkMessage that have not been answered yet.
	/// Result_Network subtracts each ID on reply, so zero means nothing is pending, and the claim
	/// handlers only send then.
	/// </summary>
	public int NetworkStatus = 0;
	public UIListItem selectedItem;

	public List<PlayData_Notice> List_Notice = new List<PlayData_Notice>();
	/// <summary>
	/// 0 is news and 1 to 4 are mail tabs; the value also indexes ScrollView_Mails and Toggle_Taps.
	/// </summary>
	public int Current_Tap = 0;
	public UIToggle[] Toggle_Taps = new UIToggle[5];
	public List<PlayData_Mail> List_Mails = new List<PlayData_Mail>();
	public List<UIScrollItem_Mail> List_MailItems = new List<UIScrollItem_Mail>();

	/// <summary>
	/// Package type of the mail being claimed and, for Item mails, the type of the item it holds.
	/// Get_MailReward sets both so Result_Network can pick the reward popup.
	/// </summary>
	public Item_Type Read_PackageType = Item_Type.None;
	public Item_Type Into_PackageType = Item_Type.None;

	void Awake()
	{
		m_this = this;
	}

	/// <summary>
	/// Each entry starts on mail tab 1 with the read-all button shown, then builds that tab's list.
	/// </summary>
	public override void OnPanel_Enter ()
	{
		base.OnPanel_Enter ();
		
		Current_Tap = 1;
		Btn_Read_All_Mail.gameObject.SetActive(true);
		Toggle_Taps[Current_Tap].value = true;
		
		Update_UI();
		Set_MailList();
	}

	/// <summary>
	/// Only the current tab's scroll view stays at z 0; the others are moved to z 100000 rather
	/// than deactivated. The read-all button is hidden on the news tab and on tab 3.
	/// </summary>
	void Update_UI()
	{
		for(int i = 0; i < ScrollView_Mails.Length; ++i)
		{
			if(i == Current_Tap)
				ScrollView_Mails[i].transform.localPosition = new Vector3(ScrollView_Mails[i].transform.localPosition.x, ScrollView_Mails[i].transform.localPosition.y, 0.0f);
			else
				ScrollView_Mails[i].transform.localPosition = new Vector3(ScrollView_Mails[i].transform.localPosition.x, ScrollView_Mails[i].transform.localPosition.y, 100000.0f);
		}
		
		if(Current_Tap == 0 || Current_Tap == 3)
		{
			Btn_Read_All_Mail.gameObject.SetActive(false);
		}
		else
		{
			Btn_Read_All_Mail.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Row callback for the news scroll view; it fills the row at index from List_Notice.
	/// </summary>
	void ChangeIndexDelegate_News(UIListItem item, int index)
	{
		UIScrollItem_News scroll_item = item.Target.GetComponent<UIScrollItem_News>();
		scroll_item.Set_Data(this, index, List_Notice[index]);

		if(List_Notice.Count == 0)
		{
			Text_Empty.text = TranslateMessage.Write(Message_Translate.Info_EmptyNews);
		}
		else
		{
			Text_Empty.text = string.Empty;
		}
	}

	/// <summary>
	/// Copies only News-type notices into List_Notice and sizes scroll view 0 to match. The
	/// position reset runs 0.01 seconds later through Invoke.
	/// </summary>
	void Set_NewsList()
	{
		Update_UI();
		
		List_Notice.Clear();
		for(int i = 0; i < Document.PlayingData.List_Notice.Count; ++i)
		{
			if(Document.PlayingData.List_Notice[i].Type == Notice_Type.News)
				List_Notice.Add(Document.PlayingData.List_Notice[i]);
		}
		
		ScrollView_Mails[0].Init(List_Notice.Count, ChangeIndexDelegate_News);
		
		if(List_Notice.Count == 0)
		{
			Text_Empty.text = TranslateMessage.Write(Message_Translate.Info_EmptyNews);
		}
		else
		{
			Text_Empty.text = string.Empty;
		}
		Invoke("ResetPosition", 0.01f);
	}

	void Set_MailList()
	{
		Update_UI();

		// Starts from a copy of every mail, then removes the ones that do not match the current
		// tab.
		List_Mails.Clear();
		List_Mails.AddRange(Document.PlayingData.List_Mails);
		
		bool bIsAdd = false;
		// Removing at i shifts the next mail into slot i, so i-- makes the loop test that slot
		// again. With [Gold, Energy] on tab 1, Gold is removed at i 0, and Energy, now at 0, is
		// tested and kept.
		for(int i= 0; i < List_Mails.Count; ++i)
		{
			bIsAdd = false;
			PlayData_Mail mail = List_Mails[i];
			if(Current_Tap == 1)
			{
				if(mail.PacakageType == Item_Type.Energy || mail.PacakageType == Item_Type.Ticket)
				{
					bIsAdd = true;
				}
			}
			else if(Current_Tap == 2)
			{
				if(mail.PacakageType == Item_Type.Gold || mail.PacakageType == Item_Type.Cash || mail.PacakageType == Item_Type.FreeCash)
				{
					bIsAdd = true;
				}
			}
			else if(Current_Tap == 3)
			{
				// Tab 3 keeps Hero and EquipItem mails, plus Item mails whose item data is a hero
				// or equipment gacha.
				if(mail.PacakageType == Item_Type.Item)
				{
					Data_Item item = Document.Data.Find_ItemByIndex(mail.ItemIndex);
					if(item.Type == Item_Type.Hero_Gacha || item.Type == Item_Type.EquipItem_Gacha)
					{
						bIsAdd = true;
					}
				}
				else if(mail.PacakageType == Item_Type.Hero || mail.PacakageType == Item_Type.EquipItem)
				{
					bIsAdd = true;
				}
			}
			else if(Current_Tap == 4)
			{
				// Tab 4 takes the remainder. The types kept by tabs 1 to 3 are dropped, and Item
				// mails are kept unless their item is a gacha. Any other type, such as Honor,
				// falls to default and is kept.
				switch(mail.PacakageType)
				{
				case Item_Type.Gold:
				case Item_Type.Cash:
				case Item_Type.Energy:
				case Item_Type.Ticket:
				case Item_Type.Hero:
				case Item_Type.EquipItem:
				case Item_Type.FreeCash:
					break;

				case Item_Type.Item:
				{
					Data_Item data = Document.Data.Find_ItemByIndex(mail.ItemIndex);
					if(data.Type != Item_Type.Hero_Gacha && data.Type != Item_Type.EquipItem_Gacha)
					{
						bIsAdd = true;
					}
				}
					break;
					
				default:
					bIsAdd = true;
					break;
				}
			}
			
			if(bIsAdd == false)
			{
				List_Mails.RemoveAt(i);
				i--;
			}
		}
		
		// An empty tab shows the empty-mail text and disables the read-all button.
		if(List_Mails.Count == 0)
		{
			Text_Empty.text = TranslateMessage.Write(Message_Translate.Info_EmptyMail);
			Btn_Read_All_Mail.isEnabled = false;
		}
		else
		{
			Btn_Read_All_Mail.isEnabled = true;
			Text_Empty.text = string.Empty;
		}
		
		Debug.Log(string.Format("{0} Init({1})", Current_Tap, List_Mails.Count));
		ScrollView_Mails[Current_Tap].Init(List_Mails.Count, ChangeIndexDelegate_Mail);
		Invoke("ResetPosition", 0.01f);
	}

	/// <summary>
	/// Sends the tab index minus one as the argument, so tab 1 sends 0 and tab 4 sends 3.
	/// </summary>
	public void OnClick_GetAllMail()
	{
		if (NetworkStatus != 0)
			return;
		
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Reward_Mail_All, Result_Network, new object[]{Current_Tap - 1});
	}

	/// <summary>
	/// Before sending, checks the inventory the reward would land in. A full hero or equipment
	/// inventory shows a yes/no popup whose yes opens the shop popup, and nothing is sent.
	/// selectedItem and the package types are kept for Result_Network.
	/// </summary>
	public void Get_MailReward(UIListItem item)
	{
		if (NetworkStatus != 0)
			return;

		selectedItem = item;
		UIScrollItem_Mail scroll_item = item.Target.GetComponent<UIScrollItem_Mail>();
		
		Read_PackageType = scroll_item.Current_Data.PacakageType;
		Into_PackageType = Item_Type.None;
		if (Read_PackageType == Item_Type.Hero)
		{
			if (Document.PlayingData.List_Inventory_Hero.Count >= Document.PlayingData.Max_HeroInventoryCount)
			{
				Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ExpandInventory, null,TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
				return;
			}
		}
		else if (Read_PackageType == Item_Type.EquipItem)
		{
			if (Document.PlayingData.Count_Inventory_Items >= Document.PlayingData.Max_Inventory)
			{
				Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughEquipInven_Expand));
				return;
			}
		}
		else if (Read_PackageType == Item_Type.Item)
		{
			// Item mails are checked against the type of the item they contain, looked up by
			// ItemIndex.
			Into_PackageType = Document.Data.Find_ItemByIndex(scroll_item.Current_Data.ItemIndex).Type;
			if (Into_PackageType == Item_Type.Hero_Gacha || Into_PackageType== Item_Type.Hero)
			{
				if (Document.PlayingData.List_Inventory_Hero.Count >= Document.PlayingData.Max_HeroInventoryCount)
				{
					Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
					return;
				}
			}
			else if (Into_PackageType == Item_Type.EquipItem_Gacha || Into_PackageType == Item_Type.EquipItem)
			{
				if (Document.PlayingData.Count_Inventory_Items >= Document.PlayingData.Max_Inventory)
				{
					Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_ExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughEquipInven_Expand));
					return;
				}
			}
		}
		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Reward_Mail, Result_Network, scroll_item.Current_Data.ID);
	}

	void DelegatePopup_ExpandInventory(UIPopup popup)
	{
		Manager_Popup.Instance.Show_ShopPopup(1);
	}

	void ChangeIndexDelegate_Mail(UIListItem item, int index)
	{
		UIScrollItem_Mail scroll_item = item.Target.GetComponent<UIScrollItem_Mail>();
		scroll_item.Set_Data(this, index, List_Mails[index]);
	}

	/// <summary>
	/// Every reply, failed or not, subtracts its message ID from NetworkStatus; a negative result
	/// code does only that.
	/// </summary>
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		if (error < 0)
		{
			NetworkStatus -= nMessageID;
			return;
		}
		switch(msg)
		{
		case Network_Message_Type.Get_Reward_Mail:
		{
			// objResultData carries the index of the new hero or equipment, which is used to fetch
			// it from PlayingData for the reward popup.
			if (objResultData != null)
			{
				if ((Read_PackageType == Item_Type.Item && Into_PackageType == Item_Type.Hero_Gacha) || Read_PackageType == Item_Type.Hero)
				{
					int HeroIndex = (int)objResultData;
					PlayData_Hero cHero = Document.PlayingData.Get_MYHero(HeroIndex);
					
					Popup_Contents type = Popup_Contents.GetHero;
					
					Show_Get_Hero_Type isCopy = Show_Get_Hero_Type.Get_Mail;
					Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.None, type, this, Util.MakeArgs(cHero, isCopy), null, null);
					
					// Only heroes drawn from a hero gacha item with grade 5 or more are announced
					// in chat.
					if(Into_PackageType == Item_Type.Hero_Gacha && cHero.Data.Grade >= 5)
					{
						UIScrollItem_Mail item = selectedItem.Target.GetComponent<UIScrollItem_Mail>();
						Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero, TranslateMessage.Format(Message_Translate.Info_GetHero_FromItem, Document.Get_HashText_Name(Document.Data.Find_ItemByIndex(item.Current_Data.ItemIndex))), cHero.Hero_Index);
					}
				}
				else if ((Read_PackageType == Item_Type.Item && Into_PackageType == Item_Type.EquipItem_Gacha) || Read_PackageType == Item_Type.EquipItem)
				{
					int ItemIndex = (int)objResultData;
					PlayData_ItemEquip cItem = Document.PlayingData.Get_EquipItem(ItemIndex);
					
					Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.None, Popup_Contents.GetEquipment, this, cItem, null, null);
					// Equipment of grade 6 or more, whether direct or from a gacha, posts a chat
					// message built from the item name, the grade name and the equipment name.
					if (cItem.Grade >= 6)
					{
						UIScrollItem_Mail item = selectedItem.Target.GetComponent<UIScrollItem_Mail>();
						
						Data_Item DataItem = Document.Data.Find_ItemByIndex(item.Current_Data.ItemIndex);
						Data_EquipItem DataEquipItem = Document.Data.Find_EquipItem(cItem.Item_Index);
						
						Debug.Log(Document.Get_HashText_Name(DataItem));
						Debug.Log(Util.EquipGradeName[cItem.Grade]);
						Debug.Log(Document.Get_HashText_Name(DataEquipItem));
						
						string returnMessage = string.Format(TranslateMessage.Write(Message_Translate.표시_장비_획득), Document.Get_HashText_Name(DataItem), Util.EquipGradeName[cItem.Grade], Document.Get_HashText_Name(DataEquipItem));
						Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Item, returnMessage, -1);
					}
				}
			}
			
			
			// Runs for every successful single claim, even when the result data is null. It logs
			// analytics by package type, then drops the mail from List_Mails and its row from the
			// current tab's scroll view.
			UIScrollItem_Mail scroll_item = selectedItem.Target.GetComponent<UIScrollItem_Mail>();

			switch(scroll_item.Current_Data.PacakageType)
			{
			case Item_Type.Hero:
			case Item_Type.Hero_Gacha:
				Manager_Platform.Instance.Data_eye_data(scroll_item.Current_Data.ID.ToString(), "HERO_char");
				break;
			case Item_Type.Item:
			case Item_Type.EquipItem:
			case Item_Type.EquipItem_Gacha:
				Manager_Platform.Instance.Data_eye_data(scroll_item.Current_Data.ID.ToString(), "HERO_item");
				break;
			case Item_Type.Cash:
				Manager_Platform.Instance.Data_eye_coin("Mail", "Cash", scroll_item.Current_Data.Count, Document.PlayingData.Cash);
				break;
			case Item_Type.Gold:
				Manager_Platform.Instance.Data_eye_coin("Mail", "Gold", scroll_item.Current_Data.Count, Document.PlayingData.Gold);
				break;
			case Item_Type.Ticket:
				Manager_Platform.Instance.Data_eye_coin("Mail", "Ticket", scroll_item.Current_Data.Count, Document.PlayingData.LeftTicket);
				break;
			case Item_Type.Energy:
				Manager_Platform.Instance.Data_eye_coin("Mail", "Energy", scroll_item.Current_Data.Count, Document.PlayingData.LeftEnergy);
				break;
			case Item_Type.Honor:
				Manager_Platform.Instance.Data_eye_coin("Mail", "Honor", scroll_item.Current_Data.Count, Document.PlayingData.HonorPoint);
				break;
			}

			List_Mails.Remove(scroll_item.Current_Data);
			
			ScrollView_Mails[Current_Tap].RemoveItem(selectedItem);
			
			if(List_Mails.Count == 0)
			{
				Text_Empty.text = TranslateMessage.Write(Message_Translate.Info_EmptyMail);
				Btn_Read_All_Mail.isEnabled = false;
			}
			else
			{
				Text_Empty.text = string.Empty;
				Btn_Read_All_Mail.isEnabled = true;
			}
			
		}break;
			
		case Network_Message_Type.Get_Reward_Mail_All:
		{
			// Empties the current view and requests a fresh mail list. The new request's ID is
			// added before this reply's ID is subtracted below, so the pending count carries
			// straight over until Get_List_Mail rebuilds the tab.
			ScrollView_Mails[Current_Tap].RemoveAll();
				
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_List_Mail, Result_Network);

			// Tab 3 has no alert case, and Update_UI hides its read-all button.
			switch(Current_Tap)
			{
			case 1:
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_AcceptMail_EnergyTicket));
				break;
			case 2:
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_AcceptMail_GoldGem));
				break;
			case 4:
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_AcceptMail_ETC));
				break;
			}
		}break;
			
		case Network_Message_Type.Get_List_Mail:
		{
			Set_MailList();
		}break;
		}
		NetworkStatus -= nMessageID;
	}

	/// <summary>
	/// Value 0 switches to news and a positive value to that mail tab; negative values are ignored.
	/// </summary>
	public void OnClick_Toggle_Tap(UIMessage msg)
	{
		if(msg.Value == 0) //news
		{
			Current_Tap = 0;
			Set_NewsList();
			if(List_Notice.Count == 0)
			{
				Text_Empty.text = TranslateMessage.Write(Message_Translate.Info_EmptyNews);
			}
			else
			{
				Text_Empty.text = string.Empty;
			}
		}
		else if(msg.Value > 0)
		{
			Current_Tap = msg.Value;
			Set_MailList();
		}
	}

	/// <summary>
	/// Runs through Invoke, so it resets whichever tab is current when it fires.
	/// </summary>
	void ResetPosition()
	{
		ScrollView_Mails[Current_Tap].ResetPosition();
	}

	int Sort_Mail(PlayData_Mail a, PlayData_Mail b)
	{
		return 0;
	}

	/// <summary>
	/// Empties every tab's scroll view and turns toggle 1 back on for the next entry.
	/// </summary>
	public override void OnPanel_Exit ()
	{
		base.OnPanel_Exit ();
		
		for(int i = 0; i < ScrollView_Mails.Length; ++i)
		{
			ScrollView_Mails[i].RemoveAll();
		}
		Toggle_Taps[1].value = true;
	}
}
