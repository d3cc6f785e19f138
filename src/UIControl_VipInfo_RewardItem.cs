/*
 * Fills one VIP reward slot with a box sprite chosen from the reward type and item index, a 100 by
 * 100 icon, and an "x" count.
 */
using UnityEngine;

public class UIControl_VipInfo_RewardItem : MonoBehaviour {
	public UISprite Spr_Box;
	public UITexture Tex_Icon;
	public UILabel Label_RewardCount;

	public void Set(PlayData_VipReward_Item item){
		Spr_Box.spriteName = string.Format("slot_item_{0:00}", Util.Get_RewardBoxSpriteIdx(item.Type, item.Item_Index));
		Manager_Icon.Instance.Set_IconByRewardType(Tex_Icon, item.Type, item.Item_Index, 100, 100);
		Label_RewardCount.text = string.Format("x{0}", item.Item_Count);
	}
}
