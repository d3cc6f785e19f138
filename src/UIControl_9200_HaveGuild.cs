/*
 * Runs the panel for a user who belongs to a guild: a list of tab controls sharing one guild-info
 * header whose buttons drive tab changes. Init, called by the parent guild control, sets the raid
 * banner, hides buttons 4 and 6 and opens tab 0; Update_UI later shows those buttons by the user's
 * grade. Set_Tap releases the previous tab, shows only the new one and passes itself to its Init
 * so the tab can reach IsAdmin, IsMaster and this panel. A confirmed leave request, once answered,
 * makes the parent's Init pick the main tab again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_9200_HaveGuild : MonoBehaviour
{
    public UIControl_0900_Guild Parents_Control;
    public UIControl_9200_GuildInfo Control_GuildInfo = null;

    public UIControl_Guild Current_Control_Guild = null;

    public List<UIControl_Guild> List_Guild_Taps = new List<UIControl_Guild>();
    public int Current_Tap_Index = -1;

    public UITexture Texture_GuildRaid_Banner = null;

    /// <summary>
    /// Buttons belong to the info header; index 4 opens guild settings and index 6 asks to leave,
    /// per OnClick_Button_Index.
    /// </summary>
    public List<UIButton> List_Buttons
    {
        get { return Control_GuildInfo.List_Buttons; }
    }
    /// <summary>
    /// Usable only after Set_Tap has assigned Current_Control_Guild.
    /// </summary>
    public UIDraggablePanel2 ScrollView_GuildUser
    {
        get { return Current_Control_Guild.ScrollView_GuildUser; }
    }
    public bool IsAdmin
    {
        get
        {
            // Master (1) and Sub_Master (2) are the grades from Master up, so both count as admin.
            if (Document.PlayingData.MyGuild_User.User_Grade >= Guild_User_Grade.Master)
                return true;
            else
                return false;
        }
    }
    public bool IsMaster
    {
        get
        {
            // Exact match, so only the master grade counts here, unlike IsAdmin.
            if (Document.PlayingData.MyGuild_User.User_Grade == Guild_User_Grade.Master)
                return true;
            else
                return false;
        }
    }
    /// <summary>
    /// Balance of values added when requests are sent and message IDs subtracted in Result_Network.
    /// </summary>
    public int nNetworkStatus = 0;
    public void Init(UIControl_0900_Guild parents)
    {
        Parents_Control = parents;

        // Above 1004 the banner loads only while no raid is running and is hidden otherwise; at
        // 1004 or below it always loads.
        if (Document.ServerData.Version_Contents > 1004)
        {
            if (Document.PlayingData.GuildRaid.Status == Guild_Raid_Status.None)
            {
                Manager_Icon.Instance.Set_Resource_Icon(Texture_GuildRaid_Banner, "img_guildraid_banner.png", 778, 158);
            }
            else
            {
                Texture_GuildRaid_Banner.gameObject.SetActive(false);
            }
        }
        else
        {
            Manager_Icon.Instance.Set_Resource_Icon(Texture_GuildRaid_Banner, "img_guildraid_banner.png", 778, 158);
        }


        // Both grade-dependent buttons start hidden; Update_UI, which is not called here, shows
        // them.
        List_Buttons[4].gameObject.SetActive(false);
        List_Buttons[6].gameObject.SetActive(false);




        Set_Tap(0);
        
    }

    public void Update_UI()
    {
        // Sub-master sees settings and leave, master sees settings but not leave, and an ordinary
        // member sees only leave.
        if (IsAdmin && !IsMaster)
        {
            List_Buttons[4].gameObject.SetActive(true);
            List_Buttons[6].gameObject.SetActive(true);
        }
        else if (IsMaster)
        {
            List_Buttons[4].gameObject.SetActive(true);
            List_Buttons[6].gameObject.SetActive(false);
        }
        else
        {
            List_Buttons[4].gameObject.SetActive(false);
            List_Buttons[6].gameObject.SetActive(true);
        }
    }


    public void Set_Tap(int nTap)
    {
        // -1 holds only before the first Set_Tap, when there is no open tab to release.
        if (Current_Tap_Index != -1)
        {
            List_Guild_Taps[Current_Tap_Index].Release();
        }
        for(int i = 0; i < List_Guild_Taps.Count; i++)
        {
            if (i == nTap)
            {
                List_Guild_Taps[i].gameObject.SetActive(true);
            }
            else
            {
                List_Guild_Taps[i].gameObject.SetActive(false);
            }
        }

        Current_Tap_Index = nTap;
        // Current_Control_Guild is assigned after this call, so during the tab's Init it still
        // refers to the previous tab, or null the first time.
        List_Guild_Taps[Current_Tap_Index].Init(this);
        Current_Control_Guild = List_Guild_Taps[Current_Tap_Index];

        // The header shows MyGuild on every tab except tab 1.
        if (Current_Tap_Index != 1)
            Control_GuildInfo.Set_Data(Document.PlayingData.MyGuild);
    }

    public void OnClick_Button_Index(int nIndex)
    {
        // While the settings tab is open, every button index goes to that tab instead of switching
        // tabs.
        if (Current_Tap_Index == 4)
        {//길드 설정은 그쪽에서 버튼 컨트롤한다.
            Current_Control_Guild.OnClick_Button_Index(nIndex);
        }
        else
        {
            switch (nIndex)
            {
                case 0://공지
                    Set_Tap(0);
                    break;
                case 1://길드원
                    Set_Tap(1);
                    break;
                case 2://길드레이드
                    // Below 1004 only an alert shows; at 1004 or above the parent switches to the
                    // raid panel.
                    if (Document.ServerData.Version_Contents < 1004)
                    {
                        Manager_Popup.Create_Alert("Coming soon"); 
                    }
                    else
                    {
                        Parents_Control.Set_MainTap(2);
                    }
                    break;
                case 3://길드기록
                    Set_Tap(3);
                    break;
                case 4://부길마 길드설정
                    if (IsAdmin)
                    {
                        Set_Tap(4);
                    }
                    else
                    {
                        Debug.LogError("있을리가 없어!");
                    }
                    break;
                case 5:
                    break;
                case 6://탈퇴
                    Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(PopupBack_Yes_LeaveGuild), null, TranslateMessage.Write(Message_Translate.질답_길드탈퇴));
                    break;
            }
        }
    }

    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
        // Only a successful leave acts; the other listed results and all failures just fall
        // through to the counter update.
        if (error < 0)
        {//실패
            
        }
        else
        {//성공
            switch (msg)
            {
                case Network_Message_Type.Guild_Info:
                    break;
                case Network_Message_Type.Guild_User_Join_Cancel:
                    break;
                case Network_Message_Type.Guild_Change_Setting:
                    break;
                case Network_Message_Type.Guild_User_Join:
                    break;
                case Network_Message_Type.Guild_User_Reject:
                    break;
                case Network_Message_Type.Guild_Skill_Levelup:
                    break;
                case Network_Message_Type.Guild_User_Leave:
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드탈퇴));
                    Parents_Control.Init();
                    break;
            }
        }

        nNetworkStatus -= nMessageID;
    }


    
    void PopupBack_Yes_LeaveGuild(UIPopup popup)
    {
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_User_Leave, new Network_Result(Result_Network));
    }
}
