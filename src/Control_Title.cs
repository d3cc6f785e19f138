/*
 * Runs the title screen in a single Start coroutine. It checks the app version, waits for platform
 * or guest login, logs in to the game server, then loads push settings, resources, local data and
 * the tutorial. The network callback and the login buttons set flags that the coroutine polls each
 * frame. Once IsReady is set, the main menu button either opens the new app link and quits or
 * preloads heroes and enters the main menu. A separate coroutine handles the terms popup, and the
 * agree buttons release it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Control_Title : UIControl {

	public EMTransition Transition;
	
	public UILabel Txt_Infomation;
	public UILabel Txt_Update;

    public UILabel Txt_Test;
	
	public UIButton Btn_PlatformLogin;
	public UIButton Btn_GuestLogin;

	public GameObject Popup_Yakgwan;
    public GameObject YakgwanCheckmark;
    public GameObject PrivacyCheckmark;
    public bool isAgreeYakgwan = false;
    public bool isAgreePrivacy = false;

    public bool IsReady;
	public bool IsLoad;

	public bool IsNetworkReady;

	public UIButton Btn_Next;
	
	public bool VersionCheck;
	public bool OKVersion;
    public string URL_NEWAPK = string.Empty;
    public bool CertificationCheck;
    public GameObject Obj_FGTOver;

	private int nNetworkStatus;
	
	private static Control_Title m_this = null;
	public static Control_Title Instance {
		get { return m_this; }
	}

    void Awake()
    {
        // The first instance stays as Instance; a later one returns here and leaves its login
        // button as it is.
        if (m_this != null) return;
        m_this = this;

        Btn_PlatformLogin.gameObject.SetActive(false);
    }

    IEnumerator Start()
    {
        Txt_Update.text = TranslateMessage.Write(Message_Translate.Info_CheckVersion);
        Txt_Infomation.text = TranslateMessage.Write(Message_Translate.Info_CheckVersion);

        Debug.Log("Network_Message_Type.Test_Version_Check - Begin");
        // Result_Network sets VersionCheck and OKVersion; the loop below waits for it and only
        // ends on a non-negative result for this message.
        Manager_Network.Send_NetworkMessage(Network_Message_Type.Test_Version_Check,
                                                new Network_Result(Result_Network),
                                                Manager_Game.Instance.APIVersion);

        while (VersionCheck == false) yield return 0;
        Debug.Log("Network_Message_Type.Test_Version_Check - End");

        Txt_Update.text = string.Format("v{0}", Util.VersionToString(Manager_Game.Instance.AppVersion));
        if (OKVersion == true)
        {
            Txt_Infomation.text = "";
            // Init starts the platform layer, which must report IsInit before its login state is
            // read.
            Manager_Platform.Instance.Init();
            while (Manager_Platform.Instance.IsInit == false) yield return 0;

            Debug.Log("Manager_Platform.Instance.LoginStatus : " + (Manager_Platform.Instance.LoginStatus == Platform_Login_Status.Logout));
            // The login button is shown only when logged out; the wait below ends when platform
            // login or a guest confirmation sets LoginStatus to Login.
            if (Manager_Platform.Instance.LoginStatus == Platform_Login_Status.Logout)
            {
                Btn_PlatformLogin.gameObject.SetActive(true);
            }

            while (Manager_Platform.Instance.LoginStatus != Platform_Login_Status.Login)
            {
                yield return 0;
            }

            AppsFlyer.trackEvent("fenverio_login", AppsFlyerScript.serverid.ToString());
            string path = Application.persistentDataPath + "/Active.txt";
            if (File.Exists(path) == false)
            {
                // Creates an empty marker file; Close releases the stream that File.Create
                // returns.
                File.Create(path).Close();
            }

            Txt_Infomation.text = TranslateMessage.Write(Message_Translate.Info_SuccessCheckingVersion);
            Btn_PlatformLogin.gameObject.SetActive(false);

            // Starts as the device identifier; on the Ican and App Store markets it becomes the
            // platform account when a platform user exists.
            string uuid = SystemInfo.deviceUniqueIdentifier;
            if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_Ican)
            {
                if (Manager_Platform.Instance.FenverioUser != null)
                {
                    uuid = Manager_Platform.Instance.FenverioUser.account;
                }
            }
            else if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_None)
            {
                // the device identifier is used as it is
            }
            else if (Manager_Game.Instance.MarketPlatform == Market_Platform.iOS_AppStore)
            {
                if (Manager_Platform.Instance.FenverioUser != null)
                {
                    uuid = Manager_Platform.Instance.FenverioUser.account;
                }
            }
            else
            {
                Debug.LogError("지원하지 않는 플랫폼");
            }
        
                Debug.Log(string.Format("Guest Status : {0}, Guest ID : {1}",
                    Document.UserData.IsGuestLogin, Document.UserData.GuestID));

			Debug.Log("Login ID : " + uuid);
			string phoneInfo = string.Format ("{0}, {1}, {2}, {3}", SystemInfo.operatingSystem, SystemInfo.deviceModel, SystemInfo.systemMemorySize, SystemInfo.graphicsMemorySize);
			// The -1 and callbacks are passed through to the HTTP client together with the login
			// ID and a comma-separated device summary.
			HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.로그인,
                new Delegate_RequestSuccess(Manager_Network.Instance.On_Network_Success),
                new Delegate_ErrorResult(Manager_Network.Instance.On_NetworkError),
                uuid, phoneInfo);

            
			// fTime adds up frame times, so the wait gives up after just over 600 seconds, shows
			// the network error and goes on with the steps below.
			float fTime = 0f;
			while (IsNetworkReady == false) {
				fTime += Time.deltaTime;
                if (fTime > 600)
                {
                    Txt_Infomation.text = TranslateMessage.Write(Message_Translate.Info_NetworkError);
                    break;
                }
                yield return 0;
			}

            // Push is registered only when the stored flag is exactly 1; any other value
            // unregisters.
            if (Document.PlayingData.UserDB.Enable_Push == 1) Manager_Platform.Instance.Regist_Push();
            else Manager_Platform.Instance.Unregist_Push();

			// Resource bundles are checked before the label shows both versions and before local
			// data is loaded from them.
			yield return StartCoroutine (Manager_Downloader.Instance.Check_Version_Process ());
            Txt_Update.text = string.Format("App v{0}, Resource v{1}", 
                Util.VersionToString(Manager_Game.Instance.AppVersion), 
                Util.VersionToString(Manager_Downloader.Instance.BundlePacker.Version));

            //resource파일을 문서에 로드해줘야 맨 첨 선택되는 왕의혈통이의 정보가 제대로 뜬다.
            DB.Instance.Load_MPData();
            Check_HeroData();
            Document.Instance.Make_TextData();

			yield return StartCoroutine(Manager_Tutorial.Instance.Check_Tutorial ());

            // IsReady lets OnClick_MainMenu go to the main menu now that OKVersion is true.
            IsReady = true;
            Txt_Infomation.text = TranslateMessage.Write(Message_Translate.Info_StartGame);
        }
        else
        {
            // With OKVersion false, IsReady makes OnClick_MainMenu open URL_NEWAPK and quit
            // instead of loading.
            IsReady = true;
            Txt_Infomation.text = TranslateMessage.Write(Message_Translate.알림_새버전출시);
        }


    }

    /// <summary>
    /// Reads unit 400 and, if its Max_ATK differs from 662, raises an alert whose callback exits
    /// the application.
    /// </summary>
    private void Check_HeroData()
    {
        Data_Unit data_unit = Document.Data.Get_UnitData(400);

        if (data_unit.Max_ATK != 662)
        {
            Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_변조_종료));
        }
    }

	/// <summary>
	/// Resets both checkmarks and shows the popup when terms are not yet accepted, then waits until
	/// CloseYakgwanPopup stores the agreement.
	/// </summary>
	IEnumerator Yakgwan_Process() {
        if (Document.UserData.IsAgreeYakgwan == false) {
			isAgreeYakgwan = false;
            YakgwanCheckmark.SetActive(isAgreeYakgwan);

            isAgreePrivacy = false;
            PrivacyCheckmark.SetActive(isAgreePrivacy);

            Popup_Yakgwan.SetActive (true);
		} else {
			Popup_Yakgwan.SetActive (false);
		}

        while (Document.UserData.IsAgreeYakgwan == false)
        {
            yield return 0;
        }
    }
    
	public void OnClick_PlatformLogin () {
        Manager_Platform.Instance.Login();
	}
	
	public void OnClick_GuestLogin () {
        // The no callback is null, so declining only closes the popup.
        Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Yes_GuestLogin),
                                                        null,
                                                        new string[] { TranslateMessage.Write(Message_Translate.YesNo_GuestLogin) });
    }

    /// <summary>
    /// Setting LoginStatus to Login releases Start's wait for login; the guest flag and device ID
    /// are saved with the user data.
    /// </summary>
    private void Delegate_Yes_GuestLogin (UIPopup popup) {
		Manager_Platform.Instance.LoginStatus = Platform_Login_Status.Login;
		Document.UserData.IsGuestLogin = true;
		Document.UserData.GuestID = SystemInfo.deviceUniqueIdentifier;
		Document.Save_UserData ();
	}

	private void Delegate_Yes_Exit(UIPopup popup)
    {
        Application.Quit();
    }
	
	/// <summary>
	/// A non-negative error code counts as success; for the version check the result array holds
	/// the server version code at index 1 and the new app URL at index 2.
	/// </summary>
	private void Result_Network (Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData) {
		if((int)error >= 0)
		{
			switch(msg) {
				case Network_Message_Type.Test_Version_Check:
					object[] objArray = (object[])objResultData;
					
					int server_version_code = (int)objArray[1];
					URL_NEWAPK = (string)objArray[2];
					
					// Only a higher server code blocks the game: server 5 against app 4 sets
					// OKVersion false, while equal or lower passes.
					if(server_version_code > Manager_Game.Instance.AppVersion) {
						VersionCheck = true;
						OKVersion = false;
						Txt_Update.text = string.Format("New Version Release : v{0}", Util.VersionToString(Manager_Game.Instance.AppVersion));
					} else {
						VersionCheck = true;
						OKVersion = true;
					}
					break;
	
			}
		}
		
		// Runs for every result, failed ones included.
		nNetworkStatus -= nMessageID;
		
	}

    /// <summary>
    /// Both boxes must be ticked; the agreement is saved only then, which also ends
    /// Yakgwan_Process.
    /// </summary>
    void CloseYakgwanPopup() {
        if (isAgreeYakgwan && isAgreePrivacy) {
            Popup_Yakgwan.SetActive(false);

            Document.UserData.IsAgreeYakgwan = true;
            Document.Save_UserData();
        }
    }

    /// <summary>
    /// Ticks both boxes at once, so the popup closes straight away.
    /// </summary>
    public void OnClick_Agree_All() {
        isAgreeYakgwan = true;
        isAgreePrivacy = true;
        YakgwanCheckmark.SetActive(isAgreeYakgwan);
        PrivacyCheckmark.SetActive(isAgreePrivacy);
        CloseYakgwanPopup();
    }

    /// <summary>
    /// Each click flips the box, so a second click unticks it and the popup stays open.
    /// </summary>
    public void OnClick_Agree_Yakgwan() {
        isAgreeYakgwan = !isAgreeYakgwan;
        YakgwanCheckmark.SetActive(isAgreeYakgwan);
        CloseYakgwanPopup();
    }

    public void OnClick_YakgwanLink() {
        Application.OpenURL ("http://community.example/terms/9");
    }

    /// <summary>
    /// Same toggle as the terms box, for the privacy box.
    /// </summary>
    public void OnClick_Agree_Privacy() {
        isAgreePrivacy = !isAgreePrivacy;
        PrivacyCheckmark.SetActive(isAgreePrivacy);
        CloseYakgwanPopup();
    }

    public void OnClick_PrivacyLink() {
        Application.OpenURL ("http://community.example/terms/8");
    }

    public void OnClick_Poll()
    {
        //Quit and link to the feedback form for FGT
        Application.OpenURL("https://forms.example/feedback/viewform");
        // Opens the feedback form first, then quits the app.
        Application.Quit();
    }


	public void OnClick_MainMenu () {
		// IsLoad is set once the scene change starts, so repeated clicks do nothing.
		if (IsLoad) return;

		if (IsReady && !OKVersion) {
			Application.OpenURL (URL_NEWAPK);
			Application.Quit ();
			return;
		}
		
		if (IsReady && !IsLoad) {

			StartCoroutine(Next_Scene());
			IsLoad = true;
		}
	}

	/// <summary>
	/// Waits 0.3 s, gathers each hero index once, preloads those heroes and then loads the main
	/// menu.
	/// </summary>
	private IEnumerator Next_Scene () {
		yield return new WaitForSeconds (0.3f);
        
#region Onick_MainMenu
        List<int> listPreLoad = new List<int>();
        for (int i = 0; i < Document.PlayingData.List_Inventory_Hero.Count; i++) {
            // IndexOf keeps duplicates out: owned heroes with indices 3, 3 and 7 give the list [3,
            // 7].
            if (listPreLoad.IndexOf (Document.PlayingData.List_Inventory_Hero [i].Data.Hero_Index) == -1) {
                listPreLoad.Add (Document.PlayingData.List_Inventory_Hero [i].Data.Hero_Index);
            }
        }

        yield return StartCoroutine(Manager_ResourceUnit.Instance.Pre_Load_Heores(listPreLoad));
#endregion
		
		Manager_Game.Instance.Load_Scene("Scene_MainMenu", Game_State.MainMenu);
	}
}
