/*
 * Draws one row of the friends screen in one of four modes: friend list, incoming requests,
 * recommendations or search results. Set_Data records the mode, the data and the parent, then
 * calls the setup routine for that mode. OnClick_This later dispatches on the same mode, using the
 * clicked button's value, and the handlers call the parent friend control. Only list mode keeps
 * updating: LateUpdate compares the friend's energy-send time with prevTime and redraws the energy
 * button when it has changed.
 */
using System;
using UnityEngine;

public class UIScrollItem_FriendList : cUIScrollListBase
{
    public UITexture Spr_HeroFace;

    public int Item_Index = -1;
    public Friend_List_Type Type = Friend_List_Type.None;
    public PlayData_Friend Data;
    public UILabel Text_UserName;
    public UILabel Text_LastLogin;
    public UIButton[] Btn_Friends;
    public UISprite Spr_Clock;
    public DateTime prevTime;
    public UIControl_0400_Friend Parents_ControlFriend;
    public UISprite Spr_Sepa;

    public void Set_Data(UIControl_0400_Friend parents, Friend_List_Type type, PlayData_Friend friend)
    {
        Type = type;
        Data = friend;
        Parents_ControlFriend = parents;
        // A type of None, or any other value not tested here, leaves the row as it was.
        if (Type == Friend_List_Type.List)
        {
            List_Set_Data();
        }
        else if (Type == Friend_List_Type.Request)
        {
            Request_Set_Data();
        }
        else if (Type == Friend_List_Type.Recommend)
        {
            Recommend_Set_Data();
        }
        else if (Type == Friend_List_Type.Find)
        {
            Find_Set_Data();
        }
    }

    void Request_Set_Data()
    {
        // A Leader_Hero_Index of -1 or below means no leader; in request mode the face texture is
        // then left unchanged.
        if (Data.Leader_Hero_Index > -1)
        {
            Manager_Icon.Instance.Set_Resource_Icon(Spr_HeroFace, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 100, 100);
        }

        // Buttons 0 and 1 get their labels here and map to values 0 and 1 in Request_OnClick,
        // which deny and allow the request.
        Btn_Friends[0].mText = TranslateMessage.Write(Message_Translate.표시_요청거부);
        Btn_Friends[1].mText = TranslateMessage.Write(Message_Translate.표시_요청수락);
        Text_UserName.text = Data.UserName;

        Text_LastLogin.text = TranslateMessage.Format(Message_Translate.표시_최종접속, Util.TimeToAgo(Data.Last_LoginTime));
        Spr_Clock.gameObject.SetActive(false);
    }

    void Recommend_Set_Data()
    {
        if (Data.Leader_Hero_Index > -1)
        {
            Manager_Icon.Instance.Set_Resource_Icon(Spr_HeroFace, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 100, 100);
        }

        // Recommendation and search rows move the separator, hide button 1 and keep only button 0
        // for sending a request.
        Spr_Sepa.transform.localPosition = new Vector3(396f, 0f, -5f);
        Btn_Friends[1].gameObject.SetActive(false);
        Btn_Friends[0].Set_ChangeSprite("ui_btn_rec_00_01", 0, 0);

        // Rows already invited show a disabled button, the same state that SentRequest sets after
        // a request goes out.
        if (Data.Is_Invited)
        {
            Btn_Friends[0].mText = TranslateMessage.Write(Message_Translate.표시_신청완료);
            Btn_Friends[0].isEnabled = false;
        }
        else
        {
            Btn_Friends[0].mText = TranslateMessage.Write(Message_Translate.표시_친구신청);
            Btn_Friends[0].isEnabled = true;
        }

        Text_UserName.text = Data.UserName;
        Text_LastLogin.text = TranslateMessage.Format(Message_Translate.표시_최종접속, Util.TimeToAgo(Data.Last_LoginTime));
        Spr_Clock.gameObject.SetActive(false);
    }

