/*
 * Singleton that gives scripts one shared place to reach the UI prefabs assigned to its fields.
 */
using UnityEngine;

public class Manager_MainUIResource : MonoBehaviour {

    private	static Manager_MainUIResource	m_this	= null;
    public static Manager_MainUIResource    Instance { get { return m_this; } }
    /// <summary>
    /// A duplicate destroys itself, so Instance always points to the first one and its prefab
    /// references. Unlike Manager_Game, it does not call DontDestroyOnLoad.
    /// </summary>
    void    Awake () {
        if (Instance != null) {
            Destroy(this.gameObject);
            return;
        }
        m_this	= this;
    }
    
	public	UIControl_HeroInformation		Prefab_HeroDetailInfo		= null;
	public	UIScrollItem_Item_Detail		Prefab_ItemPage_ScrollItem	= null;
	public	UIControl_ItemDetailView		Prefab_Item_ScrollView		= null;
	public	UIControl_Item_UpgradeView		Prefab_Item_UpgradeView		= null;
	public	UIScrollItem_Quest				Prefab_ScrollItem_Quest		= null;
    public UIScrollItem_Mail Prefab_ScrollItem_Mail = null;
	public	UIScrollItem_Item				Prefab_ScrollItem_Item		= null;
	public	UIScrollItem_Unit				Prefab_ScrollItem_Unit		= null;
    public  UIControl_SimpleReward          Prefab_SimpleReward         = null;
    public UIScrollItem_TimeAttack Prefab_ScrollItem_TimeAttack = null;
    public UIScrollItem_Unit_Info Prefab_ScrollItem_UnitInfomation = null;
    public UISprite Prefab_Spr_Select_Hero = null;
      public UISprite Prefab_Spr_Select_Item = null;
}
