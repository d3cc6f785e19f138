using UnityEngine;

/// <summary>
/// Base of the rows a UIDraggablePanel2 makes. ListItem is the panel row showing this script (its
/// Target is this row's GameObject) and Index the entry index that row shows; the list screens hand
/// them back to the panel (Get_MailReward(ListItem), RemoveItem(Index)).
/// </summary>
public class cUIScrollListBase : UIControl
{
	public UIListItem ListItem;
	public int Index = -1;
}