    void Find_Set_Data()
    {
        if (Data.Leader_Hero_Index > -1)
        {
            Manager_Icon.Instance.Set_Resource_Icon(Spr_HeroFace, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 100, 100);
        }
        else
        {
            // Without a leader a face is drawn at random from five fixed hero indices.
            // Random.Range with int bounds excludes the upper bound, so keyIndex runs from 0 to 4;
            // e.g. 2 gives icon_hero_0043.png.
            int[] mask = new int[] { 3, 32, 43, 83, 93 };
            int keyIndex = UnityEngine.Random.Range(0, mask.Length);

            Manager_Icon.Instance.Set_Resource_Icon(Spr_HeroFace, string.Format("icon_hero_{0:0000}.png", mask[keyIndex]), 100, 100);
        }

        Spr_Sepa.transform.localPosition = new Vector3(396f, 0f, -5f);
        Btn_Friends[1].gameObject.SetActive(false);
        Btn_Friends[0].Set_ChangeSprite("ui_btn_rec_00_01", 0, 0);

        if (Data.Is_Invited)
        {
            Btn_Friends[0].mText = TranslateMessage.Write(Message_Translate.표시_신청완료);
            Btn_Friends[0].isEnabled = false;
        }
        else
        {
            Btn_Friends[0].mText = TranslateMessage.Write(Message_Translate.표시_친구신청);
            Btn_Friends[0].isEnabled = true;
        }

        Text_UserName.text = Data.UserName;
        Text_LastLogin.text = TranslateMessage.Format(Message_Translate.표시_최종접속, Util.TimeToAgo(Data.Last_LoginTime));
        Spr_Clock.gameObject.SetActive(false);
    }

    void List_Set_Data()
    {
        if (Data.Leader_Hero_Index > -1)
        {
            Manager_Icon.Instance.Set_Resource_Icon(Spr_HeroFace, string.Format("icon_hero_{0:0000}.png", Data.Leader_Hero_Index), 100, 100);
        }
        else
        {
            int[] mask = new int[] { 3, 32, 43, 83, 93 };
            int keyIndex = UnityEngine.Random.Range(0, mask.Length);

            Manager_Icon.Instance.Set_Resource_Icon(Spr_HeroFace, string.Format("icon_hero_{0:0000}.png", mask[keyIndex]), 100, 100);
        }


        Btn_Friends[0].Label.text = TranslateMessage.Write(Message_Translate.표시_친구삭제);
        // In list mode button 0 removes the friend, button 1 sends energy and button 2 stays
        // disabled.
        Btn_Friends[2].isEnabled = false;
        Text_UserName.text = Data.UserName;
        Text_LastLogin.text = TranslateMessage.Format(Message_Translate.표시_최종접속, Util.TimeToAgo(Data.Last_LoginTime));

        // While the send time is still in the future, the energy button shows the remaining time
        // after a line break and the clock icon is shown; otherwise the button offers to send.
        if (Data.Time_Send_Energy > DateTime.Now)
        {
            Btn_Friends[1].Set_ChangeSprite("ui_btn_rec_00_03",0,0 );
            Btn_Friends[1].Label.text = string.Format("\n{0}", Util.TimeToLeft_Simple(Data.Time_Send_Energy));
            Spr_Clock.gameObject.SetActive(true);
        }
        else
        {
            Btn_Friends[1].Set_ChangeSprite("ui_btn_rec_00_01", 0, 0);
            Btn_Friends[1].Label.text = TranslateMessage.Write(Message_Translate.표시_애너지보내기);
            Spr_Clock.gameObject.SetActive(false);
        }

        // Remembers the send time just drawn so that List_Update can tell when the parent changes
        // it.
        prevTime = Data.Time_Send_Energy;
    }

    void LateUpdate()
    {
        if (Type == Friend_List_Type.List)
        {
            List_Update();
        }
    }

    /// <summary>
    /// Called after a request is sent; it gives the same invited look that Recommend_Set_Data and
    /// Find_Set_Data apply.
    /// </summary>
    public void SentRequest()
    {
        Btn_Friends[0].isEnabled = false;
        Btn_Friends[0].mText = TranslateMessage.Write(Message_Translate.표시_신청완료);
    }

