/*
 * Hosts the guild screen and switches between three main panels: no guild, member guild view and
 * guild raid. Entering the panel runs Init, which picks panel 0 or 1 from the user's guild ID.
 * Set_MainTap shows only the matching List_Main entry, stores MainTap and passes itself to that
 * panel's Init, so child panels can call back here, for example to run Init again after joining or
 * leaving. Back from the raid panel returns to panel 1; otherwise it leaves through the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_0900_Guild : UIControl
{
    public GameObject[] List_Main;
    public GameObject[] List_TapMenus;

    public List<PlayData_GuildUserInfo> List_GuildUsers = new List<PlayData_GuildUserInfo>();
    public UIScrollItem_GuildUser Current_Item_User = null;

    public int MainTap = 0; // 0 - NoGuild, 1 - HaveGuild, 2 - GuildRaid
    public int SubTap = 0;

    public UIControl_9100_NoGuild  Control_NoGuild = null;
    public UIControl_9200_HaveGuild Control_HaveGuild = null;

    public UIControl_9300_GuildRaid Control_GuildRaid = null;

    public override void OnPanel_Enter()
    {
        base.OnPanel_Enter();
        Init();
    }


    public void OnClick_Back()
    {
        if (MainTap == 2)
        {
            Set_MainTap(1);
        }
        else
        {
            Manager_MainMenu.Instance.OnClick_Back();
        }
    }

    public void Init()
    {
        if (Document.PlayingData.UserDB.Guild_ID < 0)
        {
            Set_MainTap(0);
        }
        else
        {
            Set_MainTap(1);
        }
    }

    public void Set_MainTap(int nTap)
    {
        // Indexes in List_Main must line up with MainTap values; an nTap outside the array leaves
        // every panel hidden and no child Init runs.
        for (int i = 0; i < List_Main.Length; i++)
        {
            if (nTap == i)
                List_Main[i].gameObject.SetActive(true);
            else
                List_Main[i].gameObject.SetActive(false);
        }

        MainTap = nTap;

        switch (MainTap)
        {
            case 0:
                Control_NoGuild.Init(this);
                break;
            case 1:
                Control_HaveGuild.Init(this);
                break;
            case 2:
                Control_GuildRaid.Init(this);
                break;
        }

    }


    public override void OnPanel_Exit()
    {
        base.OnPanel_Exit();
        // Only the no-guild panel is released on exit; that hides its create popup and empties its
        // scroll list.
        Control_NoGuild.Release();
    }

    public void OnClick_Tap(UIMessage msg)
    {
        SubTap = msg.Value;
        Change_GuildMenu();

    }

    void Change_GuildMenu()
    {
        // Sub-tap menus are switched only while the member-guild panel is not the active main tab.
        if (MainTap != 1)
        {
            for (int i = 0; i < List_TapMenus.Length; i++)
            {
                if (SubTap == i)
                    List_TapMenus[i].SetActive(true);
                else
                    List_TapMenus[i].SetActive(false);
            }
        }

    }
    
}
