using UnityEngine;

/// <summary>
/// One invitation reward slot of the friend screen's invite tab: the invitations needed, the reward
/// icon and count, and a mark once the player has invited that many friends.
/// </summary>
public class UIControl_InviteTab_Item : MonoBehaviour
{
	public UILabel Text_InviteCount;
	public UILabel Text_RewardCount;
	public UITexture Texture_Reward;
	public GameObject Obj_Complete;

	public void UpdateUIs(PlayData_Invitation_Reward reward)
	{
		Text_InviteCount.text = string.Format("{0}", reward.Invitation_Count);
		Text_RewardCount.text = string.Format("x{0:#,###,##0}", reward.Item_Count);

		Manager_Icon.Instance.Set_IconByRewardType(Texture_Reward, reward.Type, reward.Item_Index, 70, 70);

		// 초대 횟수 달성 표시
		Obj_Complete.SetActive(Document.PlayingData.Invitation_Count >= reward.Invitation_Count);
	}
}
