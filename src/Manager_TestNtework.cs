/*
 * Sends test requests through HttpClientMgr.Instance.Send_Network_Message and logs each outcome.
 * Awake stores the device's unique identifier in userId and sends Network_Msg.로그인 at once. Each
 * OnClick_ method sends one message type with hard-coded arguments, always passing -1 first and
 * registering On_Network_Success and On_NetworkError as the callbacks. When a 로그인 or 게스트로그인 reply
 * arrives, On_Network_Success sends four follow-up requests whose replies come back into the same
 * method. Both callbacks write through SetLog, which dereferences Log and TextList, so those two
 * fields need to be assigned before any reply arrives.
 */
using UnityEngine;
using System;

public class Manager_TestNtework : MonoBehaviour
{
    public DateTime SendTime;
    public UILabel Log;
    public UITextList TextList;
    string useridx;
    string pkey = string.Empty;
    /// <summary>
    /// Overwritten in Awake with SystemInfo.deviceUniqueIdentifier, so any value set in the
    /// inspector is replaced before login is sent.
    /// </summary>
    public string userId = string.Empty;
    void Awake()
    {
        userId = SystemInfo.deviceUniqueIdentifier;


        // Login goes out with no button press, and its success reply is what starts the four
        // follow-up requests in On_Network_Success.
        OnClick_Login();
    }

