/*
 * Shows one guild skill slot with its level, bonus and upgrade cost, and passes level-up clicks to
 * the owning UIControl_9204_Tap_Skill. Set_Data binds the slot to an index in List_GuildSkills and
 * calls Update_UI, which reads the guild's points and the player's grade to decide the button
 * state.
 */
using UnityEngine;

public class UIControl_Item_GuildSkill : MonoBehaviour {

	public UIButton Btn_Skill_Level_Up;
	public UILabel Text_LevelUp_Cost;
	public UILabel Text_Skill_Title;
	public UILabel Text_Skill_Value;
	public UILabel Text_Skill_Level;
	public UILabel Text_Skill_Button;

	public UITexture Texture_Skill_Icon;

	public GameObject Obj_Root;
	public UISprite Spr_Lock;

	public PlayData_GuildSkill GuildSkill;
	public UIControl_9204_Tap_Skill Parents_ControlGuild;

	public bool IsEnable = true;
	public int Skill_Index = -1;

	public void Set_Data(int nGuild_Skill_Index, UIControl_9204_Tap_Skill parents)
	{
		this.Parents_ControlGuild = parents;
		Skill_Index = nGuild_Skill_Index;

		// An index past the end of the skill list shows the slot as locked, and GuildSkill keeps
		// whatever value it held before.
		if (nGuild_Skill_Index >= Document.PlayingData.List_GuildSkills.Count) {
			this.Obj_Root.gameObject.SetActive (false);
			this.Spr_Lock.gameObject.SetActive (true);
		} else {
			this.GuildSkill = Document.PlayingData.List_GuildSkills [nGuild_Skill_Index];
			this.Spr_Lock.gameObject.SetActive (false);
			// Example: index 3 loads guild_skill_icon_03.png.
			Manager_Icon.Instance.Set_Resource_Icon (this.Texture_Skill_Icon, 
				string.Format("guild_skill_icon_{0:00}.png", nGuild_Skill_Index), 0, 0);

			Update_UI ();
		}
	}

	public void Update_UI()
	{
		this.Text_Skill_Title.text = Util.Get_OptionName (GuildSkill.Option);
		this.Text_Skill_Level.text = string.Format ("Lv.{0}", GuildSkill.SkillLevel);

		// None shows the raw value; other operations store hundredths of a percent, so a value of
		// 250 shows as +2.5%.
		if (GuildSkill.Operation == Buff_Operation.None)
			/* (1이 증가) 공격력 / 체력 / 스피드 */
			this.Text_Skill_Value.text = string.Format ("+{0}", GuildSkill.Value);
		else
			/* (1%가 증가) 치명타 확률 /  치명타 추가 데미지 / 회피율 */
			this.Text_Skill_Value.text = string.Format ("+{0:F1}%", GuildSkill.Value * 0.01f);

		if (GuildSkill.CostGuildPoint > Document.PlayingData.MyGuild.Point) {
			this.Text_LevelUp_Cost.color = Color.red;
			this.Text_LevelUp_Cost.text = string.Format("pt {0:#,###,##0}", GuildSkill.CostGuildPoint);
		} else {
			this.Text_LevelUp_Cost.color = Color.white;
			this.Text_LevelUp_Cost.text = string.Format("pt {0:#,###,##0}", GuildSkill.CostGuildPoint);
		}

		// A negative cost marks the maximum level.
		if (GuildSkill.CostGuildPoint < 0) {
			Btn_Skill_Level_Up.isEnabled = false;
			Text_LevelUp_Cost.text = "Max";
		}

		// Only Master grade or above can level up, and only when the cost is zero or more and
		// within the guild's points.
		if (Document.PlayingData.MyGuild_User.User_Grade >= Guild_User_Grade.Master) {
			if (GuildSkill.CostGuildPoint < 0 || GuildSkill.CostGuildPoint > Document.PlayingData.MyGuild.Point) {
				Btn_Skill_Level_Up.isEnabled = false;
			} else {
				Btn_Skill_Level_Up.isEnabled = true;
			}
		} else
			Btn_Skill_Level_Up.isEnabled = false;
	}

	public void OnClick_Skill_Level_Up()
	{
		// Forwards the level-up only when the cost is positive.
		if (GuildSkill.CostGuildPoint > 0) {
			this.Parents_ControlGuild.LevelUp_GuildSkill (this.Skill_Index);
		}
	}
}
