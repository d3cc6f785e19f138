/*
 * One row of the world ranking list: it shows a user's nickname, translated rank, points and hero
 * icon, and tints the row when it belongs to the current player.
 */
using UnityEngine;

public class UIScrollItem_WorldRanker : cUIScrollListBase
{
	public PlayData_WorldRankingUser UserData;

	public UILabel Text_Name;
	public UILabel Text_Rank;
	public UILabel Text_Point;
	public UITexture Texture_UserFace;
	
	public UISprite Spr_BG;

	public void Set_Data(UIControl_WorldRanking parents, PlayData_WorldRankingUser data)
	{
		Parents_Control = parents;
		UserData = data;
		Text_Name.text = data.nickName;
		Text_Rank.text = TranslateMessage.Format(Message_Translate.표시_위, data.rank);
		// Example: 12345 shows as "12,345 Pt".
		Text_Point.text = string.Format("{0:#,###,##0} Pt", data.totalPoint);
		
		// A row whose userIdx equals the player's UserID gets a warm tint. Every other row is
		// reset to white.
		if (data.userIdx == Document.PlayingData.UserID)
		{
			Spr_BG.color = new Color(1.0f, 0.8f, 0.5f);
		}
		else
		{
			Spr_BG.color = Color.white;
		}

		Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", data.heroIdx), 68, 68);
	}
}
