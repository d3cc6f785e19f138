/*
 * Shows one discounted sale package with its prices, purchase count and a countdown, and passes
 * purchases to the quest control. Set_Data stores the sale data and the parent, then schedules
 * TimeUpdate to run at once and every ten seconds after that. OnClick_This checks the player's
 * gems before calling Buy_EventSale.
 */
using UnityEngine;
using System;

public class UIScrollItem_EventSale : cUIScrollListBase 
{

	public UITexture Texture_Item;
	public UILabel Text_BuyCount;
	public UILabel Text_Title;
	
	public UILabel Text_CostPrice;
	public UILabel Text_SalePrice;
	public UILabel Text_LeftTime;
	public UILabel Text_LeftCount;
	
	public UIButton Btn_Buy;
	
	public UIControl_0600_Quest Parents_QuestControl;
	
	public int ViewIndex = -1;
	public PlayData_EventSaleInfo EventSaleData;
	
	public void Set_Data(UIControl_0600_Quest Paretns, PlayData_EventSaleInfo saleData, int nViewIndex)
	{
		ViewIndex = nViewIndex;
		Parents_QuestControl = Paretns;
		EventSaleData = saleData;
		
		Text_Title.text = "● " + saleData.title;
		Text_CostPrice.text = TranslateMessage.Format(Message_Translate.표시_신비의상점_원가, saleData.price);
		Text_SalePrice.text = TranslateMessage.Format(Message_Translate.표시_신비의상점_세일가, saleData.deal);
		Text_LeftCount.text = TranslateMessage.Format(Message_Translate.표시_신비의상점_구매가능횟수, saleData.buyCnt, saleData.maxbuyCnt);
		// When the bought count reaches the limit, e.g. buyCnt 3 with maxbuyCnt 3, the count turns
		// red and the buy button is disabled.
		if(saleData.buyCnt >= saleData.maxbuyCnt)
		{
			Text_LeftCount.color = Color.red;
			Btn_Buy.isEnabled = false;
		}
		else
		{
			Text_LeftCount.color = new Color(0.38f, 0.243f, 0.1568f);
			Btn_Buy.isEnabled = true;
		}
	
		if(saleData.cnt > 1)
		{
			// The quantity tag appears only for bundles of more than one, e.g. cnt 1500 shows
			// x1,500 in italics.
			Text_BuyCount.text = string.Format("[i]x{0:#,###,##0}[/i]", saleData.cnt);
		}
		else
		{
			Text_BuyCount.text = string.Empty;
		}
		
		InvokeRepeating("TimeUpdate", 0.001f, 10f);
		
		Manager_Icon.Instance.Set_IconByRewardType(Texture_Item, (Item_Type)saleData.packageType, saleData.itemIdx, 100, 100);
		
	}
	
	public void TimeUpdate()
	{
		// Subtracting remain_mi minutes and then taking the difference from now yields a span of
		// about remain_mi minutes; the two reads of DateTime.Now may differ slightly.
		DateTime nowTime = DateTime.Now.AddMinutes(-EventSaleData.remain_mi);
		TimeSpan ts = DateTime.Now - nowTime;
		
		Text_LeftTime.text = "剩餘時間：";
		// The coarsest unit decides the format: remain_mi 1500 is 1 day 1 hour 0 minutes and uses
		// the day format, 90 uses the hour format, and 45 uses the minute-only format.
		if(ts.Days > 0)
		{
			Text_LeftTime.text += TranslateMessage.Format(Message_Translate.표시_일_시간_분, ts.Days, ts.Hours, ts.Minutes);
		}
		else if(ts.Days == 0 && ts.Hours > 0)
		{
			Text_LeftTime.text += TranslateMessage.Format(Message_Translate.표시_시간_분, ts.Hours, ts.Minutes);
		}
		else
		{
			Text_LeftTime.text += TranslateMessage.Format(Message_Translate.표시_분, ts.Minutes);
		}
	}
	
	public void OnClick_This()
	{
		// With fewer gems than the sale price an alert is shown and the parent is never asked to
		// buy.
		if(Document.PlayingData.Cash < EventSaleData.deal)
		{
			Manager_Popup.Create_Alert(Message_Translate.Info_NotEnoughGem);
			return;
		}
		
		Parents_QuestControl.Buy_EventSale(EventSaleData);
	}
}
