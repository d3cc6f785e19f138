/*
 * Shows the guild boss popup. Init casts the parent to the guild control, looks up unit 8100 and
 * spawns a unit prefab under Pos_Guild_Boss to show it in 3D. Closing destroys that spawned
 * object.
 */
using UnityEngine;

public class UIPopup_Contents_GuildBoss : UIPopup_Contents
{
	public GameObject 		Pos_Guild_Boss;
	public UIItem_Unit		UnitObj_Boss;

	private UIControl_0900_Guild	Parents_Guild;

	public void Init_PopupGuildBoss( UIControl parents )
	{
		Parents_Guild = (UIControl_0900_Guild)parents;

		int hostID = 8100;
		Data_Unit host = Document.Data.Get_UnitData( hostID );

		GameObject obj = NGUITools.AddChild( Pos_Guild_Boss, Manager_Popup.Instance.Prefab_ItemUnit.gameObject );
		this.UnitObj_Boss = obj.GetComponent<UIItem_Unit>();
		this.UnitObj_Boss.Set_3DHero( this, host, 180, false );
	}


	public override void OnClick_Close ()
	{
		base.OnClick_Close ();
		Destroy(UnitObj_Boss.gameObject);
	}

}