    void List_Update()
    {
        // Redraws only when Time_Send_Energy differs from the value last drawn, not as time
        // passes, so the countdown text keeps the value from the last redraw.
        if (prevTime != Data.Time_Send_Energy)
        {
            if (Data.Time_Send_Energy > DateTime.Now)
            {
                Btn_Friends[1].Set_ChangeSprite("ui_btn_rec_00_03", 0, 0);
                Btn_Friends[1].Label.text = string.Format("\n{0}", Util.TimeToLeft_Simple(Data.Time_Send_Energy));
                Spr_Clock.gameObject.SetActive(true);
            }
            else
            {
                Btn_Friends[1].Set_ChangeSprite("ui_btn_rec_00_01", 0, 0);
                Btn_Friends[1].Label.text = TranslateMessage.Write(Message_Translate.표시_애너지보내기);
                Spr_Clock.gameObject.SetActive(false);
            }

            prevTime = Data.Time_Send_Energy;
        }
    }

    public void OnClick_This(UIMessage msg)
    {
        // msg.Value identifies the pressed button, and each mode's handler below reads it
        // differently.
        int nValue = msg.Value;
        if (Type == Friend_List_Type.List)
        {
            List_OnClick(nValue);
        }
        else if (Type == Friend_List_Type.Request)
        {
            Request_OnClick(nValue);
        }
        else if (Type == Friend_List_Type.Recommend)
        {
            Recommend_OnClick(nValue);
        }
        else if (Type == Friend_List_Type.Find)
        {
            Find_OnClick(nValue);
        }
    }

    void Request_OnClick(int nValue)
    {
        if (nValue == 0)
        {
            Debug.LogWarning("요청 거부");
            Parents_ControlFriend.On_Deny_HandShake(this);
        }
        else if (nValue == 1)
        {
            Debug.LogWarning("요청 수락");
            Parents_ControlFriend.On_Allow_HandShake(this);
        }
        else if (nValue == 2)
        {

            // Value 2 only logs; no other action is taken.
            Debug.LogWarning("방문");

        }

    }

    void Recommend_OnClick(int nValue)
    {
        // Button 1 is hidden by Recommend_Set_Data, so a value of 1 is logged as an error, and
        // value 2 only logs.
        if (nValue == 1)
        {
            Debug.LogError("0번은 클릭될 수 없다.");
        }
        else if (nValue == 0)
        {
            Debug.LogWarning("친구 요청 클릭");
            Parents_ControlFriend.On_Send_HandShake(this);
        }
        else if (nValue == 2)
        {
            Debug.LogWarning("용병단 방문 클릭");

        }

    }

    void Find_OnClick(int nValue)
    {
        // Values 1 and 2 are ignored in search mode.
        if (nValue == 1)
        {
        }
        else if (nValue == 0)
        {
            Debug.LogWarning("친구 요청 클릭");
            Parents_ControlFriend.On_Send_HandShake(this);
        }
        else if (nValue == 2)
        {
        }

    }

    /// <summary>
    /// Callback for the yes/no popup, so the delete request is sent only after the player confirms.
    /// </summary>
    void PopupBack_YesDelete(UIPopup popup)
    {
        Parents_ControlFriend.On_Send_Delete_Friend(this);
    }


    void List_OnClick(int nValue)
    {
        if (nValue == 0)
        {
            Manager_Popup.Create_YesNo(Popup_Size.Small, PopupBack_YesDelete, null, TranslateMessage.Write(Message_Translate.질답_친구_삭제));

        }
        else if (nValue == 1)
        {
            // Energy is sent only when Can_SendEnergy holds; otherwise an alert shows the time
            // left until Time_Send_Energy.
            if (!Data.Can_SendEnergy)
            {
                Manager_Popup.Create_Alert(TranslateMessage.Format(Message_Translate.표시_애너지_재전송_시간, Util.TimeToLeft(Data.Time_Send_Energy)));
                return;
            }
            Parents_ControlFriend.On_Send_Friend_Energy(this);
        }
        else if (nValue == 2)
        {

            Debug.LogWarning("용병단 방문 클릭");

        }
    }


}
