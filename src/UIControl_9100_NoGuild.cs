/*
 * Drives the panel shown to a user without a guild: it lists recommended or searched guilds, shows
 * the selected one's details, and sends create, join and join-cancel requests. Each request goes
 * through Manager_Network with Result_Network as its callback; nNetworkStatus adds what each send
 * returns and subtracts the message ID handed to the callback. Result_Network rebuilds
 * List_GuildInfo from Document.PlayingData, fills the detail labels through Set_GuildInfo and
 * reinitialises the scroll view, whose ChangeIndexDelegate binds rows. After a successful create,
 * or a join that gives the user a guild ID, it calls the parent's Init to switch main panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_9100_NoGuild : MonoBehaviour
{
    public UILabel Text_Name;
    public UILabel Text_Ranking;
    public UILabel Text_Point;
    public UILabel Text_UserCount;
    public UILabel Text_Master;
    public UILabel Text_Notice;

    public UIDraggablePanel2 ScrollView_Guild = null;

    public UILabel Text_CreateGuildCost = null;
    public UILabel Text_CreateGuildCost_Popup = null;

    public UIButton Button_CreateGuild = null;

    public UISprite Spr_Select = null;
    public List<PlayData_GuildInfo> List_GuildInfo = new List<PlayData_GuildInfo>();
    PlayData_GuildInfo Current_Data = null;

    /// <summary>
    /// Index of the highlighted entry in List_GuildInfo; -1 means none, and it is reset to 0
    /// whenever a non-empty list arrives.
    /// </summary>
    int nSelect = -1;
    public string Str_GuildName = string.Empty;

    public UIInput Input_Search = null;

    public GameObject Target_Select = null;

    public GameObject Obj_CreateGuild;
    public UIToggle[] List_Toggle_JoinTypes = null;
    public UIInput Input_Create_GuildName = null;

    public Guild_Join_Type Current_JoinTYpe;

    UIControl_0900_Guild Parents_Control;

    /// <summary>
    /// Running balance of request values added on send and message IDs subtracted in
    /// Result_Network.
    /// </summary>
    int nNetworkStatus = 0;

    /// <summary>
    /// Vertical spacing in local units between list rows, used to place the selection sprite.
    /// </summary>
    int nGap = 104;
    void Set_SelectSprite()
    {
        // Row 0 sits at y 198, row 2 at 198 - 208 = -10; with nSelect at -1 the sprite lands at
        // 302, so the no-selection cases park it at 1000 instead.
        Spr_Select.transform.localPosition = new Vector3(0, 198 - (nSelect * nGap),0);
    }


    /// <summary>
    /// Hides the create popup and empties the scroll view; called by the parent on exit, before a
    /// join request, and after a create or join completes.
    /// </summary>
    public void Release()
    {
        Obj_CreateGuild.gameObject.SetActive(false);

        ScrollView_Guild.RemoveAll();
        ScrollView_Guild.ResetPosition();
    }

    /// <summary>
    /// Stores the parent for later callbacks, requests the recommended list (handled in
    /// Result_Network), clears the pending guild name and colours the create cost.
    /// </summary>
    public void Init(UIControl_0900_Guild parents)
    {
        Parents_Control = parents;

        // Moves the selection sprite far off the list until a result selects a row.
        Spr_Select.transform.localPosition = new Vector3(0, 1000, 0);
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Recommend_List, new Network_Result(Result_Network), null);

        Str_GuildName = string.Empty;
        Text_Notice.text = TranslateMessage.Write(Message_Translate.표시_길드없음);

        // Formats with group separators, for example 1500000 becomes "1,500,000" and 0 becomes
        // "0".
        Text_CreateGuildCost.text = Document.ServerData.Cost_Guild_Create.ToString("#,###,##0");
        if (Document.PlayingData.Gold < Document.ServerData.Cost_Guild_Create)
        {
            Text_CreateGuildCost.color = Color.red;
        }
        else
        {
            // Red marks that the player's gold is below the create cost; otherwise a gold tint is
            // used.
            Text_CreateGuildCost.color = new Color(1.0f, 0.85f, 0.4f);
        }
    }


    public void OnClick_Show_CreateGuild_Popup()
    {
        if (Document.PlayingData.MyGuild.ID >= 0)
        {//이미 가입했거나 가입신청중임.
            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드생성_실패_가입신청중));
            return;
        }
        else if (Document.PlayingData.Gold < Document.ServerData.Cost_Guild_Create)
        {//골드없음
            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드생성_실패_골드));
            return;
        }

        // Opening the popup resets the join type to Immediately and checks the first join-type
        // toggle.
        Obj_CreateGuild.gameObject.SetActive(true);
        Current_JoinTYpe = Guild_Join_Type.Immediately;

        Text_CreateGuildCost_Popup.text = Document.ServerData.Cost_Guild_Create.ToString("#,##0");

        List_Toggle_JoinTypes[0].value = true;
    }

    public void OnClick_JoinType(UIMessage msg)
    {
        // The message value is cast straight to Guild_Join_Type, so each toggle's value must equal
        // the enum value it stands for.
        Current_JoinTYpe = (Guild_Join_Type)msg.Value;
    }

    public void OnClick_Create_Cancle()
    {
        // Writes the translated prompt back into the input's label before hiding the popup.
        Input_Create_GuildName.label.text = TranslateMessage.Write(Message_Translate.표시_길드명_입력);
        Obj_CreateGuild.SetActive(false);
    }

    public void OnClick_Create_Guild()
    {
        string Str_Naming = Input_Create_GuildName.value;
        Debug.Log("OnSummit_Find : " + Str_Naming);
        Str_Naming = Str_Naming.Trim();
        Input_Create_GuildName.isSelected = false;

        int nLenth = Util.GetStringLength(Str_Naming);
        
        Debug.Log("find length");
        // Names under 6 units, as counted by Util.GetStringLength after trimming, are rejected
        // before any content check.
        if (nLenth < 6)
        {
            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드명입력_실패_길이));
            return;
        }

        // Only an OK result opens the confirm popup; a result not listed here does nothing.
        switch (Util.IsVaildString(Str_Naming))
        {
            case Valid_String.OK:
                // Kept in a field because the confirm callback and the success alert both read it
                // later.
                Str_GuildName = Str_Naming;

                Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Yes_CreateGuild), null, TranslateMessage.Format(Message_Translate.질답_길드생성, Str_GuildName));
                break;
            case Valid_String.SpecialCharacter:
            case Valid_String.Space:
                Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드명입력_실패_문자));
                return;
        }
    }

    void Delegate_Yes_CreateGuild(UIPopup popup)
    {
        // The server request carries the name first and the join type second.
        object[] objs = { Str_GuildName, Current_JoinTYpe };
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Make, new Network_Result(Result_Network), objs);
    }

    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
        // On failure only a released join list is rebuilt; the status counter below is still decremented.
        if (error < 0)
        {//실패
            if (msg == Network_Message_Type.Guild_User_Join)
            {
                ScrollView_Guild.Init(List_GuildInfo.Count, ChangeIndexDelegate);
            }
        }
        else
        {//성공
            switch (msg)
            {
                // Create succeeded: clear this panel and let the parent's Init choose the main tab
                // again from UserDB.Guild_ID.
                case Network_Message_Type.Guild_Make:
                    Release();
                    Parents_Control.Init();

                    Manager_Popup.Create_Alert(TranslateMessage.Format(Message_Translate.알림_길드생성_성공, Str_GuildName));
                    break;
                // Search results replace the whole list; unlike the recommend case, the scroll
                // view is rebuilt only when at least one guild came back.
                case Network_Message_Type.Guild_Find_List:
                    List_GuildInfo.Clear();
                    List_GuildInfo.AddRange(Document.PlayingData.List_GuildInfo);

                    if (List_GuildInfo.Count > 0)
                    {
                        nSelect = 0;

                        Set_GuildInfo(null, List_GuildInfo[0]);

                        ScrollView_Guild.Init(List_GuildInfo.Count, ChangeIndexDelegate);
                    }
                    else
                    {
                        // An empty search parks the selection sprite, clears the selection and
                        // alerts, leaving the scroll view empty from OnSummit_Search.
                        Spr_Select.transform.localPosition = new Vector3(0, 1000, 0);
                        nSelect = -1;

                        Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드검색_실패));
                    }
                    break;
                // The user's own guild record, present when MyGuild.ID is 0 or more, goes first so
                // row 0 is it; for example one pending application plus 5 recommendations gives 6
                // rows with row 0 selected.
                case Network_Message_Type.Guild_Recommend_List:
                    List_GuildInfo.Clear();

                    if (Document.PlayingData.MyGuild.ID >= 0)
                    {
                        List_GuildInfo.Add(Document.PlayingData.MyGuild);
                    }

                    List_GuildInfo.AddRange(Document.PlayingData.List_GuildInfo);

                    if (List_GuildInfo.Count > 0)
                    {
                        nSelect = 0;

                        Set_GuildInfo(null, List_GuildInfo[0]);
                    }
                    ScrollView_Guild.Init(List_GuildInfo.Count, ChangeIndexDelegate);
                    break;
                case Network_Message_Type.Guild_User_Join_Cancel:
                    // Clearing the local ID makes Join_Guild treat the user as guildless before
                    // the recommended list is fetched again.
                    Document.PlayingData.MyGuild.ID = -1;
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드가입_취소_성공));

                    nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Recommend_List, new Network_Result(Result_Network), null);

                    break;

                // Three outcomes: MyGuild and UserDB both carry an ID means the user joined; only
                // MyGuild carries one means an application is pending and the list shows just that
                // guild; neither leaves an empty list.
                case Network_Message_Type.Guild_User_Join:
                    List_GuildInfo.Clear();
                    if (Document.PlayingData.MyGuild.ID >= 0)
                    {
                        if (Document.PlayingData.UserDB.Guild_ID >= 0)
                        {
                            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드가입_성공));
                            Release();
                            Parents_Control.Init();
                        }
                        else
                        {
                            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드가입_신청));
                            List_GuildInfo.Add(Document.PlayingData.MyGuild);
                            
                            nSelect = 0;
                            Set_GuildInfo(null, List_GuildInfo[0]);
                        }
                    }
                    else
                    {
                        nSelect = -1;
                    }
                    // The scroll view was emptied by Release before the join request, so it is
                    // rebuilt here in every outcome.
                    ScrollView_Guild.Init(List_GuildInfo.Count, ChangeIndexDelegate);
                    break;
            }
        }

        // Runs for failures too, so every answered request reduces the balance.
        nNetworkStatus -= nMessageID;
    }


    /// <summary>
    /// Called with a null item from Result_Network, where nSelect is already 0; a row click passes
    /// its item so the selection index and target follow it.
    /// </summary>
    public void Set_GuildInfo(UIScrollItem_GuildInfo item, PlayData_GuildInfo info)
    {

        Text_Name.text = info.Guild_Name;
        Text_Master.text = TranslateMessage.Format(Message_Translate.표시_길드마스터, info.Master_Name);
        Text_Ranking.text = TranslateMessage.Format(Message_Translate.표시_위, info.Rank);
        // For example 12345 points shows as "12,345P".
        Text_Point.text = string.Format("{0:#,###,###,##0}P", info.Point);
        Text_UserCount.text = TranslateMessage.Format(Message_Translate.표시_길드원수, info.User_Count, info.Max_User, Util.GetString_GuildJoinType(info.Join_Type));
        Text_Notice.text = info.Announce;

        if (item != null)
        {
            nSelect = item.Index;
            Target_Select = item.gameObject;
        }

        Set_SelectSprite();
    }


    /// <summary>
    /// Called by the scroll view with a data index for each row it binds; the row matching nSelect
    /// becomes Target_Select and the sprite is re-placed.
    /// </summary>
    public void ChangeIndexDelegate(UIListItem item, int index)
    {
        UIScrollItem_GuildInfo scrollItem = item.Target.GetComponent<UIScrollItem_GuildInfo>();
        scrollItem.Set_Data(this, List_GuildInfo[index], index);

        if (index == nSelect)
        {
            UnityEngine.Debug.Log(nSelect + " == " + index);
            Target_Select = item.Target;
            Set_SelectSprite();
        }
    }

    public void OnSummit_Search()
    {
        // Text comes from the input's label, and the input is cleared before the length check, so
        // a rejected search must be typed again.
        string Str_Naming = Input_Search.label.text;
        Debug.Log("OnSummit_Find : " + Str_Naming);
        Str_Naming = Str_Naming.Trim();
        Input_Search.value = string.Empty;
        Input_Search.isSelected = false;

        int nLenth = Util.GetStringLength(Str_Naming);
        
        Debug.Log("find length");
        // Searches under 4 units are refused without contacting the server.
        if (nLenth < 4)
        {
            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드검색_실패_문자));
            return;
        }

        
        // The list is emptied before sending so stale results do not stay visible while the search
        // is pending.
        ScrollView_Guild.RemoveAll();
        ScrollView_Guild.ResetPosition();

        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_Find_List, new Network_Result(Result_Network), Str_Naming);
    }


    /// <summary>
    /// Stores the chosen guild for the confirm callback, then picks a popup: cancel when it is the
    /// user's own recorded guild, a join prompt worded by join type when the user has none,
    /// otherwise an alert.
    /// </summary>
    public void Join_Guild(PlayData_GuildInfo guildInfo)
    {
        Current_Data = guildInfo;


        // 내가가입한길드와 이퍝업 창을 연 길드의 인덱스가 같을떄만 탈퇴로 인식.
        if (Document.PlayingData.MyGuild.ID == guildInfo.ID)
        {
            Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Popup_GuildJoin_Yes), null, TranslateMessage.Write(Message_Translate.알림_길드가입_취소));
        }
        // 길드에 가입 되어 있지 않을때만 가입 가능
        else if (Document.PlayingData.MyGuild.ID < 0)
        {
            // A join type other than these three shows no popup.
            if (guildInfo.Join_Type == Guild_Join_Type.Closed)//비공개
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Popup_GuildJoin_Yes), null, TranslateMessage.Write(Message_Translate.질답_길드가입_비공개));
            }
            else if (guildInfo.Join_Type == Guild_Join_Type.Approval)//승인
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Popup_GuildJoin_Yes), null, TranslateMessage.Write(Message_Translate.질답_길드가입_가입승인));
            }
            else if (guildInfo.Join_Type == Guild_Join_Type.Immediately)//즉시
            {
                Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Popup_GuildJoin_Yes), null, TranslateMessage.Write(Message_Translate.질답_길드가입_즉시));
            }
        }
        else
        {//가입신청창
            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_길드가입_실패_이미신청));
        }
    }

    void Delegate_Popup_GuildJoin_Yes(UIPopup popup)
    {
        // The same ID test as Join_Guild decides between cancelling the application and sending a
        // join.
        if (Document.PlayingData.MyGuild.ID == Current_Data.ID)
        {//길드취소
            nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_User_Join_Cancel, new Network_Result(Result_Network));
        }
        else
        {
            // Release empties the list before the join request; Result_Network rebuilds it once
            // the answer arrives.
            Release();
            nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Guild_User_Join, new Network_Result(Result_Network), Current_Data.ID);
        }
    }
}
