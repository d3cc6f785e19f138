/*
 * Runs the game-wide singleton that starts up the app and keeps shared runtime state. Awake keeps
 * only the first instance, loads the word lists for the chosen language, sets engine options,
 * initialises Document and starts cheat detection; a detection shows an alert that quits the app.
 * Set_State keeps the current and previous Game_State, which IsAnimationUpdate reads. Load_Scene
 * spawns a random loading prefab and hands it the target scene. The static helpers read the lists
 * loaded in Awake, so they need Awake to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Manager_Game : MonoBehaviour {

	private	static	Manager_Game	m_this = null;
    public GameObject Loading_Camera;
    public bool IsIOSTestFlag = false;
    public bool IsLoading = false;
    public bool IsTest = false;

    public int      LanguageIndex       = 0;

	/// <summary>
	/// Maps LanguageIndex to the name given to Localization in Awake: 0 gives "Korean", 1 gives
	/// "Chinese", and any other value gives "None".
	/// </summary>
	public string Language {
		get {
			switch (LanguageIndex) {
			case 0:	return "Korean";
			case 1:	return "Chinese";
			default: return "None";
			}
		}
	}

    /// <summary>
    /// True in Battle, and in Tutorial only while the main tutorial step is 1; false in every other
    /// state.
    /// </summary>
    public bool IsAnimationUpdate {
        get {
            switch (m_CurrentState) {
                case Game_State.Battle:         return true;
                case Game_State.Tutorial:
                    if (Document.PlayingData.UserDB.Main_TutorialStep == 1) {           // 영웅 소환 할 때만 
                        return true;
                    }
                    break;
            }
            return false;
        }
    }

    public CPIEvent_Generator CPIEvent;

	public int AppVersion = 1000;
	public int APIVersion = 1000;

    public Application_Play_Mode Mode = Application_Play_Mode.Live;

	/// <summary>
	/// Public and writable, but assigning it directly skips the Prev_State bookkeeping in
	/// Set_State.
	/// </summary>
	public Game_State m_CurrentState = Game_State.Logo;     public  Game_State State    { get { return m_CurrentState; }    }
	public Game_State m_PrevState;                          public  Game_State Prev_State   { get { return m_PrevState; }       }
    public Battle_Type BattleType;

    public Font Default_Font;
    public GameObject Obj_Loading;

    public int Count_Menu_Into      = 0;
    public float PVP_CoolTime_Factor = 1f;

    public bool IsNansu = true;
    public Market_Platform MarketPlatform = Market_Platform.Android_PlayStore;

	public static Manager_Game Instance { get { return m_this; } }

    /// <summary>
    /// Prev_State changes only on a real change: Battle then Tutorial sets Prev_State to Battle,
    /// while setting Tutorial again leaves it as Battle.
    /// </summary>
    public static void Set_State(Game_State state) {
		if (m_this.m_CurrentState != state) { m_this.m_PrevState = m_this.m_CurrentState; }
		m_this.m_CurrentState = state;
	}
    public List<string> List_Error_Message = new List<string>();
    public List<string> List_BanWord = new List<string>();


    void Awake () {
        // A second copy, for example from reloading a scene that holds this object, destroys
        // itself, so the first instance and its loaded lists stay in use.
        if (Instance != null) {
            Destroy(this.gameObject);
            return;
        }
        
		Debug.Log ("Manager_Game Awake()");
        // Runs before m_this is assigned, so it reads LanguageIndex straight from this component.
        Localization.language = Language;
		m_this = this;

        IsNansu = true;
        // Forces a collection of generations 0 and 1 once at startup.
        System.GC.Collect(1, GCCollectionMode.Forced);

        // The Korean error list is split on commas, while both Chinese lists are split on CRLF
        // line breaks. A file with only LF breaks would therefore come out as one entry. Any other
        // LanguageIndex loads no lists.
        if (LanguageIndex == 0) {
            TextAsset	textAsset = Resources.Load("yock", typeof(TextAsset)) as TextAsset;
            List_Error_Message.AddRange(textAsset.text.Split(','));
            Debug.Log("!!!!!!!!!! : " + List_Error_Message.Count);
            Resources.UnloadAsset(textAsset);
        } else if (LanguageIndex == 1) {
            TextAsset	textAsset = Resources.Load("yock1_TW", typeof(TextAsset)) as TextAsset;
            List_Error_Message.AddRange(System.Text.RegularExpressions.Regex.Split(textAsset.text, "\r\n"));
            Debug.Log("!!!!!!!!!! : " + List_Error_Message.Count);
            Resources.UnloadAsset(textAsset);

             textAsset = Resources.Load("yock2_TW", typeof(TextAsset)) as TextAsset;
            List_BanWord.AddRange(System.Text.RegularExpressions.Regex.Split(textAsset.text, "\r\n"));
            Debug.Log("!!!!!!!!!! : " + List_BanWord.Count);
            Resources.UnloadAsset(textAsset);
        }

        Debug.LogWarning(Global.BaseRootUrl);
        DontDestroyOnLoad(this.gameObject);
        Application.targetFrameRate = 60;
        // -1 is SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
        Input.multiTouchEnabled = true;

        // Document is set up before cheat detection starts.
        Document.Instance.Init_Document();

        Set_Defend_Hacking();
    }
    
    /// <summary>
    /// Each detector gets a callback that opens an alert whose button calls Application_Exit. The
    /// new int and float keys come from Random.Range(10000, 99999), so they fall in 10000–99998.
    /// The string key gets a suffix in 100–199.
    /// </summary>
    void Set_Defend_Hacking() {
        CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
        CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected);
        
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(10000, 99999));
        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(10000, 99999));
        CodeStage.AntiCheat.ObscuredTypes.ObscuredString.SetNewCryptoKey("CRYPTO_KEY_PLACEHOLDER" + UnityEngine.Random.Range(100, 200).ToString());
    }

    void OnObscuredTypeCheatingDetected()
    {
        Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조2));
    }

    void OnSpeedHackDetected()
    {
        Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_스피트핵));
    }

    IEnumerator Start() {
		// Picks an index in [0, TblNansu.Length); an empty table gives 0.
		Global.DefNansu = UnityEngine.Random.Range(0, Global.TblNansu.Length);
        // Waits one frame before the optional test download.
        yield return 0;
        
        if (IsTest) {
            StartCoroutine(Download_Icons());
        }


    }

    IEnumerator Download_Icons() {
        yield return 0;
    }
    public List<UIControl_Loading> List_Loadings = new List<UIControl_Loading>();
    public List<string> List_MenuLoading = new List<string>();
    public string SceneScript = string.Empty;
    /// <summary>
    /// List_Loadings needs at least one entry: with an empty list the index is 0 and the lookup
    /// throws. IsLoading is set here and not cleared. menuLoading replaces List_MenuLoading, and a
    /// null array just leaves it empty. Only the first downloaded scene prefab name is passed on,
    /// or null if there is none.
    /// </summary>
    public void Load_Scene(string sceneName, Game_State state, params string[] menuLoading) {
        Manager_Game.Instance.IsLoading = true;
        // Going back to the title resets the menu-entry counter.
        if (sceneName == "Scene_Title") {
            Count_Menu_Into     = 0;
        }
        int index = UnityEngine.Random.Range(0, List_Loadings.Count);
        GameObject obj = NGUITools.AddChild(Manager_Game.Instance.Loading_Camera, List_Loadings[index].gameObject);

        List_MenuLoading.Clear();
        if (menuLoading != null) {
            List_MenuLoading.AddRange(menuLoading);
        }

        string strScene = null;
        if (Manager_SceneDownloader.Instance != null) {
            if (Manager_SceneDownloader.Instance.List_ScenePrefabNames.Count > 0) {
                strScene = Manager_SceneDownloader.Instance.List_ScenePrefabNames[0];
            }
        }

        obj.GetComponent<UIControl_Loading>().Set_Loading(sceneName, state, strScene);
    }

    /// <summary>
    /// Looks the loading object up by name only while none is cached. When it is found, its first
    /// child is moved to local (0,0,0) that one time. If nothing is found, the call only logs.
    /// </summary>
    public void Show_Loading(bool isLoading) {
        Debug.Log("Show_Loading : " + isLoading);
        
        if (Obj_Loading == null) {
            if (GameObject.Find("Obj_Loading") != null) {
                Obj_Loading = GameObject.Find("Obj_Loading").gameObject;
                Obj_Loading.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, 0);
            }
        }


        if (Obj_Loading != null) {
            Obj_Loading.SetActive(isLoading);
        }
    }

    public void Application_Exit(UIPopup popup) {
        Application.Quit();
    }


    /// <summary>
    /// Lowercases the input but not the list entries, so an entry with uppercase letters never
    /// matches. An empty entry matches every string. Returns true on the first entry found as a
    /// substring.
    /// </summary>
    public static bool Check_NickNameError(string str) {
        str = str.ToLower();
        for (int a = 0; a < m_this.List_Error_Message.Count; a ++) {
            if (str.Contains(m_this.List_Error_Message[a])) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// List_BanWord is filled only when LanguageIndex is 1; otherwise it is empty and this returns
    /// false.
    /// </summary>
    public static bool Check_BanWord(string str) {
        str = str.ToLower();
        for (int a = 0; a < m_this.List_BanWord.Count; a ++) {
            if (str.Contains(m_this.List_BanWord[a])) {
                return true;
            }
        }
        return false;
    }
}
