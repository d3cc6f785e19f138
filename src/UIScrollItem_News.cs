/*
 * Fills one notice row in the mail view with its text and date range, and opens its link on click
 * when the notice is flagged as a URL.
 */
using UnityEngine;

public class UIScrollItem_News : cUIScrollListBase {
    public int Item_Index = -1;

	public PlayData_Notice Current_Data = null;

	public UISprite Spr_DayBG;
	public UIButton Btn_GetReward;

	public UIControl_0200_Mail Parents_ControlMail = null;
	
	public UILabel Text_Description;
	public UILabel Text_LeftTime;
	
	public void Set_Data(UIControl_0200_Mail parents, int nItemIndex, PlayData_Notice data) {
		Item_Index = nItemIndex;
		Parents_ControlMail = parents;
		Current_Data = data;
		
		this.name = string.Format("NewsItem_{0:000}", nItemIndex);
		
		Text_Description.text = Current_Data.Description;

		// Both dates use the yyyy.MM.dd pattern, joined by " ~ ".
		Text_LeftTime.text = string.Format("{0:yyyy.MM.dd} ~ {1:yyyy.MM.dd}", Current_Data.StartTime, Current_Data.EndTime);

		// The button is shown only for link notices.
		if (Current_Data.IsUrl) {
			Btn_GetReward.gameObject.SetActive(true);
		} else {
			Btn_GetReward.gameObject.SetActive(false);
		}
	}

	public void OnClick_This() {
		if (Current_Data.IsUrl) {
			Application.OpenURL(Current_Data.LinkUrl);
		} 
	}


}
