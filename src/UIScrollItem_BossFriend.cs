/*
 * Fills one boss-battle team card with either the player's own current team or a friend's team,
 * and lets the player pick friend teams for the fight. Set_Data stores the parent UIControl_Boss.
 * Clicks then call its Select_FriendTeam and Release_FriendTeam, and the shared
 * PlayData_Friend.IsSelected flag records the choice. LateUpdate copies that flag onto the
 * selection sprite every frame, so a change made through another card or through the parent still
 * shows here. Awake creates the unit slots that Set_Data later fills.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIScrollItem_BossFriend : cUIScrollListBase
{
    public UIControl_Boss Parents_Control_Boss;
    public UILabel Text_UserName;
    public UITexture Texture_UserFace;
    public UITable Table_HeroItem;
    public List<UIScrollItem_Unit> List_TeamUnits;
    public PlayData_Friend Data_User;
    public bool ItsME = false;
    public UIButton Btn_This;
    public UILabel Text_RentTime;
    public bool IsList = false;

    public GameObject Root_Heroes;


    public UISprite Spr_Selected;

    public void Awake()
    {
        // When the slot list does not hold exactly four entries, four unit prefabs are created
        // under the table and appended, then the table is repositioned to lay them out.
        if(List_TeamUnits.Count != 4)
        {
            for (int i = 0; i < 4; i++)
            {
                GameObject gObj = NGUITools.AddChild(Table_HeroItem.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
                UIScrollItem_Unit unitControl = gObj.GetComponent<UIScrollItem_Unit>();
                List_TeamUnits.Add(unitControl);
            }
            Table_HeroItem.Reposition();
        }
    }

    public void OnClick_This()
    {
        Debug.LogWarning("OnClick_This!!!");

        // While the friend's team is still rented, meaning Time_Rent_Team is in the future, the
        // click is ignored.
        if (Data_User.Time_Rent_Team > System.DateTime.Now)
        {
            // 참가할 수 없음.
            return;
        }

        if (IsList)
        {
            Debug.LogWarning("Clicked!! this");
            if (Data_User.IsSelected)
            {
                Parents_Control_Boss.Release_FriendTeam(Data_User);
                Data_User.IsSelected = false;
            }
            else
            {
                // At most two friend teams can be selected: with SelectedCount at 0 or 1 this team
                // is added, and at 2 the click does nothing.
                if (Parents_Control_Boss.SelectedCount < 2)
                {
                    Parents_Control_Boss.Select_FriendTeam(Data_User);
                    Data_User.IsSelected = true;
                }
            }

        }
        else
        {
            // Outside the list view a click always deselects this team and releases it from the
            // parent.
            Data_User.IsSelected = false;
            Parents_Control_Boss.Release_FriendTeam(Data_User);
        }

    }

    void LateUpdate()
    {

        if (IsList)
        {
            if (Spr_Selected != null)
            {
                if (Data_User.IsSelected)
                {
                    Spr_Selected.gameObject.SetActive(true);
                }
                else
                {
                    Spr_Selected.gameObject.SetActive(false);
                }
            }
        }


    }


// 내 팀이면,
    public void Set_Data(UIControl_Boss parents)
    {
        ItsME = true;
        Parents_Control_Boss = parents;

        // Slot i shows hero i of the current team, so that team must hold at least as many heroes
        // as there are slots. The face icon treats hero 0 as the leader, e.g. Hero_Index 7 gives
        // icon_hero_0007.png.
        for (int i = 0; i < List_TeamUnits.Count; i++)
        {
            PlayData_Hero heroData = Document.PlayingData.Get_CurrentTeam_Heroes()[i];
            List_TeamUnits[i].Set_Data_FriendHero(this, heroData, false);
        }

        Text_UserName.text = Document.PlayingData.UserDB.UserName;
        PlayData_Hero heroLeader = Document.PlayingData.Get_CurrentTeam_Heroes()[0];
        Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", heroLeader.Data.Hero_Index), 100, 100);
    }


    // 친구 팀이면,
    public void Set_Data(UIControl_Boss parents, PlayData_Friend user)
    {
        Parents_Control_Boss = parents;
        Data_User = user;

        PlayData_Hero findHero = null;

        Text_UserName.text = user.UserName;

        // Falls back to the child named Table_Hero when no hero root was assigned.
        if(Root_Heroes == null)
        {
            Root_Heroes = Util.Find_ChildObject(this.transform, "Table_Hero");
        }

        if (user.Time_Rent_Team > System.DateTime.Now)// 빌릴 수 없음.
        {
            Root_Heroes.gameObject.SetActive(false);
            Text_RentTime.gameObject.SetActive(true);
            Text_RentTime.text = Util.TimeToLeft(user.Time_Rent_Team);
        }
        else
        {
            // The hero root and the rent label are switched back only when Btn_This is assigned.
            if(Btn_This != null)
            {
                Root_Heroes.gameObject.SetActive(true);
                Text_RentTime.gameObject.SetActive(false);
            }

            for (int i = 0; i < List_TeamUnits.Count; i++)
            {
                // A friend with fewer team heroes than slots has the extra slots hidden.
                List_TeamUnits[i].gameObject.SetActive(user.List_TeamHeroIDs.Count > i);
                if (user.List_TeamHeroIDs.Count <= i)
                {
                    Debug.Log(i + " User is not have TeamUnit : " + user.List_TeamHeroIDs.Count);
                    continue;
                }

                findHero = Document.PlayingData.Find_AllHero(user.List_TeamHeroIDs[i]);

                List_TeamUnits[i].Set_Data_FriendHero(this, findHero, false);
            }

        }

        if (IsList)
        {
            // The marker is only switched on here; LateUpdate turns it off once the flag clears.
            if (user.IsSelected)
            {
                Spr_Selected.gameObject.SetActive(true);
            }
        }


        if (Data_User.Hero_Leader != null)
        {
            Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", Data_User.Hero_Leader.Data.Hero_Index), 100, 100);
        }
        else
        {
            // Without a leader hero the face texture is left as it was and only the name is
            // logged.
            Debug.Log("User Name : " + Data_User.UserName);
        }
    }



}
