/*
 * Shows one guild raid boss choice with its face, title and AP cost. The choice is enabled only
 * while the guild's AP covers that cost, and a click asks the parent raid control to run message 0
 * with the raid ID.
 */
using UnityEngine;

public class UIScrollItem_SetBoss : cUIScrollListBase
{
	public SaveData_GuildRaidInfo Data_RaidInfo;

	public UILabel Text_Cost_AP;

	public UILabel Text_Title;

	public UITexture Texture_Boss_Face;

	public UIButton Btn_This;

	private UIControl_9300_GuildRaid Parents_Raid;

	public void Set_Data(UIControl_9300_GuildRaid parents, SaveData_GuildRaidInfo info)
	{
		Parents_Raid = parents;
		Data_RaidInfo = info;
		Manager_Icon.Instance.Set_Resource_Icon(Texture_Boss_Face, $"icon_hero_{info.BossIdx:0000}.png", 68, 68);
		Text_Cost_AP.text = $"{info.CostAP:#,###,##0} AP";
		Text_Title.text = Data_RaidInfo.Title;
		if (Document.PlayingData.MyGuild.AP >= Data_RaidInfo.CostAP)
		{
			Btn_This.isEnabled = true;
			Text_Cost_AP.color = new Color(1f, 0.75f, 0f);
		}
		else
		{
			Btn_This.isEnabled = false;
			Text_Cost_AP.color = Color.red;
		}
	}

	public void OnClick_This()
	{
		// AP is checked again here because the button state reflects AP only as it was at fill
		// time.
		if (Document.PlayingData.MyGuild.AP >= Data_RaidInfo.CostAP)
		{
			Parents_Raid.OnExcute_Message(0, Data_RaidInfo.ID);
		}
	}
}
