/*
 * Shows a content-unlock popup chosen by HasOpenPopup. Values below 3 show the boss panel with
 * unit 8100 + value × 100, its world name and an image sized from the xValue/yValue tables, then
 * close themselves after 2.5 seconds. Other values show the normal panel with a 512×330 image and
 * stay open until closed.
 */
using UnityEngine;

/// <summary>
///  정식 런칭시 컨텐츠 해금 팝업
/// </summary>
public class UIPopup_Contents_OpenContents : UIPopup_Contents
{
	public OpenPopup_Type type;

	public GameObject BossContents;
	public UITexture Texture_Boss;
	public UILabel Text_Boss_Name;
	public UILabel Text_Boss_World;
	
	public GameObject NormalContetns;
	public UITexture Texture_Normal;
	
	public override void OnPanel_Enter ()
	{
		base.OnPanel_Enter ();

		Manager_Sound.Instance.PlaySound( SOUND_EFFECT.SND_UI_003_POPUPOPEN );

		type = (OpenPopup_Type)Document.PlayingData.HasOpenPopup;
		
		if( ((int)type) < 3 )
		{
			// 보스 컨텐츠
			int[] xValue	= new int[]{ 238, 192, 243, 177 };
			int[] yValue	= new int[]{ 147, 181, 193, 171 };

			BossContents.SetActive(true);
			NormalContetns.SetActive(false);

			// For type 1 the boss unit ID is 8100 + 100 = 8200, and the image is sized 192 by 181.
			int bossUnitID = 8100 + (int)type * 100;
			Data_Unit bossUnit = Document.Data.Get_UnitData( bossUnitID );
			
			Data_World world = Document.Data.Find_World( (int)type );
			
			Debug.Log ( string.Format( "{0}, {1}", Document.Get_HashText_Name( world ), Document.Get_HashText_Name(bossUnit) ) );
			
			Text_Boss_Name.text = Document.Get_HashText_Name( bossUnit );
			Text_Boss_World.text = Document.Get_HashText_Name( world );
			// The file name uses the value as two digits, so 2 gives ui_img_open_02.png.
			Manager_Icon.Instance.Set_Resource_Icon( Texture_Boss, string.Format("ui_img_open_{0:00}.png",Document.PlayingData.HasOpenPopup), xValue[(int)type], yValue[(int)type] );
			
			Invoke( "Close", 2.5f );
		}
		else
		{
			// 일반 컨텐츠
			BossContents.SetActive(false);
			NormalContetns.SetActive(true);

			Manager_Icon.Instance.Set_Resource_Icon( Texture_Normal, string.Format("ui_img_open_{0:00}.png",Document.PlayingData.HasOpenPopup), 512, 330 );
		}

		
	} // end of OnPanel_Enter

	/// <summary>
	/// Invoke calls this method by name, so renaming it stops the boss panel from closing by
	/// itself.
	/// </summary>
	void Close()
	{
		this.OnClick_Close();
	}
}
