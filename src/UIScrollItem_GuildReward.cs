/*
 * Fills a guild reward row with a title and a reward widget. The title says which ranks or which
 * battle the reward is for. Set_Data_GuildBattle titles by rank range or, when TargetBattleID is
 * set, by the matching battle's name. Set_Data titles by a rank range or a single rank. Both build
 * a new Data_PVP_Reward_Item of type Guild_Order with RewardOrder as its count and pass it to
 * Reward.
 */
using UnityEngine;

public class UIScrollItem_GuildReward : cUIScrollListBase
{
	public SaveData_GuildRaidRewardInfo RewardData;
	public UILabel Text_Title;
	public UIControl_SimpleReward Reward;

	private Data_PVP_Reward_Item rewardItemData;

	//--------------------------------------------------------------
	public void Set_Data_GuildBattle(SaveData_GuildRaidRewardInfo reward)
	{
		RewardData = reward;
		// A TargetBattleID of -1 ties the reward to a rank range rather than to one battle.
		if (RewardData.TargetBattleID == -1)
		{
			Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드점령전_보상1), RewardData.StartRank, RewardData.EndRank);
		}
		else
		{
			// This is a linear scan over the player's guild battles. If no Battle_ID matches,
			// Text_Title keeps its previous text. If several match, the last one wins.
			for (int i = 0; i < Document.PlayingData.List_GuildBattle.Count; i++)
			{
				if (Document.PlayingData.List_GuildBattle[i].Battle_ID == RewardData.TargetBattleID)
				{
					Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드점령전_보상2), Document.PlayingData.List_GuildBattle[i].BattleName);
				}
			}
		}

		rewardItemData = null;
		rewardItemData = new Data_PVP_Reward_Item();
		// The reward is described only by package type and count, with ItemIndex left at -1.
		rewardItemData.ItemIndex = -1;
		rewardItemData.PacakageType = Item_Type.Guild_Order;
		rewardItemData.Reward_Count = reward.RewardOrder;
		Reward.Set_Data(rewardItemData);
	}

	//--------------------------------------------------------------
	public void Set_Data(SaveData_GuildRaidRewardInfo reward)
	{
		RewardData = reward;
		// A range such as 4 to 10 uses the two-rank text. When StartRank equals EndRank, e.g. 1 to
		// 1, only the single rank is shown.
		if (RewardData.StartRank != RewardData.EndRank)
		{
			Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드점령전_보상3), RewardData.StartRank, RewardData.EndRank);
		}
		else
		{
			Text_Title.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드점령전_보상4), RewardData.StartRank);
		}

		rewardItemData = null;
		rewardItemData = new Data_PVP_Reward_Item();
		rewardItemData.ItemIndex = -1;
		rewardItemData.PacakageType = Item_Type.Guild_Order;
		rewardItemData.Reward_Count = reward.RewardOrder;
		Reward.Set_Data(rewardItemData);
	}
}
