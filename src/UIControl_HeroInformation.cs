/*
 * Shows a hero's stats, skill icons and equipped items for a PlayData_Hero, and is reused by
 * several parent screens through the Set_Data overloads. Each overload records its parent,
 * replaces the spawned UIItem_Unit model under Hero_Transform, and sets the grade and class
 * sprites. The two list overloads also reload List_Skills, check team membership to name the
 * object, group the skill toggles by hero ID and hide the skill panel. Update_UI then recalculates
 * the model's stats and fills the labels, skill icons and equipment slots. Skill icons call back
 * into Set_Select_Skill, which keeps Selected_SkillIndex and IsShowSkill in step with the skill
 * info panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_HeroInformation : UIControl
{
	public Transform Hero_Transform;
	public UILabel Text_LevelName;
	public UILabel Text_Force;
	// 클레스
	public UILabel Text_Class;

	public UILabel Text_ATK;
	public UILabel Text_DEF;
	public UILabel Text_HP;

	public UISprite Spr_Grade;
	public UISprite Spr_Class;

	public List<UITexture>			List_SkillTextures = new List<UITexture>();
	public List<UIScrollItem_Item>	List_Equiped = new List<UIScrollItem_Item>();
	
	public PlayData_Hero 	PlayData;
	public Data_Unit		DataUnit;
	public Data_Unit_Container DataContainer;

	/// <summary>
	/// Only the list-view overload sets this, and Select_EquipItem forwards to it only when it is
	/// non-null.
	/// </summary>
	private UIControl_HeroDetailView Parents_ListView;

	private UIPopup_Contents_Unit_Info Parents_UnitInfo;
	private UIScrollItem_Unit_Info Paretns;

	private UIPopup_Contents_Unit_Force Paretns_ForceUI;
	private UIPopup_Contents_Unit_Special_Force Paretns_SForceUI;

	public bool IsCurrentTeamSetting = false;
		
	public UIItem_Unit 		UnitHero;
	int nHeroIndex = -1;

	public bool IsShow = false;
	
	//
	// 스크롤된 영역을 멈추게 한다.
	//
	public UIViewport Control_ViewPort;
	//
	// 스킬 정보
	//
	public GameObject 	Root_SkillInfo;
	public UILabel 		Text_SkillName;
	public UILabel 		Text_SkillDescription;
	public UILabel 		Text_SkillCoolTime;
	
	/// <summary>
	/// Names the object when the hero is not found in a team.
	/// </summary>
	public int Position_Index = -1;

	public List<UIControl_Icon_Skill> List_ControlSkills = new List<UIControl_Icon_Skill>();
	public List<Data_Attack> List_Skills = new List<Data_Attack>();

	/// <summary>
	/// Position of the open skill icon, or -1 when none is open. Position 0 is the passive and n is
	/// active skill n.
	/// </summary>
	public int Selected_SkillIndex = -1;
	public bool IsShowSkill= false;

	public void Set_Data(UIPopup_Contents_Unit_Force parents, PlayData_Hero data)
	{
		// The model from any earlier call is destroyed so the panel always holds a single hero
		// model.
		if(UnitHero != null) {
			Destroy(UnitHero.gameObject);
		}
	
		Paretns_ForceUI = parents;
		PlayData = data;

		GameObject Obj_Hero = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);

		UnitHero = Obj_Hero.GetComponent<UIItem_Unit>();
		UnitHero.Set_Data(this, PlayData, 192, false, false, false, null);

		Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", PlayData.Data.Grade));
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)PlayData.Base.UnitType));
	}	

	public void Set_Data(UIPopup_Contents_Unit_Special_Force parents, PlayData_Hero data)
	{	
		if(UnitHero != null) {
			Destroy(UnitHero.gameObject);
		}
		
		Paretns_SForceUI = parents;
		PlayData = data;
		
		GameObject Obj_Hero = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		
		UnitHero = Obj_Hero.GetComponent<UIItem_Unit>();
		UnitHero.Set_Data(this, PlayData, 192, false, false, false, null);
		
		Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", PlayData.Data.Grade));
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)PlayData.Base.UnitType));
	}
	
	public void Set_Data(UIControl_HeroDetailView parents, PlayData_Hero data, bool isCurrentTeam, int nPositionIndex)
	{
		Parents_ListView = parents;
		PlayData = data;
		IsShowSkill= false;
		Selected_SkillIndex = -1;
		// Reset before the scan below. Only the current team is checked here, while the other list
		// overload checks every team.
		IsCurrentTeamSetting = false;

		nHeroIndex = PlayData.Hero_Index;

		Position_Index = nPositionIndex;
		List_Skills = PlayData.Get_SkillList();
		
		for(int i=0; i<Document.PlayingData.Current_Team.List_HeroID.Count; i++) {
			if(Document.PlayingData.Current_Team.List_HeroID[i] == PlayData.ID) {
				IsCurrentTeamSetting = true;
				break;
			}
		}
				
		if(IsCurrentTeamSetting) {
			// Both branches use the same position value. For example, position 7 gives
			// "Hero_TeamItem_007" for a team member and "Hero_Item_007" otherwise.
			this.name = string.Format("Hero_TeamItem_{0:000}", nPositionIndex);
		}
		else {
			this.name = string.Format("Hero_Item_{0:000}", Position_Index);
		}

		if(UnitHero != null) {
			Destroy(UnitHero.gameObject);
		}
		
		GameObject Obj_Hero  = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		
		UnitHero = Obj_Hero.GetComponent<UIItem_Unit>();
		UnitHero.Set_Data(this, PlayData, 192, false, false, false, null);
		// Moves the model to layer 23, the same layer the other list overload applies recursively
		// to its unit.
		UnitHero.Layer = 23;
				
		Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", PlayData.Data.Grade));
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)PlayData.Base.UnitType));

		for(int i=0; i<List_ControlSkills.Count; i++) {
			// NGUI toggles that share a group are mutually exclusive. Grouping by 100000 plus the
			// hero ID keeps one icon selected per hero; hero ID 42, for example, uses group
			// 100042.
			List_ControlSkills[i].GetComponent<UIToggle>().group = 100000+data.ID;
		}

		Control_ViewPort.UseUpdate = true;
		Root_SkillInfo.gameObject.SetActive(false); 
	}

	public void Set_Data(UIScrollItem_Unit_Info parents1, UIPopup_Contents_Unit_Info parents, PlayData_Hero data, bool isCurrentTeam, int nPositionIndex)
	{
		Debug.Log(data.ID);
		IsShowSkill= false;
		Selected_SkillIndex = -1;

		Paretns = parents1;
		Parents_UnitInfo = parents;
		PlayData = data;
		IsCurrentTeamSetting = false;
		
		nHeroIndex = PlayData.Hero_Index;
		
		Position_Index = nPositionIndex;
		List_Skills = PlayData.Get_SkillList();
		
		// Scans every team's hero list and keeps scanning after a match. A hit anywhere marks the
		// hero as a team member.
		for(int i=0; i<Document.PlayingData.List_HeroTeams.Count; i++) {
			for(int j=0; j<Document.PlayingData.List_HeroTeams[i].List_HeroID.Count; j++) {
				if(Document.PlayingData.List_HeroTeams[i].List_HeroID[j] == PlayData.ID) {
					IsCurrentTeamSetting = true;
				}
			}
		}
		
		if(IsCurrentTeamSetting) {
			// Team members are named by their position in their team rather than their list
			// position.
			this.name = string.Format("Hero_TeamItem_{0:000}", PlayData.Current_Team_Position);
		}
		else {
			this.name = string.Format("Hero_Item_{0:000}", Position_Index);
		}
		
		if(UnitHero != null) {
			Destroy(UnitHero.gameObject);
		}
		
		GameObject Obj_Hero  = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		
		UnitHero = Obj_Hero.GetComponent<UIItem_Unit>();
		UnitHero.Set_Data(this, PlayData, 192, false, false, false, null);
		// The model is spawned inactive. Show_HeroCharacter switches only the parent anchor, not
		// this object.
		UnitHero.gameObject.SetActive(false);
		
		Util.SetLayerRecursively(UnitHero.MyUnit.gameObject, 23);
		
		Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", PlayData.Data.Grade));
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)PlayData.Base.UnitType));
		
		for(int i=0; i<List_ControlSkills.Count; i++) {
			List_ControlSkills[i].GetComponent<UIToggle>().group = 100000+data.ID;
		}
		
		Control_ViewPort.UseUpdate = true;
		Root_SkillInfo.gameObject.SetActive(false); 
	}

	public void Update_UI()
	{
		// Stats are recomputed first so that the Body_Stat and Equip_Stat values read below are
		// current.
		UnitHero.MyUnit.Calculate_Stat_New(false);

		Text_LevelName.text = string.Format("[FFCC00]Lv.{0} [FFFFFF]{1}", PlayData.Hero_Level, Document.Get_HashText_Name(PlayData.Data));
		// Full force is reached when Force_Count equals Grade+1, and it shows green "M". A
		// positive Special_Force_Count turns it blue with the count appended, e.g. grade 4, force
		// 5, special 2 gives "M2". Otherwise force 3 gives "+3" and zero gives an empty label.
		if(PlayData.Force_Count == PlayData.Data.Grade+1)
		{
			if(PlayData.Special_Force_Count > 0) {
				Text_Force.text = string.Format("[008BFF]M{0}", PlayData.Special_Force_Count);
			}
			else {
				Text_Force.text = "[00FF00]M";
			}
		}
		else if(PlayData.Force_Count > 0) {
			Text_Force.text = string.Format("+{0}",PlayData.Force_Count);
		}
		else {
			Text_Force.text = string.Empty;
		}
			
		Text_Class.text = PlayData.Base.GetUnitTypeString();
		
		// The green bonus is added only when the integer part of the equip stat is non-zero. For
		// example, body 120 with equip 15 gives "120 [00FF00]+15".
		if((int)UnitHero.MyUnit.BattleData.Equip_Stat.ATK == 0) {
			Text_ATK.text = string.Format("{0}", UnitHero.MyUnit.BattleData.Body_Stat.ATK);
		}
		else {
			Text_ATK.text = string.Format("{0} [00FF00]+{1}", UnitHero.MyUnit.BattleData.Body_Stat.ATK, UnitHero.MyUnit.BattleData.Equip_Stat.ATK);
		}
		
		if((int)UnitHero.MyUnit.BattleData.Equip_Stat.DEF == 0) {
			Text_DEF.text = string.Format("{0}", UnitHero.MyUnit.BattleData.Body_Stat.DEF);
		}
		else {
			Text_DEF.text = string.Format("{0} [00FF00]+{1}", UnitHero.MyUnit.BattleData.Body_Stat.DEF, UnitHero.MyUnit.BattleData.Equip_Stat.DEF);
		}
		
		if((int)UnitHero.MyUnit.BattleData.Equip_Stat.MaxHP == 0) {
			Text_HP.text = string.Format("{0}", UnitHero.MyUnit.BattleData.Body_Stat.MaxHP);
		}
		else {
			Text_HP.text = string.Format("{0} [00FF00]+{1}", UnitHero.MyUnit.BattleData.Body_Stat.MaxHP, UnitHero.MyUnit.BattleData.Equip_Stat.MaxHP);
		}

		// Icon 0 shows the passive found through the hero's base data. Icon i from 1 up shows
		// List_Skills[i-1], or gets null when the hero has fewer skills, which disables that icon.
		if(List_ControlSkills.Count > 0) {
			List_ControlSkills[0].Set_Data_Passive(this, PlayData, Document.Data.List_DataPassive[PlayData.Base.Passive_Skill]);
			
			for(int i=1; i<List_ControlSkills.Count; i++) {
				if(i < List_Skills.Count+1) {
					List_ControlSkills[i].Set_Data_Attack(this, PlayData, List_Skills[i-1], i);
				}
				else {
					List_ControlSkills[i].Set_Data_Attack(this, PlayData, null, i);
				}
			}
		}

		Show_EquipItem();
		UnitHero.UpdateUI();
	}

	
	public void Select_EquipItem(PlayData_ItemEquip equipItem)
	{
		if(Parents_ListView != null) {
			Parents_ListView.Select_EquipItem(equipItem);
		}
	}
			
	public void Show_EquipItem()
	{
		for(int i=0; i<List_Equiped.Count;i++) {
			// Slot i shows the item with ID PlayData.List_EquipIDs[i], so that ID list must be at
			// least as long as List_Equiped.
			List_Equiped[i].Set_Data(this, Document.PlayingData.Get_EquipItem(PlayData.List_EquipIDs[i]), true, false);					
		}
	}

	// 스킬정보
	public void Set_Select_Skill(UIControl_Icon_Skill control)
	{
		// A repeat click on the open icon flips IsShowSkill. When the flag turns false, the panel
		// closes and the selection clears; otherwise the code falls through and redraws.
		if(control.SkillPosition == Selected_SkillIndex) {
			IsShowSkill = !IsShowSkill;
			if(!IsShowSkill) {
				Selected_SkillIndex = -1;
				Root_SkillInfo.gameObject.SetActive(false);
				return;
			}
		}
		
		IsShowSkill = true;
		Root_SkillInfo.gameObject.SetActive(true);
		Selected_SkillIndex = control.SkillPosition;
		
		// For an active icon with null Data_Skill, the panel opens but keeps the texts from the
		// previous selection.
		if(control.IsActiveSkill) {
			if(control.Data_Skill!=null) {
				Text_SkillName.text = Document.Get_HashText_Name(control.Data_Skill);
				
				string Description = Document.Get_HashText_Description(control.Data_Skill);
				
				Text_SkillDescription.text = Util.GetString_SkillDescription(control.Data_Skill);
				Text_SkillCoolTime.text = TranslateMessage.Format(Message_Translate.Info_Cooltime, control.Data_Skill.Cooltime);				
			}
		}
		else {
			Text_SkillName.text = Document.Get_HashText_Name(control.Data_Passive);
			
			// The passive text is built from the hero's unit data rather than from Data_Passive.
			string Description = Util.GetString_PassiveDescription(PlayData.Data);
			Text_SkillCoolTime.text = TranslateMessage.Write(Message_Translate.Info_PassiveSkill);
			Text_SkillDescription.text = Description;
		}
	}
	
	public void Show_HeroCharacter(bool isShow)
	{
		// The spawned model is a child of this anchor, so it hides with it.
		Hero_Transform.gameObject.SetActive(isShow);
		IsShow = isShow;
	}
}
