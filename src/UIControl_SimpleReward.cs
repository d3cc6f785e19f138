/*
 * Shows one reward with its icon and count, and a name that stays hidden until the entry is
 * clicked.
 */
using UnityEngine;

public class UIControl_SimpleReward : MonoBehaviour
{
	public UITexture Texture_Reward;
	public UILabel Text_Count;
	public UILabel Text_Name;

	public void Set_Data( Data_PVP_Reward_Item item )
	{
		 Manager_Icon.Instance.Set_IconByRewardType( Texture_Reward, item.PacakageType, item.ItemIndex, 100, 100 );

         // Non-item rewards look up their name by the integer value of PacakageType instead of
         // ItemIndex.
         if (item.PacakageType == Item_Type.Item)
             Text_Name.text = Document.Get_HashText_Name(Document.Data.Find_ItemByIndex(item.ItemIndex));
         else
             Text_Name.text = Document.Get_HashText_Name(Document.Data.Find_ItemByIndex((int)item.PacakageType));

         Text_Name.alpha = 0;
		 Text_Count.text = string.Format( "x{0:#,###,##0}", item.Reward_Count );
	}

	public void OnClick_This( )
	{
		Text_Name.alpha = 1;

		// The name shows at once, then fades to alpha 0 over 1 second after a 0.5 second delay.
		TweenAlpha tween = TweenAlpha.Begin( Text_Name.gameObject, 1, 0 );
		tween.delay = 0.5f;
	}
}
