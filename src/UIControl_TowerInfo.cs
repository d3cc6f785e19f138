/*
 * Holds two small tower components. UIControl_TowerItem shows one floor button as cleared, open or
 * locked and forwards clicks to its parent control. UIControl_TowerReward shows a reward icon and
 * count.
 */
using UnityEngine;

public class UIControl_TowerItem : MonoBehaviour
{
	public UIButton Btn_Tower;
	public Data_Fantasy_Stage Data;

	public UISprite Spr_Lock;
	public UILabel Text_Floor;
	public UITexture Texture_Clear;

	public UIControl_Tower Parents_Control;

	public void Set_Data(int state, int nFloor)
	{
		// State 0 means cleared: button disabled, floor label and success mark shown. State 1
		// means open: button enabled and floor label shown. State 2 means locked: button disabled
		// and only the lock sprite shown. Any other value changes nothing.
		switch(state)
		{
		case 0:
			Btn_Tower.isEnabled = false;
			Spr_Lock.gameObject.SetActive(false);
			Text_Floor.gameObject.SetActive(true);
			Text_Floor.text = string.Format(TranslateMessage.Write(Message_Translate.표시_층), nFloor);
			Texture_Clear.gameObject.SetActive(true);
			Manager_Icon.Instance.Set_Resources_Folder_Icon(Texture_Clear, "mark_success.png", 93, 93, Color.white);
			break;
		case 1:
			Btn_Tower.isEnabled = true;
			Spr_Lock.gameObject.SetActive(false);
			Text_Floor.gameObject.SetActive(true);
			Text_Floor.text = string.Format(TranslateMessage.Write(Message_Translate.표시_층), nFloor);
			Texture_Clear.gameObject.SetActive(false);
			break;
		case 2:
			Btn_Tower.isEnabled = false;
			Spr_Lock.gameObject.SetActive(true);
			Text_Floor.gameObject.SetActive(false);
			Texture_Clear.gameObject.SetActive(false);
			break;
		}
	}

	public void OnClick_This()
	{
		Parents_Control.Select_Floor();
	}
}

public class UIControl_TowerReward : MonoBehaviour
{
	public UITexture Texture_RewardIcon;
	public UILabel Text_RewardCount;

	public void Set_Data(PlayData_Item item)
	{
		// Items of type None leave the previous icon and count in place.
		if(item.Type == Item_Type.None) return;
		
		Manager_Icon.Instance.Set_IconByRewardType(Texture_RewardIcon, item.Type, item.Item_Index, 100, 100);
		Text_RewardCount.text = string.Format("x{0}", item.Count);
	}
}
