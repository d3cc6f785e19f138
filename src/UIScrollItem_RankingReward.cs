/*
 * Builds one PVP reward tier row: a title taken from the reward container and one reward widget
 * for each item returned for the container's Idx.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScrollItem_RankingReward : cUIScrollListBase
{
	public Data_PVP_Reward_Container RewardData;

	public UILabel Text_Title;

	public List<UIControl_SimpleReward> List_RewardItems = new List<UIControl_SimpleReward>();

	public void Set_Data(Data_PVP_Reward_Container reward)
	{
		// Widgets from a previous fill are destroyed first, so a reused row never stacks old
		// rewards.
		if (List_RewardItems.Count > 0)
		{
			for (int i = 0; i < List_RewardItems.Count; i++)
			{
				Object.Destroy(List_RewardItems[i].gameObject);
			}
		}
		List_RewardItems.Clear();
		RewardData = reward;
		Text_Title.text = Document.Get_HashText_Name(RewardData);
		List<Data_PVP_Reward_Item> pVP_RewardItems = Document.Data.Get_PVP_RewardItems(reward.Idx);
		for (int j = 0; j < pVP_RewardItems.Count; j++)
		{
			GameObject gameObject = NGUITools.AddChild(base.gameObject, Manager_MainUIResource.Instance.Prefab_SimpleReward.gameObject);
			UIControl_SimpleReward component = gameObject.GetComponent<UIControl_SimpleReward>();
			// Items are placed right to left, 68 units apart: j = 0, 1, 2 sit at x = 200, 132, 64.
			component.transform.localPosition = new Vector3(200 - 68 * j, 0f);
			List_RewardItems.Add(component);
			component.Set_Data(pVP_RewardItems[j]);
		}
	}
}
