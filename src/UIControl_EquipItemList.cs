/*
 * Lists a hero's equipment inventory as paged slots inside a unit info popup, with filter, sort
 * and item detail views. Init builds a fixed pool of slot buttons and computes the page count. It
 * then runs a refresh chain: build the filtered and sorted list, show the hero's equipped items,
 * fill the current page, and mark each slot against the equipped item of the same type. Filter,
 * sort and page clicks re-run parts of this chain. Selecting an item opens a left or right detail
 * view, or a view in upgrade mode when the upgrade view is open, and the parent popup is told to
 * show or hide its detail area.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIControl_EquipItemList : UIControl 
{
	public UIControl_ItemDetailView Left_ItemView;
	public UIControl_ItemDetailView Right_ItemView;

	public GameObject Obj_LeftView;
	public GameObject Obj_RightView;

	public UIControl_Item_UpgradeView Left_UpgradeView;

	public int Item_Tap_Index = 0;		
	public int Max_Page_ItemCount = 15;		

	public int Current_Page = 0;
	public int Max_Page = 2;	

	public UIGrid Grid;

	public List<UIScrollItem_Item> List_Button_Inventory = new List<UIScrollItem_Item>();

	public UIButton Btn_Prev;
	public UIButton Btn_Next;
	public UIButton Btn_Sort;
	public UILabel Text_Paging;

	public int Filter;

	public UIPopup_Contents_Unit_Info Parents_UnitInfo;
	public bool Sort = true;

	public List<PlayData_ItemEquip> List_EquipItems = new List<PlayData_ItemEquip>();

	/// <summary>
	/// One forced option value per equipped slot of the hero, filled by Set_ComparisonIndicator and
	/// indexed by the value Util.Get_Int_EquipType returns for an equip type.
	/// </summary>
	private float[] equipedItem_values = new float[4];

	public PlayData_Hero Current_Hero
	{
		get
		{
			// Reads through to the parent popup, so Init must have set Parents_UnitInfo first.
			return this.Parents_UnitInfo.Current_Hero;
		}
	}

	public void Init(UIPopup_Contents_Unit_Info paretns)
	{			
		this.Parents_UnitInfo = paretns;

		List_Button_Inventory.Clear();

		// Creates Max_Page_ItemCount slot buttons; paging refills these same slots instead of
		// making new ones.
		for(int i = 0; i < Max_Page_ItemCount; i++)
		{			
			GameObject btn = NGUITools.AddChild(Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ScrollItem_Item.gameObject);
			UIScrollItem_Item control = btn.GetComponent<UIScrollItem_Item>();
			
			control.name = string.Format("ScrollItem_Item_{0:00}", i);
			
			List_Button_Inventory.Add(control);					
		}

		this.Grid.Reposition();

		Current_Page = 0;		

		// Page count is the ceiling of Max_Inventory / Max_Page_ItemCount: with 40 and 15, 40/15
		// is 2 with remainder 10, so Max_Page becomes 3.
		Max_Page = Document.PlayingData.Max_Inventory / Max_Page_ItemCount;

		if (Document.PlayingData.Max_Inventory % Max_Page_ItemCount > 0)
		{
			Max_Page++;
		}

		// Order matters: the list must exist before Show_ItemList reads it, and slots must hold
		// data before Set_ComparisonIndicator checks HasData.
		Make_EquipItemList();
		Show_EquipItem();
		Show_ItemList();		
		Set_ComparisonIndicator();
	}

	void Show_EquipItem()
	{
		Parents_UnitInfo.Show_EquipItem();
	}

	public void Update_UI()
	{
		Btn_Prev.isEnabled = true;
		Btn_Next.isEnabled = true;
		
		// Prev is disabled on the first page and Next on the last; with a single page both end up
		// disabled.
		if(Current_Page == 0)
		{			
			Btn_Prev.isEnabled = false;
		}

		if(Current_Page + 1 == Max_Page)
		{			
			Btn_Next.isEnabled = false;
		}
	}

	void LateUpdate()
	{
		// Recomputed every frame so the page label follows any change to Max_Inventory.
		Max_Page = Document.PlayingData.Max_Inventory / Max_Page_ItemCount;
		
		if (Document.PlayingData.Max_Inventory % Max_Page_ItemCount > 0)
		{
			Max_Page++;
		}

		Text_Paging.text = string.Format("{0} / {1}", Current_Page + 1, Max_Page);
	}
	
	/// <summary>
	/// Comparison for List.Sort: new items first, then higher Grade, higher Force_Count, lower
	/// EquipType, and a higher first option value. When Sort is false every result flips, which
	/// reverses the order. For example, if a is new and b is not, Sort true returns -1 and a goes
	/// first.
	/// </summary>
	int Sort_EquipItems(PlayData_ItemEquip a, PlayData_ItemEquip b)
	{
		// New
		if (a.IsNew && !b.IsNew)
		{
			return this.Sort ? -1 : 1;
		}
		
		if (!a.IsNew && b.IsNew)
		{
			return this.Sort ? 1 : -1;
		}
		
		// Grade	
		if ( a.Grade > b.Grade )
		{
			return this.Sort ? -1 : 1;
		}
		
		if( a.Grade < b.Grade )
		{
			return this.Sort ? 1 : -1;
		}

		if ( a.Force_Count > b.Force_Count)
		{
			return this.Sort ? -1 : 1;
		}
		
		if (a.Force_Count < b.Force_Count)
		{
			return this.Sort ? 1 : -1;
		}
		
		// Type
		if ( a.Data.EquipType < b.Data.EquipType )
		{
			return this.Sort ? -1 : 1;
		}
		
		if ( a.Data.EquipType > b.Data.EquipType )
		{
			return this.Sort ? 1 : -1;
		}
		
		// Value
		List<PlayData_EquipOption> aOptList = DB.Instance.Get_ItemOptions(a.ID);
		List<PlayData_EquipOption> bOptList = DB.Instance.Get_ItemOptions(b.ID);
		
		// Only the first option of each item is compared; items equal on every key return 0, and
		// List.Sort may then place them in either order.
		if (aOptList[0].Value > bOptList[0].Value)
		{
			return this.Sort ? -1 : 1;
		}
		
		if (aOptList[0].Value < bOptList[0].Value)
		{
			return this.Sort ? 1 : -1;
		}

		return 0;
	}

	public void Make_EquipItemList()
	{		
		List_EquipItems.Clear();

		// Filter 0 takes Get_EquipItem_InventoryList as it is. Filters 1 to 4 scan
		// List_Inventory_EquipItems, skip equipped items, and keep 물리무기 or 마법무기, 물리방어구 or 마법방어구,
		// 목걸이, or 반지 in that order. Any other value leaves the list empty.
		if(Filter == 0)
		{				
			List_EquipItems.AddRange( Document.PlayingData.Get_EquipItem_InventoryList());
		}
        else if (Filter == 1)
        {
            for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
            {
				if(Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)	continue;

                if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.물리무기
					|| Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.마법무기)
                {
                    List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
                }
            }
        }
		else if (Filter == 2)
        {
            for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
            {
				if(Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)	continue;

                if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.물리방어구
					|| Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.마법방어구)
                {
                    List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
                }
            }
        }
		else if (Filter == 3)
        {
            for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
            {
				if(Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)	continue;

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
				if(Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped)	continue;

                if (Document.PlayingData.List_Inventory_EquipItems[i].Data.EquipType == Equip_Type.반지)
                {
                    List_EquipItems.Add(Document.PlayingData.List_Inventory_EquipItems[i]);
                }
            }
        }

		this.List_EquipItems.Sort(Sort_EquipItems);	

		Update_UI();
	}

	public void Reset_ItemList()
	{
		Debug.Log("UIControl_EquipItemList : Reset_ItemList()");
		
		// Refreshes the parent's hero panel when a parent is set, then re-runs the same chain as
		// Init.
		if(Parents_UnitInfo != null)
			Parents_UnitInfo.Current_HeroInfo.Update_UI();
		
		Make_EquipItemList();
		Show_EquipItem();
		Show_ItemList();		
		Set_ComparisonIndicator();

		Update_UI();
	}

	void Show_ItemList()
	{
		if(Item_Tap_Index == 0)
		{
			// Slot i on page p shows list entry p * Max_Page_ItemCount + i, so with 15 per page,
			// page 1 covers entries 15 to 29.
			int Index = Current_Page * Max_Page_ItemCount;
			
			int j = 0;
			
			bool no_data = false;

			for(int i = 0; i < Max_Page_ItemCount; i++)
			{
				PlayData_ItemEquip data = null;
				
				// There are three cases: a list entry exists; the index is at or past
				// Max_Inventory, so no_data is true; or the slot is owned but empty, so data is
				// null and no_data is false.
				if(Index < this.List_EquipItems.Count)
				{					
					data = this.List_EquipItems[Index];

					no_data = false;
				}
				else if(Index >= Document.PlayingData.Max_Inventory)
				{
					no_data = true;
				}
				else
				{
					no_data = false;
				}

				// No Item
				List_Button_Inventory[i].Set_Data(this, data, true, no_data);
				
				Index++;
				j++;
			}
		}		
	}

	/// <summary>
	/// Both branches build the same right view; only the type passed to Set_Data changes,
	/// Upgrade_View while the upgrade view exists and Equiped_Item otherwise.
	/// </summary>
	public void Select_EquipItem(PlayData_ItemEquip equipItem)
	{
		if (Left_UpgradeView != null)
		{
			Debug.Log("Select_InventoryItem() : " + equipItem.ID);

			if (Right_ItemView != null)
			{
				// The old right view is released with no delay before a new one is made in its
				// place.
				Right_ItemView.Release(0f);
			}

			GameObject objItemView = NGUITools.AddChild(this.Obj_RightView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject);
			// Layer 18, panel depth 121 and alpha 0.1 are applied to every new detail view, as in
			// Select_InventoryItem.
			Util.SetLayerRecursively(objItemView.gameObject, 18);

			Right_ItemView = objItemView.GetComponent<UIControl_ItemDetailView>();
			Right_ItemView.ScrollView.panel.depth = 121;
			Right_ItemView.ScrollView.panel.alpha = 0.1f;
			
			//* 아이템 디테일을 가져옴
			Right_ItemView.Set_Data(ItemView_Type.Upgrade_View, this, Current_Hero, equipItem);

			Parents_UnitInfo.Show_ItemDetail(true);
		}
		else
        {
            Debug.Log("Select_EquipItem() : " + equipItem.ID);

			if (this.Right_ItemView != null)
			{
				Right_ItemView.Release(0f);
			}
			
			GameObject objItemView = NGUITools.AddChild(this.Obj_RightView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject);
			Util.SetLayerRecursively(objItemView.gameObject, 18);

			Right_ItemView = objItemView.GetComponent<UIControl_ItemDetailView>();				
			Right_ItemView.ScrollView.panel.depth = 121;
			Right_ItemView.ScrollView.panel.alpha = 0.1f;
			
			//* 아이템 디테일을 가져옴
			Right_ItemView.Set_Data(ItemView_Type.Equiped_Item, this, Current_Hero, equipItem);

			Parents_UnitInfo.Show_ItemDetail(true);
		}
	}	

	public void Set_ComparisonIndicator()
	{		
		if(Parents_UnitInfo.Current_HeroInfo == null)
		{
			return;
		}

		// First pass stores the forced total of each equipped item's first option, or 0 for an
		// empty slot. Second pass compares every filled inventory slot with the stored value for
		// its equip type.
		for(int i =0; i < Parents_UnitInfo.Current_HeroInfo.List_Equiped.Count; i++)
		{
			if(Parents_UnitInfo.Current_HeroInfo.List_Equiped[i].HasData)
			{
				// The equipped item is found by the ID at the same index in List_EquipIDs, so
				// List_Equiped and List_EquipIDs must line up entry for entry.
				PlayData_ItemEquip item2 = Document.PlayingData.Get_EquipItem(this.Parents_UnitInfo.Current_HeroInfo.PlayData.List_EquipIDs[i]);
				List<PlayData_EquipOption> optionList = DB.Instance.Get_ItemOptions(item2.ID);
				
				this.equipedItem_values[i] = Util.Get_Forced_Total_OptionValue(optionList[0], item2.Force_Count);
			}
			else
			{
				this.equipedItem_values[i] = 0;
			}
		}

		for(int i =0; i < List_Button_Inventory.Count; i++)
		{
			if(List_Button_Inventory[i].HasData)
			{
				PlayData_ItemEquip item1 = this.List_Button_Inventory[i].Save_EquipData;
				
				List<PlayData_EquipOption> optionList = DB.Instance.Get_ItemOptions(item1.ID);
				
				float current_val = Util.Get_Forced_Total_OptionValue(optionList[0], item1.Force_Count);

				int equip_index = Util.Get_Int_EquipType(List_Button_Inventory[i].Equip_Data.EquipType);
				float compare_value = this.equipedItem_values[equip_index];

				List_Button_Inventory[i].Set_Comparision(current_val, compare_value);
			}		
		}
	}

	public void Close_RightDetail()
	{
		if (Right_ItemView != null)
		{
			Right_ItemView.Release(0.2f);
		}
	}

	public void Close_UpgradeView()
	{		
		Destroy(Left_UpgradeView.gameObject);

		// Clearing the reference sends later selections back to the left and right detail mode.
		Left_UpgradeView = null;

		if (Right_ItemView != null)
		{				
			Right_ItemView.Release(0.2f);
		}
	}	

	// Upgrade View 에서만 작동한다.
	public void Set_Material(PlayData_ItemEquip data)
	{
		if (Left_UpgradeView != null)
		{
			Left_UpgradeView.Set_Material(data);
		}
		else
		{
			Debug.LogError("!!!!!!");
		}
	}

	/// <summary>
	/// Releases both detail views, then creates the upgrade view only if none exists; a call while
	/// one is open leaves its current target unchanged.
	/// </summary>
	public void Show_Upgrade_View(PlayData_ItemEquip target)
	{						
		if (Left_ItemView != null)
		{			
			Left_ItemView.Release(0.2f);
		}

		if(Right_ItemView != null)
		{			
			Right_ItemView.Release(0.2f);
		}

		if (Left_UpgradeView == null)
		{
			GameObject obj = NGUITools.AddChild(Obj_LeftView, Manager_MainUIResource.Instance.Prefab_Item_UpgradeView.gameObject);
			Left_UpgradeView = obj.GetComponent<UIControl_Item_UpgradeView>();
			Left_UpgradeView.Init(this, target);

			Util.SetLayerRecursively(obj, 18);
		}
		else
		{			
		}		
	}

	/// <summary>
	/// Equipped items go through Select_EquipItem and all others through Select_InventoryItem.
	/// </summary>
	public void Select_Item(PlayData_ItemEquip equipItem)
	{
		if(equipItem.IsEquiped)
        {
			Select_EquipItem(equipItem);
		}
		else
        {
            Select_InventoryItem(equipItem);
		}
	}

	public void Select_InventoryItem(PlayData_ItemEquip equipItem)
	{		
		// With the upgrade view open, the item is shown on the right as Upgrade_View; otherwise it
		// replaces the left view as All_Equip_Inventory and leaves the right view in place.
		if (Left_UpgradeView != null)
		{
			Debug.Log("Select_InventoryItem() : " + equipItem.ID);

			if (Right_ItemView != null)
			{
				Right_ItemView.Release(0f);
			}

			GameObject objItemView = NGUITools.AddChild(Obj_RightView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject);
			Util.SetLayerRecursively(objItemView.gameObject, 18);

			Right_ItemView = objItemView.GetComponent<UIControl_ItemDetailView>();			
			Right_ItemView.ScrollView.panel.depth = 121;
			Right_ItemView.ScrollView.panel.alpha = 0.1f;

			//* 아이템 디테일을 가져옴
			Right_ItemView.Set_Data(ItemView_Type.Upgrade_View, this, Current_Hero, equipItem);

			Parents_UnitInfo.Show_ItemDetail(true);
		}
		else
		{
			Debug.Log("Select_InventoryItem() : " + equipItem.ID);

			if (this.Left_ItemView != null)
			{
				Left_ItemView.Release(0f);
			}
			
			GameObject objItemView = NGUITools.AddChild(this.Obj_LeftView, Manager_MainUIResource.Instance.Prefab_Item_ScrollView.gameObject);
			Util.SetLayerRecursively(objItemView.gameObject, 18);

			Left_ItemView = objItemView.GetComponent<UIControl_ItemDetailView>();				
			Left_ItemView.ScrollView.panel.depth = 121;
			Left_ItemView.ScrollView.panel.alpha = 0.1f;

			//* 아이템 디테일을 가져옴
			Left_ItemView.Set_Data(ItemView_Type.All_Equip_Inventory, this, Current_Hero, equipItem);
		
			Parents_UnitInfo.Show_ItemDetail(true);
		}
	}

	/// <summary>
	/// The parent hides its detail area only when one side closes and the other side's reference is
	/// null; Unity's overloaded == also treats a destroyed view as null.
	/// </summary>
	public void CloseView(UIControl_ItemDetailView view)
	{
		if(view == this.Left_ItemView)
		{
			if (Right_ItemView == null)
			{
				// 창을 닫는다
				Parents_UnitInfo.Show_ItemDetail(false);
			}
		}
		else if(view == Right_ItemView)
		{
			if (Left_ItemView == null)
			{
				// 창을 닫는다
				Parents_UnitInfo.Show_ItemDetail(false);
			}		
		}
	}

	void OnDestroy()
	{
		// Hides the parent's detail area when this list is destroyed.
		Parents_UnitInfo.Show_ItemDetail(false);
	}

	public void OnClick_Filter(UIMessage msg)
	{
		// msg.Value becomes the filter read by Make_EquipItemList; Current_Page keeps its value.
		Filter = msg.Value;

		Reset_ItemList();
	}

	public void OnClick_Page(UIMessage msg)
	{
		// Value 0 goes back a page, 1 goes forward, and 2 opens the shop popup. Page bounds depend
		// on Update_UI having disabled the button at either end.
		if (msg.Value == 0)
		{
			Current_Page--;	

			Show_ItemList();
			Set_ComparisonIndicator();
			
			Update_UI();
		}
		else if(msg.Value == 1)
		{
			Current_Page++;			

			Show_ItemList();
			Set_ComparisonIndicator();
			
			Update_UI();
		}
		else if(msg.Value == 2)
		{
			// Show Shop
			Manager_Popup.Instance.Show_ShopPopup(1);
		}
	}
	
	void Popup_Back(UIPopup popup)
	{
		Parents_UnitInfo.Current_HeroInfo.UnitHero.gameObject.SetActive(true);
	}
	
	public void OnClick_Sort()
	{
		// Toggling flips every result of Sort_EquipItems, shows ▲ for the default order and ▼ for
		// the reversed one, and rebuilds the list at once.
		Sort = !Sort;

		if(Sort)
		{
			Btn_Sort.Label.text = "▲";
		}
		else
		{
			Btn_Sort.Label.text = "▼";
		}

		this.Reset_ItemList();
	}


}