    public void OnClick_Login()
    {
        // The extra arguments after the two callbacks are userId followed by the fixed string
        // "phoneinfo".
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.로그인, new Delegate_RequestSuccess(On_Network_Success), 
              new Delegate_ErrorResult(On_NetworkError), userId, "phoneinfo");
    }

    public void OnClick_RequestUserinfo()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.사용자정보, new Delegate_RequestSuccess(On_Network_Success),
                 new Delegate_ErrorResult(On_NetworkError));
    }

    public void OnClick_ReqeustHeroList()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅목록, new Delegate_RequestSuccess(On_Network_Success),
              new Delegate_ErrorResult(On_NetworkError));
    }

    public void OnClick_ReqeustTeamList()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.팀목록, new Delegate_RequestSuccess(On_Network_Success),
              new Delegate_ErrorResult(On_NetworkError));
    }

    public void OnClick_ReqeustItemList()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템목록, new Delegate_RequestSuccess(On_Network_Success),
              new Delegate_ErrorResult(On_NetworkError));
    }


    public void OnClick_RequestMailList()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.메일목록, new Delegate_RequestSuccess(On_Network_Success),
             new Delegate_ErrorResult(On_NetworkError));
    }

    public void OnClick_SetUserName()
	{
        // The nickname is a fixed literal, so every press requests the same name.
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.닉네임설정, new Delegate_RequestSuccess(On_Network_Success),
             new Delegate_ErrorResult(On_NetworkError), "원더우먼");
	}


    public void OnClick_SetTeamHero()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.팀영웅설정, new Delegate_RequestSuccess(On_Network_Success),
             new Delegate_ErrorResult(On_NetworkError), 10, 28, 3);
    }


    public void OnClick_SetAddTeamExp()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.팀경험치증가, new Delegate_RequestSuccess(On_Network_Success),
         new Delegate_ErrorResult(On_NetworkError), 30, 15);
    }

    public void OnClick_SetGachaHero()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅뽑기, new Delegate_RequestSuccess(On_Network_Success),
        new Delegate_ErrorResult(On_NetworkError), 111, Item_Type.Cash, 0);
    }

    public void OnClick_SetCombineHero()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅합성, new Delegate_RequestSuccess(On_Network_Success),
        new Delegate_ErrorResult(On_NetworkError), 45, 46, 0);
    }

    public void OnClick_SetHeroEquip()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템착용, new Delegate_RequestSuccess(On_Network_Success),
        new Delegate_ErrorResult(On_NetworkError), 46, 1);
    }

    public void OnClick_SetHeroRelease()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템해지, new Delegate_RequestSuccess(On_Network_Success),
        new Delegate_ErrorResult(On_NetworkError), 46, 1);
    }

    public void OnClick_SetForceHero()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅강화, new Delegate_RequestSuccess(On_Network_Success),
        new Delegate_ErrorResult(On_NetworkError), 43, 44);
    }

    public void OnClick_StageStart()
    {
        // The arguments are 0, 1, 1, the Stage battle type, no boss friends (-1, -1) and no item.
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.게임입장, new Delegate_RequestSuccess(On_Network_Success),
         new Delegate_ErrorResult(On_NetworkError), 0, 1,1, Battle_Type.Stage, -1, -1, 0);
    }

    public void OnClick_StageEnd()
    {
        // Sends a fixed set of end-of-stage values, ending with the clear time 88 and no gold box.
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.게임종료, new Delegate_RequestSuccess(On_Network_Success),
           new Delegate_ErrorResult(On_NetworkError), 98, 1, 6707, 42, 0, 2, 88, 0);
    }

    public void OnClick_SellItemOne()
    {
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템판매, new Delegate_RequestSuccess(On_Network_Success),
         new Delegate_ErrorResult(On_NetworkError), 58);
    }
    public void OnClick_SellItemGrade()
    {
        // Sends the same argument, 58, as OnClick_SellItemOne, but under Network_Msg.아이템등급판매.
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템등급판매, new Delegate_RequestSuccess(On_Network_Success),
         new Delegate_ErrorResult(On_NetworkError), 58);
    }


    public void OnClick_Test()
    {
        // Despite the method's name, this sends Network_Msg.아이템강화 with the arguments 7 and 8.
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템강화, new Delegate_RequestSuccess(On_Network_Success),
        new Delegate_ErrorResult(On_NetworkError), 7, 8);
    }
  

    void SetLog(string str)
	{
        // The hh specifier is a 12-hour clock with no AM/PM marker, so a message logged at
        // 13:05:09 is stamped [01:05:09], the same as one logged at 01:05:09.
        TextList.Add(string.Format("[{0:hh:mm:ss}] {1}", DateTime.Now, str));
        // TextList keeps the running history, while Log shows only the latest message, without the
        // timestamp.
        Log.text = str;
	}

    public void On_Network_Success(Network_Msg msg, params object[] args)
    {
        Debug.Log("On_Network_Success : " + msg);
        SetLog("On_Network_Success : " + msg);

        // This cast runs before the switch for every message, so a reply with no arguments throws
        // IndexOutOfRangeException, and one whose first argument is not a boxed int throws
        // InvalidCastException, before any follow-up request is sent.
        int ss = (int)args[0];
        switch (msg)
        {
            case Network_Msg.로그인:
            // Both login kinds share one branch, so a guest login triggers the same follow-up
            // requests as a normal login.
            case Network_Msg.게스트로그인:
                {
                    // The four requests go out back to back with the same callbacks. Their replies
                    // reach the default branch, so the chain runs only once per login.
                    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.사용자정보, new Delegate_RequestSuccess(On_Network_Success),
                     new Delegate_ErrorResult(On_NetworkError));
                    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅목록, new Delegate_RequestSuccess(On_Network_Success),
               new Delegate_ErrorResult(On_NetworkError));
                    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.팀목록, new Delegate_RequestSuccess(On_Network_Success),
                     new Delegate_ErrorResult(On_NetworkError));

                    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템목록, new Delegate_RequestSuccess(On_Network_Success),
                     new Delegate_ErrorResult(On_NetworkError));
                }
                break;

            // Any other reply is only noted as received.
            default:
                Debug.Log(msg.ToString() + " 수신 완료");
                break;
        }
    }


    /// <summary>
    /// Errors show their message; the error code and message ID are not shown.
    /// </summary>
    public void On_NetworkError(Network_Msg msg, int errorCode, string errorMessage, int nMessageID)
    {
        // The same text goes to the Unity console as an error and to the on-screen log.
        Debug.LogError("네트워크 에러:" + errorMessage);
        SetLog("네트워크 에러:" + errorMessage);
    }
}
