/*
 * Shows equipment items as horizontally scrolling detail pages inside an equipment list screen.
 * Set_Data stores the view type, builds the item list, creates a window of pages around the
 * selected item, shifts the grid so that item is centred, and schedules a Reposition. LateUpdate
 * then rounds the scroll offset to a page index, dims the panel and disables pages while a spring
 * moves between pages, and, for inventory types, adds a page at whichever end is reached and trims
 * the window to five. Release fades the view out and destroys it, and OnDestroy tells the parent.
 * Parents_Control is cast to UIControl_EquipItemList in several places, so the parent must be that
 * type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIControl_ItemDetailView : MonoBehaviour
{
    public UIGrid Grid;
    public UIScrollView ScrollView;
    
    public int Prev_Position = 0;
    public int Current_Position = 0;
    public int Start_Position = 0;

    public UIControl Parents_Control = null;

    /// <summary>
    /// The item whose page is centred first; Set_Data stores it and the Set_View methods look it up
    /// in List_Items.
    /// </summary>
    public PlayData_ItemEquip Select_EquipItem = null;
    /// <summary>
    /// This field can be replaced by a reference to the parent's List_EquipItems, so
    /// Make_ItemList's Clear acts on whatever list it currently holds, which after an
    /// inventory-type call is the parent's own list.
    /// </summary>
    private List<PlayData_ItemEquip> List_Items = new List<PlayData_ItemEquip>();
    public List<UIScrollItem_Item_Detail> List_ScrollItems = new List<UIScrollItem_Item_Detail>();

    /// <summary>
    /// Indices into List_Items of the first and last items that have a built page.
    /// </summary>
    public int Head_Position = -1;
    public int Tail_Position = -1;

    /// <summary>
    /// Local position captured in Awake; it is not read anywhere in this class.
    /// </summary>
    public Vector3 Position_Start = Vector3.zero;

    public UIControl_EquipItemList Paretns_EquipList = null;

    public UIControl_ItemDetailView()
    {
        
    }

    /// <summary>
    /// Indexes List_Items by Current_Position in both branches, so an index outside the list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public PlayData_ItemEquip Current_EquipItem
    {
        get
        {
            if (Type == ItemView_Type.Equiped_Item)
            {
                return List_Items[Current_Position];
            }
            else
            {
                return List_Items[Current_Position];
            }
        }
    }

    /// <summary>
    /// The hero is read through the parent equip list, so Paretns_EquipList must be set by Set_Data
    /// before this is used.
    /// </summary>
    public PlayData_Hero Current_Hero
    {
        get
        {
            return Paretns_EquipList.Current_Hero;
        }
    }

    public ItemView_Type Type = ItemView_Type.None;
    public float Scroll_Width = 640.0f;
    /// <summary>
    /// Type starts as None, which makes LateUpdate return at once until Set_Data assigns a real
    /// type.
    /// </summary>
    void Awake()
    {
        Position_Start = transform.localPosition;
        Type = ItemView_Type.None;
    }

    /// <summary>
    /// Starts the fade-out coroutine; the view destroys itself once the fade time has passed.
    /// </summary>
    public void Release(float fTime)
    {
        StartCoroutine(Release_Process(fTime));
    }

    public void Set_Material(PlayData_ItemEquip data)
    {
        UIControl_EquipItemList ctrl = (UIControl_EquipItemList)Parents_Control;
        ctrl.Set_Material(data);
    }

    public void Show_Upgrade_View(PlayData_ItemEquip data)
    {
        UIControl_EquipItemList ctrl = (UIControl_EquipItemList)Parents_Control;
        ctrl.Show_Upgrade_View(data);
    }

    /// <summary>
    /// Equipped views load the current hero's equipment from PlayingData; inventory and upgrade
    /// views share the parent's list; any other type leaves List_Items empty after the Clear.
    /// </summary>
    public void Make_ItemList()
    {
        List_Items.Clear();
        if (Type == ItemView_Type.Equiped_Item)
        {
            List_Items = Document.PlayingData.Get_EquipItem_HeroItemList(Current_Hero.ID);
        }
        else if (Type == ItemView_Type.All_Equip_Inventory || Type == ItemView_Type.Upgrade_View)
        {
            List_Items = (Parents_Control as UIControl_EquipItemList).List_EquipItems;
        }
    }

    IEnumerator Release_Process(float fTime)
    {
        // Setting the type to None first stops LateUpdate from scrolling or adding pages during
        // the fade.
        Type = ItemView_Type.None;

        Debug.Log("Disable");
        for (int i = 0; i < this.List_ScrollItems.Count; ++i)
        {
            List_ScrollItems[i].Set_Enable(false);
        }

        // Fades the whole object to zero alpha over fTime, and after the same wait Destroy
        // triggers OnDestroy, which calls the parent's CloseView.
        TweenAlpha.Begin(gameObject, fTime, 0.0f);
        yield return new WaitForSeconds(fTime);

        Destroy(gameObject);
    }

    /// <summary>
    /// Order matters: the parent and type must be stored before Make_ItemList, because it reads
    /// Current_Hero and the parent's list, and the list must be built before the Set_View method
    /// looks up the selected item.
    /// </summary>
    public void Set_Data(ItemView_Type viewType, UIControl parents, PlayData_Hero hero, PlayData_ItemEquip equip)
    {
        this.Paretns_EquipList = (UIControl_EquipItemList)parents;
        // Starts a 0.2 second fade-in; LateUpdate skips its work while this tween is enabled.
        TweenAlpha.Begin(this.gameObject, 0.2f, 1.0f);

        Type = viewType;
        Parents_Control = parents;

        Current_Position = 0;
        Select_EquipItem = equip;

        Make_ItemList();

        // Weapon, Armor, Neck and Ring types build no pages here.
        switch(Type)
        {
            case ItemView_Type.Equiped_Item:
                Set_View_Equiped();
                break;
            case ItemView_Type.All_Equip_Inventory:
            case ItemView_Type.Upgrade_View:
                Set_View_All_Equip_Inventory();
                break;
            case ItemView_Type.Weapon_Inventory:
                break;
            case ItemView_Type.Armor_Inventory:
                break;
            case ItemView_Type.Neck_Inventory:
                break;
            case ItemView_Type.Ring_Inventory:
                break;
        }
    }

    void LateUpdate()
    {
        if (Type == ItemView_Type.None)
        {
            return;
        }
        // No page tracking runs while any TweenAlpha on this object is still playing, so fade-in
        // and fade-out frames are ignored.
        if (GetComponent<TweenAlpha>() != null && GetComponent<TweenAlpha>().enabled == true)
        {
            return;
        }

        // Same rounding as the hero carousel: the offset in clip widths pushed 0.5 away from zero
        // and truncated, plus the start index.
        float fPos = -ScrollView.transform.localPosition.x / ScrollView.panel.baseClipRegion.z;
        if (fPos < 0)
        {
            fPos -= 0.5f;
        }
        else
        {
            fPos += 0.5f;
        }

        Current_Position = (int)(fPos) + Start_Position;

        var currconSpring = ScrollView.GetComponent<SpringPanel>();

        if (currconSpring != null)
        {
            // Distance between the scroll view and the spring's target, in local units.
            var power = currconSpring.transform.localPosition - currconSpring.target;
            var _currpower = Vector3.Magnitude(power);

            var diff1 = _currpower % 640;


            // Alpha is 0.2 + |320 - d|/320 with d the distance modulo 640. Example: d 0 gives 1.2,
            // d 320 gives 0.2, and d 160 gives 0.7, so the panel is dimmest halfway between pages.
            ScrollView.panel.alpha = 0.2f + (Mathf.Abs(320 - diff1) / 320);
        }

        // Pages stay enabled only while alpha is at least 0.95, which by the formula above means d
        // within 80 of a page boundary (d ≤ 80 or d ≥ 560). Without a SpringPanel the alpha keeps
        // its last value.
        if (ScrollView.panel.alpha < 0.95f)
        {
            for (int i = 0; i < this.List_ScrollItems.Count; ++i)
            {
                List_ScrollItems[i].Set_Enable(false);
            }
        }
        else
        {
            for (int i = 0; i < this.List_ScrollItems.Count; ++i)
            {
                List_ScrollItems[i].Set_Enable(true);
            }
        }

        if (Prev_Position != Current_Position)
        {
            // Equipped views never add or remove pages after Set_View_Equiped, so only the window
            // built there can be scrolled through.
            if (Type == ItemView_Type.Equiped_Item)
            {
            }
            else
            {
                if (Current_Position == Head_Position)
                {
                    // Prepends the item before Head_Position one Scroll_Width left of the first
                    // page, then removes pages from the right end, lowering Tail_Position, until
                    // five remain.
                    if (Head_Position > 0)
                    {
                        PlayData_ItemEquip item = List_Items[Head_Position - 1];

                        GameObject obj_Detail = NGUITools.AddChild(this.Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ItemPage_ScrollItem.gameObject);
                        UIScrollItem_Item_Detail ctrl_Detail = obj_Detail.GetComponent<UIScrollItem_Item_Detail>();

                        ctrl_Detail.Set_Data(Type, this, item);

                        ctrl_Detail.transform.localPosition = List_ScrollItems[0].transform.localPosition + new Vector3(-Scroll_Width, 0.0f, 0.0f);
                        Head_Position--;

                        List_ScrollItems.Insert(0, ctrl_Detail);

                        Debug.LogWarning("앞에 생성했어!! : " + List_ScrollItems.Count);
                        if (List_ScrollItems.Count > 5) {
                            int c = List_ScrollItems.Count - 1;
                            while (List_ScrollItems.Count > 5)
                            {
                                Debug.LogWarning(c);
                                GameObject.Destroy(List_ScrollItems[c].gameObject);
                                List_ScrollItems.RemoveAt(c);
                                Tail_Position--;
                                c = List_ScrollItems.Count - 1;

                                --c;
                            }
                        }
                    }
                }
                else if (Current_Position == Tail_Position)
                {
                    Debug.LogWarning("여기야!!");
                    // Appends the item after Tail_Position one Scroll_Width right of the last
                    // page, then removes pages from the front, raising Head_Position, until five
                    // remain.
                    if (Tail_Position < List_Items.Count - 1)
                    {
                        PlayData_ItemEquip item = List_Items[Tail_Position + 1];

                        GameObject obj_Detail = NGUITools.AddChild(this.Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ItemPage_ScrollItem.gameObject);
                        UIScrollItem_Item_Detail ctrl_Detail = obj_Detail.GetComponent<UIScrollItem_Item_Detail>();

                        ctrl_Detail.Set_Data(Type, this, item);

                        ctrl_Detail.transform.localPosition = List_ScrollItems[List_ScrollItems.Count - 1].transform.localPosition + new Vector3(Scroll_Width, 0.0f, 0.0f);

                        Tail_Position++;

                        List_ScrollItems.Add(ctrl_Detail);
                        Debug.LogWarning("뒤에 생성했어!! : " + List_ScrollItems.Count);
                        if (List_ScrollItems.Count > 5) {
                            int c = 0;
                            while (List_ScrollItems.Count > 5)
                            {
                                GameObject.Destroy(List_ScrollItems[c].gameObject);
                                List_ScrollItems.RemoveAt(c);
                                Head_Position++;
                                --c;
                                ++c;
                            }
                        }
                    }
                }
            }

            // 이전 포지션 갱신.
            Prev_Position = Current_Position;
        }
    }

    /// <summary>
    /// Builds up to three pages on each side of the selected equipped item. A null hero or a bad
    /// item is only logged, and building still carries on.
    /// </summary>
    private void Set_View_Equiped()
    {
        Debug.Log("Set_View_Equiped()");
        if (Current_Hero == null)
        {
            Debug.LogError("What hero is null???");
        }

        // Example: four equipped items with the selection at index 2 gives head 0, tail 3, four
        // pages, and a grid shift of 640*(0-2) = -1280 so the selected page is at the origin.
        Start_Position = List_Items.IndexOf(Select_EquipItem);
        int nHeadIndex = Mathf.Max((Start_Position - 3), 0);
        int nTailIndex = Mathf.Min((Start_Position + 3), List_Items.Count - 1);
        int index = nTailIndex - nHeadIndex;
        
        Head_Position = nHeadIndex;
        Tail_Position = nTailIndex;
		
		Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}", Start_Position, nHeadIndex, nTailIndex, index));
        for (int i = 0; i <= index; ++i)
        {
            Debug.LogWarning(i);
            int d = nHeadIndex + i;

            PlayData_ItemEquip equipItem = List_Items[d];
            if (equipItem == null || equipItem.Item_Index == -1)
            {
                Debug.LogError("!?!?");
            }

            GameObject obj_Detail = NGUITools.AddChild(this.Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ItemPage_ScrollItem.gameObject);
            UIScrollItem_Item_Detail ctrl_Detail = obj_Detail.GetComponent<UIScrollItem_Item_Detail>();

            ctrl_Detail.Set_Data(Type, this, equipItem);

            List_ScrollItems.Add(ctrl_Detail);
        }

        Prev_Position = Start_Position;
        Current_Position = Start_Position;
        Grid.transform.localPosition = Grid.transform.localPosition + new Vector3(Scroll_Width * (nHeadIndex - Start_Position), 0.0f, 0.0f);

        // Layout is deferred about 0.01 seconds through Invoke, after the new children have been
        // added.
        Invoke("Reposition", 0.01f);
    }

    /// <summary>
    /// Runs however the object is destroyed, including at the end of Release_Process, so the parent
    /// can let go of this view.
    /// </summary>
    void OnDestroy()
    {
        UIControl_EquipItemList tmp = (UIControl_EquipItemList)Parents_Control;
        tmp.CloseView(this);
    }

    void Reposition()
    {
        // Recenter runs before Reposition here, the opposite order from the hero carousel.
        Grid.GetComponent<UICenterOnChild>().Recenter();
        Grid.Reposition();
    }

    /// <summary>
    /// The ±2 window gives at most five pages, the same count LateUpdate trims back to when it adds
    /// a page.
    /// </summary>
    private void Set_View_All_Equip_Inventory()
    {
        Start_Position = List_Items.IndexOf(Select_EquipItem);
        int nHeadIndex = Mathf.Max((Start_Position - 2), 0);
        int nTailIndex = Mathf.Min((Start_Position + 2), List_Items.Count - 1);
        int index = nTailIndex - nHeadIndex;

        Head_Position = nHeadIndex;
        Tail_Position = nTailIndex;
        Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}", Start_Position, nHeadIndex, nTailIndex, index));
        for (int i = 0; i <= index; ++i)
        {
            Debug.LogWarning(i);
            int d = nHeadIndex + i;
            
            PlayData_ItemEquip equipItem = List_Items[d];

            GameObject obj_Detail = NGUITools.AddChild(this.Grid.gameObject, Manager_MainUIResource.Instance.Prefab_ItemPage_ScrollItem.gameObject);
            UIScrollItem_Item_Detail ctrl_Detail = obj_Detail.GetComponent<UIScrollItem_Item_Detail>();

            ctrl_Detail.Set_Data(Type, this, List_Items[d]);
            
            List_ScrollItems.Add(ctrl_Detail);
        }

        Prev_Position = Start_Position;
        Current_Position = Start_Position;
        Grid.transform.localPosition = Grid.transform.localPosition + new Vector3(Scroll_Width * (nHeadIndex - Start_Position), 0.0f, 0.0f);

        Invoke("Reposition", 0.01f);
    }

	private void Set_View_All_Weapon_Inventory()
	{

	}

	private void Set_View_All_Armor_Inventory()
	{

	}

	private void Set_View_All_Neck_Inventory()
	{

	}

	private void Set_View_All_Ring_Inventory()
	{

	}
}
