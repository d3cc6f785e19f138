using UnityEngine;

public class UIControl_9000_Setting : UIControl
{
    public UILabel Text_UserName = null;
    public UILabel Text_UserPlatformID = null;

    public UIToggle[] Toggle_Battle_Effect = null;
    public UIToggle[] Toggle_Buff_Effect = null;
    public UIToggle[] Toggle_Camera_Effect = null;
    public UIToggle[] Toggle_Alarm = null;
    public UIToggle[] Toggle_BGM = null;
    public UIToggle[] Toggle_Sound = null;

    public GameObject[] List_Panels = null;
    public UIToggle[] List_ToggleTaps = null;


    public void OnClick_Toggle_BattleEffect(UIMessage msg)
    {
        bool b = (msg.Value == 0) ? true : false;
        if (Document.UserData.Setup.OnBattle_Effect != b)
        {
            Document.UserData.Setup.OnBattle_Effect = b;
        }
    }

    public void OnClick_Toggle_BuffEffect(UIMessage msg)
    {
        bool b = (msg.Value == 0) ? true : false;
        if (Document.UserData.Setup.OnBuff_Effect != b)
        {
            Document.UserData.Setup.OnBuff_Effect = b;
        }
    }

    public void OnClick_Toggle_CameraEffect(UIMessage msg)
    {
        bool b = (msg.Value == 0) ? true : false;
        if (Document.UserData.Setup.OnCamera_Effect != b)
        {
            Document.UserData.Setup.OnCamera_Effect = b;
        }
    }


    public void OnClick_Toggle_Alarm(UIMessage msg)
    {
        bool b = (msg.Value == 0) ? true : false;
        if (Document.UserData.Setup.OnAlarm != b)
        {
            Document.UserData.Setup.OnAlarm = b;
        }
    }

    public void OnClick_Toggle_BGM(UIMessage msg)
    {
        bool b = (msg.Value == 0) ? true : false;
        if (Document.UserData.Setup.On_BGM != b)
        {
            if (Document.UserData.Setup.On_BGM)
            {
                Manager_Sound.Instance.PlayBGM(SOUND_BGM.None);
                Document.UserData.Setup.On_BGM = false;
            }
            else
            {
                Document.UserData.Setup.On_BGM = true;
                Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_00_MENU);
            }
        }
    }


    public void OnClick_Toggle_Sound(UIMessage msg)
    {
        bool b = (msg.Value == 0) ? true : false;
        if (Document.UserData.Setup.On_Sound != b)
        {
            Document.UserData.Setup.On_Sound = b;
            if (Document.UserData.Setup.On_Sound)
            {
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_EFFECT_021_SHOTHEAVY, Vector3.zero);
                NGUITools.soundVolume = 1;
            }
            else
            {
                NGUITools.soundVolume = 0;
            }

            

        }

    }


    public void OnClick_QA()
    {
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (null != jc)
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            if (null != jo)
            {
                jo.Call("MemberCenter_Handler", AppsFlyerScript.serverid.ToString());
            }
        }
#endif
    }


    public void OnClick_Logout()
    {
        Manager_Platform.Instance.Logout();
    }

    void Delete_DelegateYes(UIPopup popup)
    {
        Manager_Platform.Instance.DeleteAccount();
    }

    public void OnClick_DeleteAccount()
    {
        Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delete_DelegateYes), null, TranslateMessage.Write(Message_Translate.YesNo_Unregist));
    }


    public override void OnPanel_Enter()
    {
        base.OnPanel_Enter();
        Text_UserName.text = string.Format(TranslateMessage.Write(Message_Translate.표시_닉네임), Document.PlayingData.UserDB.UserName);
        Text_UserPlatformID.text = string.Format("{0}", Document.PlayingData.UserID);


        for (int i = 0; i < List_Panels.Length; i++ )
        {
            List_Panels[i].gameObject.SetActive(false);
        }
        List_Panels[0].gameObject.SetActive(true);
        List_ToggleTaps[0].value = true;

        Invoke("Init", 0.01f);
    }

    void Init()
    {
        if (Document.UserData.Setup.OnBattle_Effect)
            Toggle_Battle_Effect[0].value = true;
        else
            Toggle_Battle_Effect[1].value = true;

        if (Document.UserData.Setup.OnBuff_Effect)
            Toggle_Buff_Effect[0].value = true;
        else
            Toggle_Buff_Effect[1].value = true;

        if (Document.UserData.Setup.OnCamera_Effect)
            Toggle_Camera_Effect[0].value = true;
        else
            Toggle_Camera_Effect[1].value = true;

        if (Document.UserData.Setup.OnAlarm)
            Toggle_Alarm[0].value = true;
        else
            Toggle_Alarm[1].value = true;

        if (Document.UserData.Setup.On_BGM)
            Toggle_BGM[0].value = true;
        else
            Toggle_BGM[1].value = true;

        if (Document.UserData.Setup.On_Sound)
            Toggle_Sound[0].value = true;
        else
            Toggle_Sound[1].value = true;
    }

    public override void OnPanel_Exit()
    {
        if (Document.UserData.Setup.OnAlarm && Document.PlayingData.UserDB.Enable_Push != 1)
        {
            object[] objs = { Simple_Value_Type.Push_Enable, 1 };
            Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_Simple_value, null, objs);
        }
        else if (!Document.UserData.Setup.OnAlarm && Document.PlayingData.UserDB.Enable_Push == 1)
        {
            object[] objs = { Simple_Value_Type.Push_Enable, 0 };
            Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_Simple_value, null, objs);
        }

        if (Document.UserData.Setup.OnAlarm)
        {
            Manager_Platform.Instance.Regist_Push();
        }
        else
        {
            Manager_Platform.Instance.Unregist_Push();
        }

        Document.Save_UserData();
        base.OnPanel_Exit();
    }

    public void OnMessage_Back(UIPopup popup)
    {
        OnPanel_Exit();
    }
}
