/*
 * Shows the result popup at the end of a battle and handles its buttons. Show_Popup stores the
 * play data and status, records clear or fail statistics, then picks a panel type and starts one
 * coroutine for the battle type (stage, colosseum, daily dungeon, tower, boss raid, guild raid or
 * time attack). Each coroutine fills labels, hero slots and rewards, plays the show tween and
 * waits before enabling buttons; all but the failure coroutine also wait for
 * Manager_Stage.NetworkStatus to reach 0. The stage-clear and boss coroutines start one
 * Exp_Progress per hero and wait on the shared isExpProgressEnd flags before revealing rewards.
 * Clicks go through OnClick_ResultButton, which IsClickProcess and the network status keep from
 * acting twice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Works as a scene singleton: Instance returns whichever object last ran Awake, and the popup
/// state below is shared by every coroutine it starts.
/// </summary>
public class PopupContents_StageResult : UIControl
{				//전투 결과를 출력.
	/// <summary>
	/// Set only in Awake, so Instance is null until an instance has awakened.
	/// </summary>
	private static PopupContents_StageResult m_this = null;		//자신의 Static 변수.


	public StagePlay_Status	Status = StagePlay_Status.None;			//결과의 상태를 저장.
	public PlayData_StagePlay	StagePlay = null;				  //전투 결과에 대한 실제 저장 데이터.

	/// <summary>
	/// Read-only access to the instance stored by Awake; there is no setter, so only Awake can
	/// replace it.
	/// </summary>
	public static PopupContents_StageResult Instance				//외부에서 자신의 Instance에 접근하는 함수.
	{
		get { return m_this; }
	}

	/// <summary>
	/// Shows the win or lose mark image, which Show_Popup downloads by file name; its "play" iTween
	/// event runs near the end of most result coroutines after its color is set to white.
	/// </summary>
	public UITexture Texture_Mark = null;
	/// <summary>
	/// Played by every result coroutine once its labels are filled, before the wait that precedes
	/// enabling buttons.
	/// </summary>
	public iTweenEvent tweenShow;											//Show 트윈.
	public iTweenEvent tweenClose;											//Close 트윈.

	/// <summary>
	/// Activated at the end of Show_Popup for every battle type.
	/// </summary>
	public GameObject Panel_Common	= null;

	/// <summary>
	/// Chosen in Show_Popup from the battle type and status; its integer value also indexes
	/// List_ResultPanels and, in the stage and failure paths, Text_Headers, so the enum order must
	/// match those lists.
	/// </summary>
	public Result_PanelType		PanelType;

	public UILabel Text_Title = null;					//전투 결과 타이틀.
	public UILabel Text_StageName = null;				//스테이지 이름 출력.
	public UILabel Text_GetExp= null;					//스테이지에서 획득한 Exp.
	public UILabel Text_GetGold= null;					//스테이지에서 획득한 Gold.


	/// <summary>
	/// Hero slots filled in order for the first min(List_CheckHeroUnits.Count, 4) team members;
	/// Exp_Progress writes progress into the same index it was started with.
	/// </summary>
	public UIItem_ResultUnit[] Result_Units= null;

	/// <summary>
	/// Index roles as the clear handler reads them: 0 replays, 1 returns to the map, 2 starts the
	/// next stage; for the tower, index 0 enters the next floor and 1 goes to the world map.
	/// </summary>
	public UIButton[] Btn_Results= null;				//성공, 실패 버튼
	/// <summary>
	/// Hidden in forced-battle mode by Stage_Clear_Process together with the right energy icon.
	/// </summary>
	public GameObject Icon_Left_Enrgy			= null;
	public GameObject Icon_Right_Energy			= null;
	/// <summary>
	/// Shows the energy cost of replaying; Stage_Fail_Process also reuses it for raid and colosseum
	/// costs.
	/// </summary>
	public UILabel Text_LeftPayCount			= null;
	/// <summary>
	/// Shows the next stage's cost; cleared to an empty string first so it stays blank when there
	/// is no next stage.
	/// </summary>
	public UILabel Text_RightPayCount			= null;

	/// <summary>
	/// Hidden when a failure button is pressed; when unassigned, Click_Process_StageFail looks the
	/// object up by name instead.
	/// </summary>
	public GameObject Obj_FailHero				= null;

	/// <summary>
	/// Turned on at the start of Show_Popup along with its fade tween.
	/// </summary>
	public GameObject Obj_Block					= null;

	public TweenAlpha TW_ShowBlockAlpha			= null;

	/// <summary>
	/// Reward slots in display order: equipment rewards first, then one slot for a hero reward, and
	/// any slots past those are disabled.
	/// </summary>
	public UIScrollItem_Item[] Reward_Items		= null;
	/// <summary>
	/// Not serialized because it is created at runtime from the unit prefab when a hero reward is
	/// shown.
	/// </summary>
	[NonSerialized]
	public UIScrollItem_Unit Reward_Unit		= null;
	/// <summary>
	/// Hidden by Stage_Fail_Process so a failure never shows the success content.
	/// </summary>
	public GameObject Root_Common_Success		= null;

	/// <summary>
	/// One panel per Result_PanelType value, indexed by that value; only the stage, tower and daily
	/// dungeon paths switch these panels.
	/// </summary>
	public List<GameObject> List_ResultPanels	= new List<GameObject>();

	/// <summary>
	/// Header labels; failure and stage-clear paths index them by PanelType, while the time attack,
	/// raid, tower and daily dungeon paths write index 0 and PVP writes 0 through 3.
	/// </summary>
	public UILabel[]	Text_Headers			= null;
	public UILabel[]	Text_Results			= null;

	/// <summary>
	/// Set when a button action starts so later clicks are ignored; it is never reset here except
	/// when no next-stage data exists.
	/// </summary>
	public bool		IsClickProcess				= false;

	public UIControl_StageResult_Team[]	Result_Teams= null;

/////////////////////////// 이하. 추가 Content.

	public GameObject		Root_Reward			= null;			//보상 Object.
	/// <summary>
	/// Hidden by the time attack coroutine, which shows only its own root.
	/// </summary>
	public GameObject		Root_StageResult	= null;			//스테이지 결과 Object.

	/// <summary>
	/// Hidden by the stage-clear, boss and guild raid coroutines.
	/// </summary>
	public GameObject		Root_TimeAttack		= null;			//타임 어택 보상화면 Root_ Object.
	/// <summary>
	/// Hidden by the stage-clear, boss and time attack coroutines.
	/// </summary>
	public GameObject		Root_GuildRaid		= null;			//길드 레이드 보상 Object.

	public UILabel Text_TimeAttack_BestTime			= null;		//타이머 공격 최고 기록 Label.
	public UILabel Text_TimeAttack_Ranking			= null;		//타이머 공격 랭킹 Label.
	public UILabel Text_TimeAttack_ClearTime		= null;		//타이머 공격 클리어 시간 Label.
	public UILabel Text_TimeAttack_ClearGold		= null;		//타임 어택 기본 보상 Gold.
	/// <summary>
	/// Filled with the bonus gold from the time attack DB data, using the same thousands-grouping
	/// pattern as the other gold labels.
	/// </summary>
	public UILabel Text_TimeAttack_TimeBounusGold	= null;		//타임 어택 추가 보상 Gold.

	public UILabel Text_GuildRaid_Ranking			= null;
	public UILabel Text_GuildRaid_Order			= null;
	public UILabel Text_GuildRaid_TotalDamage	= null;
	public UILabel Text_GuildRaid_CurrentDamage	= null;
	/// <summary>
	/// Shows the boss HP left and its share of the maximum HP as a percentage with two decimals.
	/// </summary>
	public UILabel Text_GuildRaid_Left_BossHP	= null;

/////////////////////////// 이하. 함수.

	void Awake()
	{
		// Last writer wins: a second instance awakening replaces the reference returned by
		// Instance.
		m_this = this;

		// Zero scale keeps the popup invisible from the first frame until a result path plays
		// tweenShow.
		transform.localScale = Vector3.zero;
		transform.localPosition = Vector3.zero;
	}

	// 결과에 따른 버튼 입력 루틴.
	public void OnClick_ResultButton(UIMessage msg)
	{
		// 네트워크 처리중이거나 버튼 입력 처리중이였다면 무시.
		if(Manager_Stage.Instance.NetworkStatus > 0 || IsClickProcess == true)
		{
			return;
		}

		// Dispatches on PanelType with msg.Value as the button index; the early return above skips
		// everything while a request is pending or a click is already being handled.
		Debug.Log(PanelType + "OnClick_ResultButton : " + msg.Value);

		switch (PanelType)
		{
			case Result_PanelType.Stage_Success :						//스테이지 성공 버튼.
				// Tower clears share the Stage_Success panel type, so the battle type is checked
				// to route them to floor handling instead of the stage-clear buttons.
				if(Manager_Game.Instance.BattleType == Battle_Type.Tower)
				{
					if (msg.Value == 0)	// 다음 층 입장.
					{
						// Entering the next floor needs at least Cost_Tower tickets; with 2
						// tickets and a cost of 3 the alert appears and its callback sends the
						// player to the main menu.
						if (Document.PlayingData.LeftTicket < Document.ServerData.Cost_Tower)
						{
							Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_Tower_NotEnoughTicket_Main));
							return;
						}

						// The tower path does not set IsClickProcess, so only NetworkStatus guards
						// against a repeated click here.
						Manager_Stage.Instance.Play_NextStage();
					}
					else if(msg.Value == 1)
					{
						Manager_Stage.Instance.OnClick_GoWorldMap();
					}
				}
				else
				{
					Click_Process_StageClear(msg.Value);
				}
				break;

			// Shared by stage, tower and daily dungeon failures, since Show_Popup assigns
			// Stage_Fail for all three.
			case Result_PanelType.Stage_Fail :							//스테이지 실패 버튼.
				Click_Process_StageFail(msg.Value);
				break;

			case Result_PanelType.PVP :
				// Value 0 replays the match if enough colosseum tickets remain; value 1 leaves for
				// the colosseum map.
				if(msg.Value == 0)
				{
					//티켓 갯수 검사
					if(Document.PlayingData.LeftTicket < Document.ServerData.Cost_PVP)
					{
						// 입장권이 부족합니다.
						Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_Colo_NotEnoughTicket_Main));
						return;
					}

					// Set before the replay call so a second click arriving before the network
					// status changes is ignored.
					IsClickProcess = true;
					Manager_Stage.Instance.Replay_CurrentStage();
				}
				else if(msg.Value == 1)
				{
					IsClickProcess = true;
					Manager_Stage.Instance.OnClick_GoWorldMap();	//콜로세움 월드맵.
				}
				break;

			// No action is taken for this panel type.
			case Result_PanelType.Infinity_Tower :
				break;
			
			// Only button 1 is handled; boss and guild raid results both use this panel type, and
			// their coroutines hide buttons 0 and 2.
			case Result_PanelType.Boss :
				if(msg.Value == 1)
				{
					Manager_Stage.Instance.OnClick_GoMainMenu();	//메인 월드맵 이동.
				}
				break;
			
			// Time attack and daily dungeon panels share the same map-only handling.
			case Result_PanelType.Time_Attack :
			case Result_PanelType.Daily_Dungeon :
				if(msg.Value == 1)
				{
					Manager_Stage.Instance.OnClick_GoMainMenu();	//메인 월드맵 이동.
				}
				break;
		}
	}

	// 스테이지 클리어 버튼 입력 루틴.
	void Click_Process_StageClear(int nButtonIndex)
	{
		// Set first, so while an alert below is open later clicks are ignored until the alert
		// callback moves to the main menu.
		IsClickProcess = true;

		if (nButtonIndex == 0)		// 다시하기.
		{
			// Replay cost is taken from the currently selected stage, assumed to be non-null here.
			Data_Stage replayStage = Document.PlayingData.Get_Selected_Stage();

			// Energy must cover the stage cost; energy 4 against a cost of 5 shows the alert
			// instead of replaying.
			if (Document.PlayingData.LeftEnergy < replayStage.Payment_Cost)
			{
				// 활동력이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughEnergy_Main));
				return;
			}

			// Keeps room for one more hero: with a limit of 50, 49 heroes already give 49 + 1 >=
			// 50 and the replay is refused.
			if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
			{
				// 영웅 인벤토리 공간이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughHeroInven_Main));
				return;
			}

			// Keeps a margin of four equipment slots: with a limit of 100, 96 items give 96 + 4 >=
			// 100 and the replay is refused.
			if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
			{
				// 장비 인벤토리 공간이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughEquipInven_Main));
				return;
			}

			Manager_Stage.Instance.Replay_CurrentStage();
		}
		else if (nButtonIndex == 1)	// 지도로 돌아가기.
		{
			Manager_Stage.Instance.OnClick_GoMainMenu();
			
		}
		else if (nButtonIndex == 2)	// 다음 전투.
		{
			// Null when the next stage has no data; the click flag is cleared in that case so the
			// player can still pick another button.
			Data_Stage nextStage = Document.PlayingData.Get_Next_Stage();

			if (nextStage == null)
			{
				Debug.LogError("다음 스테이지 정보가 없습니다.");
				IsClickProcess = false;
				return;
			}

			// The same energy and inventory checks as the replay branch, made against the next
			// stage's cost.
			if (Document.PlayingData.LeftEnergy < nextStage.Payment_Cost)
			{
				// 활동력이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughEnergy_Main));
				return;
			}

			if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
			{
				// 영웅 인벤토리 공간이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughHeroInven_Main));
				return;
			}

			if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
			{
				// 장비 인벤토리 공간이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughEquipInven_Main));
				return;
			}

			Manager_Stage.Instance.Play_NextStage();
		}
	}

	// 스테이지 실패 버튼 입력 루틴.
	void Click_Process_StageFail(int nButtonIndex)
	{
		// Repeats the caller's guard because this method only sets the flag itself after this
		// check.
		if(IsClickProcess == true || Manager_Stage.Instance.NetworkStatus > 0)
		{
			return;
		}

		IsClickProcess = true;

		// The failure hero object is hidden before branching, so it disappears even when an alert
		// stops the replay.
		if(Obj_FailHero != null)
		{
			Obj_FailHero.gameObject.SetActive(false);
		}
		else
		{
			// Fallback lookup by object name when the field is not assigned; it expects such an
			// object to exist in the scene.
			GameObject.Find("xo_00").gameObject.SetActive(false);
		}
		
		// Index 0 replays after the same energy, hero and equipment capacity checks as a clear;
		// index 1 goes to the main menu; other indexes only hide the failure hero.
		if (nButtonIndex == 0)	// 다시하기.
		{
			Data_Stage replayStage = Document.PlayingData.Get_Selected_Stage();

			if (Document.PlayingData.LeftEnergy < replayStage.Payment_Cost)
			{
				// 활동력이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughEnergy_Main));
				return;
			}

			if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
			{
				// 영웅 인벤토리 공간이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughHeroInven_Main));
				return;
			}

			if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
			{
				// 장비 인벤토리 공간이 부족합니다.
				Manager_Popup.Create_Alert(DelegatePopup_GoMainMenu, TranslateMessage.Write(Message_Translate.Alert_NotEnoughEquipInven_Main));
				return;
			}

			Manager_Stage.Instance.Replay_CurrentStage();
		}
		else if (nButtonIndex == 1)	// 지도로 돌아가기.
		{
			Manager_Stage.Instance.OnClick_GoMainMenu();
		}

		return;
	}

	// 알림 팝업 종료 후 메인 메뉴 이동 콜백.
	void DelegatePopup_GoMainMenu(UIPopup popup)
	{
		// Marks a click as in progress before leaving, so the result buttons stay inert during the
		// scene change.
		IsClickProcess = true;
		Manager_Stage.Instance.OnClick_GoMainMenu();
	}

/////////////////////////// 이하. 출력 컨텐츠.
	
	public void Show_Popup(PlayData_StagePlay stagePlay, StagePlay_Status status)
	{
		// Blocks input and disables every result button first; the started coroutine is what
		// enables them again.
		Obj_Block.SetActive(true);
		TW_ShowBlockAlpha.Play();
		
		for(int ii = 0; ii < Btn_Results.Length; ii++)
		{
			Btn_Results[ii].isEnabled = false;
		}

		// Stored before any coroutine starts, since every result coroutine reads StagePlay and
		// Status.
		StagePlay = stagePlay;
		this.Status = status;

		// Clears the per-hero completion flags that Exp_Progress sets and the clear and boss
		// coroutines wait on.
		for(int ii = 0; ii < isExpProgressEnd.Length; ii++)
		{
			isExpProgressEnd[ii] = false;
		}

		if(status == StagePlay_Status.Clear)		// 스테이지 클리어 통계 기록.
		{
			// Builds a level key from the selection: world 2, leveling 1, stage 5 gives 2 * 1000 +
			// 1 * 100 + 5 = 2105, sent as the string "2105".
			DCLevels.complete((Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage).ToString());
			// Reports the gold from the clear, regular plus VIP, together with the player's
			// current gold total.
			Manager_Platform.Instance.Data_eye_coin("Results", "Gold", Manager_Stage.Instance.PlayData_Stage.Clear_Gold + Manager_Stage.Instance.PlayData_Stage.Clear_VIP_Gold, Document.PlayingData.Gold);

			for(int ii = 0; ii < StagePlay.Reward_Count; ii++)
			{
				// -1 marks an empty reward entry and is skipped; only hero and equipment rewards
				// are reported.
				if(StagePlay.Reward_Indexes[ii] == -1)
				{
					continue;
				}

				PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(StagePlay.Reward_Indexes[ii]);

				if(rewardItem.PackageType == Item_Type.Hero)
				{
					Manager_Platform.Instance.Data_eye_data(StagePlay.Reward_Indexes[ii].ToString(), "HERO_char");
				}
				else if(rewardItem.PackageType == Item_Type.EquipItem)
				{
					Manager_Platform.Instance.Data_eye_data(StagePlay.Reward_Indexes[ii].ToString(), "HERO_item");
				}
			}
		}
		else if(Status == StagePlay_Status.Fail)
		{
			// Failures are reported with the same level key as clears.
			DCLevels.fail((Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage).ToString(), "Failed");
		}

		////////////////////// 스테이지 플레이 --------------------------------
		if (stagePlay.BattleType == Battle_Type.Stage)
		{
			if (status == StagePlay_Status.Clear)
			{
				PanelType = Result_PanelType.Stage_Success;
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_win.png");

				StartCoroutine(Stage_Clear_Process());
			}
			else if (Status == StagePlay_Status.Fail)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_lose.png");
				PanelType = Result_PanelType.Stage_Fail;

				StartCoroutine(Stage_Fail_Process());
			}
		}
		////////////////////// 콜로세움 플레이 --------------------------------
		else if (stagePlay.BattleType == Battle_Type.Colosseum)
		{
			// The colosseum has one panel type and one coroutine for both outcomes; only the mark
			// image differs.
			PanelType = Result_PanelType.PVP;

			if (status == StagePlay_Status.Clear)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_win.png");
				StartCoroutine(PVP_Process());			
			}
			else if (Status == StagePlay_Status.Fail)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_lose.png");
				StartCoroutine(PVP_Process());
			}
		}
		////////////////////// 요일 던전 플레이 ------------------------------
		else if (stagePlay.BattleType == Battle_Type.Daily_Dungeon)
		{
			if (status == StagePlay_Status.Clear)
			{
				PanelType = Result_PanelType.Stage_Success;
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_win.png");

				StartCoroutine(DailyDungeon_Process());
			}
			else if (Status == StagePlay_Status.Fail)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_lose.png");
				PanelType = Result_PanelType.Stage_Fail;

				StartCoroutine(Stage_Fail_Process());
			}
		}
		////////////////////// 시련의 탑 플레이 ------------------------------
		else if(stagePlay.BattleType == Battle_Type.Tower)
		{
			if (status == StagePlay_Status.Clear)
			{
				PanelType = Result_PanelType.Stage_Success;
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_win.png");

				StartCoroutine(Tower_Process());
			}
			else if (Status == StagePlay_Status.Fail)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_lose.png");
				PanelType = Result_PanelType.Stage_Fail;

				StartCoroutine(Stage_Fail_Process());
			}

			// The tower keeps only button 1, moved to x = 0; the Vector3 built from x and y sets z
			// to 0.
			Btn_Results[0].gameObject.SetActive(false);
			Btn_Results[1].transform.localPosition = new Vector3(0, Btn_Results[1].transform.localPosition.y);
			Btn_Results[2].gameObject.SetActive(false);
		}
		////////////////////// 보스 레이드 결과 출력 ------------------------------
		else if (stagePlay.BattleType == Battle_Type.Boss_Raid)
		{
			// Boss raids set the mark from the status but run one coroutine for both outcomes.
			PanelType = Result_PanelType.Boss;

			if (status == StagePlay_Status.Clear)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_win.png");
			}
			else if (status == StagePlay_Status.Fail)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_lose.png");
			}

			StartCoroutine(Boss_Process());		
		}
		////////////////////// 길드 레이드 결과 출력 ------------------------------
		else if (stagePlay.BattleType == Battle_Type.Guild_Raid)
		{
			// Guild raids reuse the boss panel type and set no win or lose mark here.
			PanelType = Result_PanelType.Boss;

			StartCoroutine(GuildBoss_Process());	
		}
		///////////////////////// 타임 어텍 출력 -----------------------------
		else if (StagePlay.BattleType == Battle_Type.Time_Attack)
		{
			PanelType = Result_PanelType.Time_Attack;

			if (status == StagePlay_Status.Clear)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_win.png");
			}
			else if (status == StagePlay_Status.Fail)
			{
				Manager_Icon.Instance.Set_ImageDownload(Texture_Mark, "mark_lose.png");
			}

			// Time attack keeps only button 1 at its existing position, which its coroutine
			// enables at the end.
			Btn_Results[0].gameObject.SetActive(false);
			Btn_Results[2].gameObject.SetActive(false);

			StartCoroutine(TimeAttack_Process());
		}

		///////////////////////// 공통 메세지 출력 -----------------------------

		// 타임어텍, 보스레이드는 공용 컨텐츠에 메세지 처리하기에 처리하지 않음.
		if (stagePlay.BattleType == Battle_Type.Stage || stagePlay.BattleType == Battle_Type.Tower || stagePlay.BattleType == Battle_Type.Daily_Dungeon)
		{
			// Only the panel whose list index equals the PanelType value is activated; every other
			// panel is turned off.
			for (int ii = 0; ii < List_ResultPanels.Count; ii++)
			{
				if (ii == (int)(PanelType))
				{
					List_ResultPanels[ii].SetActive(true);								
				}
				else
				{
					List_ResultPanels[ii].SetActive(false);
				}
			}
		}

		Panel_Common.gameObject.SetActive(true);
	}

	/////////////////////////// 스테이지 실패 연출.---------------------------------------------
	IEnumerator Stage_Fail_Process()
	{
		// Failure sequence shared by stage, tower and daily dungeon; the cost label depends on the
		// battle type read from Manager_Stage, and it does not wait for network activity.
		Data_Stage	currentStage = null;

		switch(Manager_Stage.Instance.PlayData_Stage.BattleType)
		{
		case Battle_Type.Stage :
			currentStage = Document.PlayingData.Get_Selected_Stage();
			Text_LeftPayCount.text = currentStage.Payment_Cost.ToString();
			break;

		case Battle_Type.Boss_Raid :
		case Battle_Type.Guild_Raid :
			Text_LeftPayCount.text = Document.ServerData.Cost_BossRaid.ToString();
			break;

		case Battle_Type.Colosseum :
			Text_LeftPayCount.text = Document.ServerData.Cost_PVP.ToString();
			break;
		case Battle_Type.Tower:
			// Shows the floor number as the cleared maximum plus one; with 7 floors cleared the
			// header reports floor 8.
			Text_Headers[(int)PanelType].text = string.Format(TranslateMessage.Write(Message_Translate.실패_시련의탑), Document.PlayingData.Max_Clear_Tower + 1);
			break;

		case Battle_Type.Daily_Dungeon:
		Text_Headers[(int)PanelType].text = string.Format(TranslateMessage.Write(Message_Translate.실패_요일던전), Document.PlayingData.Max_Clear_Tower + 1);
			break;

		default:
			Text_LeftPayCount.text = "바꿔조!!!";
			break;
		}

		Debug.Log("Stage_Fail_Process()");

		Root_Common_Success.SetActive(false);

		// Tower and daily dungeon failures keep only button 1 and center it; other failures show
		// replay and map side by side at x = -180 and 180.
		if(Manager_Stage.Instance.PlayData_Stage.BattleType == Battle_Type.Tower ||
			Manager_Stage.Instance.PlayData_Stage.BattleType == Battle_Type.Daily_Dungeon)
		{
			Btn_Results[0].gameObject.SetActive(false);
			Btn_Results[1].transform.localPosition = new Vector3(0, Btn_Results[1].transform.localPosition.y);
			Btn_Results[2].gameObject.SetActive(false);
		}
		else
		{
			// The world name comes from the stage's world index and the stage number is shown
			// one-based, so Stage_Index 2 appears as 3.
			Text_Headers[(int)PanelType].text = TranslateMessage.Format(Message_Translate.Info_ClearFail, Document.Get_HashText_Name(Document.Data.Find_World(Manager_Stage.Instance.DataStage.World_Index)), Manager_Stage.Instance.DataStage.Stage_Index + 1);
			Icon_Right_Energy.SetActive(false);

			Btn_Results[0].transform.localPosition = new Vector3(-180f, Btn_Results[0].transform.localPosition.y, Btn_Results[0].transform.localPosition.z);
			// Button 1 takes its y and z from button 0, so both sit on the same row.
			Btn_Results[1].transform.localPosition = new Vector3(180f, Btn_Results[0].transform.localPosition.y, Btn_Results[0].transform.localPosition.z);
			Btn_Results[2].gameObject.SetActive(false);
		}
		tweenShow.Play();

		// Buttons stay disabled for two seconds after the show tween starts.
		yield return new WaitForSeconds(2.0f);

		for (int ii = 0; ii < Btn_Results.Length; ii++)
		{
			Btn_Results[ii].isEnabled = true;
		}

		// With no energy left, the replay button is relabelled and disabled even though the loop
		// above enabled it.
		if (Document.PlayingData.LeftEnergy == 0)
		{
			Btn_Results[0].Label.text = TranslateMessage.Write(Message_Translate.Info_NotEnough);
			Btn_Results[0].isEnabled = false;
		}
	}

	/////////////////////////// 타임 어텍 연출.---------------------------------------------
	IEnumerator TimeAttack_Process()
	{
		// The time attack entry is picked from the list by the selected stage index.
		PlayData_TimeAttack_Stage timeAttackStage = Document.PlayingData.List_TimeAttackStages[Document.PlayingData.Selected_Stage];
		Text_Headers[0].text = timeAttackStage.Title;

		// At most four hero slots are filled; with 3 checked heroes only slots 0 to 2 are set.
		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		for(int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero data = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			// Uses the hero's current total experience, so the bar reflects the state after the
			// battle rather than a pre-battle snapshot.
			int nStartExp = data.TotalExp;
			int nLevel = Document.Instance.Calc_UnitLevel(data.Data.Grade, 1, nStartExp);
			Debug.Log(data);

			Result_Units[ii].Set_Data(data, nLevel);

			float fExpMax = (float)Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
			// Get_ExpMax is used as the cumulative exp at the end of a level. Subtracting the
			// previous level's total gives progress inside the current level. For example, totals
			// of 300 to reach level 3 and 500 for level 4 with 350 exp give 50 / 200 shown.
			float fCurrentExp = nStartExp - (float)Document.Instance.Get_ExpMax(data.Data.Grade, nLevel - 1);
			Debug.Log(fCurrentExp + " / " + fExpMax);
			Result_Units[ii].Set_Progress(fCurrentExp / fExpMax, (int)data.Hero_Level);
		}

		// Only the time attack root stays visible among the extra result roots.
		Root_Reward.gameObject.SetActive(false);
		Root_StageResult.gameObject.SetActive(false);
		Root_GuildRaid.gameObject.SetActive(false);
		tweenShow.Play();

		// Waits for pending requests, then two seconds, then checks the network status again
		// before filling labels from StagePlay.DBData.
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		// Best and clear times are converted from milliseconds to text by Util.MiSecondToString.
		Text_TimeAttack_BestTime.text = Util.MiSecondToString(StagePlay.DBData.TimeAttack_BestTime);
		Text_TimeAttack_ClearTime.text = Util.MiSecondToString(Manager_Stage.Instance.NUser_PlayTime);
		Text_TimeAttack_ClearGold.text = string.Format("{0:#,###,##0}", StagePlay.DBData.TimeAttack_Clear_Gold);
		Text_TimeAttack_TimeBounusGold.text = string.Format("{0:#,###,##0}", StagePlay.DBData.TimeAttack_Bonus_Gold);

		// A best time equal to this run's time appends the record-update text to the clear time
		// label.
		if(StagePlay.DBData.TimeAttack_BestTime == Manager_Stage.Instance.NUser_PlayTime)
		{
			Text_TimeAttack_ClearTime.text += TranslateMessage.Write(Message_Translate.표시_기록갱신2);
		}

		Text_TimeAttack_Ranking.text = TranslateMessage.Format(Message_Translate.Info_Ranking, StagePlay.DBData.TimeAttack_Rank);

		// The VIP amount is shown in parentheses only when it is positive; the pattern groups
		// digits, so 12345 prints as 12,345.
		if(StagePlay.Clear_VIP_Exp > 0)            Text_GetExp.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Exp, StagePlay.Clear_VIP_Exp);
		else                                       Text_GetExp.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Exp);

		if(StagePlay.Clear_VIP_Gold > 0)           Text_GetGold.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Gold, StagePlay.Clear_VIP_Gold);
		else                                      Text_GetGold.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Gold);

		iTweenEvent twEvent = iTweenEvent.GetEvent(Texture_Mark.gameObject, "play");
		Texture_Mark.color = Color.white;
		twEvent.Play();

		yield return new WaitForSeconds(2.0f);

		// Only the map button is enabled, matching the buttons left visible by Show_Popup.
		Btn_Results[1].isEnabled = true;
	}

	/////////////////////////// 길드 보스 연출.---------------------------------------------
	IEnumerator GuildBoss_Process()
	{
		// Keeps only button 1, disabled until the end of the sequence, and hides every other extra
		// result root.
		Btn_Results[0].gameObject.SetActive(false);		Btn_Results[1].isEnabled = false;		Btn_Results[2].gameObject.SetActive(false);

		Root_TimeAttack.gameObject.SetActive(false);
		Root_Reward.gameObject.SetActive(false);
		Root_StageResult.gameObject.SetActive(false);

		// The boss unit ID is derived from the selected boss: boss 2 gives 8100 + 100 * 2 = 8300.
		Data_Unit boss = Document.Data.Get_UnitData(8100 + 100 * Document.PlayingData.Selected_Boss);

		Text_Headers[0].text = Document.Get_HashText_Name(boss);

		//////////////////////////////////////////

		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		for (int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero data = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			// Raid results use the experience totals recorded in StagePlay for each slot rather
			// than the hero's current total.
			int nStartExp = StagePlay.Play_HeroTotalExps[ii];
			int nLevel = Document.Instance.Calc_UnitLevel(data.Data.Grade, 1, nStartExp);
			Debug.Log(data);

			Result_Units[ii].Set_Data(data, nLevel);

			float fExpMax = (float)Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
			float fCurrentExp = nStartExp - (float)Document.Instance.Get_ExpMax(data.Data.Grade, nLevel - 1);
			Debug.Log(fCurrentExp + " / " + fExpMax);
			Result_Units[ii].Set_Progress(fCurrentExp / fExpMax, (int)data.Hero_Level);
		}

		//////////////////////////////////////////
		
		if(StagePlay.Clear_VIP_Exp > 0)            Text_GetExp.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Exp, StagePlay.Clear_VIP_Exp);
		else                                       Text_GetExp.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Exp);

		if(StagePlay.Clear_VIP_Gold > 0)           Text_GetGold.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Gold, StagePlay.Clear_VIP_Gold);
		else                                      Text_GetGold.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Gold);

		tweenShow.Play();

		// The guild ranking and damage labels are filled only after pending requests finish, two
		// seconds pass and requests are checked again.
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		Text_GuildRaid_Ranking.text = string.Format(TranslateMessage.Write(Message_Translate.표시_순위3), Document.PlayingData.MyGuild_User.RaidRanking);
		Text_GuildRaid_Order.text = string.Format("{0:#,###,##0}", Document.PlayingData.GuildRaidInfo.Default_RewardOrder);

		// Each damage line appears 0.2 seconds after the previous one.
		yield return new WaitForSeconds(0.2f);
		// Percent of max boss HP: 25,000 total damage against 1,000,000 HP gives 2.50%.
		float fPercent = ((float)Document.PlayingData.MyGuild_User.Total_RaidDamage) / ((float)Document.PlayingData.GuildRaidInfo.Max_BossHP) * 100f;
		Text_GuildRaid_TotalDamage.text = string.Format("{0:#,###,###,##0} ({1:F2}%)", Document.PlayingData.MyGuild_User.Total_RaidDamage, fPercent);

		yield return new WaitForSeconds(0.2f);
		// The stage damage is cast to int before the division, dropping any fraction from the
		// percentage.
		fPercent = ((float)(int)Manager_Stage.Instance.User_StageDamage) / ((float)Document.PlayingData.GuildRaidInfo.Max_BossHP) * 100f;
		Text_GuildRaid_CurrentDamage.text = string.Format("{0:#,###,###,##0} ({1:F2}%)", Manager_Stage.Instance.User_StageDamage, fPercent);

		yield return new WaitForSeconds(0.2f);
		fPercent = ((float)Document.PlayingData.GuildRaid.Left_BossHP) / ((float)Document.PlayingData.GuildRaidInfo.Max_BossHP) * 100f;
		Text_GuildRaid_Left_BossHP.text = string.Format("{0:#,###,###,##0} ({1:F2}%)", Document.PlayingData.GuildRaid.Left_BossHP, fPercent);

		Btn_Results[1].isEnabled = true;
	}


	/////////////////////////// 보스 연출.---------------------------------------------
	IEnumerator Boss_Process()
	{
		// Hides buttons 0 and 2 and holds button 1 disabled until the whole reward reveal below
		// has finished.
		Btn_Results[0].gameObject.SetActive(false);		Btn_Results[1].isEnabled = false;		Btn_Results[2].gameObject.SetActive(false);

		Root_TimeAttack.gameObject.SetActive(false);
		Root_GuildRaid.gameObject.SetActive(false);

		Data_Unit boss = Document.Data.Get_UnitData(8100 + 100 * Document.PlayingData.Selected_Boss);

		Text_Headers[0].text = Document.Get_HashText_Name(boss);

		//////////////////////////////////////////

		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		for (int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero data = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			int nStartExp = StagePlay.Play_HeroTotalExps[ii];
			int nLevel = Document.Instance.Calc_UnitLevel(data.Data.Grade, 1, nStartExp);
			Debug.Log(data);

			Result_Units[ii].Set_Data(data, nLevel);

			float fExpMax = (float)Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
			float fCurrentExp = nStartExp - (float)Document.Instance.Get_ExpMax(data.Data.Grade, nLevel - 1);
			Debug.Log(fCurrentExp + " / " + fExpMax);
			Result_Units[ii].Set_Progress(fCurrentExp / fExpMax, (int)data.Hero_Level);
		}

		//////////////////////////////////////////
		
		if(StagePlay.Clear_VIP_Exp > 0)            Text_GetExp.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Exp, StagePlay.Clear_VIP_Exp);
		else                                       Text_GetExp.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Exp);

		if(StagePlay.Clear_VIP_Gold > 0)           Text_GetGold.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Gold, StagePlay.Clear_VIP_Gold);
		else                                      Text_GetGold.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Gold);
		
		// Counts equipment and hero rewards over the whole index array; these counts lay out the
		// reward slots.
		int nGetEquipItemCount = 0;
		int nGetHeroItemCount = 0;

		for(int ii = 0; ii < StagePlay.Reward_Indexes.Length; ii++)
		{
			if(StagePlay.Reward_Indexes[ii] != -1)
			{
				PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(StagePlay.Reward_Indexes[ii]);

				if(rewardItem.PackageType == Item_Type.EquipItem)		nGetEquipItemCount ++;
				else if(rewardItem.PackageType == Item_Type.Hero)		nGetHeroItemCount  ++;
			}
		}
		
		// Slots below the equipment count hold equipment, the next hero-count slots hold heroes,
		// and the rest are disabled; with 2 equipment, 1 hero and 5 slots, slots 3 and 4 are
		// disabled.
		for(int ii = 0; ii < Reward_Items.Length; ii++)
		{
			if(ii < nGetEquipItemCount)		{ continue; }
			if(ii < nGetEquipItemCount + nGetHeroItemCount)		{ continue; }

			Reward_Items[ii].Set_Enable(false);
		}

		tweenShow.Play();

		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		////////////////////////////// 경험치 Progress 연출.

		for(int ii = 0; ii < nMinCount; ii++)
		{
			PlayData_Hero HeroData = Document.PlayingData.Get_MYHero(StagePlay.Play_HeroIDs[ii]);
			int nStartExp = StagePlay.Play_HeroTotalExps[ii];
			int nStartLevel = Document.Instance.Calc_UnitLevel(HeroData.Data.Grade, 1, nStartExp);

			if(nStartLevel >= 30)
			{
				isExpProgressEnd[ii] = true;
			}
			else
			{
				StartCoroutine(Exp_Progress(ii, HeroData.Data.Grade, nStartLevel, nStartExp, StagePlay.Clear_Exp));
			}
		}
		
		// Waits for each of the started hero animations in slot order before rewards are revealed.
		for(int ii = 0; ii < nMinCount; ii++)
		{
			while(isExpProgressEnd[ii] == false)
			{
				yield return 0;
			}
		}
		
		int nRewardHeroID = -1;
		int nCurrent_RewardEquip = 0;

		// Reveals equipment rewards into consecutive slots, 0.5 seconds apart; for heroes only the
		// index is kept, so with several hero rewards only the last found is shown.
		for(int ii = 0; ii < StagePlay.Reward_Count; ii++)
		{
			if(StagePlay.Reward_Indexes[ii] == -1)
			{
				continue;
			}

			PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(StagePlay.Reward_Indexes[ii]);

			// 보상받은 아이템이 영웅인 경우 입수 여부 확인.
			if(rewardItem.PackageType == Item_Type.Hero)
			{
				nRewardHeroID = StagePlay.Reward_Indexes[ii];
			}
			// 보상받은 아이템이 장비인 경우 장비 입수.
			else if(rewardItem.PackageType == Item_Type.EquipItem)
			{
				Debug.Log(rewardItem.ID + " : " + rewardItem.ItemID);
				PlayData_ItemEquip equip = Document.PlayingData.Get_EquipItem(rewardItem.ItemID);

				Reward_Items[nCurrent_RewardEquip].Set_Data(this, equip, true);

				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_005_GUILDBOXOPEN, Vector3.zero);
				Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Items[nCurrent_RewardEquip].gameObject, Reward_Items[nCurrent_RewardEquip].transform.position);
				nCurrent_RewardEquip ++;

				// Equipment of grade 6 or higher is announced in chat with the raid level and boss
				// name as its location.
				if(equip.Grade >= 6)
				{
					Data_EquipItem equipItem = Document.Data.Find_EquipItem(equip.Item_Index);

					string mapName = string.Format(TranslateMessage.Write(Message_Translate.표시_레이드정보), Manager_Stage.Instance.DataStage.Leveling, Document.Get_HashText_Name(boss));
					Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Item, string.Format(TranslateMessage.Write(Message_Translate.표시_장비_획득), mapName, Util.EquipGradeName[equip.Grade], Document.Get_HashText_Name(equipItem)));
				}

				yield return new WaitForSeconds(0.5f);
			}
		}

		// The hero reward is drawn by a new unit prefab created as a sibling of the first slot
		// after the equipment, taking that slot's position at 0.8 scale while the slot itself is
		// disabled.
		if(nRewardHeroID != -1)
		{
			GameObject createObj = NGUITools.AddChild(Reward_Items[nGetEquipItemCount].transform.parent.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
			Reward_Unit = createObj.GetComponent<UIScrollItem_Unit>();

			createObj.transform.localPosition = Reward_Items[nGetEquipItemCount].transform.localPosition;
			createObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

			Reward_Items[nGetEquipItemCount].Set_Enable(false);
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_005_GUILDBOXOPEN, Vector3.zero);
			Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Unit.gameObject, Reward_Unit.transform.position);
			// Brief delay between the box-open effect and filling the hero view.
			yield return new WaitForSeconds(0.1f);

			PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(nRewardHeroID);

			Reward_Unit.gameObject.SetActive(true);
			PlayData_Hero rewardHero = Document.PlayingData.Get_MYHero(rewardItem.ItemID);
			Reward_Unit.Set_Data(null, null, rewardHero, UIScrollItem_Unit_ViewType.Reward_View, true);
		}

		iTweenEvent twEvent = iTweenEvent.GetEvent(Texture_Mark.gameObject, "play");
		Texture_Mark.color = Color.white;
		twEvent.Play();
		
		// The map button is enabled two seconds after the mark tween starts.
		yield return new WaitForSeconds(2.0f);
		Btn_Results[1].isEnabled = true;
	}

	/////////////////////////// 시련의 탑 연출.---------------------------------------------
	IEnumerator Tower_Process()
	{
		// On a clear the floor goes in the header; on a failure the reward slot is hidden and the
		// floor goes in the stage name label, with Stage_Index 4 shown as floor 5.
		if (Status == StagePlay_Status.Clear)
		{
			Text_Headers[0].text = TranslateMessage.Format(Message_Translate.Info_TowerFloor, Manager_Stage.Instance.PlayData_Stage.Stage_Index + 1);
		}
		else
		{
			Reward_Items[0].gameObject.SetActive(false);
			Text_StageName.text = TranslateMessage.Format(Message_Translate.Info_TowerFloor, Manager_Stage.Instance.PlayData_Stage.Stage_Index + 1);
		}

		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		for (int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero data = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			int nStartExp = data.TotalExp;
			int nLevel = Document.Instance.Calc_UnitLevel(data.Data.Grade, 1, nStartExp);
			Debug.Log(data);

			Result_Units[ii].Set_Data(data, nLevel);

			// Level 30 and above shows a full bar; below that the bar is the progress within the
			// current level.
			if(nLevel < 30)
			{
				float fExpMax = (float)Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
				float fCurrentExp = nStartExp - (float)Document.Instance.Get_ExpMax(data.Data.Grade, nLevel - 1);
				Debug.Log(fCurrentExp + " / " + fExpMax);
				Result_Units[ii].Set_Progress(fCurrentExp / fExpMax, nLevel);
			}
			else
			{
				Result_Units[ii].Set_Progress(1.0f, nLevel);
			}
		}

		// Unlike the stage and raid paths, this waits two seconds first and then for pending
		// requests.
		tweenShow.Play();
		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		if(Status == StagePlay_Status.Clear)
		{
			///////////////////////// 아이템 보상 출력.
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
			Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Items[0].gameObject, Reward_Items[0].transform.position);

			// The tower reward comes from the saved tower data at the selected stage index and
			// fills only slot 0.
			SaveData_TowerStage currentTower = Document.AppData.List_TowerStages[Document.PlayingData.Selected_Stage];

			Manager_Icon.Instance.Set_IconByRewardType(Reward_Items[0].Icon, currentTower.Reward_Type, currentTower.Reward_Item_Index, 100, 100);
			// The icon is raised 15 units and the name label reused for the count, shown as "X 3"
			// for a count of 3.
			Reward_Items[0].Icon.transform.localPosition = new Vector3(0, 15, 0);
			Reward_Items[0].Text_ItemName.text = string.Format("X {0}", currentTower.Reward_Count);
		}
		
		iTweenEvent twEvent = iTweenEvent.GetEvent(Texture_Mark.gameObject, "play");
		Texture_Mark.color = Color.white;

		// All buttons are enabled, though Show_Popup has hidden buttons 0 and 2 for tower results.
		for (int ii = 0; ii < Btn_Results.Length; ii++)
		{
			Btn_Results[ii].isEnabled = true;
		}
	}

	/////////////////////////// 요일 던전 연출.---------------------------------------------
	IEnumerator DailyDungeon_Process()
	{
		// The day of the week comes from the selected stage through Util.Get_DayOfWeek and appears
		// in the header on a clear or in the stage name on a failure.
		if (Status == StagePlay_Status.Clear)
		{
			Text_Headers[0].text = string.Format(TranslateMessage.Write(Message_Translate.성공_요일던전), Util.Get_DayOfWeek(Document.PlayingData.Selected_Stage));
		}
		else
		{
			Reward_Items[0].gameObject.SetActive(false);
			Text_StageName.text = string.Format(TranslateMessage.Write(Message_Translate.실패_요일던전2), Util.Get_DayOfWeek(Document.PlayingData.Selected_Stage));
		}

		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		Debug.Log("Min Count : " + nMinCount);
		for (int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero data = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			int nStartExp = data.TotalExp;
			int nLevel = Document.Instance.Calc_UnitLevel(data.Data.Grade, 1, nStartExp);
			Debug.Log(data);

			Result_Units[ii].Set_Data(data, nLevel);

			if(nLevel < 30)
			{
				float fExpMax = (float)Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
				float fCurrentExp = nStartExp - (float)Document.Instance.Get_ExpMax(data.Data.Grade, nLevel - 1);
				Debug.Log(fCurrentExp + " / " + fExpMax);
				Result_Units[ii].Set_Progress(fCurrentExp / fExpMax, nLevel);
			}
			else
			{
				Result_Units[ii].Set_Progress(1.0f, nLevel);
			}
		}

		tweenShow.Play();

		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		if(Status == StagePlay_Status.Clear)
		{
			///////////////////////// 아이템 보상 출력.
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_BOX_OPEN, Vector3.zero);
			Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Items[0].gameObject, Reward_Items[0].transform.position);

			// The reward shown is the dungeon's entry at the selected leveling index, with its
			// package type, item ID and count.
			SaveData_DailyDungeon currentDungeon = Document.AppData.List_DailyDungeons[Document.PlayingData.Selected_Stage];

			Manager_Icon.Instance.Set_IconByRewardType(Reward_Items[0].Icon, currentDungeon.List_RewardItems[Document.PlayingData.Selected_Leveling].PackageType, currentDungeon.List_RewardItems[Document.PlayingData.Selected_Leveling].ItemID, 100, 100);

			Reward_Items[0].Icon.transform.localPosition = new Vector3(0, 15, 0);
			Reward_Items[0].Text_ItemName.text = string.Format("X {0}", currentDungeon.List_RewardItems[Document.PlayingData.Selected_Leveling].ValueCount);
		}
		
		iTweenEvent twEvent = iTweenEvent.GetEvent(Texture_Mark.gameObject, "play");
		Texture_Mark.color = Color.white;

		for (int ii = 0; ii < Btn_Results.Length; ii++)
		{
			Btn_Results[ii].isEnabled = true;
		}
	}


	/////////////////////////// PVP 연출.---------------------------------------------
	IEnumerator PVP_Process()
	{
		// PVP results show no reward slots; headers carry rank, point change, total points and win
		// streak.
		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		Debug.Log("Min Count : " + nMinCount);

		Text_Headers[0].text = TranslateMessage.Format(Message_Translate.Info_Ranking, Document.PlayingData.PVP_Rank);

		// A clear shows the point change together with the continuous-win bonus; a loss shows only
		// the point change.
		if(Status == StagePlay_Status.Clear)
		{
			Text_Headers[1].text = TranslateMessage.Format(Message_Translate.Info_ContinuousWinBonus, Document.PlayingData.UserDB.PVP_ChangePoint, Document.PlayingData.UserDB.PVP_ContinuePoint);
		}
		else
		{
			Text_Headers[1].text = string.Format("{0}", Document.PlayingData.UserDB.PVP_ChangePoint);
		}

		Text_Headers[2].text = string.Format("{0:#,###,###}", Document.PlayingData.PVP_Point);

		// The streak line is hidden when there is no current win streak.
		if(Document.PlayingData.PVP_Continuos_Win_Count > 0)
		{
			Text_Headers[3].text = TranslateMessage.Format(Message_Translate.Info_ContinuousWin, Document.PlayingData.PVP_Continuos_Win_Count);
		}
		else
		{
			Text_Headers[3].gameObject.SetActive(false);
		}

		for (int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero data = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			int nStartExp = data.TotalExp;
			int nLevel = Document.Instance.Calc_UnitLevel(data.Data.Grade, 1, nStartExp);
			Debug.Log(data);

			Result_Units[ii].Set_Data(data, nLevel);

			float fExpMax = (float)Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
			float fCurrentExp = nStartExp - (float)Document.Instance.Get_ExpMax(data.Data.Grade, nLevel - 1);
			Debug.Log(fCurrentExp + " / " + fExpMax);
			Result_Units[ii].Set_Progress(fCurrentExp / fExpMax, nLevel);
		}

		tweenShow.Play();

		// Buttons are enabled two seconds after the show tween once no request is pending.
		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		iTweenEvent twEvent = iTweenEvent.GetEvent(Texture_Mark.gameObject, "play");
		Texture_Mark.color = Color.white;

		for (int ii = 0; ii < Btn_Results.Length; ii++)
		{
			Btn_Results[ii].isEnabled = true;
		}
	}

	/////////////////////////// 보상 연출.---------------------------------------------

	public bool[] isExpProgressEnd = new bool[4];
	
	/// <summary>
	/// Animates one hero's bar from nStartExp while spending nGetExp at 84% of the total per
	/// second, then sets isExpProgressEnd[nIndex] so the calling coroutine can continue. Gaining
	/// 100 at 0.5-second frames moves 42 per frame: 100 goes to 58, 16 and -26, and the -26
	/// overshoot is taken back, leaving exactly 100 added.
	/// </summary>
	IEnumerator Exp_Progress(int nIndex, int nGrade, int nStartLevel, int nStartExp, int nGetExp)
	{
		Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_016_EXPUP);
		float fExpIncreasePerSecond = nGetExp * 0.84f;

		// Uses the same within-level split as the static bars: the level's size from
		// Get_ExpCurrent and the progress as the total minus the previous level's cumulative
		// total.
		int nExpMax = Document.Instance.Get_ExpCurrent(nGrade, nStartLevel);
		int nCurrentExp = nStartExp - Document.Instance.Get_ExpMax(nGrade, nStartLevel - 1);

		if (nIndex == 0)
		{
			Debug.Log("Exp Progress Enter");
			Debug.Log(Document.Instance.Get_ExpMax(nGrade, nStartLevel));
			Debug.Log("L : " + nStartLevel + " : " + nCurrentExp + " / " + nExpMax + " + " + nGetExp);
		}

		int nLevel = nStartLevel;
		int nTimeExp = 0;
		// Each frame adds at least 1 even when its delta rounds to 0, so very small gains
		// still finish.
		while(nGetExp >= 0)
		{
			nTimeExp = Mathf.Max(1, (int)(fExpIncreasePerSecond * Time.deltaTime));
			nGetExp -= nTimeExp;
			
			nCurrentExp += nTimeExp;
			// Overflow carries into the next level: 30 over a 200 maximum leaves 30 in the new
			// level, whose size is read again.
			if(nCurrentExp > nExpMax)
			{
				nCurrentExp -= nExpMax;

				nLevel ++;
				// Level 30 ends the animation with a full bar, dropping any experience still left.
				if(nLevel >= 30)
				{
					Result_Units[nIndex].Set_Progress(1.0f, nLevel);
					break;
				}

				nExpMax = Document.Instance.Get_ExpCurrent(nGrade, nLevel);

				Result_Units[nIndex].Set_Progress(1.0f, nLevel);
				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_LEVEL_UP);
			}

			// The final step can overshoot the remaining gain; adding the negative remainder back
			// makes the bar end at the exact total.
			if(nGetExp < 0)
			{
				if (nIndex == 0)
				{
					Debug.Log(string.Format("{0}, {1}, {2} ---- {3}", nGetExp, nCurrentExp, nExpMax, (float)nCurrentExp / (float)nExpMax));
				}

				nCurrentExp += nGetExp;
			}

			Result_Units[nIndex].Set_Progress((float)nCurrentExp / (float)nExpMax, nLevel);

			// A gain that lands exactly on zero also ends the loop, since the next pass would add
			// at least one more.
			if(nGetExp <= 0)
			{
				break;
			}

			yield return 0;
		}

		// Set on every path out of the loop, including the level-30 break, so waiting callers do
		// not stall.
		isExpProgressEnd[nIndex] = true;
		yield break;
	}

	/// <summary>
	/// Stage-clear sequence: sets the header and cost labels, shows pre-battle hero bars, waits two
	/// seconds and for pending requests, animates experience, reveals equipment and hero rewards,
	/// then enables buttons according to energy and whether a next stage exists.
	/// </summary>
	IEnumerator Stage_Clear_Process()
	{
		// The header joins the world name and the one-based stage number with a dash, so
		// Stage_Index 2 shows as "name-3".
		Text_Headers[(int)PanelType].text = string.Format("{0}-{1}", Document.Get_HashText_Name(Document.Data.List_WorldData[Manager_Stage.Instance.DataStage.World_Index]), Manager_Stage.Instance.DataStage.Stage_Index + 1);

		bool CanNextStage = false;

		// Stage indexes 0 to 8 have a next stage; index 9, shown as stage 10, does not.
		if (PanelType == Result_PanelType.Stage_Success && Manager_Stage.Instance.PlayData_Stage.Stage_Index < 9)
		{
			CanNextStage = true;
		}

		Root_TimeAttack.gameObject.SetActive(false);
		Root_GuildRaid.gameObject.SetActive(false);

		Text_LeftPayCount.text		= string.Empty;
		Text_RightPayCount.text		= string.Empty;
		///////////////////// 플레이 값 대입. ---------------------------------

		if(Manager_Script.Instance.CheckForceBattleToMenu())	// 강제 전투 진행 표시 여부.
		{
			// 강제 진행시 지도로 돌아가기 버튼 입력만 활성화 한다.
			Icon_Right_Energy.SetActive(false);
			Icon_Left_Enrgy.SetActive(false);
			Btn_Results[0].gameObject.SetActive(false);
			Btn_Results[2].gameObject.SetActive(false);
		}
		else
		{
			Data_Stage currentStage = Document.PlayingData.Get_Selected_Stage();

			if(currentStage != null)
			{
				Text_LeftPayCount.text = currentStage.Payment_Cost.ToString();
			}

			if(CanNextStage == true)
			{
				Data_Stage nextStage = Document.PlayingData.Get_Next_Stage();

				if(nextStage != null)
				{
					Text_RightPayCount.text = nextStage.Payment_Cost.ToString();
				}
			}
			else
			{
				// Without a next stage the right energy icon is hidden and the next button's label
				// is centered.
				Icon_Right_Energy.SetActive(false);

				Btn_Results[2].Label.transform.localPosition = Vector3.zero;
			}
		}

		////////////////////////////// 참여한 영웅의 상태값.

		int nMinCount = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count, 4);
		Debug.Log("Min Count : " + nMinCount);

		for(int ii = 0; ii < nMinCount; ii++)
		{
			Debug.Log(ii);
			PlayData_Hero HeroData = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[ii]);
			// Bars start from the experience recorded before the battle so Exp_Progress can
			// animate the gain from there.
			int nStartExp = StagePlay.Play_HeroTotalExps[ii];
			int nLevel = Document.Instance.Calc_UnitLevel(HeroData.Data.Grade, 1, nStartExp);
			Debug.Log(HeroData);
			Result_Units[ii].Set_Data(HeroData, nLevel);

			int nExpMax = Document.Instance.Get_ExpCurrent(HeroData.Data.Grade, nLevel);
			int nCurrentExp = nStartExp - Document.Instance.Get_ExpMax(HeroData.Data.Grade, nLevel - 1);

			if(ii == 0)
			{
				Debug.Log(Document.Instance.Get_ExpMax(HeroData.Data.Grade, nLevel) + " - " + nStartExp);
				Debug.Log("L : " + nLevel + " : " + nCurrentExp + " / " + nExpMax + "          + " + StagePlay.Clear_Exp);
			}

			Result_Units[ii].Set_Progress((float)nCurrentExp / (float)nExpMax, nLevel);
		}

		///////////////////// 보상된 골드 또는 경험치 표기.
		
		if(StagePlay.Clear_VIP_Exp > 0)            Text_GetExp.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Exp, StagePlay.Clear_VIP_Exp);
		else                                       Text_GetExp.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Exp);

		if(StagePlay.Clear_VIP_Gold > 0)           Text_GetGold.text = string.Format("{0:#,###,##0} (VIP {1:#,###,##0})", StagePlay.Clear_Gold, StagePlay.Clear_VIP_Gold);
		else                                      Text_GetGold.text = string.Format("{0:#,###,##0}", StagePlay.Clear_Gold);

		////////////////////////////// 보상 주인공 얻기.
		int nGetEquipItemCount = 0;
		int nGetHeroItemCount = 0;

		for(int ii = 0; ii < StagePlay.Reward_Indexes.Length; ii++)
		{
			if(StagePlay.Reward_Indexes[ii] != -1)
			{
				PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(StagePlay.Reward_Indexes[ii]);

				if(rewardItem.PackageType == Item_Type.EquipItem)		nGetEquipItemCount++;
				else if(rewardItem.PackageType == Item_Type.Hero)		nGetHeroItemCount++;
			}
		}
		Debug.Log("RewardCount : " + nGetEquipItemCount + ", " + nGetHeroItemCount);
		for(int ii = 0; ii < Reward_Items.Length; ii++)
		{
			if(ii < nGetEquipItemCount)		{ continue; }
			if(ii < nGetEquipItemCount + nGetHeroItemCount)		{ continue; }

			Reward_Items[ii].Set_Enable(false);
		}

		tweenShow.Play();


		// Waits two seconds, then for pending requests, before animating experience.
		yield return new WaitForSeconds(2.0f);
		while(Manager_Stage.Instance.NetworkStatus != 0)
		{
			yield return 0;
		}

		////////////////////////////// 경험치 Progress 연출.

		for(int ii = 0; ii < nMinCount; ii++)
		{
			PlayData_Hero HeroData = Document.PlayingData.Get_MYHero(StagePlay.Play_HeroIDs[ii]);
			int nStartExp = StagePlay.Play_HeroTotalExps[ii];
			int nStartLevel = Document.Instance.Calc_UnitLevel(HeroData.Data.Grade, 1, nStartExp);

			if(nStartLevel >= 30)
			{
				isExpProgressEnd[ii] = true;
			}
			else
			{
				StartCoroutine(Exp_Progress(ii, HeroData.Data.Grade, nStartLevel, nStartExp, StagePlay.Clear_Exp));
			}
		}
		
		// Waits for each hero's animation in slot order before any reward is revealed.
		for(int ii = 0; ii < nMinCount; ii++)
		{
			while(isExpProgressEnd[ii] == false)
			{
				yield return 0;
			}
		}
		
		int nRewardHeroID = -1;
		int nCurrent_RewardEquip = 0;

		// Equipment fills consecutive slots 0.5 seconds apart; for hero rewards only the index is
		// kept, so the last hero reward found is the one shown.
		for(int ii = 0; ii < StagePlay.Reward_Count; ii++)
		{
			if(StagePlay.Reward_Indexes[ii] == -1)
			{
				continue;
			}

			PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(StagePlay.Reward_Indexes[ii]);

			// 보상받은 아이템이 영웅인 경우 입수 여부 확인.
			if(rewardItem.PackageType == Item_Type.Hero)
			{
				nRewardHeroID = StagePlay.Reward_Indexes[ii];
			}
			// 보상받은 아이템이 장비인 경우 장비 입수.
			else if(rewardItem.PackageType == Item_Type.EquipItem)
			{
				Debug.Log(rewardItem.ID + " : " + rewardItem.ItemID); 
				PlayData_ItemEquip equip = Document.PlayingData.Get_EquipItem(rewardItem.ItemID);

				Reward_Items[nCurrent_RewardEquip].Set_Data(this, equip, true);

				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_005_GUILDBOXOPEN, Vector3.zero);
				Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Items[nCurrent_RewardEquip].gameObject, Reward_Items[nCurrent_RewardEquip].transform.position);
				nCurrent_RewardEquip ++;

				// Equipment of grade 6 or higher is announced in chat with a location like "[1]
				// name-3" built from leveling, world name and one-based stage number.
				if(equip.Grade >= 6)
				{
					Data_EquipItem equipItem = Document.Data.Find_EquipItem(equip.Item_Index);

					string mapName = string.Format("[{0}] {1}-{2}", Manager_Stage.Instance.DataStage.Leveling, Document.Get_HashText_Name(Document.Data.Find_World(Manager_Stage.Instance.DataStage.World_Index)), Manager_Stage.Instance.DataStage.Stage_Index + 1);
					Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Item, string.Format(TranslateMessage.Write(Message_Translate.표시_장비_획득), mapName, Util.EquipGradeName[equip.Grade], Document.Get_HashText_Name(equipItem)));
				}

				yield return new WaitForSeconds(0.5f);
			}
		}

		if(nRewardHeroID != -1)
		{
			// The hero view is created at the position of the first slot after the equipment
			// slots, scaled to 0.8, and that slot is disabled beneath it.
			GameObject createObj = NGUITools.AddChild(Reward_Items[nGetEquipItemCount].transform.parent.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
			Reward_Unit = createObj.GetComponent<UIScrollItem_Unit>();

			createObj.transform.localPosition = Reward_Items[nGetEquipItemCount].transform.localPosition;
			createObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

			Reward_Items[nGetEquipItemCount].Set_Enable(false);
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_005_GUILDBOXOPEN, Vector3.zero);
			Manager_Effect.Create_Effect_UI(Effect_UI_Type.Effect_UI_004_보상상자열림, Reward_Unit.gameObject, Reward_Unit.transform.position);
			yield return new WaitForSeconds(0.1f);

			PlayData_RewardItem rewardItem = Document.PlayingData.Get_Reward(nRewardHeroID);

			Reward_Unit.gameObject.SetActive(true);
			PlayData_Hero rewardHero = Document.PlayingData.Get_MYHero(rewardItem.ItemID);
			Reward_Unit.Set_Data(null, null, rewardHero, UIScrollItem_Unit_ViewType.Reward_View, true);

			
			// A hero of grade 5 or higher is announced in chat with the same location text used
			// for equipment.
			if(rewardHero.Data.Grade >= 5)
			{
				string mapName = string.Format("[{0}] {1}-{2}", Manager_Stage.Instance.DataStage.Leveling, Document.Get_HashText_Name(Document.Data.Find_World(Manager_Stage.Instance.DataStage.World_Index)), Manager_Stage.Instance.DataStage.Stage_Index + 1);
				Manager_Chatting.Instance.Set_ChatMessage(Chat_Message_Type.Get_Hero, TranslateMessage.Format(Message_Translate.Info_GetHero_Map, mapName), rewardHero.Hero_Index);
			}
		}

		iTweenEvent twEvent = iTweenEvent.GetEvent(Texture_Mark.gameObject, "play");
		Texture_Mark.color = Color.white;
		twEvent.Play();

		// In forced-battle mode only the map button is enabled.
		if(Manager_Script.Instance.CheckForceBattleToMenu())		// 강제진행 모드일 경우 버튼 조작 처리.
		{
			Btn_Results[1].isEnabled = true;
		}
		else
		{
			for(int ii = 0; ii < Btn_Results.Length; ii++)
			{
				Btn_Results[ii].isEnabled = true;
			}

			// Recomputed from StagePlay's stage index, with the same limit of index 8 that was
			// used from Manager_Stage at the start.
			if (StagePlay.Stage_Index < 9)
			{
				CanNextStage = true;
			}

			// 활동력이 0일경우 입력 금지 체크.
			if(Document.PlayingData.LeftEnergy == 0)
			{
				Btn_Results[0].Label.text = TranslateMessage.Write(Message_Translate.Info_NotEnough);
				Btn_Results[2].Label.text	= TranslateMessage.Write(Message_Translate.Info_NotEnough);

				Btn_Results[0].isEnabled = false;
				Btn_Results[2].isEnabled	= false;
			}
			else if (CanNextStage == false)
			{
				Btn_Results[2].isEnabled = false;
			}
		}
	}
}
