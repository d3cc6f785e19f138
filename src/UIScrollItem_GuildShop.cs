/*
 * Shows one guild shop offer and drives its purchase. Either Set_Data overload stores the owning
 * raid or battle panel, then calls Init to fill icon, cost, title and count. A click opens a
 * yes/no confirmation, and a yes sends a buy request carrying the offer's ID. Result_Network
 * handles the reply: it shows what was obtained, posts a world chat message for high-grade heroes
 * or equipment, and asks the owning panel to refresh. nNetworkStatus holds the pending request, so
 * further clicks open no popup until the reply clears it.
 */
using UnityEngine;

public class UIScrollItem_GuildShop : cUIScrollListBase
{
	public SaveData_GuildShop Data_ShopInfo;
	public UILabel Text_Cost_Order;
	public UILabel Text_Title;
	public UILabel Text_RewardCount;
	public UITexture Texture_Icon;
	public UIButton Btn_This;

	/// <summary>
	/// This holds the sum of values returned by Send_NetworkMessage for pending requests, and 0
	/// means nothing is pending. Result_Network subtracts the reply's message ID.
	/// </summary>
	private int nNetworkStatus = 0;
	/// <summary>
	/// Result_Network refreshes the raid panel if it is set, otherwise the battle panel.
	/// </summary>
	public UIControl_9300_GuildRaid Parents_GuildRaid_Control;
	public UIControl_9400_GuildBattle Parents_GuildBattle_Control;

	public void Set_Data(UIControl_9400_GuildBattle parents, SaveData_GuildShop info)
	{
		Parents_GuildBattle_Control = parents;
		Init(info);
	}
	public void Set_Data(UIControl_9300_GuildRaid parents, SaveData_GuildShop info)
	{
		Parents_GuildRaid_Control = parents;
		Init(info);
	}
	private void Init(SaveData_GuildShop info)
	{
		Data_ShopInfo = info;
		Manager_Icon.Instance.Set_Resource_Icon(Texture_Icon, string.Format("item_type_icon_{0:0000}.png", Data_ShopInfo.Icon_Index), 70, 70);
		Text_Cost_Order.text = string.Format("{0:#,###,##0}", Data_ShopInfo.CostOrder);
		Text_Title.text = Data_ShopInfo.Title;

		// A count of 1 or less shows no multiplier, while e.g. a Count of 3 shows x3.
		if (info.Count > 1)
		{
			Text_RewardCount.text = string.Format("x{0}", info.Count);
		}
		else
		{
			Text_RewardCount.text = string.Empty;
		}
	}


	//--------------------------------------------------------------

	public void OnClick_This()
	{
		// While a purchase is pending the status is non-zero, so a click only logs.
		if (nNetworkStatus == 0)
        {
			Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(PopupResult_Yes), null, new string[]
			{ string.Format(TranslateMessage.Write(Message_Translate.질답_상품구매), Data_ShopInfo.Title)});
		}

		Debug.LogWarning("GuildShopItem OnClick_This");
	}

	//--------------------------------------------------------------
	private void PopupResult_Yes(UIPopup popup)
	{
		// The value returned for the sent message is added, which keeps the status non-zero until
		// Result_Network subtracts the matching nMessageID.
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Raid_Buy_ShopItem, new Network_Result(Result_Network), Data_ShopInfo.ID);
	}

	//--------------------------------------------------------------
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		if (error != ResultCode.OK)
		{
		}
		else
		{
			// The shop entry's item type decides how the reply is read. Hero and equipment gacha
			// replies carry the new object's GUID in objResultData, and any other item just gets a
			// completion alert.
			Data_Item itemData = Document.Data.Find_ItemByIndex(Data_ShopInfo.Item_Index);
			if (itemData.Type == Item_Type.Hero_Gacha)
			{
				// The GUID is used to fetch the newly owned hero from the player's data for the
				// reward popup.
				int nHeroGUID = (int)objResultData;

				PlayData_Hero pdataHero = Document.PlayingData.Get_MYHero(nHeroGUID);
				Show_Get_Hero_Type showType = Show_Get_Hero_Type.Get_Mail;

				Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.None,
					Popup_Contents.GetHero, this, Util.MakeArgs(pdataHero, showType));

				// Only heroes whose data Grade is 5 or more are announced in world chat, tagged
				// with the hero index.
				if (pdataHero.Data.Grade >= 5) // 4성부터 전체 월드 채팅 출력.
				{
					Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero,
						TranslateMessage.Format(Message_Translate.Info_GetHero_FromItem, TranslateMessage.Write(Message_Translate.표시_길드상점)), pdataHero.Hero_Index);
				}
			}
			else if (itemData.Type == Item_Type.EquipItem_Gacha)
			{
				int nEquipGUID = (int)objResultData;

				PlayData_ItemEquip pdataEquip = Document.PlayingData.Get_EquipItem(nEquipGUID);

				Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.None,
					Popup_Contents.GetEquipment, this, pdataEquip);

				// Equipment is announced only from Grade 6 up. The grade also indexes
				// Util.EquipGradeName for the message.
				if (pdataEquip.Grade >= 6) // 5성 부터 전체 월드 채팅 출력.
				{
					Data_EquipItem equipData = Document.Data.Find_EquipItem(pdataEquip.Item_Index);

					Debug.Log(Util.EquipGradeName[pdataEquip.Grade]);
					Debug.Log(Document.Get_HashText_Name(equipData));
					// The chat text combines the shop label, the grade name and the equipment's
					// name text, in that argument order.
					string message = string.Format(
						TranslateMessage.Write(Message_Translate.표시_장비_획득),
						TranslateMessage.Write(Message_Translate.표시_길드상점),
						Util.EquipGradeName[pdataEquip.Grade],
						Document.Get_HashText_Name(equipData));

					Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Item, message, -1);
				}
			}
			else
			{
				Manager_Popup.Create_Alert(new string[]
				{
					TranslateMessage.Write(Message_Translate.Info_CompletePurchasing),
				});
			}

			// The owning panel is refreshed so it reflects the purchase, with the raid parent
			// checked first.
			if (Parents_GuildRaid_Control != null)
			{
				Parents_GuildRaid_Control.Update_UI();
			}
			else if (Parents_GuildBattle_Control != null)
			{
				Parents_GuildBattle_Control.Update_UI();
			}
		}
		// This runs on success and on error alike. Once it matches what PopupResult_Yes added, the
		// status returns to 0 and clicks open the popup again.
		nNetworkStatus -= nMessageID;
	}
}
