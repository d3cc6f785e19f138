/*
 * One row of the world ranking reward list: it shows a rank range as a translated title, the
 * reward count, and a reward icon.
 */
using UnityEngine;

public class UIScrollItem_WorldRankReward : cUIScrollListBase
{
	public PlayData_WorldRankingReward RewardData;
	
	public UILabel Text_Title;
	public UILabel Text_Count;
	public UITexture Texture_RewardType;

	public void Set_Data(UIControl_WorldRanking parents, PlayData_WorldRankingReward data)
	{
		Parents_Control = parents;
		RewardData = data;

		Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드점령전_보상3), data.startRange, data.endRange);
		// Example: 1234567 shows as "x 1,234,567", and 0 shows as "x 0".
		Text_Count.text = string.Format("x {0:#,###,##0}", data.rewardCount);

		// The icon index is always 10, whatever the reward data holds.
		Manager_Icon.Instance.Set_Resource_Icon(Texture_RewardType, string.Format("item_type_icon_{0:0000}.png", 10), 70, 70);
	}
}
