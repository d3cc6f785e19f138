/*
 * Shows a completed quest's reward and offers either claiming it or sharing on Facebook. Set_Data
 * keeps the parent quest control and the quest's scroll item, so OnClick_GetReward can close this
 * popup and pass the item back to the parent's Get_RewardQuest. The share button also closes
 * first, then calls an Android activity method through JNI.
 */
using UnityEngine;


/// <summary>
/// 퀘스트 보상과 페이스북 공유 팝업.
/// </summary>
public class UIPopup_Contents_FacebookShare : UIPopup_Contents
{
	public UIControl_0600_Quest Parents_QuestControl = null;

	public GameObject Prefab_QuestSlot = null;
	public UIScrollItem_Quest QuestItem;

	public UISprite Spr_Clear;
	public UILabel Text_QuestDesc;

	public UITexture Texture_Reward;
	public UILabel Text_RewardCount;

	public UITexture Texture_Bonus;
	public UILabel Text_Bonus;

	public int NetworkStatus = 0;

	public void Set_Data(UIControl_0600_Quest Paretns, PlayData_Quest questData, UIScrollItem_Quest item)
	{
		Parents_QuestControl = Paretns;
		QuestItem = item;
		Label_Title.text = questData.Title;
		Text_QuestDesc.text = questData.Description;
		Manager_Icon.Instance.Set_IconByRewardType(Texture_Reward, questData.Reward_Type, questData.Reward_ItemIndex, 100, 100);
		Manager_Icon.Instance.Set_IconByRewardType(Texture_Bonus, questData.Reward_Type, questData.Reward_ItemIndex, 100, 100);

        // A count of 1 or less leaves both labels empty. A count of 12345 formats as
        // [i]x12,345[/i], where the tags are NGUI italic markup.
        if (questData.Reward_Count > 1)
        {
		    Text_RewardCount.text = string.Format("[i]x{0:#,###,##0}[/i]", questData.Reward_Count);
            Text_Bonus.text = string.Format("[i]x{0:#,###,##0}[/i]", questData.Reward_Count);
        }
        else
        {
            Text_RewardCount.text = string.Empty;
            Text_Bonus.text = string.Empty;
        }
	}

	public override void OnClick_Close()
	{
		base.OnClick_Close();
	}

	public void OnClick_GetReward()
	{
		OnClick_Close();
		Parents_QuestControl.Get_RewardQuest(QuestItem);
	}

	public void OnClick_FacebookShare()
	{
		OnClick_Close();

		// AndroidJavaClass works only on an Android player, and the current activity must define
		// facebook_shareLink.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
		currentActivity.Call( "facebook_shareLink" );
	}
}
