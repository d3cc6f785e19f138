/*
 * Displays one hero or plain unit card with grade, class, name, level, force text, a status mark
 * and a face icon. Several Set_Data overloads fill it, and they differ in which parts they set and
 * whether the button stays clickable. Overloads taking a PlayData_Hero clear IsInit at the start
 * and set it once the card is built, so Update_UI, reached through Set_Select, only redraws filled
 * cards. A click either opens the unit info popup, when the five-argument overload ran with
 * Party_List, or sends OnMessage_ClickUnit to the parent control.
 */
using UnityEngine;

public class UIScrollItem_Unit : cUIScrollListBase
{
	public PlayData_Hero m_Data;

	public UIControl_PartyView_Scroll PartyView;

	public UIPopup_Contents_Party Parents_UIParty;

	public UIPopup_Contents_Unit_Info PopupHero;

	public UISprite Spr_Mark;

	public UISprite Spr_Max;

	public UIPopup_Contents Popup;

	public UISprite Spr_Grade;

	public UISprite Spr_Class;

	public UITexture Texture_UnitFace;

	/// <summary>
	/// False while a PlayData_Hero overload runs and before any has run; Update_UI returns early
	/// until it is true.
	/// </summary>
	public bool IsInit;

	/// <summary>
	/// Set true only by the five-argument overload with Party_List; it switches clicks from
	/// notifying the parent to opening the info popup.
	/// </summary>
	public bool IsShowInfomation;

	public UILabel Text_Name;

	public UILabel Text_Level;

	public UILabel Text_Force;

	public UIScrollItem_Unit_ViewType ViewType;

	public bool IsSelected;

	public UIButton Btn_Object;

	/// <summary>
	/// When false, the button component and its collider are disabled; OnClick_HeroFace also checks
	/// this flag before notifying the parent.
	/// </summary>
	public bool CanClick;

	/// <summary>
	/// Created by Update_UI on first selection and destroyed on deselection.
	/// </summary>
	public GameObject Obj_Sprite_Selected;

	public PlayData_Hero Data_Hero
	{
		get
		{
			return m_Data;
		}
		set
		{
			m_Data = value;
		}
	}

