/*
 * Lists the player's daily events in a draggable scroll panel each time the panel is entered.
 * OnPanel_Enter shows the empty-state object when there are no events and starts Make_List.
 * Make_List clears the list, initialises it with the event count and a callback, then resets its
 * position, and the callback binds each list item to the event at its index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 매일 열리는 이벤트.
/// </summary>
public class UIPopup_Contents_DailyEvent : UIPopup_Contents
{
	public GameObject NoneEventDesc = null;
	public UIDraggablePanel2 Current_List = null;
	public List<PlayData_DailyEvent> List_DailyEvent = new List<PlayData_DailyEvent>( );

	public override void OnPanel_Enter()
	{
		base.OnPanel_Enter();

		if( Document.PlayingData.List_DailyEvent.Count < 1 ) NoneEventDesc.SetActive( true );
		else NoneEventDesc.SetActive( false );

		StartCoroutine( Make_List() );
	}

	IEnumerator Make_List()
	{
		Current_List.RemoveAll();

		// The short waits between clearing, filling and repositioning spread these three steps
		// across separate frames.
		yield return new WaitForSeconds( 0.02f );

		Current_List.Init( Document.PlayingData.List_DailyEvent.Count, ChangeIndexDelegate_DailyEventList );

		yield return new WaitForSeconds( 0.02f );

		Current_List.ResetPosition();
	}

	void Invoke_ScrollList()
	{
		Current_List.transform.localPosition = new Vector3( 0, 0, 0 );
		Current_List.panel.clipOffset = new Vector2( 0, 0);
	}

	void ChangeIndexDelegate_DailyEventList(UIListItem item, int nIndex)
	{
		UIScrollItem_DailyEvent uis = item.Target.GetComponent<UIScrollItem_DailyEvent>();
		uis.Set_Data( this, Document.PlayingData.List_DailyEvent[nIndex] );
	}

}
