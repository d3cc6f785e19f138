/*
 * Fills the popup shown when one equipment item is obtained. It plays a sound, passes the item to
 * the item slot, shows the set mark only when set data exists for the item, and colours the title
 * sprite, name and background by grade. Option labels are then filled from the DB options for the
 * item ID.
 */
using UnityEngine;

public class UIPopup_Contents_Get_Item : UIPopup_Contents
{
	public PlayData_ItemEquip 	PlaydataEquip;

	public UISprite				Spr_TitleGrade;
	public UILabel 				Text_ItemName;
	public UITexture			Texture_BG;
	public UISprite 			Spr_SetMark;
	public UIScrollItem_Item	Obj_Equip_Item;
	public UILabel[]			Text_ItemOptions;

	int	nTargetGrade;
	int	nNetworkStatus;



	public void Init_Popup_GetEquip( UIControl parents, PlayData_ItemEquip equip )
	{
		Manager_Sound.Instance.PlaySound( SOUND_EFFECT.D3_HP_DRINK_POTION );

		Parents_Control = parents;

		this.PlaydataEquip = equip;
		Obj_Equip_Item.Set_Data( this, equip, false, false );
		Data_SetItem setItemData = Document.Data.Get_SetItemData( PlaydataEquip.Data );
		if ( setItemData != null ) {
			Spr_SetMark.gameObject.SetActive( true );
		}
		else {
			Spr_SetMark.gameObject.SetActive( false );
		}
		Text_ItemName.color = Color.white;
		Spr_TitleGrade.Set_ChangeSprite( string.Format("grade_{0:00}", equip.Grade) );
		// An item with Force_Count 3 reads "+3" followed by the bracketed grade colour code and
		// the name, while an item with 0 drops the prefix.
		if ( equip.Force_Count == 0 ) {
			Text_ItemName.text = string.Format( "[{0}]{1}", Util.Str_Grade_Color[equip.Grade], Document.Get_HashText_Name(equip.Data) );
		} else {
			Text_ItemName.text = string.Format( "+{0}[{1}] {2}", equip.Force_Count, Util.Str_Grade_Color[equip.Grade], Document.Get_HashText_Name(equip.Data) );
		}
		Texture_BG.color = Util.Get_GradeColor(equip.Grade);


		var options = DB.Instance.Get_ItemOptions( equip.ID );
		// Labels are filled in order and any label past the option count is blanked, so two
		// options and four labels fill labels 0 and 1 and clear labels 2 and 3.
		for ( int i = 0; i < Text_ItemOptions.Length; i++ ) {
			if ( i < options.Count ) {
				Text_ItemOptions[i].text = Util.Get_OptionNameValue(options[i]);
				continue;
			}

			Text_ItemOptions[i].text = string.Empty;
		}
	}
}
