/*
 * Shows a read-only detail panel for one hero looked up by index. Init spawns a 3D hero model
 * under a camera anchor and fills the grade, class, name and stats, with the stats computed at a
 * fixed level of 30. It also sets up one toggle per skill slot: slot 0 holds the passive and later
 * slots hold the active skill list. OnClick_HeroSkill and OnClick_HideSkill share Select_Skill to
 * show one skill's name, cooldown and description at a time. Init must run before any skill click,
 * because it loads Passive_Skill and List_Skills. In mode 1, OnClick_Close also asks the chat
 * manager to hide the panel.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIControl_HeroDataInfo : MonoBehaviour
{
	//side bar
	public UILabel Text_Level;
	public UILabel Text_Force;
	public UILabel Text_Class;
	public UILabel Text_Name;
	public UILabel Text_ATK;
	public UILabel Text_DEF;
	public UILabel Text_HP;
	public UISprite Spr_Grade;
	public UISprite Spr_Class;
	public Transform  Hero_Transform;			// Hero 위치를 잡기위한 Dummy..
	public Data_Unit DataUnit;

	public GameObject Obj_Hero;

	public UIToggle[] Toggle_Skills;
	public UITexture[] skill_texture;

	/// <summary>
	/// Set by Init; OnClick_Close does extra work only when it is 1.
	/// </summary>
	public int Mode = -1;

	Data_PassiveSkill Passive_Skill;
	List<Data_Attack> List_Skills;

	/// <summary>
	/// Index of the open skill slot, or -1 when none is open. Slot 0 is the passive, and slot n is
	/// List_Skills[n-1].
	/// </summary>
	public int Select_Skill = -1;
	public GameObject Obj_SkillInfo;
	public UILabel Text_SkillName;
	public UILabel Text_SkillCoolTime;
	
	public UILabel Text_SkillDescription;

	public Manager_Chatting Parents_Chatting;

	public Transform	HeroCam_LeftTop;
	public Transform	HeroCam_RightBottom;

	public void OnClick_HeroSkill(UIMessage msg)
	{
		Obj_SkillInfo.gameObject.SetActive(true);

		// The previous toggle is cleared first so only one slot stays lit. This also runs when the
		// same slot is clicked again, just before the panel hides.
		if(Select_Skill != -1) {
			Toggle_Skills[Select_Skill].value = false;
		}
		
		// A second click on the open slot closes the info panel, which resets Select_Skill to -1.
		if(Select_Skill == msg.Value) {
			OnClick_HideSkill();
			return;
		}
		
		Select_Skill = msg.Value;
		
		if(msg.Value == 0) {
			Text_SkillName.text = Document.Get_HashText_Name(Passive_Skill);
			
			string Description = Util.GetString_PassiveDescription(DataUnit);
			Text_SkillCoolTime.text = TranslateMessage.Write(Message_Translate.Info_PassiveSkill);
			Text_SkillDescription.text = Description;			
		}
		else {
			// Slot n maps to List_Skills[n-1], so slot 2 shows the second active skill. A null
			// entry leaves the previous texts in place, but the toggle still lights.
			if(List_Skills[msg.Value-1] != null) {
				Text_SkillName.text = Document.Get_HashText_Name(List_Skills[msg.Value-1]);
				Text_SkillDescription.text = Util.GetString_SkillDescription(List_Skills[msg.Value-1]);
				
				Text_SkillCoolTime.text = TranslateMessage.Format(Message_Translate.Info_Cooltime, List_Skills[msg.Value-1].Cooltime);
			}
		}
		
		Toggle_Skills[Select_Skill].value = true;
	}

	public void OnClick_HideSkill()
	{
		Obj_SkillInfo.gameObject.SetActive(false);
		
		// This is reached from OnClick_HeroSkill while Select_Skill still holds the clicked slot,
		// so that toggle goes off before the index resets.
		Toggle_Skills[Select_Skill].value = false;
		Select_Skill = -1;
	}
		
	public void Init(int nMode, int nHeroIndex)
	{
		Mode = nMode;
		Obj_SkillInfo.gameObject.SetActive(false);
		
		// The previous model is destroyed so repeated Init calls do not stack models under the
		// anchor.
		if(Obj_Hero != null) {
			Destroy(Obj_Hero);
		}
		
		DataUnit = Document.Data.Get_UnitData(nHeroIndex);
		Data_Unit_Container DataContainer= Document.Data.Find_UnitContainer(DataUnit.Container_Index);
		
		// Falls back to a scene object found by name when no anchor was assigned.
		if(Hero_Transform == null) {
			Hero_Transform = GameObject.Find("3DCam_HeroPos").transform;
		}
				
		Obj_Hero  = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
				
		UIItem_Unit UnitHero = Obj_Hero.GetComponent<UIItem_Unit>();
		Passive_Skill = DataUnit.Get_PassveSkill();
		
		UnitHero.Set_3DHero(null, DataUnit, 165, false, false, false, null);
		
		Select_Skill = -1;
		// Stats show as at level 30 with full force, which matches the "(M)" label. Full force is
		// Grade+1 steps, so grade 3 gives a force count of 4.
		int Level = 30;
		int Force_Count = DataUnit.Grade+1;
		//
		// Left Sub-Control.
		//
		Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", DataUnit.Grade));
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)Document.Data.Find_UnitContainer(DataUnit.Container_Index).UnitType));
		Text_Force.text = "(M)";
		Text_Level.text = string.Format("Lv.{0}", Level);
		Text_Name.text = Document.Get_HashText_Name(DataUnit);
		Text_Class.text = DataContainer.GetUnitTypeString();
		
		Text_ATK.text = Util.Calc_Simulator_Stat(30, Level, DataUnit.Max_ATK, Force_Count, 0).ToString();
		Text_DEF.text = Util.Calc_Simulator_Stat(30, Level, DataUnit.Max_DEF, Force_Count, 0).ToString();
		Text_HP.text = Util.Calc_Simulator_Stat(30, Level, DataUnit.Max_HP, Force_Count, 0).ToString();
		
		//
		// Right Sub-Control


		// 스킬
		List_Skills = DataUnit.Get_SkillList();
		for(int i=0; i<skill_texture.Length; i++) {
			// Every slot is reset so that toggle and button state from a previous hero does not
			// carry over.
			Toggle_Skills[i].optionCanBeNone = true;
			Toggle_Skills[i].GetComponent<UIButton>().isEnabled = true;
			Toggle_Skills[i].value = false;
			
			if(i == 0) {
				string Skill_File = string.Format("icon_skill_{0:0000}.png", Passive_Skill.Icon_Index);
				Manager_Icon.Instance.Set_Resource_Icon(skill_texture[i], Skill_File, 96, 96);				

				Toggle_Skills[i].gameObject.SetActive(true);
				skill_texture[i].gameObject.SetActive(true);
			}
			else if(i-1 < List_Skills.Count)
			{
				string Skill_File = string.Format("icon_skill_{0:0000}.png", List_Skills[i-1].Icon_Index);
				Manager_Icon.Instance.Set_Resource_Icon(skill_texture[i], Skill_File, 96, 96);
				
				Toggle_Skills[i].gameObject.SetActive(true);
				skill_texture[i].gameObject.SetActive(true);
			}
			else {
				Toggle_Skills[i].GetComponent<UIButton>().isEnabled = false;
				skill_texture[i].gameObject.SetActive(false);
			}
		}
		// Hands the two corner transforms to the main menu for the hero camera view.
		Manager_MainMenu.Instance.Set_HeroCam(HeroCam_LeftTop, HeroCam_RightBottom);
		return;
	}
	
	public void OnClick_Close()
	{
		if(Obj_Hero!=null) {
			Destroy(Obj_Hero);
		}
		
		if(Mode == 0) {
		}
		else if(Mode == 1) {
			Manager_Chatting.Instance.Hide_HeroInfo();
		}
	}
}
