/*
 * Base behaviour for guild screen panels. Init stores the owning UIControl_9200_HaveGuild, and
 * button clicks, admin state and guild info updates all go through it. Requests are counted in
 * nNetworkStatus by adding the value returned on send and subtracting nMessageID in
 * Result_Network. Result_Network handles replies by message type, rebuilding the member list on
 * Guild_User_List and redrawing the remembered row after friend requests; Update_UI and
 * Refresh_RaidInfo are virtual with empty bodies here.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_Guild : MonoBehaviour {

	public UIDraggablePanel2 ScrollView_GuildUser;

	protected UIControl_9200_HaveGuild Parents_Control;

	public List<PlayData_GuildUserInfo> List_GuildUsers = new List<PlayData_GuildUserInfo>();

	public int nNetworkStatus;
	public UIScrollItem_GuildUser Current_Item_User;



	public bool IsAdmin {
		get {
			return this.Parents_Control.IsAdmin;
		}
	}


	public virtual void OnClick_Button(UIMessage msg)
	{
		this.Parents_Control.OnClick_Button_Index (msg.Value);
	}

	public virtual void Init(UIControl_9200_HaveGuild parents)
	{
		this.Parents_Control = parents;
	}

	public virtual void OnClick_Button_Index(int nIndex)
	{
		UnityEngine.Debug.LogWarning ("내용없음!");
	}

	public virtual void Release()
	{
		// Empties the member scroll view and resets its scroll position; panels without one skip
		// this step.
		if (this.ScrollView_GuildUser != null) {
			this.ScrollView_GuildUser.RemoveAll ();
			this.ScrollView_GuildUser.ResetPosition ();
		}
	}


	public void LevelUp_GuildSkill(int nGuildSkillLevel)
	{
		
	}

	public void Friend_HandShake(UIScrollItem_GuildUser item)
	{
		if (nNetworkStatus > 0)
			return;
		
		this.Current_Item_User = item;
		// Sends a friend request when the user is in neither list and accepts when the user has
		// already asked; if only our own invite is pending, nothing is sent. Current_Item_User is
		// stored first so the reply can redraw that row.
		if (Document.PlayingData.List_InviteFriendIDs.IndexOf (item.Data.UserID) == -1 && Document.PlayingData.List_RequestFriendIDs.IndexOf(item.Data.UserID) == -1) {
			/* 요청 */
			this.nNetworkStatus += Manager_Network.Send_NetworkMessage (Network_Message_Type.Friend_Handshake_Send,
				this.Result_Network,
				item.Data.UserID);
		}else if(Document.PlayingData.List_RequestFriendIDs.IndexOf(item.Data.UserID) != -1)
		{
			/* 수락 */
			this.nNetworkStatus += Manager_Network.Send_NetworkMessage (Network_Message_Type.Friend_Handshake_OK,
				this.Result_Network,
				item.Data.UserID);
		}
	}

	/* 받은 패킷 처리 */
	public virtual void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		UnityEngine.Debug.Log (this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);


		// Only negative codes count as errors here; any other value runs the handlers, and the
		// pending count is lowered either way.
		if (error < 0) {

		} else {
			switch (msg) {
			case Network_Message_Type.Guild_Info:
				this.Parents_Control.Control_GuildInfo.Set_Data (Document.PlayingData.MyGuild);
				break;
			case Network_Message_Type.Guild_User_List:
				this.Parents_Control.Update_UI ();
				if (Document.PlayingData.List_GuildUserInfo.Count == 0) {
					/* 가입자 목록 받기 실패 */
					UnityEngine.Debug.LogWarning("길드원 목록이 없음");
				} else {
					// Keeps only members whose status is Enable.
					this.List_GuildUsers.Clear ();
					for (int a = 0; a < Document.PlayingData.List_GuildUserInfo.Count; ++a) {
						if (Document.PlayingData.List_GuildUserInfo [a].User_Status == Guild_User_Status.Enable)
							this.List_GuildUsers.Add (Document.PlayingData.List_GuildUserInfo [a]);
					}
					/* 어드민의 기능 */
					if (Document.PlayingData.MyGuild_User.User_Grade >= Guild_User_Grade.Master) {
						// Master grade or higher relabels button 4. Masters also lose button 6
						// below, so List_Buttons needs at least seven entries.
						this.Parents_Control.Control_GuildInfo.List_Buttons [4].Label.text = TranslateMessage.Write (Message_Translate.표시_길드관리);
						this.Parents_Control.Control_GuildInfo.List_Buttons [4].Set_ChangeSprite("ui_btn_rec_00_03", 0, 0);
					}

					/* 길드 마스터는 탈퇴버튼 표시하지 않음 */
					if (this.Parents_Control.IsMaster) {
						this.Parents_Control.Control_GuildInfo.List_Buttons [6].gameObject.SetActive (false);
					}
					this.ScrollView_GuildUser.Init (this.List_GuildUsers.Count, this.ChangeIndexDelegate_GuildUser);
				}
				break;
			case Network_Message_Type.Guild_User_Join_Cancel:
				/* 가입 신청 취소 */
				break;
			case Network_Message_Type.Guild_Change_Setting:
				/* 길드 설정 저장 */
				break;
			case Network_Message_Type.Guild_User_Leave:
				/* 길드 자진 탈퇴 */
				Manager_Popup.Create_Alert (TranslateMessage.Write (Message_Translate.알림_길드탈퇴));
				this.Parents_Control.Parents_Control.Init ();
				break;
			case Network_Message_Type.Guild_User_Join:
				/* 가입 신청 수락 */
				break;
			case Network_Message_Type.Guild_Raid_Refresh_Info:
				/* 길드 레이드 갱신 */
				this.Refresh_RaidInfo();
				break;

			case Network_Message_Type.Friend_Handshake_Send:
				/* 핸드 쉐이크 요청 */
				Document.PlayingData.List_InviteFriendIDs.Add (this.Current_Item_User.Data.UserID);
				this.Current_Item_User.Set_Data (this, this.Current_Item_User.Data, this.Current_Item_User.Index);
				Manager_Popup.Create_Alert (TranslateMessage.Write (Message_Translate.알림_친구신청_성공));
				break;

			case Network_Message_Type.Friend_Handshake_OK:
				/* 핸드 쉐이크 승낙 */
				this.Current_Item_User.Set_Data (this, this.Current_Item_User.Data, this.Current_Item_User.Index);
				Manager_Popup.Create_Alert (TranslateMessage.Write (Message_Translate.알림_친구_성공));
				break;

			case Network_Message_Type.Guild_User_Reject:
				break;

			case Network_Message_Type.Guild_Skill_Levelup:
				break;
			}
		}

		this.nNetworkStatus -= nMessageID;
	}

	/* 저장된 데이터를 기반으로 UI 갱신 */
	public virtual void Update_UI()
	{
	}

	public virtual void Refresh_RaidInfo()
	{
	}

	protected virtual void ChangeIndexDelegate_GuildUser(UIListItem item, int index)
	{
		UIScrollItem_GuildUser ScrollItem = item.Target.GetComponent<UIScrollItem_GuildUser>();
		ScrollItem.Set_Data(this, this.List_GuildUsers[index], index);
	}

	public virtual void Send_NetworkMessage(UIScrollItem_GuildUser item, Network_Message_Type msg, params object[] param)
	{
		// Stores the row so that replies about that row can update it.
		this.Current_Item_User = item;
		this.nNetworkStatus += Manager_Network.Send_NetworkMessage (msg, this.Result_Network, param);
	}
}
