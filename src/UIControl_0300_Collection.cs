/*
 * Drives the hero collection panel: a scroll list of unit data filtered by grade, and optionally
 * also by unit class. The selected unit is shown as a 3D model with its stats and skill icons.
 * Filter handlers rebuild List_FillterdUnits, show its first unit and rebuild the scroll list a
 * moment later through Invoke. Row callbacks fill items and report clicks back through
 * OnClick_HeroFace. The shown model lives in item, and Reset_HeroFace destroys it before the next
 * one is built, while Skill_index tracks which skill slot's details are open.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIControl_0300_Collection : UIControl 
{
	static UIControl_0300_Collection m_this = null;
	public static UIControl_0300_Collection Instance
	{
		get { return m_this; }
	}

	public UnityEngine.Transform Hero_Transform;
	/// <summary>
	/// Slot 0 is the passive skill and slots 1 to 5 are the active skills; Toggle_obj and checkmark
	/// are indexed the same way.
	/// </summary>
	public UITexture[] skill_texture = new UITexture[6];
	public UIToggle Toggle_Default;
	public CallType_Menu CallType;
	public UIToggle[] ToggleClass;
	public UIButton[] ButtonBack;
	public UIDraggablePanel2 ScrollList_Collection;
	public UILabel Text_LevelName;
	public UILabel Text_SkillName;
	public UILabel Text_SkillDescription;
	public UILabel Text_SkillCoolTime;
	public UILabel Text_ATK;
	public UILabel Text_DEF;
	public UILabel Text_HP;
	public UILabel Text_class;
	public GameObject Skill_info_obj;
	public UIToggle[] Toggle_obj;
	public UISprite Spr_Grade;
	public UISprite Spr_Class;
	public UIScrollItem_Unit_collection Selectcollection;
	public Data_PassiveSkill Passive_Skill;
	public GameObject[] checkmark;
	public UISprite Selected_Sprite;
	public Transform Viewport_LeftTop;
	public Transform Viewport_RightBottom;


	public Data_Unit Current_Unit;
	List<Data_Attack> List_Skills;
	/// <summary>
	/// Grade the list is filtered on. OnPanel_Exit and ResetCallType set it to 6, and
	/// SetCallTypeMenu can set it to 5 or 6.
	/// </summary>
	public int Current_FilterGrade = 1;
	public int Current_FilterClass = -1;

	public int Selected_ItemPosition = -1;

	GameObject Hero_obj;

	List<Data_Unit> List_FillterdUnits = new List<Data_Unit>();

	/// <summary>
	/// 3D hero model created by Set_Hero_info and destroyed by Reset_HeroFace and OnPanel_Exit.
	/// </summary>
	UIItem_Unit item;

	/// <summary>
	/// A second instance destroys its own game object, and the first remains the one Instance
	/// returns.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		m_this = this;
	}
	/// <summary>
	/// Needs at least one unit matching Current_FilterGrade, since the first filtered unit is shown
	/// right away.
	/// </summary>
	public override void OnPanel_Enter()
	{
		base.OnPanel_Enter ();
		Toggle_Default.value=true;

		Skill_info_obj.gameObject.SetActive (false);

		Make_FilterList();
		Make_Scrollist ();
		Manager_MainMenu.Instance.Set_HeroCam(Viewport_LeftTop, Viewport_RightBottom);
		Set_Hero_info (List_FillterdUnits[0].Hero_Index);
	}

	public override void OnPanel_Exit ()
	{
		base.OnPanel_Exit ();
		Toggle_Default.value=true;
		ScrollList_Collection.RemoveAll ();
		Current_FilterGrade = 6;


		if(item != null)
			Destroy(item.gameObject);
		
		item = null;
	}

	void Release_HeroList()
	{
		ScrollList_Collection.RemoveAll ();
		List_FillterdUnits.Clear ();
	}

	void Reset_HeroFace()
	{
		Skill_index = -1;
		Skill_info_obj.SetActive(false);
		
		if(item != null)
			Destroy(item.gameObject);
		
		item = null;
	}

	/// <summary>
	/// Also moves the selection sprite onto Selectcollection, which is the row filled at index 0
	/// unless a row has been clicked.
	/// </summary>
	void Reset_Position()
	{
		ScrollList_Collection.ResetPosition ();
		Selected_Sprite.transform.localPosition = Selectcollection.transform.localPosition;
	}
	/// <summary>
	/// Keeps units of the current grade whose Hero_Index is below 8000 and whose UseVersion is no
	/// newer than the server's Version_Hero.
	/// </summary>
	void Make_FilterList()
	{
		List_FillterdUnits.Clear ();

		for (int i = 0; i < Document.Data.List_DataUnits.Count; ++i)
		{
			if (Document.Data.List_DataUnits[i].Grade == Current_FilterGrade )
			{
				if( Document.Data.List_DataUnits[i].Hero_Index < 8000 &&
				   Document.Data.List_DataUnits[i].UseVersion <= Document.ServerData.Version_Hero)	{
					List_FillterdUnits.Add (Document.Data.List_DataUnits[i]);
				}
			}
		}
	}

	/// <summary>
	/// Applies the same rules as Make_FilterList and also requires the unit container's UnitType,
	/// as an int, to equal Current_FilterClass. Units without a container are skipped.
	/// </summary>
	void Make_FilterList2()
	{
		List_FillterdUnits.Clear ();
		
		for (int i = 0; i < Document.Data.List_DataUnits.Count; ++i)
		{
			if ( Document.Data.List_DataUnits[i].Grade == Current_FilterGrade )
			{
				if( Document.Data.List_DataUnits[i].Hero_Index < 8000 &&
				   Document.Data.List_DataUnits[i].UseVersion <= Document.ServerData.Version_Hero)
				{
					Data_Unit_Container data = Document.Data.Find_UnitContainer(Document.Data.List_DataUnits[i].Container_Index);
					
					if(data == null)
						continue;
					
					if((int)data.UnitType == Current_FilterClass)
						List_FillterdUnits.Add (Document.Data.List_DataUnits[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// The scroll reset is delayed 0.01 seconds through Invoke.
	/// </summary>
	void Make_Scrollist()
	{
		ScrollList_Collection.Init(List_FillterdUnits.Count, ChangeIndexDelegate_P);
		Invoke ("Reset_Position", 0.01f);
	}
	
	void ChangeIndexDelegate_P( UIListItem item, int index)
	{
		UIScrollItem_Unit_collection scroll_item = item.Target.GetComponent<UIScrollItem_Unit_collection>();
		scroll_item.Set_Data(List_FillterdUnits, m_this, index, Hero_Transform);
		
		// The row at index 0 becomes the selection target for Reset_Position.
		if (index == 0) {
			Selectcollection = scroll_item;
		}
	}

	// 영웅 정보 딮셋
	void Set_Hero_info(int hero_index)
	{
		// Each call adds a new model under Hero_Transform, so the handlers that switch units run
		// Reset_HeroFace first to destroy the old one.
		Current_Unit = Document.Data.Get_UnitData (hero_index);

		Data_Unit_Container container = Document.Data.Find_UnitContainer (Current_Unit.Container_Index);



		GameObject cByPass = NGUITools.AddChild(Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
		item = cByPass.GetComponent<UIItem_Unit>();

		Passive_Skill = Current_Unit.Get_PassveSkill ();

		item.Set_3DHero(m_this.Parents_Control, Current_Unit, 165f, false, false, false, null);

		// Stats are shown as at level 30 and form 30, with the grade offset by one; a grade 5 unit
		// is computed with LevelGrade 6.
		int LastForm = 30;
		int LevelGrade = Current_Unit.Grade + 1;
		int LastGrade = 5;
		Spr_Grade.Set_ChangeSprite (string.Format("grade_{0:00}", Current_Unit.Grade));
		Spr_Class.Set_ChangeSprite (string.Format("icon_class_big_{0:00}", (int)Document.Data.Find_UnitContainer (Current_Unit.Container_Index).UnitType));
		Text_LevelName.text=string.Format("[FFCC00]Lv.30 [FFFFFF]{0}", Document.Get_HashText_Name(Current_Unit));
		Text_class.text = container.GetUnitTypeString();
		Text_ATK.text = Util.Calc_Simulator_Stat(30, LastForm, Current_Unit.Max_ATK, LevelGrade, 0).ToString();
		Text_DEF.text = Util.Calc_Simulator_Stat(30, LastForm, Current_Unit.Max_DEF, LevelGrade, 0).ToString();
		Text_HP.text = Util.Calc_Simulator_Stat(30, LastForm, Current_Unit.Max_HP, LevelGrade, 0).ToString();
		List_Skills = Current_Unit.Get_SkillList ();

		// Slot 0 always shows the passive icon, slot i shows active skill i-1 while one exists,
		// and later slots are hidden. With three active skills, slots 0 to 3 show and slots 4 and
		// 5 hide.
		for (int i = 0; i < skill_texture.Length; ++i) {
			if (i==0)
			{
				string path = string.Format("icon_skill_{0:0000}.png", Passive_Skill.Icon_Index);
				
				Manager_Icon.Instance.Set_Resource_Icon(skill_texture[i], path, 96, 96);

				Toggle_obj[i].gameObject.SetActive(true);
				skill_texture[i].gameObject.SetActive(true);
			}
			else if(i-1<List_Skills.Count)
			{
				string path = string.Format("icon_skill_{0:0000}.png", List_Skills[i-1].Icon_Index);

				Manager_Icon.Instance.Set_Resource_Icon(skill_texture[i], path, 96, 96);
				Toggle_obj[i].gameObject.SetActive(true);
				skill_texture[i].gameObject.SetActive(true);
			}
			else
			{
				Toggle_obj[i].gameObject.SetActive(false);
				skill_texture[i].gameObject.SetActive(false);
			}
		}

		// Clears every skill checkmark for the unit just shown.
		for (int i = 0; i < checkmark.Length; i++) {
			checkmark[i].SetActive(false);
		}
	}
	/// <summary>
	/// -1 when no skill detail is open, otherwise the open slot.
	/// </summary>
	int Skill_index=-1;
	// 스킬 관련 정보들 딮셋
	public void Set_Select_Skill(int _index)
	{

		Debug.Log(_index);

		Skill_info_obj.SetActive(false);
		


		// Choosing the open slot again closes it: the checkmark is cleared and Skill_index returns
		// to -1.
		if(Skill_index==_index)
		{
			checkmark[_index].SetActive(false);
			Skill_index=-1;
			return ;
		}

		checkmark[_index].SetActive(true);
		
		Skill_info_obj.SetActive(true);

		Skill_index=_index;

		// Slot 0 describes the passive skill; the other slots read List_Skills at the slot index
		// minus one.
		if (_index == 0) 
		{
			Text_SkillName.text = Document.Get_HashText_Name(Passive_Skill);
			Text_SkillCoolTime.text=  TranslateMessage.Write(Message_Translate.Info_PassiveSkill);
			Text_SkillDescription.text = Util.GetString_PassiveDescription(Current_Unit);
			
		}
		else if(List_Skills[_index-1]!=null)
		{
			Text_SkillName.text = Document.Get_HashText_Name(List_Skills[_index-1]);
			Text_SkillDescription.text = Util.GetString_SkillDescription(List_Skills[_index-1]);
			Text_SkillCoolTime.text=  TranslateMessage.Format(Message_Translate.Info_Cooltime, List_Skills[_index-1].Cooltime);
		}


		
	}
	public void Onclick_Back()
	{
		Reset_HeroFace();
		ScrollList_Collection.RemoveAll();
		Manager_MainMenu.Instance.OnClick_Back();
	}
	public void OnClick_HeroFace(UIScrollItem_Unit_collection collection, Data_Unit _data, UnityEngine.Transform _trans)
	{
		// Clicking the row that is already selected does nothing. Otherwise the highlight moves,
		// the old model and skill detail are cleared, and _trans becomes the parent for the new
		// model.
		if(Selectcollection == collection)
			return;

		Selectcollection = collection;
		Selected_Sprite.transform.localPosition = Selectcollection.transform.localPosition;

		Reset_HeroFace ();
		Hero_Transform = _trans;

		Set_Hero_info (_data.Hero_Index);
		Debug.Log ("Hero Index : " + _data.Hero_Index);
	}
	// 스킬 선택 핸들러
	public void OnClick_HeroSkill(UIMessage msg)
	{
		Set_Select_Skill (msg.Value);
	}

	// 필터 변경 핸들러
	public void OnClick_ToggleTab(UIMessage msg)
	{
		// The message value is the grade to show. The first matching unit is displayed now and the
		// scroll list is rebuilt 0.01 seconds later.
		Current_FilterGrade = msg.Value;
		Release_HeroList ();
		Reset_HeroFace ();
		Make_FilterList ();

		Set_Hero_info (List_FillterdUnits [0].Hero_Index);
		Invoke ("Make_Scrollist", 0.01f);
	}
	
	public void OnClick_ToggleTab2(UIMessage msg)
	{
		// The message value is the class to match, still within the current grade.
		Current_FilterClass = msg.Value;
		Release_HeroList ();
		Reset_HeroFace ();
		Make_FilterList2 ();
		
		Set_Hero_info (List_FillterdUnits [0].Hero_Index);
		Invoke ("Make_Scrollist", 0.01f);
	}


	/// <summary>
	/// Shows all six class toggles, and only the back button whose index equals the CallType value.
	/// Premium preview hides toggle 0 and selects grade 6; honor preview hides toggle 5 and selects
	/// grade 5.
	/// </summary>
	public void SetCallTypeMenu(CallType_Menu type)
	{
		CallType = type;

		for(int i=0; i<6; i++) {
			ToggleClass[i].gameObject.SetActive(true);
		}

		for(int i=0; i<3; i++) {
			ButtonBack[i].gameObject.SetActive(false);
		}

		ButtonBack[((int)CallType)].gameObject.SetActive(true);

		switch(CallType)
		{
		case CallType_Menu.PreviewPremium:
			ToggleClass[0].gameObject.SetActive(false);
			Current_FilterGrade = 6;
			break;
		case CallType_Menu.PreviewHonor:
			ToggleClass[5].gameObject.SetActive(false);
			Current_FilterGrade = 5;
			break;
		}
	}

	public void ResetCallType()
	{
		// Returns to the None layout with grade 6 selected.
		SetCallTypeMenu(CallType_Menu.None);
		
		Current_FilterGrade = 6;
	}



}
