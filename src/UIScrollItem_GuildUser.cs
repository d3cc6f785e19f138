/*
 * Fills one guild member row and routes its two buttons. Set_Data picks the layout from the
 * parent. Under UIControl_9205_Admin it hands off to Set_DataAdmin, which shows either a join
 * request with reject and accept buttons or a member with management buttons, depending on the
 * local player's guild grade. Elsewhere the row shows a friend button, points and a ranking. Both
 * setters take the portrait from the friend list when possible and decorate the name by the
 * member's grade. The click handlers read the Data, Index and parent stored by the setters, so a
 * setter must run before any click.
 */
using UnityEngine;

public class UIScrollItem_GuildUser : cUIScrollListBase
{
	public UILabel Text_Rank;
	public UILabel Text_Level;
	public UILabel Text_Name;
	public UILabel Text_Ranking;
	public UILabel Text_Point;
	public UILabel Text_PointHeader;
	public UILabel Text_LastLogin;
	public UILabel Text_Percent;
	public UIButton Btn_Friend;
	public UIButton Btn_ShowParty;
	public UITexture Texture_Face;
	public int Index = -1;
	public PlayData_GuildUserInfo Data;
	/// <summary>
	/// This is only assigned when the member is found in the local friend list. A Leader_Hero_Index
	/// other than -1 there overrides the guild record's portrait.
	/// </summary>
	private PlayData_Friend FriendData;
	private UIControl_Guild Parents_HaveGuild;

