/*
 * Holds the item controls of one shop category and passes purchase requests up to the shop popup;
 * Set_Data gives every item its category and list index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity can show and save the width and height in the inspector.
/// </summary>
[System.Serializable]
public class ShopIconSize
{
    public int width;
    public int height;
};

public class UIControl_ShopCategory : MonoBehaviour
{
    public UIPopup_Contents_Shop Parents_Control = null;

    public UIControl_ShopItem_Empty SlotIcon;

    public ShopIconSize IconSize;

    public List<UIControl_ShopItem> List_ShopItems = new List<UIControl_ShopItem>();

    public Shop_Category Categroy = Shop_Category.None;

        
    /// <summary>
    /// Each shop item gets its own index in List_ShopItems, while the optional SlotIcon always gets
    /// index 0.
    /// </summary>
    public void Set_Data(UIPopup_Contents_Shop parents, Shop_Category category)
    {
        Parents_Control = parents;
        Categroy = category;

        for(int i = 0; i < List_ShopItems.Count; i++)
        {
            List_ShopItems[i].Set_Data(this, Categroy, i);
        }
        
        // Unity's object bool check skips SlotIcon when it is unassigned or destroyed.
        if(SlotIcon)
            SlotIcon.Set_Data(this, Categroy, 0);
    }

    public void Buy_Package(PlayData_Shop_Package package)
    {
        Parents_Control.Buy_ShopPackage(package);
    }

	/// <summary>
	/// Forwards to the parent's Buy_ShopPackage10 handler rather than Buy_ShopPackage.
	/// </summary>
	public void Buy_Package10(PlayData_Shop_Package package)
    {
        Parents_Control.Buy_ShopPackage10(package);
    }

};
