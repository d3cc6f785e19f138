/*
 * Keeps a horizontally scrolling hero list light by creating at most View_Max plus 2·Have_Gap item
 * objects and recycling them as the view moves. List_ScrollItem has one slot per hero in the
 * shared List_Heroes: an item where one is spawned, null elsewhere. Head and Tail track the lowest
 * and highest filled slots. LateUpdate derives the visible index range from the panel offset,
 * moves Have_Gap items from one end to the other, and rebinds them to the heroes at their new
 * indexes. Selections are stored by hero index and reapplied on every rebind. Set_ScrollView must
 * run first to build the slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_HeroList : MonoBehaviour
{
	public UIScrollItem_Unit Prefab_ScrollItem;
	public UIGrid Grid;
	public UIScrollView ScrollView_PartyNew;
	
	public List<UIScrollItem_Unit> List_ScrollItem;
	
	public List<PlayData_Hero> List_Heroes
	{
		// The list belongs to the scroll singleton, so Remove_Item's removal changes it for every
		// reader.
		get { return UIControl_PartyView_Scroll.Instance.List_Heroes; }
	}	
	
	/// <summary>
	/// Number of cells that fit across the panel, rounded to the nearest whole cell.
	/// </summary>
	public int	View_Max;
	public int	Head;
	public int  Tail;
	
	public int Current_View_Min;
	public int Current_View_Max;
	
	/// <summary>
	/// Number of spare items kept beyond each edge of the visible range, and also the number moved
	/// per recycle step.
	/// </summary>
	private int	Have_Gap = 2;

	/// <summary>
	/// Stores hero indexes rather than items, so selections survive recycling.
	/// </summary>
	public List<int> List_Selected_Indexes = new List<int>();

	public void Set_ScrollView()
	{
		Debug.Log("Set_ScrollView!!!!!!!!!!!!! : " + List_Heroes.Count);
	
		RemoveAll();
	
		List_ScrollItem.Clear();
		// For example, a panel width of 500 and a cell width of 120 give 500/120+0.5 = 4.67, so
		// View_Max is 4 and the first 4+2·2 = 8 heroes get items.
		View_Max = (int)(ScrollView_PartyNew.panel.width/Grid.cellWidth + 0.5f);
		Current_View_Max = View_Max;
		Head = 0;
		
		
		for(int i=0; i<List_Heroes.Count; i++) {
			UIScrollItem_Unit newObj_ScrollItem = null;
			
			// Heroes past that range get a null slot, which keeps List_ScrollItem index-aligned
			// with List_Heroes.
			if(i < View_Max + Have_Gap * 2) {
	            newObj_ScrollItem = Instantiate(Prefab_ScrollItem) as UIScrollItem_Unit;
				
				newObj_ScrollItem.Set_Data(UIControl_PartyView_Scroll.Instance.Parents_Control, 
										   UIControl_PartyView_Scroll.Instance, 
				                           List_Heroes[i], 
				                           UIControl_PartyView_Scroll.Instance.ViewType, 
				                           true);
				//!! Scroll Move tool.				
				newObj_ScrollItem.name = string.Format("partyview_item_{0:000}", i);
				newObj_ScrollItem.transform.parent = Grid.transform;
				newObj_ScrollItem.transform.localScale = Vector3.one;
				
				Tail = i;
				// Ends as the smaller of View_Max and the last spawned index, which covers lists
				// shorter than the view.
				Current_View_Max = Mathf.Min(View_Max, i);
			}
		
			//!! Scroll Tool.
			List_ScrollItem.Add(newObj_ScrollItem);
		}
	
		Grid.Reposition();
		ScrollView_PartyNew.ResetPosition();
	}
	
	public void RemoveAll()
	{
		Debug.Log("Remove All!");
		for(int i=0; i<List_ScrollItem.Count; i++) {
			if(List_ScrollItem[i] != null) {
				// DestroyImmediate removes the items at once, before Set_ScrollView adds new
				// children to the grid.
				DestroyImmediate(List_ScrollItem[i].gameObject);
			}
		}

		List_ScrollItem.Clear();

		Have_Gap = 2;
		View_Max = 0;
		Head = 0;
		Tail = 0;
		Current_View_Min = 0;
		Current_View_Max = 0;
		List_Selected_Indexes.Clear();
	}
	
	public void Reposition()
	{
		Grid.Reposition();
		ScrollView_PartyNew.ResetPosition();
	}
	
	public void Set_Select_Hero(PlayData_Hero hero, bool isSelect)
	{
		// The hero's index is recorded even when its slot holds no item. Refresh or LateUpdate
		// then applies the selection once an item is bound there.
		int find_index = List_Heroes.IndexOf(hero);
		
		if(isSelect) {
			if(List_Selected_Indexes.IndexOf(find_index) == -1) {
				if(List_ScrollItem[find_index] != null) {
					List_ScrollItem[find_index].Set_Select(isSelect);
				}
				
				List_Selected_Indexes.Add(find_index);
			}
		}
		else {
			if(List_Selected_Indexes.IndexOf(find_index) != -1) {
				if(List_ScrollItem[find_index] != null) {
					List_ScrollItem[find_index].Set_Select(isSelect);
				}
				
				List_Selected_Indexes.Remove(find_index);
			}
		}
	}

	public void Refresh()
	{
		// Head starts at the count and Tail at 0 so that the min/max below yield the lowest and
		// highest filled slots.
		Head = List_ScrollItem.Count;
		Tail = 0;

		// The two lists must stay the same length; Remove_Item keeps them aligned by removing from
		// both.
		if(List_ScrollItem.Count != List_Heroes.Count) {
			Debug.Log(List_ScrollItem.Count + " / " + List_Heroes.Count);
			Debug.LogError("에러 발생 찾아줘!!");
		}

		for(int i=0; i<List_ScrollItem.Count;i++) {
			if(List_ScrollItem[i] != null) {
				List_ScrollItem[i].Set_Data(UIControl_PartyView_Scroll.Instance.Parents_Control, 
										    UIControl_PartyView_Scroll.Instance, 
				                            List_Heroes[i], 
				                            UIControl_PartyView_Scroll.Instance.ViewType, 
				                            true);
				                            
				// Each item is placed at index times cell width, so a recycled item lands in its
				// hero's cell whatever was removed before it.
				List_ScrollItem[i].transform.localPosition = new Vector3(i * Grid.cellWidth, 0, 0);
				List_ScrollItem[i].name = string.Format("partyview_item_{0:000}", i);
				
				Head = Mathf.Min(i, Head);
				Tail = Mathf.Max(i, Tail);
				
				if(List_Selected_Indexes.IndexOf(i) == -1 && List_ScrollItem[i].IsSelected) {
					List_ScrollItem[i].Set_Select(false);					
				}
				else if(List_Selected_Indexes.IndexOf(i) != -1 && !List_ScrollItem[i].IsSelected) {
					List_ScrollItem[i].Set_Select(true);
				}
			}		
		}
	}
	
	public void Reset()
	{
	
	}
	
	public void Remove_Item(int nIndex)
	{
		//List
		Debug.Log("Remove_Item : " + nIndex);
		List_Heroes.RemoveAt(nIndex);
		List_Selected_Indexes.Remove(nIndex);
		// Selected indexes above the removed one shift down by one. Removing 3, for example, turns
		// the selection {2,5} into {2,4}.
		for(int s=0; s<List_Selected_Indexes.Count; s++) {
			if(List_Selected_Indexes[s] > nIndex) List_Selected_Indexes[s]--;
		}
		
		bool Find_Insert = false;
		
		if ( List_ScrollItem.Count < nIndex )
			return;

		// The removed slot's item is kept for reuse if possible. It moves into the first empty
		// slot from Head downward, then into one from Tail upward, and is destroyed only if no
		// empty slot exists. Refresh then rebinds all items to the shifted heroes.
		if(List_ScrollItem[nIndex] != null) {
			// Head 
			for(int i=Head; i>=0; i--) {
				if(List_ScrollItem[i] == null) {
					List_ScrollItem[i] = List_ScrollItem[nIndex];
					List_ScrollItem[nIndex] = null;
					
					Find_Insert = true;
					break;
				}
			}
			
			// Tail 
			if(!Find_Insert) {
				// The bound comes from the already shortened hero list.
				for(int i=Tail; i<UIControl_PartyView_Scroll.Instance.List_Heroes.Count; i++) {
					if(List_ScrollItem[i] == null) {
						List_ScrollItem[i] = List_ScrollItem[nIndex];
						List_ScrollItem[nIndex] = null;
						
						Find_Insert = true;
						break;
					}
				}		
			}

			if(!Find_Insert)
			{// Null
				DestroyImmediate(List_ScrollItem[nIndex].gameObject);
			}
		}
					
		List_ScrollItem.RemoveAt(nIndex);
		
		Refresh();
	}

	void LateUpdate()
	{	
		// For example, a panel x of -600 with a cell width of 120 gives a min of 600/120-0.5 =
		// 4.5, so 4. With a panel width of 500, max = (600+500)/120+0.5 = 9.67, so 9, capped at
		// the last slot.
		int Curr_Min = Mathf.Max(0, (int)(-ScrollView_PartyNew.panel.gameObject.transform.localPosition.x/Grid.cellWidth - 0.5f));
		int Curr_Max = Mathf.Min((int)((-ScrollView_PartyNew.panel.gameObject.transform.localPosition.x + ScrollView_PartyNew.panel.width)/Grid.cellWidth + 0.5f),
									  List_ScrollItem.Count-1);
		int curr_head = Head;
		int curr_tail = Tail;
		
		int HeroViewGridMax = Have_Gap + Have_Gap/2;
		
		// Scrolling right moves items once the visible start is Have_Gap or more past Head. The
		// Have_Gap lowest items go just past Tail; with Head 0 and Tail 7, slots 0 and 1 become 8
		// and 9.
		if(Current_View_Min < Curr_Min) {
			if( Curr_Min-Head >= Have_Gap ) { // 기본 갭
				for(int f=curr_head, advance=1; f<curr_head+Have_Gap; f++, advance++) {
					int towards = curr_tail + advance;
					
					// At the end of the list the moves stop, and Head and Tail change only for
					// items that actually moved.
					if(towards < List_ScrollItem.Count) {
						List_ScrollItem[towards] = List_ScrollItem[f];
						List_ScrollItem[f] = null;
												
						List_ScrollItem[towards].transform.localPosition = new Vector3(towards * Grid.cellWidth, 0, 0);
						List_ScrollItem[towards].Set_Data(UIControl_PartyView_Scroll.Instance.Parents_Control, 
												   UIControl_PartyView_Scroll.Instance, 
					                              List_Heroes[towards], 
					                              UIControl_PartyView_Scroll.Instance.ViewType, 
					                              true);
					                              
					    List_ScrollItem[towards].name = string.Format("partyview_item_{0:000}", towards);

						Tail = towards;
						Head++;
						
						if(List_Selected_Indexes.IndexOf(towards) == -1 && List_ScrollItem[towards].IsSelected) {
							List_ScrollItem[towards].Set_Select(false);					
						}
						else if(List_Selected_Indexes.IndexOf(towards) != -1 && !List_ScrollItem[towards].IsSelected) {
							List_ScrollItem[towards].Set_Select(true);
						}
					}
				}
				
				// Makes the NGUI scroll view recompute its content bounds after items change
				// position.
				ScrollView_PartyNew.InvalidateBounds();
			}
		}
		else if(Current_View_Max > Curr_Max) {
			// Scrolling left moves items once Tail is Have_Gap or more past the visible end. The
			// Have_Gap highest items go just below Head; with Head 2 and Tail 9, slots 9 and 8
			// become 1 and 0.
			if(Tail - Curr_Max >= Have_Gap) {
				// This loop runs Have_Gap times (f down to curr_tail-Have_Gap+1), the same number
				// of items as in the rightward branch.
				for(int f=curr_tail, advance=1; f>curr_tail-Have_Gap; f--, advance++) {
					int towards = curr_head - advance;
					
					if(towards >= 0) {
						List_ScrollItem[towards] = List_ScrollItem[f];
						List_ScrollItem[f] = null;
						
						List_ScrollItem[towards].transform.localPosition = new Vector3(towards * Grid.cellWidth, 0, 0);
						List_ScrollItem[towards].Set_Data(UIControl_PartyView_Scroll.Instance.Parents_Control, 
												   UIControl_PartyView_Scroll.Instance, 
						                                  List_Heroes[towards], 
						                                  UIControl_PartyView_Scroll.Instance.ViewType, 
						                                  true);
						                                  
						List_ScrollItem[towards].name = string.Format("partyview_item_{0:000}", towards);
	
						Head = towards;
						Tail--;
					
						if(List_Selected_Indexes.IndexOf(towards) == -1 && List_ScrollItem[towards].IsSelected) {
							List_ScrollItem[towards].Set_Select(false);					
						}
						else if(List_Selected_Indexes.IndexOf(towards) != -1 && !List_ScrollItem[towards].IsSelected) {
							List_ScrollItem[towards].Set_Select(true);
						}
					}
				}
				
				ScrollView_PartyNew.InvalidateBounds();
			}		
		}
	
		// Stored so the next frame compares against this range to tell the scroll direction.
		Current_View_Min = Curr_Min;
		Current_View_Max = Curr_Max;
	}
}
