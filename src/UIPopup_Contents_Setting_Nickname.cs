/*
 * Nickname entry popup: OnSummit_Nickname checks the trimmed input and enables the set button only
 * when every check passes; OnClick_Setting asks for confirmation, the yes callback sends the name,
 * and Result_Network stores it in the user data and closes. NetworkStatus sums pending message
 * IDs, so a confirmation cannot send twice.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIPopup_Contents_Setting_Nickname : UIPopup_Contents
{
  public UIInput Input_Nickname;
  public UIButton Btn_SetNick;
  public int NetworkStatus = 0;
  public string Str_Nick = string.Empty;
  public string ErrorNickname = string.Empty;

  public override void OnPanel_Enter()
  {
    base.OnPanel_Enter();
    // The button stays disabled until a submitted name passes every check.
    Btn_SetNick.isEnabled = false;

      AppsFlyer.trackEvent("ican_active", AppsFlyerScript.serverid.ToString());
  }

  public void OnSummit_Nickname()
  {
    Str_Nick = Input_Nickname.value.Trim();
    // Disabled again on each submit, so a rejected name cannot be sent with the button still
    // active.
    Btn_SetNick.isEnabled = false;
    Input_Nickname.isSelected = false;
    // Checks run in order: forbidden word, leading digit, space, special character, then length;
    // the first failure shows an alert and clears the input.
    if (Manager_Game.Check_NickNameError(Str_Nick) == false)
    {
      if (Util.IsFirstValidString(Str_Nick) == Valid_String.NumberStart)
      {
        Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_FirstNum));
        Input_Nickname.value = string.Empty;
      }
      else if (Util.IsVaildString(Str_Nick) == Valid_String.Space)
      {
        Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_Space));
        Input_Nickname.value = string.Empty;
      }
      else if (Util.IsVaildString(Str_Nick) == Valid_String.SpecialCharacter)
      {
        Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_KEN));
        Input_Nickname.value = string.Empty;
      }
      else
      {
        int InputLength = Util.GetStringLength(Str_Nick);
        UnityEngine.Debug.Log("닉네임 길이 : " + InputLength);

        // Inclusive range of 4 to 12 as measured by Util.GetStringLength, e.g. 3 is rejected and
        // 12 accepted.
        if (InputLength < 4 || InputLength > 12)
        {
          Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_Length));
          Input_Nickname.value = string.Empty;
        }
        else
          Btn_SetNick.isEnabled = true;
      }
    }
    else
    {
      Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.Info_Nickname_Fail_Word));
      Input_Nickname.value = string.Empty;
    }
  }

  void Delegate_Popup_Yes(UIPopup popup)
  {
    if (NetworkStatus > 0)
      return;

    NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_NickName, Result_Network, Str_Nick); 
  }

  public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
  {
    UnityEngine.Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
    if (error >= 0)
    {
          switch (msg)
          {
            case Network_Message_Type.Set_NickName :
              // The popup is closed before the user data records the name and the nickname-set
              // flag.
              OnClick_Close();
              Document.PlayingData.UserDB.IsNickSetting = true;
              Document.PlayingData.UserDB.UserName = Str_Nick;
              break;
          }
    }

    NetworkStatus -= nMessageID;

  }

    public void OnClick_Setting()
    {
      Manager_Popup.Create_YesNo(Popup_Size.Small, Delegate_Popup_Yes, null, TranslateMessage.Format(Message_Translate.YesNo_SetNickname, Str_Nick));
    }

    public void OnClick_Cancle()
    {
        OnClick_Close();
    }
}