	/// <summary>
	/// The info path opens a popup with OnMessage_Exit as its callback, stores it on the party
	/// popup and hides the party scroll list. The other path needs both CanClick and a parent.
	/// </summary>
	public void OnClick_HeroFace()
	{
		Debug.Log("OnClick_HeroFace() : " + IsShowInfomation);
		if (Data_Hero == null)
		{
			return;
		}
		if (IsShowInfomation)
		{
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_003_POPUPOPEN);
			Debug.Log(Data_Hero.Data.Title);
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitInfo, Parents_Control, Data_Hero, OnMessage_Exit, null, out Popup);
			Parents_UIParty.Popup = Popup;
			Parents_UIParty.Show_ScrollList(false);
		}
		else if (CanClick && Parents_Control != null)
		{
			Debug.Log(Parents_Control.name);
			Debug.Log("Parents_Control.SendMessage(OnMessage_ClickUnit, this)");
			Parents_Control.SendMessage("OnMessage_ClickUnit", this);
		}
	}

	/// <summary>
	/// Same branching as OnClick_HeroFace, but without the sound, without hiding the scroll list
	/// and without the CanClick check.
	/// </summary>
	public void OnMessage_Click(GameObject obj)
	{
		Debug.LogWarning("OnMessage_Click");
		if (Data_Hero == null)
		{
			return;
		}
		if (IsShowInfomation)
		{
			Debug.Log("OnMessage_Click");
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitInfo, Parents_Control, Data_Hero, OnMessage_Exit, null, out Popup);
			Parents_UIParty.Popup = Popup;
		}
		else if (Parents_Control != null)
		{
			Parents_Control.SendMessage("OnMessage_ClickUnit", this);
		}
	}

	/// <summary>
	/// Popup-close callback; it forwards to PopupBack only when the parent is a
	/// UIPopup_Contents_Party.
	/// </summary>
	public void OnMessage_Exit(UIPopup popup)
	{
		Debug.LogWarning("OnMessage_Exit : " + Parents_Control.GetType(), this);
		if (Parents_Control is UIPopup_Contents_Party)
		{
			((UIPopup_Contents_Party)Parents_Control).PopupBack(popup);
		}
	}

	private void Start()
	{
		// A card that was never filled shows blank labels.
		if (Data_Hero == null)
		{
			Text_Name.text = string.Empty;
			Text_Level.text = string.Empty;
			Text_Force.text = string.Empty;
		}
	}

	/// <summary>
	/// Fills the card from static unit data with the given level; it stores no hero, leaves IsInit
	/// and the button alone, and shows no force text.
	/// </summary>
	public void Set_Data_TowerUnit(Data_Unit data, int nLevel)
	{
		Text_Name.text = Document.Get_HashText_Name(data);
		Text_Force.text = string.Empty;
		Text_Level.text = nLevel.ToString();
		// Grade is padded to two digits, so 3 gives "mini_grade_03"; the class sprite uses the
		// unit container's UnitType as a number in the same way.
		Spr_Grade.Set_ChangeSprite($"mini_grade_{data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Document.Data.Find_UnitContainer(data.Container_Index).UnitType:00}");
		string file_Name = $"icon_hero_{data.Hero_Index:0000}.png";
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UnitFace, file_Name, 130, 130);
	}

	/// <summary>
	/// Static-unit variant with a fixed "Lv.30" label; the labels are null-checked here, and the
	/// parent and hero are not stored.
	/// </summary>
	public void Set_Data(UIControl paretnsControl, Data_Unit data, bool canClick)
	{
		Spr_Grade.Set_ChangeSprite($"mini_grade_{data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Document.Data.Find_UnitContainer(data.Container_Index).UnitType:00}");
		if (Text_Name != null)
		{
			Text_Name.text = Document.Get_HashText_Name(data);
		}
		if (Text_Level != null)
		{
			Text_Level.text = "Lv.30";
		}
		if (Spr_Max != null)
		{
			Spr_Max.alpha = 0f;
		}
		if (Text_Force != null)
		{
			Text_Force.text = string.Empty;
		}
		string file_Name = $"icon_hero_{data.Hero_Index:0000}.png";
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UnitFace, file_Name, 130, 130);
		CanClick = canClick;
		if (!canClick)
		{
			if (Btn_Object == null)
			{
				// The button is fetched from this GameObject only when none is assigned.
				Btn_Object = GetComponent<UIButton>();
			}
			Btn_Object.enabled = false;
			Btn_Object.collider.enabled = false;
		}
	}

	/// <summary>
	/// Unlike the other hero overloads, this one always disables the button and its collider, so
	/// the card cannot be clicked.
	/// </summary>
	public void Set_Data_FriendHero(UIControl parents, PlayData_Hero data, bool showIcon)
	{
		IsInit = false;
		IsShowInfomation = false;
		ViewType = UIScrollItem_Unit_ViewType.Party_List;
		Parents_Control = parents;
		Data_Hero = data;
		Spr_Grade.Set_ChangeSprite($"mini_grade_{Data_Hero.Data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Data_Hero.Base.UnitType:00}");
		Text_Name.text = Document.Get_HashText_Name(data.Data);
		Text_Level.text = $"Lv.{data.Hero_Level}";
		Spr_Max.alpha = 0f;
		Set_Force_Text();
		if (showIcon)
		{
			Show_Mark();
		}
		else if (Spr_Mark != null)
		{
			Spr_Mark.gameObject.SetActive(false);
		}
		if (Btn_Object == null)
		{
			Btn_Object = GetComponent<UIButton>();
		}
		Btn_Object.enabled = false;
		Btn_Object.collider.enabled = false;
		IsInit = true;
		string file_Name = $"icon_hero_{Data_Hero.Hero_Index:0000}.png";
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UnitFace, file_Name, 130, 130);
	}

	/// <summary>
	/// Marks follow a priority: new, then party, then tour, then master alone, each with a master
	/// variant. A hero that is both IsNew and IsTeamSetting shows "mark_new"; one with no flag that
	/// is not a master hides the mark.
	/// </summary>
	private void Show_Mark()
	{
		if (Spr_Mark == null)
		{
			return;
		}
		Spr_Mark.gameObject.SetActive(true);
		if (Data_Hero.IsNew)
		{
			if (Data_Hero.IsMaster)
			{
				Spr_Mark.Set_ChangeSprite("mark_master_new");
			}
			else
			{
				Spr_Mark.Set_ChangeSprite("mark_new");
			}
			return;
		}
		if (Data_Hero.IsTeamSetting)
		{
			if (Data_Hero.IsMaster)
			{
				Spr_Mark.Set_ChangeSprite("mark_master_party");
			}
			else
			{
				Spr_Mark.Set_ChangeSprite("mark_party");
			}
			return;
		}
		if (Data_Hero.IsTour)
		{
			if (Data_Hero.IsMaster)
			{
				Spr_Mark.Set_ChangeSprite("mark_master_tour");
			}
			else
			{
				Spr_Mark.Set_ChangeSprite("mark_tour");
			}
			return;
		}
		if (Data_Hero.IsMaster)
		{
			Spr_Mark.Set_ChangeSprite("mark_master");
		}
		else
		{
			Spr_Mark.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws grade, class, mark and force text. It then adds the selection overlay once when
	/// selected, or destroys it at once when not.
	/// </summary>
	public void Update_UI()
	{
		if (!IsInit)
		{
			return;
		}
		Spr_Grade.Set_ChangeSprite($"mini_grade_{Data_Hero.Data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Data_Hero.Base.UnitType:00}");
		Show_Mark();
		Spr_Max.alpha = 0f;
		Set_Force_Text();
		if (IsSelected)
		{
			if (Obj_Sprite_Selected == null)
			{
				Obj_Sprite_Selected = NGUITools.AddChild(base.gameObject, Manager_MainUIResource.Instance.Prefab_Spr_Select_Hero.gameObject);
			}
		}
		else if (Obj_Sprite_Selected != null)
		{
			Object.DestroyImmediate(Obj_Sprite_Selected);
			Obj_Sprite_Selected = null;
		}
	}

	/// <summary>
	/// Minimal hero fill: the level label is cleared, the mark is always evaluated, and CanClick
	/// and the button are left as they were.
	/// </summary>
	public void Set_Data(UIControl parents, PlayData_Hero data)
	{
		Debug.LogWarning(base.name + " SetData!!!", this);
		IsInit = false;
		IsShowInfomation = false;
		ViewType = UIScrollItem_Unit_ViewType.Party_List;
		Parents_Control = parents;
		Data_Hero = data;
		Text_Level.text = string.Empty;
		Spr_Grade.Set_ChangeSprite($"mini_grade_{Data_Hero.Data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Data_Hero.Base.UnitType:00}");
		Show_Mark();
		Text_Name.text = Document.Get_HashText_Name(data.Data);
		Set_Force_Text();
		IsInit = true;
		string file_Name = $"icon_hero_{Data_Hero.Hero_Index:0000}.png";
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UnitFace, file_Name, 130, 130);
	}

	public void Set_Data(UIControl parents, PlayData_Hero data, bool isShowIcon, bool canClick)
	{
		Debug.LogWarning(base.name + " SetData!!!", this);
		IsInit = false;
		IsShowInfomation = false;
		ViewType = UIScrollItem_Unit_ViewType.Party_List;
		Parents_Control = parents;
		Data_Hero = data;
		Spr_Grade.Set_ChangeSprite($"mini_grade_{Data_Hero.Data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Data_Hero.Base.UnitType:00}");
		// With isShowIcon false the mark is hidden whatever the hero's flags are.
		if (isShowIcon)
		{
			Show_Mark();
		}
		else
		{
			Spr_Mark.gameObject.SetActive(false);
		}
		Text_Level.text = $"Lv.{data.Hero_Level}";
		Text_Name.text = Document.Get_HashText_Name(data.Data);
		CanClick = canClick;
		if (!CanClick)
		{
			if (Btn_Object == null)
			{
				Btn_Object = GetComponent<UIButton>();
			}
			Btn_Object.enabled = false;
			Btn_Object.collider.enabled = false;
		}
		Set_Force_Text();
		IsInit = true;
		string file_Name = $"icon_hero_{Data_Hero.Hero_Index:0000}.png";
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UnitFace, file_Name, 130, 130);
	}

	/// <summary>
	/// Picks the centred cyan layout when the hero has special force or its Force_Count reaches
	/// Grade + 1, and otherwise a left-aligned white layout. Special force wins, so a count of 5
	/// shows "5". Otherwise, with grade 3, Force_Count 4 shows "M", 2 shows "+2" and 0 leaves the
	/// text empty. Spr_Max is visible only in the first two cases.
	/// </summary>
	private void Set_Force_Text()
	{
		Spr_Max.alpha = 0f;
		Text_Force.text = string.Empty;
		if (Data_Hero.Special_Force_Count > 0 || Data_Hero.Force_Count >= Data_Hero.Data.Grade + 1)
		{
			Text_Force.pivot = UIWidget.Pivot.Center;
			Text_Force.fontSize = 20;
			Text_Force.transform.localPosition = new Vector3(48f, -28f, -10f);
			Text_Force.color = new Color(0f, 0.913f, 0.992f);
			Text_Force.effectColor = new Color(0f, 0.46f, 0.77f);
			Text_Force.spacingX = 0;
		}
		else
		{
			Text_Force.pivot = UIWidget.Pivot.Left;
			Text_Force.fontSize = 18;
			Text_Force.transform.localPosition = new Vector3(38f, -27f, -10f);
			Text_Force.color = Color.white;
			Text_Force.effectColor = Color.black;
			Text_Force.spacingX = -1;
		}
		if (Data_Hero.Special_Force_Count > 0)
		{
			Spr_Max.alpha = 1f;
			Text_Force.text = Data_Hero.Special_Force_Count.ToString();
		}
		else if (Data_Hero.Force_Count >= Data_Hero.Data.Grade + 1)
		{
			Text_Force.text = "M";
			Spr_Max.alpha = 1f;
		}
		else if (Data_Hero.Force_Count > 0)
		{
			Text_Force.text = $"+{Data_Hero.Force_Count}";
		}
	}

	/// <summary>
	/// Full fill used by party views: Party_List turns on the info popup, and a parent of type
	/// UIPopup_Contents_Party is kept for popup handling.
	/// </summary>
	public void Set_Data(UIControl parentsControl, UIControl_PartyView_Scroll partyView, PlayData_Hero data, UIScrollItem_Unit_ViewType viewType, bool canClick)
	{
		IsInit = false;
		IsShowInfomation = false;
		if (viewType == UIScrollItem_Unit_ViewType.Party_List)
		{
			IsShowInfomation = true;
		}
		if (parentsControl is UIPopup_Contents_Party)
		{
			Parents_UIParty = (UIPopup_Contents_Party)parentsControl;
		}
		ViewType = viewType;
		Parents_Control = parentsControl;
		Data_Hero = data;
		Spr_Grade.Set_ChangeSprite($"mini_grade_{Data_Hero.Data.Grade:00}");
		Spr_Class.Set_ChangeSprite($"icon_class_{(int)Data_Hero.Base.UnitType:00}");
		PartyView = partyView;
		Text_Name.text = Document.Get_HashText_Name(data.Data);
		Show_Mark();
		if (viewType != UIScrollItem_Unit_ViewType.Reward_View)
		{
			Text_Level.text = $"Lv.{data.Hero_Level}";
			Set_Force_Text();
		}
		else
		{
			// Reward_View shows a fixed "Lv.1" with no force text and no mark, even though
			// Show_Mark ran above. It also resets the grade and class colours and the class scale.
			Spr_Max.alpha = 0f;
			if (Text_Force != null)
			{
				Text_Force.text = string.Empty;
			}
			Spr_Grade.color = Color.white;
			Spr_Class.color = Color.white;
			Spr_Class.transform.localScale = Vector3.one;
			Text_Level.text = "Lv.1";
			Spr_Mark.gameObject.SetActive(false);
		}
		IsInit = true;
		string file_Name = $"icon_hero_{Data_Hero.Hero_Index:0000}.png";
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UnitFace, file_Name, 130, 130);
		CanClick = canClick;
		if (!canClick)
		{
			if (Btn_Object == null)
			{
				Btn_Object = GetComponent<UIButton>();
			}
			Btn_Object.enabled = false;
			Btn_Object.collider.enabled = false;
		}
	}

	private void Change_HeroFace()
	{
	}

	/// <summary>
	/// Stores the flag and redraws; no overlay appears until the card has been filled.
	/// </summary>
	public void Set_Select(bool isSelect)
	{
		IsSelected = isSelect;
		Update_UI();
	}
}
