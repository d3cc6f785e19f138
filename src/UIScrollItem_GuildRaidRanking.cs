/*
 * Fills one guild ranking row, either from a guild battle record or from a guild member's raid
 * totals. Both entry points end up with a PlayData_GuildUserInfo. They write name, rank, points
 * and play count into the labels and load the leader hero portrait. The background is tinted when
 * the row belongs to the local player. Set_Data_BattleUser looks the member up by UserID, while
 * Set_Data takes the member directly and works out a damage share of the raid boss's maximum HP.
 */
using UnityEngine;

public class UIScrollItem_GuildRaidRanking : cUIScrollListBase
{
	public PlayData_GuildUserInfo Data_User;
	public UILabel Text_Name;
	public UILabel Text_Rank;
	public UILabel Text_Damage;
	public UILabel Text_PlayCount;
	public UITexture Texture_UserFace;
	public UISprite Spr_BG;

	public PlayData_GuildBattleUser Data_BattleUser;
	public int BattleID = -1;

	//--------------------------------------------------------------
	public void Set_Data_BattleUser(PlayData_GuildBattleUser dataBattle)
	{
		Data_BattleUser = dataBattle;

		// The battle record only carries a UserID, so the name and leader hero come from the guild
		// user data held in Document.PlayingData.
		Data_User = Document.PlayingData.Get_Guild_User(dataBattle.UserID);

		Text_Name.text = Data_User.UserName;
		Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, Data_BattleUser.Battle_Ranking);
		// The custom format groups digits, e.g. 1234567 becomes 1,234,567 under a comma-separator
		// culture, and the final 0 keeps a zero score visible as 0.
		Text_Damage.text = string.Format("{0:#,###,###,##0}", Data_BattleUser.Battle_Point);
		Text_PlayCount.text = string.Format(TranslateMessage.Write(Message_Translate.표시_도전회수), Data_BattleUser.Battle_PlayCount);
		// The leader hero index is zero-padded to four digits, e.g. index 12 loads
		// icon_hero_0012.png at 70x70.
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", Data_User.Leader_Hero_Index), 70, 70);

		// Both branches set the color, so a tint from an earlier call never lingers on a row that
		// isn't the local player's.
		if (Data_User.UserID == Document.PlayingData.UserID)
		{
			Spr_BG.color = new Color(1f, 0.8f, 0.5f);
		}
		else
		{
			Spr_BG.color = Color.white;
		}
	}

	//--------------------------------------------------------------
	public void Set_Data(PlayData_GuildUserInfo user)
	{
		Data_User = user;
		Text_Name.text = Data_User.UserName;
		// Members with no raid plays get a fixed non-participation rank and 0 (0%) instead of a
		// computed share.
		if (Data_User.Raid_PlayCount == 0)
		{
			Text_Rank.text = TranslateMessage.Write(Message_Translate.표시_미참가);
			Text_Damage.text = "0 (0%)";
			Text_PlayCount.text = string.Empty;
		}
		else
		{
			Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, Data_User.RaidRanking);
			// This is the damage share of the boss's maximum HP, e.g. 25,000 damage against
			// 200,000 max HP gives 12.5, shown as 12.50% by F2.
			float percent = ((float)Data_User.Total_RaidDamage / (float)Document.PlayingData.GuildRaidInfo.Max_BossHP) * 100f;
			Text_Damage.text = string.Format("{0:#,###,###,##0} ({1:F2}%)", Data_User.Total_RaidDamage, percent);
			Text_PlayCount.text = string.Format(TranslateMessage.Write(Message_Translate.표시_도전회수), Data_User.Raid_PlayCount);
		}
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", Data_User.Leader_Hero_Index), 70, 70);

		if (Data_User.UserID == Document.PlayingData.UserID)
		{
			Spr_BG.color = new Color(1f, 0.8f, 0.5f);
		}
		else
		{
			Spr_BG.color = Color.white;
		}
	}
}
