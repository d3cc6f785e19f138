/*
 * Lists guild rankings in a scroll view and highlights the selected entry. Init requests the
 * ranking list. On a successful reply the list is copied from Document.PlayingData, the first
 * guild is selected and shown in the parent's info panel, and the scroll view is built with
 * ChangeIndexDelegate filling each row. Selecting a row moves the highlight sprite to a fixed row
 * offset.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIControl_9202_Tap_GuildRanking : UIControl_Guild
{
	public UIDraggablePanel2 ScrollView_GuildRank;
	public UISprite		Spr_Select;

	public List<PlayData_GuildInfo> List_GuildInfo = new List<PlayData_GuildInfo>();

	int		nSelect = -1;
	/// <summary>
	/// Row spacing in pixels: the highlight's y is 198 - nSelect * 104, so row 0 sits at 198 and
	/// row 2 at -10.
	/// </summary>
	int 	nGap = 104;

	public override void Init (UIControl_9200_HaveGuild parents)
	{
		base.Init (parents);
		Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Ranking_List, new Network_Result(Result_Network));
	}

	public override void Result_Network (Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		Debug.Log ( name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " +  objResultData);
		if(error < 0)	return;

		if( msg == Network_Message_Type.Guild_Ranking_List)
		{
			List_GuildInfo.Clear();
			List_GuildInfo.AddRange ( Document.PlayingData.List_GuildInfo );

			nSelect = 0;
			Set_GuildInfo ( null, List_GuildInfo[0]);
			ScrollView_GuildRank.Init( List_GuildInfo.Count, ChangeIndexDelegate );
		}
	}

	public void Set_GuildInfo ( UIScrollItem_GuildInfo item, PlayData_GuildInfo info )
	{
		Parents_Control.Control_GuildInfo.Set_Data ( info );
		// A null item, as on the first reply, keeps the current nSelect.
		if ( item != null ) nSelect = item.Index;
		Set_SelectSprite ();
	}

	public void ChangeIndexDelegate(UIListItem item, int index)
	{
		UIScrollItem_GuildInfo itemGuild = item.Target.GetComponent<UIScrollItem_GuildInfo>();
		itemGuild.Set_Data ( this, List_GuildInfo[index], index );

		// Rows are refilled as the view scrolls, so the highlight is placed again whenever the
		// selected index is filled.
		if( index == nSelect )
		{
			Debug.Log ( nSelect + " == " + index );
			Set_SelectSprite ();
		}
	}

	void Set_SelectSprite ()
	{
		Spr_Select.transform.localPosition = new Vector3 ( 0, 198 - (nSelect * nGap) );
	}
}
