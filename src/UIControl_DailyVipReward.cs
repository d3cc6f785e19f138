/*
 * Shows or hides one VIP reward slot; when it is shown, it sets the box sprite, a 100×100 icon and
 * an xN count from the item.
 */
using UnityEngine;


public class UIControl_DailyVipReward : MonoBehaviour 
{
	public GameObject Body;
	public UISprite Spr_Box;
	public UITexture Tex_Icon;	
	public UILabel Label_Reward;

	public void SetActive(bool state, PlayData_VipReward_Item item)
	{
		Body.SetActive(state);

		if(state)
		{
			// {0:00} pads the index to two digits, so index 3 gives slot_item_03.
			Spr_Box.spriteName = string.Format("slot_item_{0:00}", Util.Get_RewardBoxSpriteIdx(item.Type, item.Item_Index));

			Manager_Icon.Instance.Set_IconByRewardType(Tex_Icon, item.Type, item.Item_Index, 100, 100);

			Label_Reward.text = string.Format("x{0}", item.Item_Count);
		}
	}
}
