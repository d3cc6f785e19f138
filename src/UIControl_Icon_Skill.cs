/*
 * Drives one skill icon in the hero information panel. Set_Data_Passive or Set_Data_Attack fills
 * it with a passive or active skill, loads its image and groups its toggle per hero. OnClick_This
 * then reports the click to the owning UIControl_HeroInformation, which reads SkillPosition,
 * IsActiveSkill and the skill data. Position 0 is the passive.
 */
using UnityEngine;

public class UIControl_Icon_Skill : MonoBehaviour
{
	public UITexture Sprite_Skill_Icon;
	public UIToggle	 Toggle_Skill;
	public UILabel Text_SkillName;
	
	public UIControl_HeroInformation Parents_Control;
	public Data_Attack Data_Skill;
	public Data_PassiveSkill Data_Passive;
	public PlayData_Hero Hero;

	public bool IsActiveSkill;
	public int SkillPosition = -1;

	public void Set_Data_Passive(UIControl_HeroInformation parents, PlayData_Hero hero, Data_PassiveSkill passive)
	{
		SkillPosition = 0;
		IsActiveSkill = false;
		// Without passive data the method stops after logging and leaves the parent and icon as
		// they were.
		if(passive == null) {
			Debug.LogError("패시브 스킬을 못찾았습니다.");
			return;
		}
		
		Parents_Control = parents;
		Data_Passive = passive;		
		Hero = hero;
		
		// An icon index of -1 means no image is loaded.
		if(Data_Passive.Icon_Index != -1)
		{
			string Skill_File = string.Format("icon_skill_{0:0000}.png", Data_Passive.Icon_Index);
			Manager_Icon.Instance.Set_Resource_Icon(Sprite_Skill_Icon, Skill_File, 96, 96);		
		}
	
		// The group here is 10000 plus the inventory index. The list overloads in
		// UIControl_HeroInformation later set 100000 plus the hero ID.
		Toggle_Skill.group = 10000+Hero.Inventory_Index;
	}

	public void Set_Data_Attack(UIControl_HeroInformation parents, PlayData_Hero hero, Data_Attack skill, int nSkillPosition)
	{
		SkillPosition = nSkillPosition;
		IsActiveSkill = true;
		
		Parents_Control = parents;
		Data_Skill = skill;
		Hero = hero;
		
		if(Data_Skill != null) {
			string Skill_File = string.Format("icon_skill_{0:0000}.png", Data_Skill.Icon_Index);
			Manager_Icon.Instance.Set_Resource_Icon(Sprite_Skill_Icon, Skill_File, 96, 96);
		}
		else {
			// A null skill marks an empty slot and disables its button; nothing in this method
			// re-enables it.
			GetComponent<UIButton>().isEnabled = false;
		}
	
		Toggle_Skill.group = 10000+Hero.Inventory_Index;
	}
	
	public void OnClick_This()
	{
		Debug.Log("OnClick_This");
		if(Parents_Control != null) 
		{
			Parents_Control.Set_Select_Skill(this);
		}
	}
}
