/*
 * Runs the hero equipment screen. InitPopup_Item takes the hero and an optional item to preselect,
 * anchors the hero camera, creates one page of inventory slots, spawns the hero model and works
 * out the page count from inventory capacity. The item list is rebuilt by Filter and sorted by
 * Sort_EquipItems, then drawn page by page into the same fixed slots. Update_UI refreshes the hero
 * stats and the paging controls. Selecting an item replaces the left or right detail view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopup_Contents_Item : UIPopup_Contents
{
	/// <summary>
	/// Set in Awake and nulled in OnDestroy, so it points to the instance awakened last and becomes
	/// null when any instance is destroyed.
	/// </summary>
	static UIPopup_Contents_Item	m_this = null;
	public static UIPopup_Contents_Item Instance
	{
		get
		{
			return m_this;
		}
	}

	void Awake()
	{
		m_this = this;
	}
	void OnDestroy()
	{
		m_this = null;
	}



	public Transform					Hero_Transform;
	public Transform					Transform_LT;
	public Transform					Transform_RB;
    public UIControl 					ParentControl;


	public GameObject					Hero_Obj;
	
	public UIScrollItem_Item_Detail 	Prefab_ItemView;

	public GameObject					Obj_LeftView;
	public GameObject					Obj_RightView;
	
	public UIControl_ItemDetailView		Left_ItemView;
	public UIControl_ItemDetailView		Right_ItemView;

	public PlayData_Hero			Current_Hero;

	/// <summary>
	/// Show_ItemList draws inventory items only when this is 0; other values leave the slots as
	/// they were.
	/// </summary>
	public int							Item_Tap_Index;
	public int							Current_Page;
	/// <summary>
	/// InitPopup_Item creates exactly this many inventory buttons, and Show_ItemList indexes them
	/// by this count.
	/// </summary>
	public int							Max_Page_ItemCount		= 15;
	/// <summary>
	/// InitPopup_Item overwrites this from the inventory capacity.
	/// </summary>
	public int							Max_Page				= 2;


	public UIGrid											Grid;
	
	/// <summary>
	/// Show_EquipItem indexes these by the hero's equip position, so there must be at least as many
	/// buttons as the hero has equip IDs.
	/// </summary>
	public List<UIScrollItem_Item>							List_Button_Equiped		= new List<UIScrollItem_Item>();
	public List<UIScrollItem_Item>							List_Button_Inventory	= new List<UIScrollItem_Item>();
	
	public UIButton				Btn_Prev;
	public UIButton				Btn_Next;
	public UILabel				Text_Paging;
	
	public UILabel				Text_HeroName;
	public UILabel				Text_HeroDescription;
	
	public UILabel				Text_Class;
	public UILabel				Text_Force;
	
	public UILabel				Text_ATK;
	public UILabel				Text_DEF;
	public UILabel				Text_HP;
	public UILabel				Text_Level;
	
	public UISprite				Spr_Grade;
	public UISprite				Spr_Class;


	public UIButton				Btn_Sort;
	/// <summary>
	/// True keeps the order defined in Sort_EquipItems; false flips every comparison.
	/// </summary>
	public bool					Sort	= true;
	

	public bool						IsTeamSetting;

	/// <summary>
	/// The message value picks the branch in Make_EquipItemList: 0 takes the inventory list, and 1
	/// to 4 keep unequipped items of the EquipType values named in each branch. Any other value
	/// leaves the list empty.
	/// </summary>
	public void OnClick_Filter( UIMessage msg ) { 
		Filter = msg.Value;
		Reset_ItemList ();
	}
	public int Filter;

	/// <summary>
	/// Compares for List.Sort. New items come first, then higher Grade, then higher Force_Count,
	/// then lower EquipType, then higher first option value. Two non-new grade 5 items with force 2
	/// and 4 put the force 4 item first.
	/// </summary>
	private int Sort_EquipItems( PlayData_ItemEquip a, PlayData_ItemEquip b )
	{
		if ( a.IsNew && !b.IsNew ) {
			return Sort ? -1 : 1;
		}
		if ( !a.IsNew && b.IsNew ) {
			return Sort ? 1 : -1;
		}
		if ( a.Grade > b.Grade ) {
			return Sort ? -1 : 1;
		}
		if ( a.Grade < b.Grade ) {
			return Sort ? 1 : -1;
		}
		if ( a.Force_Count > b.Force_Count ) {
			return Sort ? -1 : 1;
		}
		if ( a.Force_Count < b.Force_Count ) {
			return Sort ? 1 : -1;
		}
		if ( a.Data.EquipType < b.Data.EquipType) {
			return Sort ? -1 : 1;
		}
		if ( a.Data.EquipType > b.Data.EquipType ) {
			return Sort ? 1 : -1;
		}
		// This is reached only when every earlier key ties. It reads element 0 of both option
		// lists, so both items must have at least one option.
		List<PlayData_EquipOption> Aoption = DB.Instance.Get_ItemOptions(a.ID);
		List<PlayData_EquipOption> Boption = DB.Instance.Get_ItemOptions(b.ID);
		if ( Aoption[0].Value > Boption[0].Value) {
			return Sort ? -1 : 1;
		}
		if ( Aoption[0].Value < Boption[0].Value ) {
			return Sort ? 1 : -1;
		}
		return 0;
	}

	public List<PlayData_ItemEquip> List_EquipItems		= new List<PlayData_ItemEquip>();

	public void Make_EquipItemList()
	{
		// The list is rebuilt from scratch on each call, so changing the filter never duplicates
		// entries.
		List_EquipItems.Clear();
		
		// Filter 0 takes the inventory list as returned, while the other filters walk
		// List_Inventory_EquipItems and skip equipped items.
		if ( Filter == 0 ) {
			List_EquipItems.AddRange( Document.PlayingData.Get_EquipItem_InventoryList() );
		}
		else if ( Filter == 1 )
		{
			for ( int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++ )
			{
				if ( Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped ) continue;
				if ( Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.물리무기 || 
				     Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type. 마법무기 ) {
					List_EquipItems.Add ( Document.PlayingData.List_Inventory_EquipItems[i] );
				}
			}
		}
		else if ( Filter == 2 )
		{
			for ( int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++ )
			{
				if ( Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped ) continue;
				if ( Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.물리방어구 || 
				    Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type. 마법방어구 ) {
					List_EquipItems.Add ( Document.PlayingData.List_Inventory_EquipItems[i] );
				}
			}
		}
		else if ( Filter == 3 )
		{
			for ( int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++ )
			{
				if ( Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped ) continue;
				if ( Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.목걸이 ) {
					List_EquipItems.Add ( Document.PlayingData.List_Inventory_EquipItems[i] );
				}
			}
		}
		else if ( Filter == 4 )
		{
			for ( int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++ )
			{
				if ( Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped ) continue;
				if ( Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.반지 ) {
					List_EquipItems.Add ( Document.PlayingData.List_Inventory_EquipItems[i] );
				}
			}
		}
		// Sorting after filtering makes the page slices in Show_ItemList follow the sorted order.
		List_EquipItems.Sort(Sort_EquipItems);
		
		Update_UI();
	}
	
	public void InitPopup_Item( UIPopup popup, object data )
	{
		// Scene objects named 3DCam_HeroPos and 00_Menu must exist, because GameObject.Find
		// returns null otherwise and the next access throws.
		this.Hero_Transform		= GameObject.Find("3DCam_HeroPos").transform;
		this.Transform_LT.GetComponent<UIAnchor>().uiCamera		= Manager_MainMenu.Instance.Camera2D;
		this.Transform_RB.GetComponent<UIAnchor>().uiCamera		= Manager_MainMenu.Instance.Camera2D;
		Manager_MainMenu.Instance.Set_HeroCam( this.Transform_LT, this.Transform_RB );

		List_Button_Inventory.Clear();
        UIButton[] objs = GameObject.Find("00_Menu").GetComponentsInChildren<UIButton>();
        for (int i = 0; i < objs.Length; ++i)
            objs[i].Is_TweenToChildren = false;
		
		// Element 0 must be the hero, and element 1 an item or null. A non-null element 1 is
		// preselected at the end.
		object[] objArray	= (object[])data;
		this.Current_Hero	= (PlayData_Hero)objArray[0];
		PlayData_ItemEquip firstItem = (PlayData_ItemEquip)objArray[1];
		
		Debug.Log( "아이템 15개를 생성" );
		// The slots are created once and reused for every page; Show_ItemList only rebinds their
		// data.
		for ( int i = 0; i < Max_Page_ItemCount; i++ ) {

			GameObject obj		= NGUITools.AddChild( Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ScrollItem_Item.gameObject );
			UIScrollItem_Item item		= obj.GetComponent<UIScrollItem_Item>();
			item.name		= string.Format("ScrollItem_Item_{0:00}", i);

			this.List_Button_Inventory.Add( item );
		}
		Grid.Reposition();
		
		Debug.LogWarning("InitPopup_Item");
		// UnitHero must be set before Make_EquipItemList runs, because Update_UI reads its
		// BattleData.
		GameObject heroObj			= NGUITools.AddChild( Hero_Transform.gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject );
		this.UnitHero				= heroObj.GetComponent<UIItem_Unit>();
		this.UnitHero.Set_Data( this, this.Current_Hero, 192, false);
		
		this.Current_Page	= 0;
		// This is a ceiling division. A capacity of 40 at 15 per page gives 2, and the remainder
		// of 10 raises it to 3.
		this.Max_Page		= Document.PlayingData.Max_Inventory	/ Max_Page_ItemCount;
		if ( Document.PlayingData.Max_Inventory % Max_Page_ItemCount > 0 ) {
			this.Max_Page++;
		}
		
		this.Spr_Grade.Set_ChangeSprite( string.Format( "grade_{0:00}", this.Current_Hero.Data.Grade) );
		this.Spr_Class.Set_ChangeSprite( string.Format("icon_class_{0:00}", (int)Current_Hero.Base.UnitType ) );
		
		// The list has to be built before Show_ItemList draws from it.
		Make_EquipItemList ();
		Show_EquipItem ();
		Show_ItemList ();

		if ( firstItem != null ) {
			Select_EquipItem( firstItem );
		}
	}
	
	public UIItem_Unit 	UnitHero;
	
	private void Update_UI()
	{
		Text_Level.text		= string.Format("Lv.{0}", Current_Hero.Hero_Level );
		Text_HeroName.text	= Document.Get_HashText_Name(Current_Hero.Data);
		
		if ( this.Current_Hero.Force_Count > 0 ) {
			Text_Force.text	= string.Format("(+{0})", Current_Hero.Force_Count );
		} else {
			Text_Force.text	= string.Empty;
		}
		
		Text_Class.text		= Current_Hero.Base.GetUnitTypeString();
		
		// Each base stat comes from Calc_Simulator_Stat. Any difference from the unit's BattleData
		// is shown in green as a bonus, so a computed ATK of 500 against a BattleData ATK of 620
		// displays "500 [00FF00]+120".
		int newValue	= Util.Calc_Simulator_Stat( 30, Current_Hero.Hero_Level, Current_Hero.Data.Max_ATK, Current_Hero.Force_Count, Current_Hero.Special_Force_Count );
		int newDef		= Util.Calc_Simulator_Stat( 30, Current_Hero.Hero_Level, Current_Hero.Data.Max_DEF, Current_Hero.Force_Count, Current_Hero.Special_Force_Count );
		int newHP		= Util.Calc_Simulator_Stat( 30, Current_Hero.Hero_Level, Current_Hero.Data.Max_HP,  Current_Hero.Force_Count, Current_Hero.Special_Force_Count );
		
		if ( newValue == UnitHero.MyUnit.BattleData.ATK ) {
			Text_ATK.text		= string.Format("{0}", newValue );
		}
		else {
			Text_ATK.text		= string.Format("{0} [00FF00]+{1}", newValue, UnitHero.MyUnit.BattleData.ATK - newValue );
		}

		if ( newDef == UnitHero.MyUnit.BattleData.DEF ) {
			Text_DEF.text	= string.Format("{0}", newDef );
		} else {
			Text_DEF.text	= string.Format("{0} [00FF00]+{1}", newDef, UnitHero.MyUnit.BattleData.DEF - newDef );
		}
		
		if ( newHP == UnitHero.MyUnit.BattleData.MaxHP ) {
			Text_HP.text		= string.Format("{0}", newHP );
		}
		else {
			Text_HP.text		= string.Format("{0} [00FF00]+{1}", newHP, UnitHero.MyUnit.BattleData.MaxHP - newHP );
		}
		
		// Both buttons are enabled first and then disabled at the ends, so with Max_Page 1 both
		// end up disabled.
		Btn_Prev.isEnabled	= true;
		Btn_Next.isEnabled	= true;

		if ( Current_Page == 0 ) {
			Btn_Prev.isEnabled 	= false;
		}
		if ( Current_Page + 1 == Max_Page ) {
			Btn_Next.isEnabled	= false;
		}
		// Page numbers are shown 1-based, so index 0 of 3 pages reads "1 / 3".
		Text_Paging.text	= string.Format("{0} / {1}", Current_Page + 1, Max_Page);
	}

	public void Reset_ItemList()
	{
		Make_EquipItemList();
		Show_EquipItem();
		Show_ItemList();
		Update_UI();
	}

	private void Show_EquipItem()
	{
		// Every equipped slot is cleared first, so slots beyond the hero's current equipment show
		// empty.
		for ( int i = 0; i < List_Button_Equiped.Count; i++ ) {
			List_Button_Equiped[i].Set_Data( this, null, false );
		}
		
		for ( int i = 0; i < Current_Hero.List_EquipIDs.Count; i++ )
		{
			PlayData_ItemEquip item	= Document.PlayingData.Get_EquipItem( Current_Hero.List_EquipIDs[i] );
			List_Button_Equiped[i].Set_Data( this, item, true );
		}
	}
	
	private void Show_ItemList()
	{
		if ( Item_Tap_Index == 0 )
		{
			// Page 1 at 15 items per page starts at list index 15. Slots past the list end show
			// empty and are locked only at or beyond Max_Inventory, so unused capacity shows as
			// open slots.
			int printIndex	= Current_Page * Max_Page_ItemCount;
			
			int count	= 0;
			bool isLock	= false;
			for ( int i = 0; i < Max_Page_ItemCount; i++ ) {
				PlayData_ItemEquip item = null;

				if ( printIndex < List_EquipItems.Count ) {
					item		= List_EquipItems[printIndex];
					isLock		= false;
				} else {
					if ( printIndex >= Document.PlayingData.Max_Inventory ) {
						isLock	= true;
					} else {
						isLock	= false;
					}
				}
				
				List_Button_Inventory[i].Set_Data( this, item, true, isLock );
				
				printIndex++;
				count++;
			}
		}
	}
	
	public void Select_EquipItem( PlayData_ItemEquip equipItem )
	{
		Debug.Log ("Select_EquipItem()");
		// The previous view is released before its reference is replaced by the newly created one.
		if ( Right_ItemView != null ) {
			Right_ItemView.Release( 0 );
		}
		
		GameObject itemViewObj		= NGUITools.AddChild( Obj_RightView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject );
		Right_ItemView				= itemViewObj.GetComponent<UIControl_ItemDetailView>();
        // The panel depth is set 10 above this popup's panel so the view draws over it, and its
        // alpha starts at 0.1.
        Right_ItemView.ScrollView.panel.depth = this.GetComponent<UIPanel>().depth + 10;
        Right_ItemView.ScrollView.panel.alpha = 0.1f;
		Right_ItemView.Set_Data( ItemView_Type.Equiped_Item, this, Current_Hero, equipItem );
	}
	
	/// <summary>
	/// 우측 up 리스트 아템.
	/// </summary>
	/// <param name="equipItem">Equip item.</param>
	public void Select_InventoryItem( PlayData_ItemEquip equipItem )
	{
		Debug.Log ("Select_InventoryItem()");
		if ( Left_ItemView != null ) {
			Left_ItemView.Release( 0 );
		}
		
		GameObject itemViewObj		= NGUITools.AddChild( Obj_LeftView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject );
		Left_ItemView				= itemViewObj.GetComponent<UIControl_ItemDetailView>();
        Left_ItemView.ScrollView.panel.depth = this.GetComponent<UIPanel>().depth + 10;
        Left_ItemView.ScrollView.panel.alpha = 0.1f;
		// Unlike the right view, this view uses the inventory type; otherwise both selections
		// build the view the same way.
		Left_ItemView.Set_Data( ItemView_Type.All_Equip_Inventory, this, Current_Hero, equipItem );
	}
	
	public void OnClick_Page( UIMessage msg )
	{
		// Values 0 and 1 step the page without bounds checks, so Update_UI must disable Btn_Prev
		// and Btn_Next at the ends to keep Current_Page in range. Value 2 opens the shop popup.
		if ( msg.Value == 0 )
		{
			// Prev Page
			Current_Page--;
			Show_ItemList();
			Update_UI();
		}
		else if ( msg.Value == 1 )
		{
			// Next Page
			Current_Page++;
			Show_ItemList();
			Update_UI();
		}
		else if ( msg.Value == 2 )
		{
			// Shop
			Manager_Popup.Instance.Show_ShopPopup(1);
		}
	}
	
	public void OnClick_Sort()
	{
		// The arrow shows the direction, ▲ for the default order and ▼ when it is reversed.
		Sort	= !Sort;
		if ( Sort ) {
			Btn_Sort.Label.text	= "▲";
		} else {
			Btn_Sort.Label.text	= "▼";
		}
		
		Reset_ItemList();
	}
}
