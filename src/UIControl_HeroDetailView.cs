/*
 * Shows a horizontally scrolling carousel of hero detail pages and reports which hero is centred
 * to the parent popup. Init picks one of two modes from the start hero: in team mode the pages
 * come from the current team's hero ID slots, skipping empty (-1) slots, and in list mode from a
 * copy of the party scroll view's hero list. LateUpdate turns the scroll offset into a page index
 * each frame, maps it back to a team slot or list index, and calls the parent's
 * OnChanged_Current_Hero when it changes. In list mode it also grows the window of built pages at
 * either end and trims it to five. Refresh reuses the parent stored by an earlier Init, so Init
 * must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_HeroDetailView : MonoBehaviour
{
    public UITable Table;
    public UIScrollView ScrollView;

    private PlayData_Hero StartHero = null;
    private UIPopup_Contents_Unit_Info Parents_Control = null;

    public List<UIControl_HeroInformation> List_ScrollItems = new List<UIControl_HeroInformation>();
    public List<PlayData_Hero> List_Heroes = new List<PlayData_Hero>();

    bool IsIncludeTeam = false;
    bool IsCurrentTeam = false;

    /// <summary>
    /// Slot of the start hero in the current team's List_HeroID; stays -1 in list mode or when the
    /// hero's ID is not found.
    /// </summary>
    public int Team_Position_Index = -1;

    /// <summary>
    /// Start_Position is the start hero's index in List_Heroes (list mode only); Head_Position and
    /// Tail_Position are the first and last source indices that currently have a built page.
    /// </summary>
    public int Start_Position = -1;
    public int End_Position = -1;
    public int Tail_Position = -1;
    public int Head_Position = -1;

    /// <summary>
    /// LateUpdate compares these two each frame, and a difference is what triggers window growth
    /// and the parent notification.
    /// </summary>
    public int Prev_Position = -1;
    public int Current_Position = -1;
    Vector3 Vec3_Start = Vector3.zero;
    public Vector3 Table_Position = Vector3.zero;

    /// <summary>
    /// Horizontal distance between pages in table-local units, used to shift the table and to place
    /// pages added at either end.
    /// </summary>
    public float Scroll_Width = 580.0f;

    /// <summary>
    /// Linear search for the page whose PlayData is the same object as Current_Hero; returns null
    /// when no built page holds that hero.
    /// </summary>
    public UIControl_HeroInformation Currenet_HeroInfo
    {
        get
        {
            for (int i = 0; i < this.List_ScrollItems.Count; ++i)
            {
                if (List_ScrollItems[i].PlayData == Current_Hero)
                {
                    return List_ScrollItems[i];
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Current_Position means different things per mode: in team mode it is a slot index that is
    /// mapped to a hero ID and looked up, and in list mode it indexes List_Heroes directly,
    /// returning null at or past the end.
    /// </summary>
    public PlayData_Hero Current_Hero
    {
        get
        {
            if (IsCurrentTeam)
            {
                return Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[Current_Position]);
            }
            if (Current_Position < this.List_Heroes.Count)
            {
                return this.List_Heroes[Current_Position];
            }
            return null;
        }
    }

    public void Select_EquipItem(PlayData_ItemEquip equipItem)
    {
        Parents_Control.Select_EquipItem(equipItem);
    }

    /// <summary>
    /// Unity's Destroy only takes effect at the end of the frame, so the page objects can still
    /// exist for the rest of this frame even though both lists are already empty.
    /// </summary>
    public void Release_Heroes()
    {
        Debug.Log("Hero_Detail_View Release_Heroes", this);
        for (int i = 0; i < this.List_ScrollItems.Count; ++i)
        {
            GameObject.Destroy(List_ScrollItems[i].gameObject);
        }
        this.List_Heroes.Clear();
        this.List_ScrollItems.Clear();
    }

    public void Refresh(PlayData_Hero hero)
    {
        Release_Heroes();

        // Puts the table back at its fixed origin and zeroes the scroll view and clip offset, so
        // the rebuilt pages line up from an unscrolled view.
        Table.transform.localPosition = new Vector3(-280.0f, 273.0f, 0.0f);
        ScrollView.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        ScrollView.panel.clipOffset = Vector2.zero;
        // Removing the SpringPanel stops any running spring animation from moving the scroll view
        // away from the position just reset.
        if(ScrollView.GetComponent<SpringPanel>() != null) { 
            Destroy(ScrollView.GetComponent<SpringPanel>());
        }
        Debug.Log("HeroDetailView Refresh!!");

        StartHero = hero;
        // Invoke cannot pass arguments, so the hero is kept in StartHero and the rebuild runs
        // about 0.01 seconds later through Invoke_Refresh.
        Invoke("Invoke_Refresh", 0.01f);
    }

    void Invoke_Refresh()
    {
        // Reuses the parent saved by the previous Init call.
        Init(Parents_Control,StartHero);
    }

    public void Init(UIPopup_Contents_Unit_Info parents, PlayData_Hero startHero)
    {
        Parents_Control = parents;
        StartHero = startHero;
        
        ScrollView.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        Team_Position_Index = -1;
        IsIncludeTeam = false;
        IsCurrentTeam = false;

        Start_Position = -1;
        End_Position = -1;
        Tail_Position = -1;
        Head_Position = -1;

        Prev_Position = -1;
        Current_Position = -1;
        Vec3_Start = Vector3.zero;
        Table.transform.localPosition = new Vector3(-280.0f, 273.0f, 0.0f);
        if(List_ScrollItems.Count > 0) {
            Release_Heroes();
        }

        // The start hero's IsCurrentTeamSetting flag selects team mode or list mode for the whole
        // carousel until the next Init.
        IsCurrentTeam = StartHero.IsCurrentTeamSetting;
        if (IsCurrentTeam)
        {
            IsIncludeTeam = true;

            for (int i = 0; i < Document.PlayingData.Current_Team.List_HeroID.Count; ++i)
            {
                if (Document.PlayingData.Current_Team.List_HeroID[i] == StartHero.ID)
                {
                    Team_Position_Index = i;
                    break;
                }
            }

            int nStartIndex = StartHero.Inventory_Index;
            // Window of up to three slots on each side of the start slot. Example: five slots with
            // the hero in slot 1 gives head max(-2,0)=0 and tail min(4,4)=4, so slots 0 to 4 are
            // visited.
            int nHeadIndex = Mathf.Max((Team_Position_Index - 3), 0);
            int nTailIndex = Mathf.Min((Team_Position_Index + 3), Document.PlayingData.Current_Team.List_HeroID.Count - 1);
            int index = nTailIndex - nHeadIndex;
            Head_Position = nHeadIndex;
            Tail_Position = nTailIndex;

            for (int i = 0; i <= index; ++i)
            {
                int index_ = nHeadIndex + i;

                // Empty slots get no page, so the number of pages can be smaller than the slot
                // span.
                if (Document.PlayingData.Current_Team.List_HeroID[index_] == -1)
                {
                    continue;
                }

                PlayData_Hero hero = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[index_]);

                GameObject obj_DetailInfo = NGUITools.AddChild(Table.gameObject, Manager_MainUIResource.Instance.Prefab_HeroDetailInfo.gameObject);
                UIControl_HeroInformation ctrl_HeroInfo = obj_DetailInfo.GetComponent<UIControl_HeroInformation>();

                // In team mode the page receives its team slot index, not its position in the
                // window.
                ctrl_HeroInfo.Set_Data(this, hero, IsCurrentTeam, index_);

                List_ScrollItems.Add(ctrl_HeroInfo);
            }

            Prev_Position = Team_Position_Index;
            Current_Position = Team_Position_Index;
            // Counts the non-empty slots before the start slot, which is the number of pages to
            // the left of the start page. Example: slots 0 and 2 filled, slot 1 empty, start at
            // slot 2 gives nPages 1 and a table shift of -580.
            int nPages = 0;
            for (int s = nHeadIndex; s < Team_Position_Index; ++s)
            {
                if (Document.PlayingData.Current_Team.List_HeroID[s] != -1)
                    ++nPages;
            }
            Table.transform.localPosition = Table.transform.localPosition + new Vector3(-Scroll_Width * nPages, 0.0f, 0.0f);
            // Reposition lays the new children out in a row, then Recenter snaps the view onto the
            // nearest child.
            Table.Reposition();
            Table.GetComponent<UICenterOnChild>().Recenter();

            // Records the scroll position after centring; this is the only place it is set.
            Vec3_Start = ScrollView.transform.localPosition;
        }
        else
        {
            // AddRange copies the hero references into this view's own list, so later changes to
            // the party view's list do not change which heroes can be shown here.
            List_Heroes.AddRange(UIControl_PartyView_Scroll.Instance.List_Heroes);

            // If the start hero is not in the list, IndexOf gives -1, which yields head 0, tail
            // min(1, Count-1) and a Current_Position of -1.
            Start_Position = List_Heroes.IndexOf(StartHero);
            // Window of up to two heroes on each side. Example: ten heroes with the start at index
            // 1 gives head 0 and tail 3, four pages, and a table shift of 580*(0-1) = -580 so the
            // second page sits at the origin.
            int nHeadIndex = Mathf.Max((Start_Position - 2), 0);
            int nTailIndex = Mathf.Min((Start_Position + 2), List_Heroes.Count - 1);
            int index = nTailIndex - nHeadIndex;
            Head_Position = nHeadIndex;
            Tail_Position = nTailIndex;
            for (int i = 0; i <= index; ++i)
            {
                int d = nHeadIndex + i;

                PlayData_Hero hero = List_Heroes[d];

                GameObject obj_DetailInfo = NGUITools.AddChild(Table.gameObject, Manager_MainUIResource.Instance.Prefab_HeroDetailInfo.gameObject);
                UIControl_HeroInformation ctrl_HeroInfo = obj_DetailInfo.GetComponent<UIControl_HeroInformation>();

                // In list mode the page receives its position in the initial window.
                ctrl_HeroInfo.Set_Data(this, hero, IsCurrentTeam, i);

                List_ScrollItems.Add(ctrl_HeroInfo);
            }

            Prev_Position = Start_Position;
            Current_Position = Start_Position;
            Table.transform.localPosition = Table.transform.localPosition + new Vector3(Scroll_Width * (nHeadIndex - Start_Position), 0.0f, 0.0f);
            Table.Reposition();
            Table.GetComponent<UICenterOnChild>().Recenter();
        }
    }

    /// <summary>
    /// Runs after all Update calls so that it reads the scroll view position after this frame's
    /// drag or spring movement.
    /// </summary>
    void LateUpdate()
    {
        // Scroll offset in pages: the negated x divided by the clip width, then pushed 0.5 away
        // from zero so the int cast rounds to the nearest page. Example: x = -870 with width 580
        // gives 1.5, then 2.0, then page 2.
        float fPos = -ScrollView.transform.localPosition.x / ScrollView.panel.baseClipRegion.z;
        if (fPos < 0)
        {
            fPos -= 0.5f;
        }
        else
        {
            fPos += 0.5f;
        }
        if(IsCurrentTeam) {
            // The page offset counts only filled slots, so Get_TeamSlot walks that many filled
            // slots from the start slot.
            Current_Position = Get_TeamSlot((int)(fPos));
        } else {
            Current_Position = (int)(fPos) + Start_Position;
        }

        if (Prev_Position != Current_Position)
        {
            // Out-of-range positions return before Prev_Position is updated, so the parent is not
            // notified and the same check repeats on every frame.
            if (Current_Position < 0)
            {
                return;
            }
            if (IsCurrentTeam)
            {
                // Team mode ignores indices past the end of the team list.
                if (Current_Position >= Document.PlayingData.Current_Team.List_HeroID.Count)
                {
                    return;
                }
            }
            else
            {
                if (Current_Position >= List_Heroes.Count)
                {
                    return;
                }
            }

            if (IsCurrentTeam == true)
            {
            }
            else
            {
                // Reaching the leftmost built page while earlier heroes exist adds the previous
                // hero in front, then drops pages from the right end so at most five remain.
                if (Current_Position == Head_Position)
                {
                    if (Head_Position > 0)
                    {
                        PlayData_Hero hero = List_Heroes[Head_Position - 1];

                        GameObject obj_DetailInfo = NGUITools.AddChild(this.Table.gameObject, Manager_MainUIResource.Instance.Prefab_HeroDetailInfo.gameObject);
                        UIControl_HeroInformation ctrl_HeroInfo = obj_DetailInfo.GetComponent<UIControl_HeroInformation>();

                        ctrl_HeroInfo.Set_Data(this, hero, IsCurrentTeam, -1);

                        // The new page is placed by hand one Scroll_Width to the left of the
                        // current first page, since the table is not repositioned here.
                        ctrl_HeroInfo.transform.localPosition = List_ScrollItems[0].transform.localPosition + new Vector3(-Scroll_Width, 0.0f, 0.0f);
                        Head_Position--;

                        List_ScrollItems.Insert(0, ctrl_HeroInfo);

                        Debug.LogWarning("앞에 생성했어!! : " + List_ScrollItems.Count);
                        // Each page removed from the right end lowers Tail_Position by one so the
                        // window indices stay in step with the list.
                        if (List_ScrollItems.Count > 5)
                        {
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
                    // Mirror of the head case: adds the next hero after the last page and trims
                    // from the left, raising Head_Position for each page removed.
                    if (Tail_Position < List_Heroes.Count - 1)
                    {
                        PlayData_Hero hero = List_Heroes[Tail_Position + 1];

                        GameObject obj_DetailInfo = NGUITools.AddChild(this.Table.gameObject, Manager_MainUIResource.Instance.Prefab_HeroDetailInfo.gameObject);
                        UIControl_HeroInformation ctrl_HeroInfo = obj_DetailInfo.GetComponent<UIControl_HeroInformation>();

                        ctrl_HeroInfo.Set_Data(this, hero, IsCurrentTeam, -1);

                        ctrl_HeroInfo.transform.localPosition = List_ScrollItems[List_ScrollItems.Count - 1].transform.localPosition + new Vector3(Scroll_Width, 0.0f, 0.0f);

                        Tail_Position++;

                        List_ScrollItems.Add(ctrl_HeroInfo);

                        if (List_ScrollItems.Count > 5)
                        {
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

            // Reached only for in-range positions that differ from the last reported one.
            Parents_Control.OnChanged_Current_Hero();
        }
    }

    /// <summary>
    /// Walks |offset| filled slots from Team_Position_Index in the direction of the offset's sign,
    /// skipping -1 slots on each step. Example: IDs [5,-1,7,9], start slot 0, offset 1 steps to
    /// slot 1, skips it, and returns 2. An offset of 0 returns the start slot, and the result can
    /// fall outside the list when the walk runs off an end.
    /// </summary>
    private int Get_TeamSlot(int offset)
    {
        var ids = Document.PlayingData.Current_Team.List_HeroID;
        int slot = Team_Position_Index;
        int step = offset < 0 ? -1 : 1;
        for (int n = offset * step; n > 0; --n)
        {
            do { slot += step; } while (slot >= 0 && slot < ids.Count && ids[slot] == -1);
        }
        return slot;
    }

    /// <summary>
    /// Asks each built page to refresh its own display.
    /// </summary>
    public void Update_UI()
    {
        for (int i = 0; i < this.List_ScrollItems.Count; ++i)
        {
            this.List_ScrollItems[i].Update_UI();
        }
    }
}
