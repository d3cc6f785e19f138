/*
 * Chooses the tutorial step to run from Main_TutorialStep and drives the nickname step. Awake
 * keeps the first instance as Instance and destroys duplicates immediately. For step 0 or below,
 * Check_Tutorial runs the nickname coroutine, which waits on a popup callback before loading the
 * tutorial battle scene; for step 1 it loads that scene straight away; any other step does
 * nothing. Result_Network lowers a pending request counter by the returned message ID.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Manager_Tutorial : MonoBehaviour
{
    //-------------------------------------------------------------------------//
    private static Manager_Tutorial m_this = null;
    public static Manager_Tutorial Instance
    {
        get
        {
            return m_this;
        }
    }
    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogWarning("Duplication create Manager_Tutorial");
            DestroyImmediate(gameObject);
            return;
        }
        m_this = this;
    }
    //-------------------------------------------------------------------------//
    public GameObject Obj_InputNickName;               
    //-------------------------------------------------------------------------//
    public bool IsPlay = false;
    /// <summary>
    /// Set by the nickname popup's back callback.
    /// </summary>
    public bool IsNext = false;
    /// <summary>
    /// Lowered only by Result_Network.
    /// </summary>
    private int NetworkStatus = 0;
    //-------------------------------------------------------------------------//
    public IEnumerator Check_Tutorial()
    {
        Debug.LogWarning("Check Tutorial : " + Document.PlayingData.UserDB.Main_TutorialStep.ToString());
        // Zero or below means the tutorial has not started; step 1 skips the nickname and loads
        // the battle scene with the same arguments.
        if (Document.PlayingData.UserDB.Main_TutorialStep <= 0)
        {
            IsPlay = true;
            Manager_Game.Set_State(Game_State.Tutorial);
            yield return StartCoroutine(Play_Title_NickName_Tutorial());
        }
        else if (Document.PlayingData.UserDB.Main_TutorialStep == 1)
        {
            Manager_Game.Set_State(Game_State.Tutorial);
            Manager_Game.Instance.BattleType = Battle_Type.Boss_Raid;
            Manager_Game.Instance.Load_Scene("Scene_Battle_00_00", Game_State.Tutorial, new string[] { "scenario_script", "0000" });
        }
    }
    //-------------------------------------------------------------------------//
    public IEnumerator Play_Title_NickName_Tutorial()
    {
        // Sub_TutorialStep is reset before the popup opens; the popup's back callback increments
        // it, and that ends the wait below.
        Document.PlayingData.UserDB.Sub_TutorialStep = 0;
        // 이제 닉네임을 직접 입력받게 한다.
        UIPopup popup = Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.SetNickname, null, null, PopupBack_Setting_Nickname);

        // Hero preloading runs while the popup is open, and the wait on the sub step begins only
        // after preloading completes.
        yield return StartCoroutine(Manager_ResourceUnit.Instance.Pre_Load_Heores());
        while( Document.PlayingData.UserDB.Sub_TutorialStep == 0 )
        {
            // 닉네임을 입력받을때까지 계속 주시한다.
            yield return 0;
        }

        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);
        Debug.Log(Document.PlayingData.UserDB.Main_TutorialStep);

        

        // Both tutorial paths load Scene_Battle_00_00 in the Tutorial state as a Boss_Raid battle
        // with the same scenario_script arguments.
        Manager_Game.Instance.BattleType = Battle_Type.Boss_Raid;
        Manager_Game.Instance.Load_Scene("Scene_Battle_00_00", Game_State.Tutorial, new string[] { "scenario_script", "0000" });
    }
    //-------------------------------------------------------------------------//
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log(name + " Result_Network : " + msg.ToString() + ", " + error.ToString() + ", " + nMessageID.ToString() + ", " + objResultData);
        NetworkStatus -= nMessageID;
    }
    //------------------------------------------------------//
    private void PopupBack_Setting_Nickname(UIPopup popup)
    {
        IsNext = true;
        // Any increment moves the sub step away from zero and releases the wait in
        // Play_Title_NickName_Tutorial.
        Document.PlayingData.UserDB.Sub_TutorialStep = Document.PlayingData.UserDB.Sub_TutorialStep + 1;
    }
    //------------------------------------------------------//
}
