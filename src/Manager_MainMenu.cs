/*
 * Runs the main menu scene as a single instance reachable through Instance. It plays entry
 * scripts, shows one panel at a time from List_MenuControls, refreshes the currency, energy and
 * ticket labels every frame, and opens popups for the shop, notices, calendar and rankings. Panels
 * are found by casting a MainMenu_Menu value to a list index, and Set_ChangeMenu, getScratch and
 * OnClick_Back swap them by wrapping activation in OnPanel_Exit and OnPanel_Enter. Server requests
 * go through Manager_Network with Result_Network as the callback. NetworkStatus tracks outstanding
 * requests, and menu changes, stage entry and the popup coroutines wait for it to reach zero. A
 * battle starts with Start_BattleScene, then Send_Network_Stage_Enter, then LoadGameScene once the
 * server accepts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Manager_MainMenu : MonoBehaviour {
	// static Instance property.
	private static Manager_MainMenu m_this = null;
	public static Manager_MainMenu Instance {
		get { return m_this; }
	}

	#region Public 변수
	public GameObject Root_UI;
	public EMTransition Transition;

	public GameObject Obj_TopBars;
	public GameObject Obj_TopButton;
	public UIButton Btn_TopChat;
	public UIButton[] Btn_Hides;

	/// <summary>
	/// Records the last mode applied by Show_TopInterface, which hands the previous value back so a
	/// caller can restore it.
	/// </summary>
	public UI_Interface_Top ShowType_Top = UI_Interface_Top.None;
	public UILabel Txt_Log;

	public bool IsCreateHero = false;

	public UIControl_PartyView_Scroll Party_View;
	/// <summary>
	/// Four slots each; OnClick_ShowChat and Hide_Chat walk every element of Hero_2D_Transform, so
	/// all of them must be assigned.
	/// </summary>
	public Transform[] Hero_Transform = new Transform[4];
	public Transform[] Hero_2D_Transform = new Transform[4];
	public GameObject[] Hero_Obj;

	public UILabel Text_Energy;
	public UILabel Text_Ticket;
	public UILabel Text_EnergyTimer;
	public UILabel Text_TicketTimer;

	public UILabel Text_Honor;
	public UILabel Text_Gold;
	public UILabel Text_Cash;

	public UILabel[] Text_HeroInfo = new UILabel[4];

	public Camera Camera2D;
	public UITexture BG_2D;

	public GameObject BG_3D_Out;
	public GameObject BG_3D_In;
	public GameObject[] Obj_Enables;
	/// <summary>
	/// True while the shop popup is open; Show_Shop uses it to refuse a second shop, and
	/// Close_ShopPanel clears it.
	/// </summary>
	public bool IsShowShop = false;

	public UIViewport ViewPort_3D_Hero_Cam;

	/// <summary>
	/// Indexed by (int)MainMenu_Menu, so the list order must match the enum values; element 0 is
	/// the main panel that Start always activates.
	/// </summary>
	public List<UIControl> List_MenuControls = new List<UIControl>();
	public MainMenu_Menu Menu = MainMenu_Menu.Main;
	public MainMenu_Menu PrevMenu = MainMenu_Menu.Main;

	public GameObject Obj_Top;
	public GameObject Obj_Chat;

    public UITexture texureChangeTest;
	
	/// <summary>
	/// Cleared by PopupBack_OpeningContents; Show_OpeningContents polls it to know when the popup
	/// has closed.
	/// </summary>
	private bool isShown_OpeningPopup = true;
	#endregion

	/// <summary>
	/// A later duplicate destroys its own GameObject and returns before touching game state, so
	/// only the first instance sets the MainMenu state and enables the transition and the
	/// Obj_Enables objects.
	/// </summary>
	void Awake(){
		if(Instance != null) {
			GameObject.Destroy(this.gameObject);
			return;
		} else {
			m_this = (Manager_MainMenu)this;
		}

		Manager_Game.Set_State(Game_State.MainMenu);
		Transition.gameObject.SetActive(true);
		Debug.Log("Transition.gameObject.SetActive(true)");

		for(int i = 0; i < Obj_Enables.Length; i++) {
			Obj_Enables[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// Looks up the "3DCharCamera" object only when no viewport is assigned. The found viewport is
	/// cached in the field for later calls, and the anchors are applied only if a viewport exists.
	/// </summary>
	public void Set_HeroCam(Transform topLeft, Transform bottomRight) {
		if(ViewPort_3D_Hero_Cam == null) {
			ViewPort_3D_Hero_Cam = GameObject.Find("3DCharCamera").GetComponent<UIViewport>();
		}
		if(ViewPort_3D_Hero_Cam != null) {
			ViewPort_3D_Hero_Cam.Set_Anchor(topLeft, bottomRight);
		}
	}

	// Use this for initialization
	IEnumerator Start () {
		// Start runs as a coroutine, so the entry script and the tutorial script both finish
		// before the menu panels and the transition are set up.
		DCAccount.setLevel(Document.PlayingData.UserDB.VIP_Level+1);

		bool is_C8_PlayedScript = false;
		// When the menu-entry script plays at Script_Step 0, is_C8_PlayedScript stays true and the
		// whole menu setup below is skipped. The top bar is hidden only while the script runs.
		if(Manager_Script.Instance.Check_Script(Script_Part_Type.메뉴진입)){
			if(Document.PlayingData.UserDB.Script_Step == 0) {
				is_C8_PlayedScript = true;
			}
			Manager_Chatting.Instance.Find_ChatUI();

			Obj_Top.gameObject.SetActive(false);
			yield return StartCoroutine(Manager_Script.Instance.Check_Script_Play(Script_Part_Type.메뉴진입));
			Obj_Top.gameObject.SetActive(true);
		}

		if(is_C8_PlayedScript == false) {
			Manager_Sound.Instance.PlayBGM(SOUND_BGM.BGM_00_MENU);
			
			Hero_Obj = new GameObject[4];
			Debug.Log("!! : " + Manager_Game.Instance.List_MenuLoading.Count);

			// Tutorial path: the main panel is shown with its hero info root hidden during the
			// script, then restored and entered. Count_MenuEnter is set to -1 for
			// UIControl_0000_Main.
			if(Manager_Script.Instance.Check_Script(Script_Part_Type.튜토리얼)) {
				List_MenuControls[0].gameObject.SetActive(true);
				UIControl_0000_Main.Instance.Obj_Root_HeroInfos.SetActive(false);
				yield return StartCoroutine(Manager_Script.Instance.Check_Script_Play(Script_Part_Type.튜토리얼));
				UIControl_0000_Main.Instance.Obj_Root_HeroInfos.SetActive(true);
				List_MenuControls[0].gameObject.SetActive(true);
				List_MenuControls[0].OnPanel_Enter ();
				Transition.Play();
				UIControl_0000_Main.Instance.Count_MenuEnter = -1;
				Destroy(Transition.gameObject, 2f);
			} else {
				// Only element 0 is activated; other entries are null-checked before being turned
				// off.
				for(int i = 0; i < List_MenuControls.Count; i++) {
					if(i == 0) {
						List_MenuControls[i].gameObject.SetActive(true);
					} else {
						if(List_MenuControls[i] != null) {
							List_MenuControls[i].gameObject.SetActive(false);
						}
					}
				}
			
				// A queued menu from Manager_Game is stored as a string. It is parsed, removed so
				// it is used only once, and opened through Set_ChangeMenu. Menu is set to Main
				// first so the exit step runs on panel 0.
				if(Manager_Game.Instance.List_MenuLoading.Count > 0) {
					Menu = MainMenu_Menu.Main;
					int setMenu = int.Parse(Manager_Game.Instance.List_MenuLoading[0]);
					Manager_Game.Instance.List_MenuLoading.RemoveAt(0);
					Set_ChangeMenu(setMenu);
				} else {
					Menu = MainMenu_Menu.Main;
					List_MenuControls[0].gameObject.SetActive(true);
					List_MenuControls[0].OnPanel_Enter ();
				}
				Transition.Play();
				// The transition object is destroyed 2 seconds after it starts playing.
				Destroy(Transition.gameObject, 2f);
			}
			Manager_Game.Instance.Count_Menu_Into++;
		}
		
		// Each platform flag is reset before it is acted on, so the world ranking request or the
		// scratch panel fires only once per flag; the world ranking takes priority when both are
		// set.
		if(Manager_Platform.Instance.WorldRanking_show) {
			Manager_Platform.Instance.WorldRanking_show = false;
			GetWorldRankingInfo();
		} else if(Manager_Platform.Instance.Scratch_show) {
			Manager_Platform.Instance.Scratch_show = false;
			getScratch(12);
		}
	}
	
	/// <summary>
	/// Press and hold state for the cash info: LateUpdate adds time while isPressCashInfo is set
	/// and shows the info once ShowCashInfo_PressTime is passed; ShowCashInfo_ShowTime counts down
	/// to hiding it.
	/// </summary>
	private bool isPressCashInfo = false;
	private bool isShowCashInfo = false;
	public float ShowCashInfo_PressTime = 0.5f;
	public float ShowCashInfo_ShowTime = 0f;
	float fCashInfoPressTime = 0f;
    
	public void OnPress_CashInfo() {
		Debug.Log("OnPress_CashInfo");
		isPressCashInfo = true;
	}
	
	/// <summary>
	/// Time is measured against half the threshold. With ShowCashInfo_PressTime 0.5, a release
	/// before 0.25 s opens shop tab 5. A release after 0.5 s, with the info already shown, keeps it
	/// for 2 more seconds. A release in between only resets the press state.
	/// </summary>
	public void OnRelease_CashInfo(Color color) {
		Debug.Log("OnRelease_CashInfo");
		if(fCashInfoPressTime < ShowCashInfo_PressTime * 0.5f) {
			if(IsShowShop == false) {
				Show_Shop(5);
				fCashInfoPressTime = 0f;
				Set_CashInfo(false);
				isPressCashInfo = false;
			}
		} else {
			if(isShowCashInfo) {
				ShowCashInfo_ShowTime = 2f;
			}
		}
		fCashInfoPressTime = 0f;
		isPressCashInfo = false;
	}
	
	/// <summary>
	/// Only one shop at a time. The current panel is hidden while the popup is open, and
	/// Close_ShopPanel reactivates the panel for whatever Menu is when the popup closes.
	/// </summary>
	public void Show_Shop(int nIndex) {
		if(IsShowShop) {
			return;
		}
		IsShowShop = true;
		List_MenuControls[(int)Menu].gameObject.SetActive(false);
		Manager_Popup.Instance.Show_ShopPopup(nIndex, Close_ShopPanel);
	}

	public void OnClick_GoShop(UIMessage msg) {
		Show_Shop(msg.Value);
	}

	private void Close_ShopPanel(UIPopup popup) {
		List_MenuControls[(int)Menu].gameObject.SetActive(true);
		IsShowShop = false;
	}
	
	public void OnMainMenu_Enter() {
	}
	
	public void OnClick_ShowNickname() {
        Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.SetNickname);
	}

	/// <summary>
	/// Ignored while any network request is outstanding, so the panel cannot change under a pending
	/// response.
	/// </summary>
	public void OnClick_ChangeMenu(UIMessage msg) {
		if(NetworkStatus != 0) {
			return;
		}
		Set_ChangeMenu(msg.Value);
	}
	
	/// <summary>
	/// Saves the outgoing menu for OnClick_Back. The old panel gets OnPanel_Exit before it is
	/// deactivated, and the new panel is activated before OnPanel_Enter. An nMenu outside the list
	/// throws on indexing after the old panel is already closed.
	/// </summary>
	public void Set_ChangeMenu(int nMenu) {
		PrevMenu = Menu;
		
		List_MenuControls[(int)Menu].OnPanel_Exit ();
		List_MenuControls[(int)Menu].gameObject.SetActive(false);
		
		Menu = (MainMenu_Menu)nMenu;
		Debug.LogWarning(List_MenuControls[(int)Menu].gameObject.name);
		List_MenuControls[(int)Menu].gameObject.SetActive(true);
		List_MenuControls[(int)Menu].OnPanel_Enter ();
	}
	
	/// <summary>
	/// Works only when no panel other than element 0 is active, then performs the same exit and
	/// enter swap as Set_ChangeMenu.
	/// </summary>
	public void getScratch(int nMenu) {
		bool hasMenu = false;
		for(int i = 1; i < List_MenuControls.Count; i++) {
			if(List_MenuControls[i].gameObject.activeSelf) {
				hasMenu = true;
				break;
			}
		}
		if(hasMenu) {
			return;
		}
		
		string nowTime = System.DateTime.Now.ToString("HHmmss");
		Debug.Log("  Now Date = " + nowTime);

		PrevMenu = Menu;
		
		List_MenuControls[(int)Menu].OnPanel_Exit ();
		List_MenuControls[(int)Menu].gameObject.SetActive(false);
		
		Menu = (MainMenu_Menu)nMenu;
		Debug.LogWarning(List_MenuControls[(int)Menu].gameObject.name);
		List_MenuControls[(int)Menu].gameObject.SetActive(true);
		List_MenuControls[(int)Menu].OnPanel_Enter ();
	}

	public void OnClick_ResetGame(UIMessage msg) {
        Manager_Popup.Create_YesNo(Popup_Size.Small, Reset_DelegateYes, null, TranslateMessage.Write(Message_Translate.YesNo_ResetGame));

    }

    private void Reset_DelegateYes(UIPopup popup) {
        Document.Instance.Delete_UserSaveFile();
    }
	
	/// <summary>
	/// Returns to PrevMenu. Each step checks the index against the list count, so an out-of-range
	/// menu skips its step instead of throwing. PrevMenu becomes None afterwards, so a second back
	/// without a menu change in between targets None.
	/// </summary>
	public bool OnClick_Back(){
        Debug.Log("  OnClick_Back  1 ");
        if (List_MenuControls.Count > (int)Menu )
        {
            List_MenuControls[(int)Menu].OnPanel_Exit();
        }
        if (List_MenuControls.Count > (int)Menu) {
		    List_MenuControls[(int)Menu].gameObject.SetActive(false);
        }
        Debug.Log("  OnClick_Back  2 ");
        Menu = PrevMenu;
        if (List_MenuControls.Count > (int)Menu)
        {
            List_MenuControls[(int)Menu].gameObject.SetActive(true);
        }
        if (List_MenuControls.Count > (int)Menu) { 
		    List_MenuControls[(int)Menu].OnPanel_Enter ();
        }
        Debug.Log("  OnClick_Back  3 ");

        PrevMenu = MainMenu_Menu.None;

		if(Menu == MainMenu_Menu.Main) {
		}
		return false;
	}

	public void OnClick_Back_ShopHero() {
		StartCoroutine(ComeBackShopHero());
	}
	
	/// <summary>
	/// Waits 0.3 s, then opens the ShopHero panel only if no request is pending at that moment.
	/// </summary>
	IEnumerator ComeBackShopHero() {
		yield return new WaitForSeconds(0.3f);
		if(NetworkStatus == 0) {
			Set_ChangeMenu((int)MainMenu_Menu.ShopHero);
		}
	}

	/// <summary>
	/// The 2D hero objects are hidden while chat is open; Hide_Chat turns them back on.
	/// </summary>
	public void OnClick_ShowChat() {
		for(int i = 0; i < Hero_2D_Transform.Length; i++) {
			Hero_2D_Transform[i].gameObject.SetActive(false);
		}
		Manager_Chatting.Instance.OnClick_Show();
	}
	
	public void Hide_Chat() {
		for(int i = 0; i < Hero_2D_Transform.Length; i++) {
			Hero_2D_Transform[i].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Escape opens the platform's exit confirmation popup.
	/// </summary>
	void FixedUpdate() {
		if(Input.GetKeyDown(KeyCode.Escape)){
            Manager_Platform.Instance.Show_AskExitPopup();
		}
	}

    /// <summary>
    /// Each send adds the value returned by Send_NetworkMessage, and Result_Network subtracts the
    /// nMessageID it receives. Zero is treated throughout as having no request in flight.
    /// </summary>
    public int NetworkStatus = 0;

    /// <summary>
    /// Labels are refreshed every frame. The cash info hold timer and the auto-hide countdown also
    /// run here, so ShowCashInfo_ShowTime of 2 hides the info after about 2 seconds of frames.
    /// </summary>
    void LateUpdate() {
		Update_Text ();

		if(isPressCashInfo) {
			fCashInfoPressTime += Time.deltaTime;
			if(isShowCashInfo == false && fCashInfoPressTime > ShowCashInfo_PressTime) {
				Set_CashInfo(true);
			}
		}
		if(ShowCashInfo_ShowTime > 0f) {
			Debug.Log(ShowCashInfo_ShowTime);
			ShowCashInfo_ShowTime -= Time.deltaTime;
			if(ShowCashInfo_ShowTime <= 0f) {
				Set_CashInfo(false);
			}
		}
	}
	
	public ResultCode resultCode;

	public TweenAlpha TwAlpha_CashInfo;
	public GameObject Root_CashInfo;
	public UILabel Text_FreeCash;
	public UILabel Text_ChargedCash;
	
	/// <summary>
	/// Showing plays the alpha tween in reverse and hiding plays it forward. The paid and free gem
	/// texts are filled from PlayingData only when showing.
	/// </summary>
	void Set_CashInfo(bool isShow) {
		Debug.Log("Set_CashInfo : " + isShow);
		isShowCashInfo = isShow;
		
		if(isShow){
			TwAlpha_CashInfo.PlayReverse();
		} else {
			TwAlpha_CashInfo.PlayForward();
		}
		
		if(isShowCashInfo) {
			Debug.Log("무료 유료 캐시 보여줌");
			Text_ChargedCash.text = String.Format(TranslateMessage.Write(Message_Translate.표시_유료보석), Document.PlayingData.ChargedCash);
			Text_FreeCash.text = String.Format(TranslateMessage.Write(Message_Translate.표시_무료보석), Document.PlayingData.FreeCash);
		} else {
			Debug.Log("캐시 정보 숨김");
		}
	}

	/// <summary>
	/// None returns None and changes nothing. The other modes switch both top objects on.
	/// UI_Hide_Energy disables only Btn_Hides and leaves Btn_TopChat as it was, while UI_Hide_All
	/// disables both.
	/// </summary>
	public static UI_Interface_Top Show_TopInterface(UI_Interface_Top showType) {
		if(showType == UI_Interface_Top.None) {
			return UI_Interface_Top.None;
		}

		UI_Interface_Top prevType = m_this.ShowType_Top;
		m_this.ShowType_Top = showType;
		m_this.Obj_TopBars.gameObject.SetActive(true);
		m_this.Obj_TopButton.gameObject.SetActive(true);
		switch(showType) {
		case UI_Interface_Top.UI_Show_All:
			for(int i = 0; i < m_this.Btn_Hides.Length; i++) {
				m_this.Btn_Hides[i].isEnabled = true;
			}
			m_this.Btn_TopChat.isEnabled = true;
			break;
		case UI_Interface_Top.UI_Hide_Energy:
			for(int i = 0; i < m_this.Btn_Hides.Length; i++) {
				m_this.Btn_Hides[i].isEnabled = false;
			}
			break;
		case UI_Interface_Top.UI_Hide_All:
			for(int i = 0; i < m_this.Btn_Hides.Length; i++) {
				m_this.Btn_Hides[i].isEnabled = false;
			}
			m_this.Btn_TopChat.isEnabled = false;
			break;
		}
		return prevType;
	}

	/// <summary>
	/// Reports whether Obj_Chat is currently active.
	/// </summary>
	public static bool Show_ChatInterface(bool isShow) {
		bool isShown = m_this.Obj_Chat.gameObject.activeSelf;
		return isShown;
	}
	
	public void OnDelayCallMenuPreviewPremium() {
		StartCoroutine(DelayCallMenu(CallType_Menu.PreviewPremium));
	}

	public void OnDelayCallMenuPreviewHonor() {
		StartCoroutine(DelayCallMenu(CallType_Menu.PreviewHonor));
	}
	
	/// <summary>
	/// After 0.3 s, activates list element 3, gives the collection panel its call type, and then
	/// switches to the Collection menu.
	/// </summary>
	IEnumerator DelayCallMenu(CallType_Menu type) {
		yield return new WaitForSeconds(0.3f);
		List_MenuControls[3].gameObject.SetActive(true);
		UIControl_0300_Collection.Instance.SetCallTypeMenu(type);
		Instance.Set_ChangeMenu((int)MainMenu_Menu.Collection);
	}

	public void Update_Text() {
		Text_Honor.text = String.Format("{0}",Document.PlayingData.HonorPoint);
		// The "#,###,##0" pattern adds group separators and keeps at least one digit, so 1234567
		// shows as "1,234,567" and 0 as "0".
		Text_Gold.text = String.Format("{0:#,###,##0}", Document.PlayingData.Gold);
		Text_Cash.text = String.Format("{0:#,###,##0}",Document.PlayingData.Cash);

		// At or under the cap the label reads "left/max"; above the cap it shows only the count
		// and hides the timer.
		if(Document.PlayingData.LeftEnergy <= Document.PlayingData.Max_Energy) {
			Text_Energy.text = String.Format ("{0}/{1}",Document.PlayingData.LeftEnergy,Document.PlayingData.Max_Energy);
			if(Document.PlayingData.LeftEnergy < Document.PlayingData.Max_Energy){
				Text_EnergyTimer.gameObject.SetActive(true);
				DateTime lastDate = Document.PlayingData.Get_LastEnergyTime();
				// Time remaining until the stored energy time. For example, 3 min 5 s left prints
				// "3:05". Once it goes negative, Get_Energy_Info is requested, and the
				// NetworkStatus check keeps it from being resent every frame while the reply is
				// pending.
				TimeSpan diffDate = lastDate-DateTime.Now;
				Text_EnergyTimer.text = String.Format ("{0}:{1:00}",diffDate.Minutes,diffDate.Seconds);
				if(diffDate.TotalSeconds < 0 && NetworkStatus == 0) {
					NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Energy_Info, new Network_Result(Result_Network), null);
					
				}
			} else {
				Text_EnergyTimer.gameObject.SetActive(false);
			}
		} else {
			Text_Energy.text = String.Format ("{0}",Document.PlayingData.LeftEnergy);
			Text_EnergyTimer.gameObject.SetActive(false);
		}
		if(Document.PlayingData.LeftTicket <= Document.PlayingData.Max_Ticket) {
			Text_Ticket.text = String.Format ("{0}/{1}",Document.PlayingData.LeftTicket,Document.PlayingData.Max_Ticket);
			if(Document.PlayingData.LeftTicket < Document.PlayingData.Max_Ticket){
				Text_TicketTimer.gameObject.SetActive(true);
				// Same countdown as energy, driven by the ticket time; it also refreshes through
				// Get_Energy_Info.
				DateTime lastDate = Document.PlayingData.Get_LastTicketTime();
				TimeSpan diffDate = lastDate-DateTime.Now;
				Text_TicketTimer.text = String.Format ("{0}:{1:00}",diffDate.Minutes,diffDate.Seconds);
				if(diffDate.TotalSeconds < 0 && NetworkStatus == 0) {
					NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Energy_Info, new Network_Result(Result_Network), null);
					
				}
			} else {
				Text_TicketTimer.gameObject.SetActive(false);
			}
		} else {
			Text_Ticket.text = String.Format ("{0}",Document.PlayingData.LeftTicket);
			Text_TicketTimer.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// IsLoading blocks repeated presses while a scene is already loading.
	/// </summary>
	public void Start_BattleScene() {
		if(Manager_Game.Instance.IsLoading) {
			Debug.LogWarning("연타 노노염");
			return;
		}
		Debug.Log("Select : " + Document.PlayingData.Selected_Stage);
		Debug.Log(String.Format("게임시작 월드 : {0}, 스테이지 {1}", Document.PlayingData.Selected_World, Document.PlayingData.Selected_Stage));

		// The world index selects the battle type: anything up to 5 is a normal stage, and 50
		// through 140 map to the special modes named in each branch. Most branches also send an
		// analytics consume event. An unknown index logs an error and keeps the previous
		// Selected_BattleType.
		if(Document.PlayingData.Selected_World <= 5) {
			Manager_Platform.Instance.Data_eye_coin_consume("Stage_start", "Energy", 5, Document.PlayingData.LeftEnergy);
			Document.PlayingData.Selected_BattleType = Battle_Type.Stage;
		}else if(Document.PlayingData.Selected_World == 50) {	//보스레이드
			Manager_Platform.Instance.Data_eye_coin_consume("Boss_Raid_start", "Ticket", 2, Document.PlayingData.LeftEnergy);
			Document.PlayingData.Selected_BattleType = Battle_Type.Boss_Raid;
		}else if(Document.PlayingData.Selected_World == 60) {	//콜로세움
			Manager_Platform.Instance.Data_eye_coin_consume("Colosseum_start", "Ticket", 2, Document.PlayingData.LeftTicket);
			Document.PlayingData.Selected_BattleType = Battle_Type.Colosseum;
		}else if(Document.PlayingData.Selected_World == 70) {	//환상의탑
			Manager_Platform.Instance.Data_eye_coin_consume("Tower_start", "Ticket", 2, Document.PlayingData.LeftTicket);
			Document.PlayingData.Selected_BattleType = Battle_Type.Tower;
		}else if(Document.PlayingData.Selected_World == 80) {	//길드원정대
			Document.PlayingData.Selected_BattleType = Battle_Type.Guild_Raid;
		}else if(Document.PlayingData.Selected_World == 100) {	//타임어택
			Manager_Platform.Instance.Data_eye_coin_consume("Time_Attack_start", "Ticket", 2, Document.PlayingData.LeftTicket);
			Document.PlayingData.Selected_BattleType = Battle_Type.Time_Attack;
		}else if(Document.PlayingData.Selected_World == 110) {	//요일던전
			Manager_Platform.Instance.Data_eye_coin_consume("Daily_Dungeon_start", "Ticket", 2, Document.PlayingData.LeftTicket);
			Document.PlayingData.Selected_BattleType = Battle_Type.Daily_Dungeon;
		}else if(Document.PlayingData.Selected_World == 120) {	//길드전
			Document.PlayingData.Selected_BattleType = Battle_Type.Guild_Battle;
		}else if(Document.PlayingData.Selected_World == 140) {	//무한의 탑
			Document.PlayingData.Selected_BattleType = Battle_Type.Infinity_Dungeon;
		}else {
			Debug.LogError("월드 인덱스가 잘못되었습니다. : " + Document.PlayingData.Selected_World);
		}
		
		Manager_Game.Instance.BattleType = Document.PlayingData.Selected_BattleType;
		Send_Network_Stage_Enter();
	}

	void Test_Yes_Del(UIPopup sender) {
		Debug.Log("Yes");
	}

	void Test_No_Del(UIPopup sender) {
		Debug.Log("No");
	}

	/// <summary>
	/// Popup links are cleared before the scene loads. Scene names are built with two-digit fields,
	/// so world 3 gives "Scene_Battle_03_00".
	/// </summary>
	void LoadGameScene() {
		Manager_Popup.Instance.ClearLink();

		if(Document.PlayingData.Selected_BattleType == Battle_Type.Stage) {
			string scene = String.Format("Scene_Battle_{0:00}_{1:00}",Document.PlayingData.Selected_World, 0);
			Load_Scene(scene, Game_State.Battle);
		} else if(Document.PlayingData.Selected_BattleType == Battle_Type.Boss_Raid) {
			Debug.LogWarning("보스 신 로드");
			// Boss raids pick the scene by stage, and stage 9 reuses scene 03. Guild raids below
			// do the same for stage 4.
			string scene = String.Format("Scene_Battle_{0:00}_{1:00}",Document.PlayingData.Selected_Stage, 0);
			if(Document.PlayingData.Selected_Stage == 9) {
				scene = String.Format("Scene_Battle_{0:00}_{1:00}",3, 0);
			}
			Load_Scene(scene, Game_State.Battle);
		} else if(Document.PlayingData.Selected_BattleType == Battle_Type.Guild_Raid) {
			Debug.LogWarning("보스 신 로드");
			string scene = String.Format("Scene_Battle_{0:00}_{1:00}",Document.PlayingData.Selected_Stage, 0);
			if(Document.PlayingData.Selected_Stage == 4) {
				scene = String.Format("Scene_Battle_{0:00}_{1:00}",3, 0);
			}
			Load_Scene(scene, Game_State.Battle);
		} else if(Document.PlayingData.Selected_BattleType == Battle_Type.Colosseum || Document.PlayingData.Selected_BattleType == Battle_Type.Guild_Battle) {
			Debug.LogWarning("PVP 신 로드");
			string scene = "Scene_Battle_PVP";
			Load_Scene(scene, Game_State.Battle);
		} else if(Document.PlayingData.Selected_BattleType == Battle_Type.Tower) {
			Debug.LogWarning("환상의탑로드");
			string scene = "Scene_Battle_Tower";
			Load_Scene(scene, Game_State.Battle);
		} else if(Document.PlayingData.Selected_BattleType == Battle_Type.Time_Attack) {
			Debug.LogWarning("타임어택");
			string scene = String.Format("Scene_Battle_{0:00}_{1:00}",Document.PlayingData.Selected_Stage, 0);
			Load_Scene(scene, Game_State.Battle);
		} else if(Document.PlayingData.Selected_BattleType == Battle_Type.Daily_Dungeon) {
			Debug.LogWarning("요일던전 로드 ");
			string scene = String.Format("Scene_Battle_Daily");
			Load_Scene(scene, Game_State.Battle);
		} 
	}

	/// <summary>
	/// Refused while another request is pending. The payload depends on the battle type: stages add
	/// the item bit mask, boss raids use Stage_Boss_Enter with the first two rented friends, guild
	/// raids send leveling 0 and the raid ID, and the remaining types send leveling 0.
	/// </summary>
	private void Send_Network_Stage_Enter() {
		if(NetworkStatus != 0) {
			return;
		}
		Debug.LogWarning("에너지 시간 : " + Document.PlayingData.Get_LastEnergyTime());
		Debug.LogWarning("티켓 시간 : " + Document.PlayingData.Get_LastTicketTime());

		if(Document.PlayingData.Selected_BattleType == Battle_Type.Stage) {
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, new Network_Result(Result_Network)
			                                           , Document.PlayingData.Selected_Leveling
			                                           , Document.PlayingData.Selected_World
			                                           , Document.PlayingData.Selected_Stage
			                                           , Document.PlayingData.Selected_BattleType
			                                           , Document.PlayingData.Bit_UseItem);
		}else if(Document.PlayingData.Selected_BattleType == Battle_Type.Boss_Raid) {
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Boss_Enter, new Network_Result(Result_Network)
			                                           , Document.PlayingData.Selected_Leveling
			                                           , Document.PlayingData.Selected_World
			                                           , Document.PlayingData.Selected_Stage
			                                           , Document.PlayingData.Selected_BattleType
			                                           , Document.PlayingData.Raid_Rent_Friends[0]
			                                           , Document.PlayingData.Raid_Rent_Friends[1]);
		}else if(Document.PlayingData.Selected_BattleType == Battle_Type.Daily_Dungeon) {
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, new Network_Result(Result_Network)
			                                           , Document.PlayingData.Selected_Leveling
			                                           , Document.PlayingData.Selected_World
			                                           , Document.PlayingData.Selected_Stage
			                                           , Document.PlayingData.Selected_BattleType);
		}else if(Document.PlayingData.Selected_BattleType == Battle_Type.Guild_Raid) {
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, new Network_Result(Result_Network)
			                                           , 0
			                                           , Document.PlayingData.Selected_World
			                                           , Document.PlayingData.Selected_Stage
			                                           , Document.PlayingData.Selected_BattleType
			                                           , Document.PlayingData.GuildRaid.ID);
		} else {
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Stage_Enter, new Network_Result(Result_Network)
			                                           , 0
			                                           , Document.PlayingData.Selected_World
			                                           , Document.PlayingData.Selected_Stage
			                                           , Document.PlayingData.Selected_BattleType);
		}
	}
	
	/// <summary>
	/// Shared callback for every request sent here. The NetworkStatus decrement at the end runs for
	/// both success and failure.
	/// </summary>
	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData) {

		Debug.Log(this.name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);

		Debug.LogWarning("에너지 시간 : " + Document.PlayingData.Get_LastEnergyTime());
		Debug.LogWarning("티켓 시간 : " + Document.PlayingData.Get_LastTicketTime());

		if(error != ResultCode.OK) {
			Debug.Log("어떤 이유로든 게임시작을 실패 했다!");
			// A failed stage entry steps the single-game panel back and clears the chosen
			// leveling. Other failed messages are only logged.
			if(msg == Network_Message_Type.Stage_Enter) {
				UIControl_0700_Game_Single_New.Instance.OnClick_BackStep();
				Document.PlayingData.Selected_Leveling = 0;
			}
		} else {
			switch(msg) {
			case Network_Message_Type.Stage_Enter:
			case Network_Message_Type.Stage_Boss_Enter:
				// Daily dungeons replace Selected_Stage with today's dungeon index before the
				// scene loads.
				if(Manager_Game.Instance.BattleType == Battle_Type.Daily_Dungeon) {
					Document.PlayingData.Selected_Stage = Document.PlayingData.Today_DailyDungeonIndex;
				}
				Debug.Log("Make PlayStageGame");
				LoadGameScene ();
				break;
				
			case Network_Message_Type.Stage_Result:
				long[] result = objResultData as long[];
				resultCode = error;
				break;
				
			case Network_Message_Type.Get_Energy_Info:
				Debug.Log("Refresh Energy");
				break;
			case Network_Message_Type.Get_Refresh_List:
				StartCoroutine(Check_Refresh_List());
				break;
			// The notice list chains into a new-notice request, whose reply starts
			// Show_Notice_List. The second request is counted before this response is subtracted.
			case Network_Message_Type.Get_Notice_List:
				NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_New_Notice_List, new Network_Result(Result_Network), null);
				break;
			case Network_Message_Type.Get_New_Notice_List:
				StartCoroutine(Show_Notice_List());
				break;
			case Network_Message_Type.Get_WorldRanking:
				StartCoroutine(Show_WorldRankingInfo());
				break;
			}
		}
		NetworkStatus -= nMessageID;
	}
	
	/// <summary>
	/// Coroutines started from Result_Network run their first check before that response's ID is
	/// subtracted, so this loop yields at least one frame and then waits for every pending request
	/// to finish.
	/// </summary>
	IEnumerator Show_Scratch() {
		Debug.Log("Show_Scratch() Call");
		while(NetworkStatus > 0) {
			yield return 0;
		}
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Scratch);
	}
    
    /// <summary>
    /// Blocks its caller until the opening contents popup closes and its callback clears the flag.
    /// </summary>
    IEnumerator Show_OpeningContents() {
        isShown_OpeningPopup = true;
        Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.OpenContents, null, null, PopupBack_OpeningContents);
		while(isShown_OpeningPopup) {
			yield return 0;
		}
	}
    private void PopupBack_OpeningContents(UIPopup popup) {
        isShown_OpeningPopup = false;
    }
    IEnumerator Show_WorldRankingInfo() {
		Debug.Log("Show_WorldRankingInfo() Call");
		while(NetworkStatus > 0) {
			yield return 0;
		}
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.WorldRanking);
	}

	/// <summary>
	/// Progress marker for Show_Notice_List. Each popup's close callback increments it, which
	/// releases the wait loop for the popup that is currently open.
	/// </summary>
	public int Notice_Step = 0;
	IEnumerator Show_Notice_List() {
		Debug.Log("Show_Notice_List() Call");
		while(NetworkStatus > 0) {
			yield return 0;
		}
		Notice_Step = 0;
		// The new notice popup appears only when more than two new notices exist; closing it
		// clears that list.
		if(Document.PlayingData.List_NewNotice.Count > 2) {
			Notice_Step = 1;
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.NewNotice, null, null, PopupBack_NewNotice);
		}
		while(Notice_Step == 1) {
			yield return 0;
		}
		// At most one main popup is opened, even if several Main_Popup notices exist; its close
		// callback removes all of them.
		for(int i = 0; i < Document.PlayingData.List_Notice.Count; i++) {
			if(Document.PlayingData.List_Notice[i].Type == Notice_Type.Main_Popup) {
				Notice_Step = 2;
				Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Notice, null, null, PopupBack_Notice);
				break;
			}
		}
		while(Notice_Step == 2) {
			yield return 0;
		}
		Debug.Log("Notice_Step 3 or 0 : " + Notice_Step);
		Notice_Step = 3;
		if(Document.UserData.DontShowEventShop) {
			// The event shop suppression lifts once the saved day of year is earlier than today's,
			// and the reset is saved immediately.
			if(Document.UserData.Time_DontShowEvent.DayOfYear < DateTime.Now.DayOfYear) {
				Document.UserData.DontShowEventShop = false;
				Document.Save_UserData();
			}
		}
		if(Document.UserData.DontShowEventShop == false && Document.PlayingData.List_Notice.Exists(n => n.Type == Notice_Type.Event_Shop)) {
			Notice_Step = 4;
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.EventShop, null, null, PopupBack_ShopEvent);
		}
		while(Notice_Step == 4) {
			yield return 0;
		}
	}

	private void PopupBack_ShopEvent(UIPopup popup) {
		for(int i = 0; i < Document.PlayingData.List_Notice.Count; i++) {
			// Removing at i shifts the next item into slot i, so i is decremented to recheck that
			// slot.
			if(Document.PlayingData.List_Notice[i].Type == Notice_Type.Event_Shop) {
				Document.PlayingData.List_Notice.RemoveAt(i);
					i--;
			}
		}
		Notice_Step++;
	}

	private void PopupBack_NewNotice(UIPopup popup) {
		Document.PlayingData.List_NewNotice.Clear();
		Notice_Step++;
	}

	private void PopupBack_Notice(UIPopup popup) {
		for(int i = 0; i < Document.PlayingData.List_Notice.Count; i++) {
			if(Document.PlayingData.List_Notice[i].Type == Notice_Type.Main_Popup) {
				Document.PlayingData.List_Notice.RemoveAt(i);
				i--;
			}
		}
		Notice_Step++;
	}

	private void PopupBack_Calander(UIPopup popup) {
		Notice_Step++;
	}

	/// <summary>
	/// Runs the whole notice sequence first. On the first login of the day it shows the calendar,
	/// requests the quest list and clears the flag. Otherwise it shows the opening contents when
	/// HasOpenPopup is set to anything but ResultRank, and waits for that popup to close.
	/// </summary>
	IEnumerator Check_Refresh_List() {
		yield return StartCoroutine(Show_Notice_List());
		Debug.LogWarning("IsDayFirst : " + Document.PlayingData.IsDayFirst);

        UIControl_0000_Main.Instance.UpdateCompletedTour();

		if(Document.PlayingData.IsDayFirst) {
			Show_Calendar(true);
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_Quest_List, new Network_Result(Result_Network), null);
			Document.PlayingData.IsDayFirst = false;
		}
        else if (Document.PlayingData.HasOpenPopup > -1 && Document.PlayingData.HasOpenPopup != (int)CallType_Menu.ResultRank )
        {
            yield return StartCoroutine (Show_OpeningContents ());
        }

    }

	/// <summary>
	/// After one frame, sends the notice list request that starts the notice popup chain in
	/// Result_Network.
	/// </summary>
	public IEnumerator First_Game_In_MainMenu_Process() {
		if(Manager_Game.Instance.MarketPlatform == Market_Platform.Android_PlayStore || Manager_Game.Instance.MarketPlatform == Market_Platform.Android_NStore) {
		} else if(Manager_Game.Instance.MarketPlatform == Market_Platform.Android_TStore || Manager_Game.Instance.MarketPlatform == Market_Platform.iOS_AppStore) {
			if(!string.IsNullOrEmpty(Document.UserData.LastPurchaseString) && !string.IsNullOrEmpty(Document.UserData.Last_Purchase_PayLoadHash)) {
			}
		} else if(Manager_Game.Instance.MarketPlatform == Market_Platform.Android_KakaoStore) {
			if(!string.IsNullOrEmpty(Document.UserData.Last_Purchase_PayLoadHash)) {
			}
		}
		
		yield return 0;
		
		NetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Get_Notice_List, new Network_Result(Result_Network), null);
	}

	/// <summary>
	/// isFirst is passed to the calendar popup as its data, and closing it advances Notice_Step.
	/// </summary>
	public void Show_Calendar(bool isFirst) {
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Calendar, null, isFirst, PopupBack_Calander);
    }

	private void Load_Scene(string sceneName, Game_State state) {
		Manager_Game.Instance.Load_Scene(sceneName, state, null);
	}

	/// <summary>
	/// Sends only when nothing is pending. The reply opens the world ranking popup through
	/// Show_WorldRankingInfo.
	/// </summary>
	public void GetWorldRankingInfo() {
		if(NetworkStatus == 0) {
			NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Get_WorldRanking, new Network_Result(Result_Network));
		}
	}
}
