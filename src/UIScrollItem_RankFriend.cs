/*
 * Fills one ranking row from either a time-attack entry or a PVP friend entry, each through its
 * own Set_Data overload. Both overloads write the name, rank and score labels and load a face icon
 * from the first team hero. They show the party-view button only when a team exists, and tint the
 * background when the row is the player's own. OnClick_This then opens a party popup from
 * whichever stored entry has team heroes.
 */
using UnityEngine;

public class UIScrollItem_RankFriend : cUIScrollListBase
{
	public UIControl_TimeAttack Parent_Control_TimeAttack;

	public UIControl_PVP Parents_Control_PVP;

	public UILabel Text_Name;

	public UILabel Text_Rank;

	public UILabel Text_Point;

	public UITexture Texture_UserFace;

	public UIButton Btn_PartyView;

	public UISprite Spr_BG;

	public PlayData_Friend Data_User;

	public PlayData_TimeAttack_User Data_TimeAttackUser;

	/// <summary>
	/// Friend data is tried before time-attack data; when neither has team heroes, a translated
	/// alert is shown instead of the popup.
	/// </summary>
	public void OnClick_This()
	{
		if (Data_User == null && Data_TimeAttackUser == null)
		{
			return;
		}
		if (Data_User != null && Data_User.DBData.List_TeamHeroIDs.Count > 0)
		{
			// The popup receives the user ID, the display name and the team hero ID list, in that
			// order.
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.FriendParty, null, Util.MakeArgs(Data_User.UserID, Data_User.UserName, Data_User.List_TeamHeroIDs));
		}
		else if (Data_TimeAttackUser != null && Data_TimeAttackUser.List_TeamHeroIDs.Count > 0)
		{
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.FriendParty, null, Util.MakeArgs(Data_TimeAttackUser.UserID, Data_TimeAttackUser.NickName, Data_TimeAttackUser.List_TeamHeroIDs));
		}
		else
		{
			Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.표시_미지원));
		}
	}

	public void Set_Data(UIControl_TimeAttack parent, PlayData_TimeAttack_User data)
	{
		Data_TimeAttackUser = data;
		Parent_Control_TimeAttack = parent;
		Text_Name.text = Data_TimeAttackUser.NickName;
		Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, Data_TimeAttackUser.Ranking);
		// The score column holds the clear time, formatted by Util.MiSecondToString.
		Text_Point.text = Util.MiSecondToString(Data_TimeAttackUser.ClearTime);
		PlayData_Friend playData_Friend = Document.PlayingData.FindFriend_UserID(data.UserID);
		// The face comes from the first team hero's Hero_Index padded to four digits, so 12 gives
		// "icon_hero_0012.png"; an empty team uses a fixed fallback icon.
		if (data.List_TeamHeroIDs.Count > 0)
		{
			PlayData_Hero playData_Hero = Document.PlayingData.Find_AllHero(data.List_TeamHeroIDs[0]);
			Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", playData_Hero.Data.Hero_Index), 68, 68);
		}
		else
		{
			Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, "icon_hero_0400.png", 68, 68);
		}
		if (Data_TimeAttackUser.List_TeamHeroIDs.Count == 0)
		{
			Btn_PartyView.gameObject.SetActive(false);
		}
		else
		{
			Btn_PartyView.gameObject.SetActive(true);
		}
		// The player's own row is found by matching the nickname to the player's UserName; that
		// row gets a disabled party button and a (1, 0.8, 0.5) background tint.
		if (Data_TimeAttackUser.NickName == Document.PlayingData.UserDB.UserName)
		{
			Btn_PartyView.isEnabled = false;
			Spr_BG.color = new Color(1f, 0.8f, 0.5f);
		}
		else
		{
			Btn_PartyView.isEnabled = true;
			Spr_BG.color = Color.white;
		}
	}

	public void Set_Data(UIControl_PVP parents, PlayData_Friend data)
	{
		Data_User = data;
		Parents_Control_PVP = parents;
		Text_Name.text = Data_User.UserName;
		// Two point/rank pairs are special-cased: 2000 with rank 99999 shows a translated message
		// and zero points, while 2000 with rank 9999 shows the PVP_Users count as the rank.
		if (Data_User.PVP_Point == 2000 && Data_User.PVP_Rank == 99999)
		{
			Text_Rank.text = TranslateMessage.Write(Message_Translate.표시_미참가);
			Text_Point.text = "0";
		}
		else if (Data_User.PVP_Point == 2000 && Data_User.PVP_Rank == 9999)
		{
			Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, Document.PlayingData.PVP_Users);
			// The format groups thousands, so 12345 prints as "12,345" and 0 as "0".
			Text_Point.text = $"{Data_User.PVP_Point:#,###,##0}";
		}
		else
		{
			Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, Data_User.PVP_Rank);
			Text_Point.text = $"{Data_User.PVP_Point:#,###,##0}";
		}
		if (Data_User.List_TeamHeroIDs.Count == 0)
		{
			Btn_PartyView.gameObject.SetActive(false);
		}
		else
		{
			Btn_PartyView.gameObject.SetActive(true);
			// Unlike the time-attack overload, this one matches the own row by ID, not by name.
			if (Data_User.ID == Document.PlayingData.UserID)
			{
				Btn_PartyView.isEnabled = false;
			}
			else
			{
				Btn_PartyView.isEnabled = true;
			}
		}
		if (Data_User.ID == Document.PlayingData.UserID)
		{
			Spr_BG.color = new Color(1f, 0.8f, 0.5f);
		}
		else
		{
			Spr_BG.color = Color.white;
		}
		Data_User = data;
		if (Data_User.List_TeamHeroIDs.Count > 0)
		{
			PlayData_Hero playData_Hero = Document.PlayingData.Find_AllHero(Data_User.List_TeamHeroIDs[0]);
			Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", playData_Hero.Data.Hero_Index), 68, 68);
		}
		else
		{
			Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, "icon_hero_0400.png", 68, 68);
		}
	}
}
