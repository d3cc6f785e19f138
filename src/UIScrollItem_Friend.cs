/*
 * Shows one friend's four hero faces with a check mark in the boss friend popup and reports
 * toggles back to it. Temp_Set also registers this item in the popup's ScrollItem_Friend array at
 * its index.
 */
using UnityEngine;

public class UIScrollItem_Friend : cUIScrollListBase
{
    public UITexture[] Spr_UnitFace;
    public UISprite My_Checkbox;

    public int FriendList_Index = -1;
    UIPopup_Contents_Boss_Friend boss_friend = UIPopup_Contents_Boss_Friend.Instance;

    public void Temp_Set(int _index, UIControl parentsControl, bool bChecked)
    {
        Parents_BossPopup = (UIPopup_Contents_Boss_Friend)parentsControl;
        FriendList_Index = _index;
        for (int i = 0; i < 4; i++)
        {
            // Row 1 of the friend's entry holds the hero ids, and each is multiplied by ten for
            // the icon index, e.g. 5 becomes icon_hero_0050.png.
            string szIconFile = string.Format("icon_hero_{0:0000}.png", ((boss_friend._friend_temp[_index])[1, i] * 10) );
            Manager_Icon.Instance.Set_Resource_Icon(Spr_UnitFace[i], szIconFile, 62, 62);
        }
        My_Checkbox.enabled = bChecked;
        boss_friend.ScrollItem_Friend[_index] = this;
    }

    UIPopup_Contents_Boss_Friend Parents_BossPopup;
    public void Toggle(UISprite obj)
    {
        // Items that were never set up keep index -1 and ignore toggles; otherwise the popup
        // receives the opposite of the current check state.
        if (FriendList_Index == -1)
            return;

        Parents_BossPopup.Check_Friend(FriendList_Index, !My_Checkbox.enabled, obj);
    }

}
