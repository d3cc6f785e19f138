/*
 * Main menu panel that shows the current team's heroes, unlock states, notification badges, VIP
 * progress and a hero speech bubble. Awake registers the singleton and fills the static header,
 * and OnPanel_Enter builds the hero items when needed and refreshes the badges through Update_UI.
 * OnPanel_Exit destroys those items through Release_Hero, and the IsCreateHero flag makes the next
 * entry rebuild them. LateUpdate refreshes the VIP display each frame, counts down the bubble,
 * lets a hero be rotated by dragging, and makes a short tap play an animation and show a speech
 * line.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIControl_0000_Main : UIControl
{
	/// <summary>
	/// Set by Create_Hero and cleared by Release_Hero, so OnPanel_Enter rebuilds the hero items
	/// only after they were released.
	/// </summary>
	public bool IsCreateHero;
	public UILabel Text_BtnLock_Guild;
	public UILabel Text_BtnLock_UpgradeUnit;
	public UILabel Text_BtnLock_Pub;
	
	public UILabel Text_Calander_Day;

	public UIProgressBar Progress_VIP_Exp;
	public UITexture Texture_User_Face;
	public UILabel Text_UserName;
	public UILabel Text_VipLevel;

	public GameObject Obj_Root_HeroInfos;
	public GameObject[] Hero_Obj;
	public UIItem_Unit[] Hero_Items;
	public UI_HeroInfo[] Hero_Infomations = new UI_HeroInfo[4];
	/// <summary>
	/// Badge sprites found by fixed position: 1 guild raid, 2 cleared quest, 3 friend requests, 9
	/// completed tour, 10 mail.
	/// </summary>
	public List<UISprite> List_SprNew = new List<UISprite>();
	public int Count_MenuEnter = 0;
	
	/// <summary>
	/// Slot index of the hero being dragged, or -1 when no drag is active.
	/// </summary>
	public int DragHero = -1;
	/// <summary>
	/// Counts the frames the button has been held since the drag started, and LateUpdate compares
	/// it with 12 to tell a tap from a drag.
	/// </summary>
	public int DragFrame = 0;
	Vector3 PrevMousePosition = new Vector3(0f, 0f, 0f);

	public new List<UIButton> List_Button_Menu = new List<UIButton>();
	public UIButton Btn_Monthly_Left;
	public UIButton Btn_UserBuff;
	public UIButton Btn_Event;
	public UIButton Btn_GuildRewardBox;
	public UIButton Btn_Calendar;
	public UIButton Btn_NewEvent;
	public UIButton Btn_WorldRanking;

	public List<GameObject> List_ObjExtras = new List<GameObject>();
	
	public GameObject Root_3DExtras;
	public UISprite Spr_Talk_Bubble;
	public UILabel Text_Talk;
	/// <summary>
	/// Seconds left before the speech bubble fades; it stays negative afterwards, so the fade
	/// starts only once.
	/// </summary>
	float Left_BubbleTime;

		/// <summary>
	/// Singleton Item
	/// </summary>
	private static UIControl_0000_Main m_this = null;
	public static UIControl_0000_Main Instance
	{
		get
		{
			return m_this;
		}
	}
	
	void Awake ()
	{		
		m_this = this;

		if(stdDebug.I == true)UnityEngine.Debug.Log("m_this      :" );

		// The bubble starts hidden and only appears through the tween in LateUpdate.
		Spr_Talk_Bubble.alpha = 0.0f;
		if(stdDebug.I == true)UnityEngine.Debug.Log("11      :" );
		Text_UserName.text = Document.PlayingData.UserDB.UserName;

		if(stdDebug.I == true)UnityEngine.Debug.Log("222      :");
		// The portrait uses the first hero of the current team, so Hero_Index 12 gives
		// "icon_hero_0012.png".
		Manager_Icon.Instance.Set_Resource_Icon(Texture_User_Face
			, string.Format("icon_hero_{0:0000}.png", Document.PlayingData.Get_CurrentTeam_Heroes()[0].Data.Hero_Index), 64, 64);

		if(stdDebug.I == true)UnityEngine.Debug.Log("33      :");
		// On an iOS review build, the buttons for monthly pay, buff, event, calendar and new event
		// are hidden.
		if ( Util.Get_Platform_Index() == (int)Platform_Index.Ios && Global.IsIOSReviewVersion )
		{
			Btn_Monthly_Left.gameObject.SetActive( false );
			Btn_UserBuff.gameObject.SetActive( false );
			Btn_Event.gameObject.SetActive( false );
			Btn_Calendar.gameObject.SetActive( false );
			Btn_NewEvent.gameObject.SetActive( false );
		}
	}

	public void OnClick_ShowBuff()
	{
		Manager_Popup.Create_Alert(new string[] { TranslateMessage.Write(Message_Translate.Info_NoBuff) });
	}

	public void OnClick_ShowCalendar()
	{
		Manager_MainMenu.Instance.Show_Calendar( false );
	}
	
	public override void OnPanel_Enter()
	{
		// This returns before base.OnPanel_Enter, so nothing on the panel is set up while a script
		// plays.
		if( Manager_Script.Instance.IsPlaying )
		{
			return;
		}

		base.OnPanel_Enter();
		
		// This is reallocated with four empty slots on every entry.
		Hero_Obj = new GameObject[ 4 ];
		if( !IsCreateHero )
		{
			Create_HeroTeam();
		}

		// On the game's first menu entry the first-entry coroutine runs; on later menu entries a
		// refresh request is sent, and its status is added to NetworkStatus. Both happen only on
		// this panel's first entry, because Count_MenuEnter is incremented afterwards.
		if( Manager_Game.Instance.Count_Menu_Into == 0 )
		{
			if( Count_MenuEnter == 0 )
				StartCoroutine( Manager_MainMenu.Instance.First_Game_In_MainMenu_Process() );
		}else if( Manager_Game.Instance.Count_Menu_Into > 0 )
		{
			if( Count_MenuEnter == 0 )
				Manager_MainMenu.Instance.NetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Get_Refresh_List
				                                                                               , Manager_MainMenu.Instance.Result_Network );

		}
		Count_MenuEnter++;
		

		if(stdDebug.I == true)UnityEngine.Debug.Log(Document.ServerData.ServerTime);
		Text_Calander_Day.text = string.Format("{0}", Document.ServerData.ServerTime.Day);
		Update_UI();

		if(Manager_Chatting.Instance.IsInit == false)
			Manager_Chatting.Instance.Init();
	}

	public void OnClick_TeamSelect(UIMessage msg)
	{
		return;
	}

	public override void OnPanel_Exit()
	{
		base.OnPanel_Exit();

		Release_Hero();
	}
	
	void Create_HeroTeam()
	{
		if( Document.PlayingData.List_Inventory_Hero.Count <= 1 )
		{
		}
		Create_Hero();
	}
	
	/// <summary>
	/// Destroys the hero item objects and any entries in Hero_Obj, then clears IsCreateHero so the
	/// next OnPanel_Enter creates them again.
	/// </summary>
	public void Release_Hero()
	{
		for( int i = 0; i < Hero_Items.Length; ++i )
		{
			if (Hero_Items[i] != null)
				GameObject.Destroy( Hero_Items[i].gameObject );
		}
		
		for( int i = 0; i < Hero_Obj.Length; ++i )
		{
			if (Hero_Obj[i] != null)
				GameObject.Destroy( Hero_Obj[i] );
		}
		IsCreateHero = false;
	}
	
	/// <summary>
	/// Builds one item per team slot under the matching Hero_2D_Transform. A slot holding -1 is
	/// empty: it gets no item, and its info panel is hidden.
	/// </summary>
	void Create_Hero()
	{
		SaveData SaveData = Document.Instance.m_SaveData;
		
		Hero_Items = new UIItem_Unit[ Document.PlayingData.Current_Team.List_HeroID.Count ];
		
		for(int i = 0; i < Document.PlayingData.Current_Team.List_HeroID.Count; ++i)
		{
			if( Document.PlayingData.Current_Team.List_HeroID[ i ] != -1)
			{
				if(stdDebug.I == true)UnityEngine.Debug.Log(Document.PlayingData.Current_Team.List_HeroID[ i ]);
				
				PlayData_Hero _Hero = Document.PlayingData.Get_MYHero( Document.PlayingData.Current_Team.List_HeroID[ i ] );
				
				int iUnitIndex = _Hero.Hero_Index;
				
				GameObject _ItemObject = NGUITools.AddChild(Manager_MainMenu.Instance.Hero_2D_Transform[i].gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
				
				Hero_Items[ i ] = _ItemObject.GetComponent< UIItem_Unit >();

				Hero_Items[ i ].Set_Data( this, _Hero, 180f, false, false, false ) ;
				
				Hero_Infomations[ i ].gameObject.SetActive(true);
				Hero_Infomations[ i ].Init(_Hero);
			}else
			{
				Hero_Infomations[ i ].gameObject.SetActive(false);
			}
		}
		
		IsCreateHero = true;
	}

	public void OnClick_MonthlyDay()
	{
		if( Document.PlayingData.UserDB.Left_MonthlyPay_Days > 0 )
		{
			Manager_Popup.Create_Alert( new string[] { 
				TranslateMessage.Format( Message_Translate.Info_Monthly_Remained,  
				                        Document.PlayingData.UserDB.Left_MonthlyPay_Days ) } );
		}else
		{
			Manager_MainMenu.Instance.Show_Shop( 6 );
		}
	}

	/// <summary>
	/// Switches to menu 6 and treats that control as the quest panel. The tab at msg.Value is
	/// selected, and the same message is passed on so the quest panel handles the tab change.
	/// </summary>
	public void OnClick_NewEvent( UIMessage msg )
	{
		Manager_MainMenu.Instance.Set_ChangeMenu( 6 );

		Manager_Platform.Instance.Data_eye_Event( "Main_Event_Click" );

		UIControl_0600_Quest controlQuest = ( UIControl_0600_Quest )Manager_MainMenu.Instance.List_MenuControls[ 6 ];
		
		if ( controlQuest != null )
		{
			controlQuest.Toggle_Taps[ msg.Value ].value = true;
			
			controlQuest.OnClick_Toggle_Tap( msg );
		}
	}
	
	public void OnClick_WorldRanking()
	{
		//---------------------------------------------------------
		// 세계 순위 정보 받아오기.
		//---------------------------------------------------------
		Manager_MainMenu.Instance.GetWorldRankingInfo();
	}

	/// <summary>
	/// Writes the remaining monthly pay days on the button. While the highest cleared world stage
	/// is below 2, 4 or 104, menu buttons 8, 9 and 2 are disabled, and their lock labels are shown.
	/// The badge sprites are then set from the current data.
	/// </summary>
	public void Update_UI()
	{
		if( Document.PlayingData.UserDB.Left_MonthlyPay_Days > 0 )
		{
			Btn_Monthly_Left.mText = Document.PlayingData.UserDB.Left_MonthlyPay_Days.ToString();
		}else
		{
			Btn_Monthly_Left.mText = Document.PlayingData.UserDB.Left_MonthlyPay_Days.ToString();
		}
		
		if( Document.PlayingData.Get_MaxLevelWorldStage < 2 )
		{
			Text_BtnLock_Pub.gameObject.SetActive( true );
			Text_BtnLock_Pub.text = TranslateMessage.Write( Message_Translate.표시_주점_오픈_목표 );
			List_Button_Menu[ 8 ].isEnabled = false;
		}
		
		if( Document.PlayingData.Get_MaxLevelWorldStage < 4 )
		{
			Text_BtnLock_UpgradeUnit.gameObject.SetActive( true );
			Text_BtnLock_UpgradeUnit.text = TranslateMessage.Write( Message_Translate.표시_승급관_오픈_목표 );
			List_Button_Menu[ 9 ].isEnabled = false;
		}
		
		if( Document.PlayingData.Get_MaxLevelWorldStage < 104 )
		{
			Text_BtnLock_Guild.gameObject.SetActive( true );
			Text_BtnLock_Guild.text = TranslateMessage.Write( Message_Translate.표시_길드_오픈_목표 );
			List_Button_Menu[ 2 ].isEnabled = false;
		}

		UnityEngine.Debug.Log("  UpdateCompletedTour  1");
		UpdateCompletedTour();
		
		if( Document.PlayingData.GuildRaid.Status == 0 )
		{
			List_SprNew[ 1 ].gameObject.SetActive( true );
		}else{
			List_SprNew[ 1 ].gameObject.SetActive( false );
		}
		
		if( Document.PlayingData.List_RequestFriendIDs.Count > 0 )
		{
			List_SprNew[ 3 ].gameObject.SetActive( true );
		}else{
			List_SprNew[ 3 ].gameObject.SetActive( false );
		}
		
		if(Document.PlayingData.Have_ClearQuest())
		{
			List_SprNew[ 2 ].gameObject.SetActive( true );
		}else
		{
			List_SprNew[2].gameObject.SetActive(false);
		}
		
		UnityEngine.Debug.Log("   UpdateCompletedTour  2");
		// The mail badge is toggled only when its state differs from the mail count, so it is
		// shown when mail arrives and hidden when none is left.
		if(!List_SprNew[ 10 ].gameObject.activeSelf && Document.PlayingData.List_Mails.Count > 0)
			List_SprNew[ 10 ].gameObject.SetActive(true);
		else if(List_SprNew[ 10 ].gameObject.activeSelf && Document.PlayingData.List_Mails.Count == 0)
			List_SprNew[ 10 ].gameObject.SetActive(false);
		
		UnityEngine.Debug.Log("   UpdateCompletedTour  3");
	}


	public void UpdateCompletedTour()
	{
		if(Document.PlayingData.HasCompletedTour)
		{
			List_SprNew[ 9 ].gameObject.SetActive( true );
		}else
		{
			List_SprNew[ 9 ].gameObject.SetActive( false );
		}
	}
	
	void LateUpdate()
	{
		// While a script or tutorial runs, or while loading, the VIP display and all drag handling
		// are skipped.
		if( Manager_Game.Instance.State == Game_State.Script 
		   || Manager_Game.Instance.State == Game_State.Tutorial
		   || Manager_Game.Instance.IsLoading )
		{
			return;
		}
		
		Text_VipLevel.text = string.Format("VIP.{0}", Document.PlayingData.VIP_Level );
		Manager_Platform.Instance.Vip_LERVEL = Document.PlayingData.VIP_Level;
		
		// Below level 9 the bar shows progress toward the next level, so 300 of 1000 exp gives
		// 0.3; at level 9 or higher it is set to 0.
		if( Document.PlayingData.VIP_Level < 9 )
		{
			int Exp = Document.AppData.SaveVip.GetExp( Document.PlayingData.VIP_Level + 1, Document.PlayingData.Vip_Exp );
			
			int Target_Exp = Document.AppData.SaveVip.GetTargetExp( Document.PlayingData.VIP_Level + 1 );
			
			Progress_VIP_Exp.value = ( float )Exp / ( float )Target_Exp;
		}else
		{
			Progress_VIP_Exp.value = 0;
		}


		if( Left_BubbleTime > 0f )
		{
			Left_BubbleTime -= Time.deltaTime;

			// This fires on the frame the countdown passes zero and fades the bubble out over 0.5
			// s.
			if( Left_BubbleTime < 0f )
			{
				TweenAlpha.Begin( Spr_Talk_Bubble.gameObject, 0.5f, 0f );
			}
		}
		
		if ( Input.GetMouseButton( 0 ) )
		{
			// On the first pressed frame, a ray is cast from the 2D camera up to 300 units. A
			// collider tagged "Drag" names its slot with the digits after its ninth character. A
			// slot with no item cancels the drag.
			if ( DragHero == -1 )
			{
				DragFrame = 0;
				
				RaycastHit hit;
				Ray ray = Manager_MainMenu.Instance.Camera2D.ScreenPointToRay( Input.mousePosition );
				Physics.Raycast(ray, out hit, 300f);
				
				if ( hit.collider != null
				    && hit.collider.tag == "Drag" )
				{
					DragHero = int.Parse(hit.collider.name.Substring( 9 ) );

					if ( Hero_Items[ DragHero ] == null )
					{
						DragHero = -1;
					}

					PrevMousePosition = Input.mousePosition;
				}
			}else
			{
				DragFrame++;

				// Moving the pointer left by 20 pixels gives d.x = 20, which turns the hero by 10
				// degrees around Y.
				Vector3 d = PrevMousePosition - Input.mousePosition;
				Hero_Items[ DragHero ].Hero_Transform.rotation = Quaternion.Euler( Hero_Items[ DragHero ].Hero_Transform.rotation.eulerAngles + new Vector3( 0f, d.x * 0.5f, 0f ) );
				PrevMousePosition = Input.mousePosition;
			}
		}else
		{
			
			if ( DragHero != -1 )
			{
				// A release before 12 held frames counts as a tap. It plays a random animation and
				// looks up a speech line by Hero_Index / 10. If a line is found, the bubble is
				// attached above that slot's info panel, literal "\n" sequences become line
				// breaks, and the text stays for 3 seconds.
				if ( DragFrame < 12 )
				{
					Hero_Items[ DragHero ].MyUnit.PlayAnimation_Random();
					
					string sEmotion = HeroSpeechManager.GetSpeech( Hero_Items[ DragHero ].Data.Hero_Index/10 );
					if (!String.IsNullOrEmpty(sEmotion))
					{
						Spr_Talk_Bubble.alpha = 0;
						Spr_Talk_Bubble.transform.parent = Hero_Infomations[DragHero].transform;
						Spr_Talk_Bubble.transform.localPosition = new Vector3(-75.0f, 230.0f, -500.0f);
						TweenAlpha.Begin( Spr_Talk_Bubble.gameObject, 0.5f, 1.0f );
						Text_Talk.text = sEmotion.Replace("\\n", Environment.NewLine);
						Left_BubbleTime = 3f;
					}
				}
			}
			DragHero = -1;
		}
	}

	public void OnClick_VipInfo()
	{
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back,Popup_Contents.VipInfo,this);
	}

	public void OnClick_DailyEvent()
	{
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back,Popup_Contents.DailyEvent,this);
	}

	/// <summary>
	/// Only writes unit 8100's fields to the log when the debug flag is set; nothing is shown to
	/// the player.
	/// </summary>
	public void OnClick_Buff()
	{
		Data_Unit data = Document.Data.Get_UnitData(8100);

		if(stdDebug.I == true)UnityEngine.Debug.Log(" data.Description   :" + data.Description);
		if(stdDebug.I == true)UnityEngine.Debug.Log(" data.Container_Index   :" + data.Container_Index);
		if(stdDebug.I == true)UnityEngine.Debug.Log(" data.Critical_Chance   :" + data.Critical_Chance);
		if(stdDebug.I == true)UnityEngine.Debug.Log(" data.Prefab_Index   :" + data.Prefab_Index);
		if(stdDebug.I == true)UnityEngine.Debug.Log(" data.Title   :" + data.Title);
	}

	public void OnClick_GuildBox()
	{
		Manager_Popup.Create_TimerPopup();
	}
}
