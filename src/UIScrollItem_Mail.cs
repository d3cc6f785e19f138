/*
 * Fills one mail row from a PlayData_Mail: sender and title in colour markup, description, age of
 * the mail, reward icon and count. The owning mail control is stored so the reward button can hand
 * back this row's list entry.
 */
using System;
using UnityEngine;

public class UIScrollItem_Mail : cUIScrollListBase {
	public int Item_Index = -1;

	public PlayData_Mail Current_Data = null;

	public UISprite Spr_New;
	public UITexture Texture_Reward;
	public UIButton Btn_GetReward;

	public UIControl_0200_Mail Parents_ControlMail = null;

	public UILabel Text_Title;
	public UILabel Text_Description;
	public UILabel Text_LeftTime;
	public UILabel Text_RewardCount;

	public void Set_Data(UIControl_0200_Mail parents, int nItemIndex, PlayData_Mail data) {
		Item_Index = nItemIndex;
		Parents_ControlMail = parents;
		Current_Data = data;

		// Names the object after its row index, so 7 gives MailItem_007.
		this.name = string.Format("MailItem_{0:000}", nItemIndex);

		Text_Title.text = string.Format("[B6FF63]From. {0}\n[FFFFFF]{1}",Current_Data.DBData.Send_UserName, Current_Data.DBData.Title);
		Text_Description.text = Current_Data.Description;

		// A count of 1 or less shows no count text.
		if (Current_Data.DBData.Count > 1) {
			Text_RewardCount.text = string.Format("x{0}", Current_Data.DBData.Count);
		} else {
			Text_RewardCount.text = string.Empty;
		}
		Text_LeftTime.text = Util.TimeToAgo(Current_Data.DBData.CreateTime);
		
		Manager_Icon.Instance.Set_IconByRewardType (Texture_Reward, Current_Data.PacakageType, Current_Data.ItemIndex, 100, 100);
		
	}

	public void OnClick_GetReward() {
		// ListItem is inherited from cUIScrollListBase.
		Parents_ControlMail.Get_MailReward (this.ListItem);		
	}

}
