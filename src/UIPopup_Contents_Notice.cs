/*
 * Lists new notices. On panel entry the shared notice list is sorted by ascending Order. A
 * coroutine then adds one scroll item per notice under the table, repositions the table, waits a
 * frame and resets the scroll view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_Contents_Notice : UIPopup_Contents
{

	public GameObject				Panel_ScrollList;
	public GameObject				Prefab_ScollItem;
	public UIScrollView				ScrollView;
	public UITable					Table;

	public UIScrollItem_Notice		Prefab_Notice;
	public List<UIScrollItem_Notice> 		ScrollItems = new List<UIScrollItem_Notice>();

	public static int Height_NewNotice = 44;
	public static int Padding = 4;




	public override void OnPanel_Enter ()
	{
		base.OnPanel_Enter ();

		Document.PlayingData.List_NewNotice.Sort ( Sort_NoticeList );

		StartCoroutine( Set_List() );
	}

	IEnumerator Set_List()
	{
		int i = 0;
		while ( i < Document.PlayingData.List_NewNotice.Count ) 
		{
			GameObject createObj = NGUITools.AddChild( Table.gameObject, this.Prefab_Notice.gameObject );
			UIScrollItem_Notice noticeItem = createObj.GetComponent<UIScrollItem_Notice>();

			noticeItem.name = string.Format( "ScrollItem_Notice_{0:000}", i );
			noticeItem.Set_Data( this, Document.PlayingData.List_NewNotice[i] );
			ScrollItems.Add ( noticeItem );

			i++;
		}

		Table.Reposition();

		// Yielding defers ResetPosition to a later frame, after Reposition has laid out the new
		// items.
		yield return 0;
		ScrollView.ResetPosition();
	}

	int Sort_NoticeList( PlayData_NewNotice a, PlayData_NewNotice b)
	{
		// Equal Order values compare as 0, and List.Sort is not stable, so notices that share an
		// Order may appear in any relative order.
		if ( a.Order < b.Order ) {
			return -1;
		}
		if ( a.Order > b.Order ) {
			return 1;
		}
		return 0;
	}
}