	//--------------------------------------------------------------
	public void Set_DataAdmin(UIControl_Guild parents, PlayData_GuildUserInfo data, int nIndex)
	{
		Parents_HaveGuild = parents;
		Data = data;
		Index = nIndex;

		// Util.TimeToAgo turns Last_Connect_Time into relative text.
		Text_LastLogin.text = Util.TimeToAgo(Data.Last_Connect_Time);

		// These are the defaults for member rows. The join request branch blanks both point
		// labels.
		Text_Point.text = string.Empty;
		Text_PointHeader.text = "point";
		string name = data.UserName;
		// A Reserve status marks a pending join request here: the two buttons become reject and
		// accept, and points are hidden.
		if (data.User_Status == Guild_User_Status.Reserve) // 가입 요청
		{
			Btn_Friend.Set_ChangeSprite("ui_btn_rec_00_02");
			Btn_Friend.Label.text = TranslateMessage.Write(Message_Translate.표시_가입거절);
			Btn_ShowParty.Label.text = TranslateMessage.Write(Message_Translate.표시_가입수락);

			// 포인트 없애기
			Text_Point.text = string.Empty;
			Text_PointHeader.text = string.Empty;
			Text_LastLogin.text = Util.TimeToAgo(Data.Last_Connect_Time);
			// The request layout moves the last login label to a fixed local position.
			Text_LastLogin.transform.localPosition = new Vector3(-40f, 12f, 0f);

			FriendData = Document.PlayingData.FindFriend_UserID(Data.UserID);
			// The friend entry's leader hero is preferred. A -1 there, or no friend entry at all,
			// falls back to the guild record's hero.
			if (FriendData != null)
			{
				if (FriendData.Leader_Hero_Index == -1)
				{
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", data.Leader_Hero_Index), 70, 70);
				}
				else
				{
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", FriendData.Leader_Hero_Index), 70, 70);
				}
			}
			else
			{
				Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", data.Leader_Hero_Index), 70, 70);
			}
		}
		else
		{
			// In the admin layout, joined members have no friend button; only Btn_ShowParty is
			// used.
			Btn_Friend.gameObject.SetActive(false);

			// The local player's own row uses its guild record directly, with no friend lookup.
			if (Data.UserID == Document.PlayingData.UserID)
			{
				Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 70, 70);
			}
			else
			{
				FriendData = Document.PlayingData.FindFriend_UserID(data.UserID);
				if (FriendData != null)
				{
					if (FriendData.Leader_Hero_Index == -1)
					{
						Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", data.Leader_Hero_Index), 70, 70);
					}
					else
					{
						Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", FriendData.Leader_Hero_Index), 70, 70);
					}
				}
				else
				{
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", data.Leader_Hero_Index), 70, 70);
				}
			}

			// Management buttons are only offered on other members' rows. A Master gets the manage
			// label on every other row. A Sub_Master gets the kick label only on Normal members.
			if (Data.UserID != Document.PlayingData.UserID)
			{
				// 내가 길드 대장이면
				if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master)
				{
					Btn_ShowParty.Label.text = TranslateMessage.Write(Message_Translate.표시_길드_관리);
					Btn_ShowParty.gameObject.SetActive(true);
					Btn_ShowParty.Set_ChangeSprite("ui_btn_rec_00_02");
				}
				// 부대장인데 유저는 대장이 아니면
				else if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Sub_Master
					&& Data.User_Grade == Guild_User_Grade.Normal)
				{
					Btn_ShowParty.Label.text = TranslateMessage.Write(Message_Translate.표시_길드_강퇴);
					Btn_ShowParty.gameObject.SetActive(true);
					Btn_ShowParty.Set_ChangeSprite("ui_btn_rec_00_02");
				}
			}
			else
			{
				Btn_ShowParty.gameObject.SetActive(false);
			}

			Text_Point.text = string.Format("{0} Pt", Data.Point);

			// The member's grade decides last. A Master's row hides the button. A Sub_Master's row
			// shows it only when the local player is Master and the row belongs to someone else.
			if (Data.User_Grade == Guild_User_Grade.Master)
			{
				Btn_ShowParty.gameObject.SetActive(false);
				// The user name is passed as the argument of the translated grade text.
				name = string.Format(TranslateMessage.Write(Message_Translate.표시_길드_대장), name);
			}
			else if (Data.User_Grade == Guild_User_Grade.Sub_Master)
			{
				if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master)
				{
					if (Data.UserID != Document.PlayingData.UserID)
					{
						Btn_ShowParty.gameObject.SetActive(true);
					}
					else
					{
						Btn_ShowParty.gameObject.SetActive(false);
					}
				}
				else
				{
					Btn_ShowParty.gameObject.SetActive(false);
				}
				name = string.Format(TranslateMessage.Write(Message_Translate.표시_길드_부대장), name);
			}
		}

		Text_Name.text = name;
	}

	//--------------------------------------------------------------
	public void Set_Data(UIControl_Guild parents, PlayData_GuildUserInfo data, int nIndex)
	{
		// Admin panels get their own layout, and the rest of this method is the regular member
		// view.
		if (parents is UIControl_9205_Admin)
		{
			Set_DataAdmin(parents, data, nIndex);
			return;
		}

		Parents_HaveGuild = parents;
		Data = data;
		Index = nIndex;

		string name = data.UserName;
		// The friend button is reset to visible with its default sprite on each call, because the
		// branches below only hide, relabel or disable it.
		Btn_Friend.gameObject.SetActive(true);
		Btn_Friend.Set_ChangeSprite("ui_btn_rec_00_01");
		// Only Enable members get the friend, point and ranking fields. Other statuses keep just
		// the name and its grade decoration.
		if (Data.User_Status == Guild_User_Status.Enable)
		{
			FriendData = Document.PlayingData.FindFriend_UserID(data.UserID);
			// A member already in the friend list needs no friend button. The UserID check keeps a
			// friend entry carrying the local player's own ID out of this branch.
			if (FriendData != null && FriendData.UserID != Document.PlayingData.UserID)
			{
				Btn_Friend.gameObject.SetActive(false);

				if (FriendData.Leader_Hero_Index == -1)
				{
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", data.Leader_Hero_Index), 70, 70);
				}
				else
				{
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", FriendData.Leader_Hero_Index), 70, 70);
				}
			}
			else
			{
				if (Data.UserID == Document.PlayingData.UserID)
				{
					Btn_Friend.gameObject.SetActive(false);
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 70, 70);
				}
				else
				{
					Btn_Friend.gameObject.SetActive(true);
					Btn_Friend.isEnabled = true;
					Manager_Icon.Instance.Set_Resource_Icon(Texture_Face, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 70, 70);
				}

				// The pending states are checked in order. An invite already sent disables the
				// button, a received request offers acceptance, and otherwise the button offers a
				// new friend request.
				if (Document.PlayingData.List_InviteFriendIDs.IndexOf(Data.UserID) != -1)
				{
					Btn_Friend.Label.text = TranslateMessage.Write(Message_Translate.표시_신청완료);
					Btn_Friend.isEnabled = false;
				}
				else if (Document.PlayingData.List_RequestFriendIDs.IndexOf(Data.UserID) != -1)
				{
					Btn_Friend.Label.text = TranslateMessage.Write(Message_Translate.표시_요청수락);
				}
				else
				{
					Btn_Friend.Label.text = TranslateMessage.Write(Message_Translate.표시_친구신청);
				}
			}

			Text_PointHeader.text = "Point";
			Text_Point.text = string.Format("{0}", Data.Point);

			if (Text_Ranking != null)
			{
				// The ranking is the list position plus one, e.g. nIndex 0 shows as 1.
				// Text_Ranking is optional, hence the null check.
				Text_Ranking.text = string.Format(TranslateMessage.Write(Message_Translate.표시_길드_위), nIndex + 1);
			}
			Text_Percent.text = string.Empty;
		}

		if (Data.User_Grade == Guild_User_Grade.Master)
		{
			name = string.Format(TranslateMessage.Write(Message_Translate.표시_길드_대장), name);
		}
		else if (Data.User_Grade == Guild_User_Grade.Sub_Master)
		{
			name = string.Format(TranslateMessage.Write(Message_Translate.표시_길드_부대장), name);
		}


		Text_Name.text = name;
	}

	//--------------------------------------------------------------
	public void OnClick_ShakeFriend()
	{
		// Enabled members get a friend handshake; Reserve entries are pending join requests, so this
		// button rejects them.
		if (Data.User_Status == Guild_User_Status.Enable)
		{
			Parents_HaveGuild.Friend_HandShake(this);
		}
		else if (Data.User_Status == Guild_User_Status.Reserve)
		{
			Debug.LogWarning("가입 거절");
			// The rejection is sent through the parent with the member's UserID, and the parent
			// handles the reply.
			Parents_HaveGuild.Send_NetworkMessage(this, Network_Message_Type.Guild_User_Reject, Data.UserID);
		}
	}

	//--------------------------------------------------------------
	public void OnClick_ShowParty()
	{
		// In the admin panel the action depends on its current tab. Tab 0 expects Enable members,
		// and other tabs expect Reserve entries.
		if (Parents_HaveGuild is UIControl_9205_Admin)
		{
			UIControl_9205_Admin admin = (UIControl_9205_Admin)Parents_HaveGuild;
			if (admin.Current_Tap == 0)
			{
				if (Data.User_Status == Guild_User_Status.Enable)
				{
					if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master)
					{
						// A Master opens the member edit view. A Sub_Master instead records this
						// row as the panel's current user and triggers its button index 11.
						admin.Show_UserEdit(this);
					}
					else if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Sub_Master)
					{
						admin.Current_Item_User = this;
						admin.OnClick_Button_Index(11);
					}
				}
				else
				{
					Debug.LogError("!?!?!?");
				}
			}
			else
			{
				if (Data.User_Status == Guild_User_Status.Reserve)
				{
					Debug.LogWarning("가입 수락");
					// Acceptance is sent through the parent with the member's UserID.
					Parents_HaveGuild.Send_NetworkMessage(this, Network_Message_Type.Guild_User_Accept, Data.UserID);
				}
				else
				{
					Debug.LogError("!?");
				}
			}
		}
		else
		{
			// Outside the admin panel this button only shows an alert, and only for Enable
			// members.
			if (Data.User_Status == Guild_User_Status.Enable)
			{
				Manager_Popup.Create_Alert(new string[] { TranslateMessage.Write(Message_Translate.표시_구현중) });
			}
		}
	}
}
