/*
 * Shows one hero's panel with a paged grid of equipment inventory slots beside it. Set_Data names
 * the object, creates one page of slot buttons under Grid, works out the page count from the
 * inventory capacity, then builds, sorts and shows the item list. The sort, filter and page
 * handlers reuse that path: Make_EquipItemList rebuilds List_EquipItems, Show_ItemList fills the
 * slots for Current_Page, and Update_UI refreshes the pager. Picking an item opens a detail view
 * on the left or right side, and any view already open on that side is released first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollItem_Unit_Info : UIControl
{
	public UIControl_HeroInformation HeroInfo;
	public PlayData_Hero Current_Hero;
	
	private UIPopup_Contents_Unit_Info Parents_UnitInfo;
	
	public bool IsTeamSetting;
	private bool IsCurrentTeamSetting;
	
	public UIControl_ItemDetailView Left_ItemView;
	public UIControl_ItemDetailView Right_ItemView;
	public GameObject Obj_LeftView;
	public GameObject Obj_RightView;
	
	public int Item_Tap_Index;
	
	public int Position_Index = -1;
	int nHeroIndex = -1;

	public int Max_Page_ItemCount = 15;
	public int Current_Page;
	public int Max_Page = 2;
	
	public UIGrid Grid;
	
	public UIButton Btn_Prev;
	public UIButton Btn_Next;
	public UIButton Btn_Sort;
	public UILabel Text_Paging;
	
	public List<UIScrollItem_Item> List_Button_Inventory = new List<UIScrollItem_Item>();
	
	public bool Sort = true;
	
	public int Filter;

	public List<PlayData_ItemEquip> List_EquipItems = new List<PlayData_ItemEquip>();
	public void Show_HeroCharacter(bool isShow)
	{
		HeroInfo.Show_HeroCharacter(isShow);
	}

	/// <summary>
	/// Sets up the hero panel and the item slots, then builds and shows the first page of the list.
	/// </summary>
	public void Set_Data(UIPopup_Contents_Unit_Info parents, PlayData_Hero data, bool isCurrentTeam, int nPositionIndex)
	{
		Debug.Log("Set_Data : " + data.ID);
		
		Parents_UnitInfo = parents;
		Current_Hero = data;

		Position_Index = nPositionIndex;
		// The name uses three digits: team position 7 gives "Hero_TeamItem_007", and position
		// index 7 gives "Hero_Item_007".
		if(IsCurrentTeamSetting)
		{
			name = string.Format("Hero_TeamItem_{0:000}", Current_Hero.Current_Team_Position);
		}
		else
		{
			name = string.Format("Hero_Item_{0:000}", Position_Index);
		}
		

		HeroInfo.Set_Data(this, parents, data, isCurrentTeam, nPositionIndex);

		List_Button_Inventory.Clear();

		// Every UIButton under the "00_Menu" object gets Is_TweenToChildren set to false.
		UIButton[] AllButtons = GameObject.Find("00_Menu").GetComponentsInChildren<UIButton>();
		for (int i = 0; i < AllButtons.Length; i++)
		{
			AllButtons[i].Is_TweenToChildren = false;
		}

		// Creates exactly Max_Page_ItemCount slots. Show_ItemList indexes List_Button_Inventory by
		// page slot, so the two counts must stay equal.
		for (int i = 0; i < Max_Page_ItemCount; ++i)
		{
			GameObject button = NGUITools.AddChild(Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ScrollItem_Item.gameObject);
			UIScrollItem_Item inventory = button.GetComponent<UIScrollItem_Item>();
			inventory.name = string.Format("ScrollItem_Item_{0:00}", i);
			List_Button_Inventory.Add(inventory);
		}
		Grid.Reposition();
		
		Current_Page = 0;
		// This rounds up. With Max_Inventory 40 and 15 slots per page, 40 / 15 = 2 and the
		// remainder of 10 adds a page, giving 3.
		Max_Page = Document.PlayingData.Max_Inventory / Max_Page_ItemCount;
		if (Document.PlayingData.Max_Inventory % Max_Page_ItemCount > 0)
			Max_Page++;
		
		Make_EquipItemList();
		Show_EquipItem();
		Show_ItemList();
	}

	void Show_EquipItem()
	{
		HeroInfo.Show_EquipItem();
	}
	
	/// <summary>
	/// Prev is disabled on the first page and Next on the last; with a single page both are
	/// disabled. The label reads, for example, "1 / 3".
	/// </summary>
	public void Update_UI()
	{
		Btn_Prev.isEnabled = true;
		Btn_Next.isEnabled = true;
		
		if (Current_Page == 0)
			Btn_Prev.isEnabled = false;
		if (Current_Page + 1 == Max_Page)
			Btn_Next.isEnabled = false;
		
		Text_Paging.text = string.Format("{0} / {1}", Current_Page + 1, Max_Page);
	}

	/// <summary>
	/// Compares two items in this order: new items first, then higher Grade, then higher
	/// Force_Count, then lower EquipType, then higher value of the first option. When Sort is
	/// false, every step's result is reversed.
	/// </summary>
	int Sort_EquipItems(PlayData_ItemEquip a, PlayData_ItemEquip b)
	{
		if (a.IsNew && !b.IsNew)
			return Sort ? -1 : 1;
		else if (!a.IsNew && b.IsNew)
			return Sort ? 1 : -1;

		if (a.Grade > b.Grade)
			return Sort ? -1 : 1;
		else if (a.Grade < b.Grade)
			return Sort ? 1 : -1;

		if (a.Force_Count > b.Force_Count)
			return Sort ? -1 : 1;
		else if (a.Force_Count < b.Force_Count)
			return Sort ? 1 : -1;

		if (a.Data.EquipType < b.Data.EquipType)
			return Sort ? -1 : 1;
		else if (a.Data.EquipType > b.Data.EquipType)
			return Sort ? 1 : -1;

		// Reads index 0 of each option list, so every item reaching this step needs at least one
		// option.
		List<PlayData_EquipOption> optionA = DB.Instance.Get_ItemOptions(a.ID);
		List<PlayData_EquipOption> optionB = DB.Instance.Get_ItemOptions(b.ID);

		if (optionA[0].Value > optionB[0].Value)
			return Sort ? -1 : 1;
		else if (optionA[0].Value < optionB[0].Value)
			return Sort ? 1 : -1;

		return 0;
	}
	
	/// <summary>
	/// Rebuilds List_EquipItems for the current Filter, sorts it with Sort_EquipItems, and
	/// refreshes the pager.
	/// </summary>
	public void Make_EquipItemList()
	{
		List_EquipItems.Clear();

		// Filter 0 takes the inventory list as the data layer returns it. Filters 1 to 4 scan
		// List_Inventory_EquipItems, skip equipped items, and keep only their listed EquipType
		// values. Any other Filter value leaves the list empty.
		if (Filter == 0)
			List_EquipItems.AddRange(Document.PlayingData.Get_EquipItem_InventoryList());
		else if (Filter == 1)
		{
			for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
			{
				if (Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)
					continue;

				if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.물리무기 ||
				    Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.마법무기)
				{
					List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
				}
			}
		}
		else if (Filter == 2)
		{
			for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
			{
				if (Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)
					continue;

				if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.물리방어구 ||
				    Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.마법방어구)
				{
					List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
				}
			}
		}
		else if (Filter == 3)
		{
			for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
			{
				if (Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)
					continue;

				if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.목걸이)
				{
					List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
				}
			}
		}
		else if (Filter == 4)
		{
			for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
			{
				if (Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)
					continue;
				
				if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.반지)
				{
					List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
				}
			}
		}
		List_EquipItems.Sort(Sort_EquipItems);

		Update_UI();
	}
	
	public void Reset_ItemList()
	{
		Debug.Log("Reset ItemList!");
		
		Make_EquipItemList();
		Show_EquipItem();
		Show_ItemList();
		
		Update_UI();
	}
	
	/// <summary>
	/// Fills slots only while Item_Tap_Index is 0.
	/// </summary>
	void Show_ItemList()
	{
		if (Item_Tap_Index == 0)
		{
			// Slot i on page p shows list entry p * 15 + i. Example: capacity 40, 32 items, third
			// page: entries 30 and 31 show items, 32 to 39 are empty slots, and 40 to 44 are past
			// capacity and become add-slots.
			int equipIndex = Current_Page * Max_Page_ItemCount;
			int listIndex = 0;
			bool isAddSlot = false;
			
			for (int i = 0; i < Max_Page_ItemCount; i++)
			{
				PlayData_ItemEquip equipItem = null;
				
				if(equipIndex < List_EquipItems.Count)
				{
					equipItem = List_EquipItems[equipIndex];
					isAddSlot = false;
				}
				else if (equipIndex >= Document.PlayingData.Max_Inventory)
				{
					isAddSlot = true;
				}
				else
				{
					isAddSlot = false;
				}

				List_Button_Inventory[i].Set_Data(this, equipItem, true, isAddSlot);
				
				equipIndex++;
				listIndex++;
				
			}
		}
	}

	public void Select_EquipItem(PlayData_ItemEquip equipItem)
	{
		Debug.Log("Select_EquipItem()");


		// Any earlier right-hand view is released before a new one is created.
		if (Right_ItemView != null)
			Right_ItemView.Release(0.0f);

		GameObject obj = NGUITools.AddChild(Obj_RightView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject);
		Right_ItemView = obj.GetComponent<UIControl_ItemDetailView>();
		// Sits 10 depth levels above this item's own panel. Its alpha starts at 0.1.
		Right_ItemView.ScrollView.panel.depth = gameObject.GetComponent<UIPanel>().depth + 10;
		Right_ItemView.ScrollView.panel.alpha = 0.1f;
		Right_ItemView.Set_Data(ItemView_Type.Equiped_Item, this, Current_Hero, equipItem);
	}

	public void Select_InventoryItem(PlayData_ItemEquip equipItem)
	{
		Debug.Log("Select_InventoryItem()");

		if (Left_ItemView != null)
			Left_ItemView.Release(0.0f);

		GameObject obj = NGUITools.AddChild(Obj_LeftView,  Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject);
		Left_ItemView = obj.GetComponent<UIControl_ItemDetailView>();
		// Unlike the right-hand view, this view uses a fixed panel depth of 121.
		Left_ItemView.ScrollView.panel.depth = 121;
		Left_ItemView.ScrollView.panel.alpha = 0.1f;
		Left_ItemView.Set_Data(ItemView_Type.All_Equip_Inventory, this, Current_Hero, equipItem);
	}

	/// <summary>
	/// Value 0 goes back one page, 1 goes forward one page, and 2 opens the shop popup with
	/// argument 1. The page number is not checked here; the bounds depend on Update_UI having
	/// disabled Prev on the first page and Next on the last.
	/// </summary>
	public void OnClick_Page(UIMessage msg)
	{
		if (msg.Value == 0)
		{
			Current_Page--;
			Show_ItemList();
			Update_UI();
		}
		else if (msg.Value == 1)
		{
			Current_Page++;
			Show_ItemList();
			Update_UI();
		}
		else if (msg.Value == 2)
		{
			Manager_Popup.Instance.Show_ShopPopup(1);
		}
	}

	/// <summary>
	/// Flips the sort direction, shows ▲ for the Sort true order and ▼ for the reversed order, then
	/// rebuilds the list.
	/// </summary>
	public void OnClick_Sort()
	{
		Sort = !Sort;
		if (Sort)
			Btn_Sort.Label.text = "▲";
		else
			Btn_Sort.Label.text = "▼";

		Reset_ItemList();
	}

	/// <summary>
	/// The message value becomes the filter code that Make_EquipItemList reads.
	/// </summary>
	public void OnClick_Filter(UIMessage msg)
	{
		Filter = msg.Value;

		Reset_ItemList();
	}
}
