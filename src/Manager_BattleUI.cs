/*
 * Runs the battle screen's on-screen interface as a single scene instance that other code reaches
 * through Instance. Init stores the stage and picks which UI roots are shown for the battle type.
 * Set_SkillTypeSystem then locates the four skill-slot widgets by child name, fills the parallel
 * slot lists and sets IsInit. LateUpdate waits for IsInit before refreshing timers, cooldowns and
 * usable markers each frame. Set_UI fills hero panels, team names and stage titles from the Stage
 * field, so it needs Init to have run first, while the input handlers set flags or pass commands
 * to Manager_Stage.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Manager_BattleUI : MonoBehaviour {
	/// <summary>
	/// Holds the first instance that ran Awake; stays null until then, so callers reaching Instance
	/// earlier get null.
	/// </summary>
	private static Manager_BattleUI m_this = null;
	public static Manager_BattleUI Instance {
		get {
			return m_this;
		}
	}
	/// <summary>
	/// Reads through to Manager_Stage.Instance on every access, so the stage manager must exist;
	/// Set_SkillTypeSystem uses entries 0 and 1 as the two stage skill layouts and entry 2 as the
	/// raid layout.
	/// </summary>
	public UnityEngine.GameObject[] Object_GameSkill_TypeUI {
		get {
			return Manager_Stage.Instance.Object_GameSkill_TypeUI;
		}
	}
	
	/// <summary>
	/// Init shows or hides these three roots by battle type; GuildBossRaid_UI is null-checked only
	/// in the stage branch, so guild raid scenes must assign it.
	/// </summary>
	public UnityEngine.GameObject Stage_UI;
	public UnityEngine.GameObject BossRaid_UI;
	public UnityEngine.GameObject GuildBossRaid_UI;
	
	
	public UILabel Text_GuildRaidDamage;
	public UILabel Text_BossHP;
	public UnityEngine.GameObject Effect_Button_Party;
	public UnityEngine.GameObject Effect_Button_Hero;	
	
	public UIToggle Toggle_SetParty;
	public UISprite Spr_SetParty;
	
	public UILabel Text_StageName;
	public UIToggle[] Toggle_Control_Raid;
	public UILabel Text_Desc_Control_Raid;
	
	//- 킬 몬스터 카운트 
	public UILabel Text_KillMonster_Count;
	public iTweenEvent[] TW_KillMonster_Ani;
	
	//- 드롭 박스 카운트 컨트롤
	public iTweenEvent[] TW_GetDropBox_Ani;
	public UILabel Text_DropBox_Count;
	/// <summary>
	/// Running count behind Text_DropBox_Count; within this class only Add_DropBox changes it.
	/// </summary>
	public int Get_DropBoxCount = 0;
			
	public UILabel Text_LeftTime;


	/// <summary>
	/// Countdown sprite and its two tweens, driven step by step through Set_Battle_CounterStep.
	/// </summary>
	public UISprite Spr_Battle_Counter;
	public TweenAlpha Tw_Alpha_BattleCounter;
	public TweenScale Tw_Scale_BattleCounter;
	
	//- 애들 .. 
	public List<Control_HeroUI> List_HeroUI = new List<Control_HeroUI>();
	/// <summary>
	/// Filled only by the Colosseum and Guild_Battle branches of Set_UI; the raid branch rebuilds
	/// List_HeroUI from the scene instead of using the assigned entries.
	/// </summary>
	public List<Control_HeroUI> List_EnemyUI = new List<Control_HeroUI>();

	/// <summary>
	/// Index 0 of these four arrays is the local user and index 1 the opponent, as Set_UI writes
	/// them.
	/// </summary>
	public UILabel[] List_UserNames;
	public UILabel[] List_UserRankPoint;
	public UILabel[] List_RankWinContinuos;
	public UITexture[] List_RankFaces;
		
	public UIButton Btn_JogPad;
	public UIButton Btn_Menu;
	public UIButton Btn_Chat;
	
	/// <summary>
	/// Set and cleared by the press and release handlers below; nothing in this class reads them.
	/// </summary>
	public bool IsJogPress;
	public bool IsAttackPress;
	
	public UISprite[] List_SprStageItem;
	
	public Vector3 Prev_TouchPos = new Vector3(-462, -182, 1000);
	public Vector3 InputDir = Vector3.zero;
			
	public int TouchIndex = -1;
	
	/// <summary>
	/// Set by Set_SkillTypeSystem; LateUpdate returns at once while it is false, so the slot lists
	/// are never read before they are filled.
	/// </summary>
	public bool IsInit = false;
	public GameObject Obj_Root_DropBox;
	
	/// <summary>
	/// Parallel lists indexed by skill slot 0 to 3, all rebuilt together by Set_SkillTypeSystem.
	/// Icons and the usable and dead sprites are filled only in layout 0, 1 and 3 modes, where
	/// missing children are stored as null so slot indexes stay aligned.
	/// </summary>
	public List<UIButton> List_SkillButtons = new List<UIButton>();
	public List<UISprite> List_CoolTimeSprite = new List<UISprite>();
	public List<UILabel> List_CoolTimeText = new List<UILabel>();
	public List<UITexture> List_SkillIcons = new List<UITexture>();
	public List<UISprite> List_SprUseSkill = new List<UISprite>();
	public List<UISprite> List_SprDeadSkill = new List<UISprite>();
	
	/// <summary>
	/// One entry per raid team group, built by Set_UI; index i matches team i.
	/// </summary>
	public List<GameObject> List_TeamGroupObj = new List<GameObject>();
	public List<UILabel> List_TeamGroupUserName = new List<UILabel>();

	public GameObject Obj_Root_KillCount;

	/// <summary>
	/// Assigned in Init and read by Set_UI, which reads the hero and enemy unit lists from it.
	/// </summary>
	public Manager_Stage Stage;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Singleton guard: a second instance destroys its own GameObject and leaves m_this
		// pointing at the existing instance.
		if(Manager_BattleUI.Instance != null)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}

		m_this = this;
	}

	
	// Use this for initialization
	void Start () {	
		// In Stage battles each item sprite starts gray and is lit white when its bit in
		// Bit_UseItem is set: bit 1 lights sprite 0, bit 2 sprite 1, bit 4 sprite 2. For example a
		// value of 5 lights sprites 0 and 2 and leaves sprite 1 gray. Other battle types hide
		// every item sprite.
		if(Manager_Game.Instance.BattleType == Battle_Type.Stage)
		{
			for(int i = 0; i < List_SprStageItem.Length; i++)
			{
				List_SprStageItem[i].color = Color.gray;
			}
			
			if((Document.PlayingData.Bit_UseItem & 1) == 1)
			{
				List_SprStageItem[0].color = Color.white;
			}	
			
			if((Document.PlayingData.Bit_UseItem & 2) == 2)
			{
				List_SprStageItem[1].color = Color.white;
			}
						
			if((Document.PlayingData.Bit_UseItem & 4) == 4)
			{
				List_SprStageItem[2].color = Color.white;
			}	
					
		}
		else
		{
			for(int i = 0; i < List_SprStageItem.Length; i++)
			{
				List_SprStageItem[i].gameObject.SetActive(false); 
			}		
		}
	}
	
	/// <summary>
	/// Either button may be unassigned, so each is checked before it is disabled.
	/// </summary>
	public void Disable_ButtonUI()
	{
		if(Btn_Chat != null)
		{
			Btn_Chat.isEnabled = false;	
		}
					
		if(Btn_Menu != null)
		{
			Btn_Menu.isEnabled = false;	
		}
	}
		
	public void Set_SkillTypeSystem()
	{
		// IsInit is set before the lists are cleared and refilled; the clears let this run again
		// without leaving stale slot entries behind.
		IsInit = true;
		
		List_SkillButtons.Clear();
		List_CoolTimeSprite.Clear();
		List_CoolTimeText.Clear();
		List_SkillIcons.Clear();
		List_SprUseSkill.Clear();
		List_SprDeadSkill.Clear();
		
		// Raid battles hide both stage layouts and bind only cooldown widgets and stance buttons
		// from layout 2; the early return leaves the icon, usable and dead lists empty, which is
		// fine because LateUpdate skips its per-slot work for both raid types.
		if(Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid || Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
		{
			Object_GameSkill_TypeUI[0].gameObject.SetActive(false);
			Object_GameSkill_TypeUI[1].gameObject.SetActive(false);
			//- 레이드전은 보스전 스킬 방식으로 만든다.
			
			for(int i = 0; i < 4; i++)
			{
				// The {0:00} format pads the slot index, giving names such as Cooltime_00 through
				// Cooltime_03; the lookup result is dereferenced without a check, so a missing
				// child throws here.
				string strGo = string.Format("Cooltime_{0:00}", i);
				GameObject cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[2].transform, strGo);
				List_CoolTimeSprite.Add(cd.GetComponent<UISprite>());
				
				strGo = string.Format("Text_cooltime_{0:00}", i);
				cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[2].transform, strGo);
				List_CoolTimeText.Add(cd.GetComponent<UILabel>());
				
				List_CoolTimeSprite[i].fillAmount = 0;
				List_CoolTimeText[i].text = string.Empty;
				
				UIButton skillBtn = Util.Find_ChildObject(Object_GameSkill_TypeUI[2].transform, string.Format("Toggle_Stance_{0:00}", i)).GetComponent<UIButton>();
				List_SkillButtons.Add(skillBtn);							
			}
			
			return;
		}
		
		// Layout 0: slot i stands for hero i in List_CheckHeroUnits and shows that hero's first
		// skill.
		if(Manager_Stage.Instance.Game_SkillPlayType == 0)
		{
			Object_GameSkill_TypeUI[0].SetActive(true);
			Object_GameSkill_TypeUI[1].SetActive(false);

			for(int i = 0; i < 4; i++)
			{
				string strGo = string.Format("Cooltime_{0:00}" , i);
				GameObject cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[0].transform , strGo);
				List_CoolTimeSprite.Add(cd.GetComponent<UISprite>());
				
				strGo = string.Format("Text_cooltime_{0:00}" , i);
				cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[0].transform , strGo);
				List_CoolTimeText.Add(cd.GetComponent<UILabel>());
						
				List_CoolTimeSprite[i].fillAmount = 0;
				List_CoolTimeText[i].text = string.Empty;
				
				string strBtn = string.Format("Button_skill_{0:00}" , i);
				UIButton skillBtn = Util.Find_ChildObject(Object_GameSkill_TypeUI[0].transform , strBtn).GetComponent<UIButton>();
				List_SkillButtons.Add(skillBtn);				
				
				// The icon, usable marker and dead marker are searched under the slot's button,
				// not under the layout root.
				strBtn = "skill_icon";
				cd = Util.Find_ChildObject(skillBtn.transform , strBtn);
				List_SkillIcons.Add(cd.GetComponent<UITexture>());			
				
				// Same texture that was just added to List_SkillIcons, kept locally for the icon
				// setup below.
				UITexture ic_skill = cd.GetComponent<UITexture>();			
				
			
				strBtn = "Spr_Usable_Skill";
				cd = Util.Find_ChildObject(skillBtn.transform , strBtn);
				// A null placeholder keeps List_SprUseSkill aligned with the slot index, and
				// Set_UsableSkill treats that null as nothing to do.
				if(cd != null)
				{
					List_SprUseSkill.Add(cd.GetComponent<UISprite>());
				}
				else
				{
					List_SprUseSkill.Add(null);
				}
				
				
				strBtn = "Spr_Skill_Dead";
				cd = Util.Find_ChildObject(skillBtn.transform , strBtn);
				if(cd != null)
				{
					List_SprDeadSkill.Add(cd.GetComponent<UISprite>());
					// The dead marker starts hidden; LateUpdate reveals it when the slot's hero is
					// dead or missing.
					List_SprDeadSkill[i].alpha = 0;
				}
				else
				{
					List_SprDeadSkill.Add(null);
				}				
				
			
			
				// With fewer heroes than slots, or a null hero, the slot's widgets are already
				// bound but its label, icon and button keep their prefab state. For example, with
				// 3 heroes slot 3 is bound and left untouched.
				if(i >= Manager_Stage.Instance.List_CheckHeroUnits.Count)
				{
					continue;
				}
				
				if(Manager_Stage.Instance.List_CheckHeroUnits[i] == null)
				{
					continue;
				}
								
				
				if(Manager_Stage.Instance.List_CheckHeroUnits[i].List_Skills.Count > 0)
				{
					//- 스킬
					cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[0].transform, string.Format("Label_{0:00}", i));
					cd.GetComponent<UILabel>().text = Document.Get_HashText_Name(Manager_Stage.Instance.List_CheckHeroUnits[i].List_Skills[0].Attack_Data);

					// Icon_Index is zero-padded to four digits, so index 7 loads
					// icon_skill_0007.png, requested at 96 by 96.
					string iconName = string.Format("icon_skill_{0:0000}.png", Manager_Stage.Instance.List_CheckHeroUnits[i].List_Skills[0].Attack_Data.Icon_Index);
					Manager_Icon.Instance.Set_Resource_Icon(ic_skill , iconName , 96 , 96);					
					ic_skill.alpha = 1;
						
					List_SkillButtons[i].isEnabled = true;
					// Only z is reset to 0; x and y keep their current values.
					List_SkillButtons[i].gameObject.transform.localPosition = new Vector3(List_SkillButtons[i].gameObject.transform.localPosition.x , List_SkillButtons[i].gameObject.transform.localPosition.y , 0);
					
					if(List_SprDeadSkill[i] != null)
					{
						List_SprDeadSkill[i].alpha = 0;
					}
				}
				else
				{
					//- 스킬
					cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[0].transform, string.Format("Label_{0:00}", i));
					cd.GetComponent<UILabel>().text = string.Empty;
										
					ic_skill.alpha = 0;		
					
					List_SkillButtons[i].isEnabled = false;		
					List_SkillButtons[i].gameObject.transform.localPosition = new Vector3(List_SkillButtons[i].gameObject.transform.localPosition.x , List_SkillButtons[i].gameObject.transform.localPosition.y , 0);
					
					if(List_SprDeadSkill[i] != null)
					{
						List_SprDeadSkill[i].alpha = 0;
					}
				}
			}
		}
		//- 스테이지 스킬
		else if(Manager_Stage.Instance.Game_SkillPlayType == 1 || Manager_Stage.Instance.Game_SkillPlayType == 3)
		{
			Object_GameSkill_TypeUI[0].SetActive(false);
			Object_GameSkill_TypeUI[1].SetActive(true);
	        
			for(int i = 0; i < 4; i++)
			{
				string strBtn = string.Format("Button_skill_{0:00}" , i);
				UIButton skillBtn = Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform , strBtn).GetComponent<UIButton>();
				List_SkillButtons.Add(skillBtn);				
				
				string strIc = "skill_icon";
				GameObject cd = Util.Find_ChildObject(skillBtn.transform , strIc);
				List_SkillIcons.Add(cd.GetComponent<UITexture>());			
				
				UITexture ic_skill = cd.GetComponent<UITexture>();
								
				strBtn = string.Format("Cooltime_{0:00}" , i);
				cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform , strBtn);
				List_CoolTimeSprite.Add(cd.GetComponent<UISprite>());			
				
				strBtn = string.Format("Text_cooltime_{0:00}" , i);
				cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform , strBtn);
				List_CoolTimeText.Add(cd.GetComponent<UILabel>());			
				
				List_CoolTimeSprite[i].fillAmount = 0;
				List_CoolTimeText[i].text = string.Empty;	
				
			
				strBtn = "Spr_Usable_Skill";
				cd = Util.Find_ChildObject(skillBtn.transform , strBtn);
				
				
				if(cd != null)
				{
					List_SprUseSkill.Add(cd.GetComponent<UISprite>());
				}
				else
				{
					List_SprUseSkill.Add(null);
				}
				
				
				strBtn = "Spr_Skill_Dead";
				cd = Util.Find_ChildObject(skillBtn.transform , strBtn);
				if(cd != null)
				{
					List_SprDeadSkill.Add(cd.GetComponent<UISprite>());
					List_SprDeadSkill[i].alpha = 0;
				}
				else
				{
					List_SprDeadSkill.Add(null);
				}							
			
			
				// With no selected hero the widgets for slot i are still bound, so the lists stay
				// aligned, but labels and icons are left as they were.
				if(Manager_Stage.Instance.Selected_Hero != null)
				{
					if(i < Manager_Stage.Instance.Selected_Hero.List_Skills.Count)
					{
						List_SkillButtons[i].isEnabled = true;
						
						ic_skill.alpha = 1;
						string iconName = string.Format("icon_skill_{0:0000}.png" , Manager_Stage.Instance.Selected_Hero.List_Skills[i].Attack_Data.Icon_Index);					
						Manager_Icon.Instance.Set_Resource_Icon(ic_skill , iconName , 96 , 96);
							
						if(List_SprDeadSkill[i] != null)
						{
							List_SprDeadSkill[i].alpha = 0;
						}
					
						List_SkillButtons[i].gameObject.transform.localPosition = new Vector3(List_SkillButtons[i].gameObject.transform.localPosition.x , List_SkillButtons[i].gameObject.transform.localPosition.y , 0);
								
						//- 스킬
						cd = Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform, string.Format("Label_{0:00}", i));
						cd.GetComponent<UILabel>().text = Document.Get_HashText_Name(Manager_Stage.Instance.Selected_Hero.List_Skills[i].Attack_Data);
					}
					else
					{
						strBtn = string.Format("Label_{0:00}" , i);
						// The label here is found through Util.FindChild by the layout's name,
						// while the other branch finds it by transform.
						GameObject btn = Util.FindChild(Object_GameSkill_TypeUI[1].name , strBtn);
						
						btn.GetComponent<UILabel>().text = string.Empty;
						
						List_SkillButtons[i].isEnabled = false;
						
						if(List_SprDeadSkill[i] != null)
						{
							List_SprDeadSkill[i].alpha = 0;
						}
						
						ic_skill.alpha = 0;
						
						List_SkillButtons[i].gameObject.transform.localPosition = new Vector3(List_SkillButtons[i].gameObject.transform.localPosition.x , List_SkillButtons[i].gameObject.transform.localPosition.y , 0);
						
					}								
				}
				else
				{
					Debug.Log("영웅이 없다고 ?");
					continue;
				}								
			}
		}
		//- 공격 스탠스
		else if(Manager_Stage.Instance.Game_SkillPlayType == 2)
		{
			Object_GameSkill_TypeUI[0].SetActive(false);
			Object_GameSkill_TypeUI[1].SetActive(true);
			
			for(int i = 0; i < 4; i++)
			{				
				List_SkillButtons.Add( Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform , string.Format("Button_skill_{0:00}" , i)).GetComponent<UIButton>());								
				List_CoolTimeSprite.Add(Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform , string.Format("Cooltime_{0:00}" , i)).GetComponent<UISprite>());									
				List_CoolTimeText.Add(Util.Find_ChildObject(Object_GameSkill_TypeUI[1].transform , string.Format("Text_cooltime_{0:00}" , i)).GetComponent<UILabel>());										
				List_CoolTimeSprite[i].fillAmount = 0;
				List_CoolTimeText[i].text = string.Empty;
			}			
		}	
	}
	
	//- 공격 버튼
	
	public void OnClick_Attack()
	{
		// Needs MyLeader to be set; the 0.5 goes into the leader's LeftAttackInput together with
		// the continue-attack flag.
		Manager_Stage.Instance.MyLeader.IsAttackContinue = true;
		Manager_Stage.Instance.MyLeader.LeftAttackInput = 0.5f;
	}
	
	public void OnPress_JogPad()
	{
		IsJogPress = true;
	}
	
	public void OnPress_Attack()
	{
		Debug.LogWarning("OnPress_Attack()");
		IsAttackPress = true;
	}
		
	public void OnRelease_Attack()
	{
		Debug.LogWarning("OnRelease_Attack()");
		IsAttackPress = false;
	}
	
	/// <summary>
	/// Zeroing the move direction on release stops the leader, since letting go of the pad sends no
	/// further direction.
	/// </summary>
	public void OnRelease_JogPad()
	{
		IsJogPress = false;
		
		Manager_Stage.Instance.MyLeader.Set_MoveDir(Vector3.zero);
	}
	
	
	public void OnClick_Toggle_Control_Raid(UIMessage msg)
	{
		Debug.Log("OnClick_Toggle_Control_Raid : " + msg.Value);
		
		// Tapping the mode already in force returns without restarting the 3 in
		// Left_BossStanceChange or showing the description again.
		if(Manager_Stage.Instance.Boss_Control_Type == msg.Value)
		{
			return;
		}
		
		Manager_Stage.Instance.Set_BossControl_Type(msg.Value);
		Manager_Stage.Instance.Left_BossStanceChange = 3;
		
		Text_Desc_Control_Raid.alpha = 1;
		
		// A value outside these four cases leaves the previous description text, which is still
		// made visible by the alpha set above.
		switch(msg.Value)
		{
			case (int)Boss_Control.Attack:
				Text_Desc_Control_Raid.text = TranslateMessage.Write(Message_Translate.Info_Boss_Button_Attack);
				break;
			case (int)Boss_Control.Defense:
				Text_Desc_Control_Raid.text = TranslateMessage.Write(Message_Translate.Info_Boss_Button_Defense);
				break;
			case (int)Boss_Control.AllAttack:
				Text_Desc_Control_Raid.text = TranslateMessage.Write(Message_Translate.Info_Boss_Button_AllAttack);
				break;
			case (int)Boss_Control.Retreat:
				Text_Desc_Control_Raid.text = TranslateMessage.Write(Message_Translate.Info_Boss_Button_Retreat);
				break;
		}			
		
		// Fades the description from fully visible to 0 over 1 second after a 1 second delay, so
		// it reads for about 2 seconds in all.
		TweenAlpha tw = TweenAlpha.Begin(Text_Desc_Control_Raid.gameObject, 1, 0);
		tw.delay = 1;
	}
	
	public void OnClick_ShowChat()
	{
		Manager_Chatting.Instance.OnClick_Show();
	}
	
	void LateUpdate()
	{
		
		if(!IsInit)
		{
			return;
		}
		
		
		// The timer updates before the pause check, so these three battle types keep showing
		// Left_Time while paused; the cast to long drops the fraction, so 59.9 shows as 59
		// seconds.
		switch(Manager_Game.Instance.BattleType)
		{
			case Battle_Type.Colosseum:
			case Battle_Type.Guild_Raid:
			case Battle_Type.Guild_Battle:
				Text_LeftTime.text = Util.SecondToString((long)Manager_Stage.Instance.Left_Time);
				break;
		}
	
	
		if(Manager_Stage.IsPause == true)
		{
			return;
		}

		// Both raid types stop here. Type 2 returns below, and type 3 matches neither of the
		// branches that follow, so it gets no per-frame slot refresh.
		switch(Manager_Game.Instance.BattleType)
		{
			case Battle_Type.Boss_Raid:
			case Battle_Type.Guild_Raid:
				break;		
			default:
				bool IsUsableCheck = false;
				
				if(Manager_Stage.Instance.Game_SkillPlayType == 2)
				{
					return;
				}
				
				if(Manager_Stage.Instance.Game_SkillPlayType == 0)
				{ 
					//- 로컬 플레이어의 스킬 쿨
					int end = Mathf.Min(Manager_Stage.Instance.List_CheckHeroUnits.Count , 4);
					
					// Capping at 4 keeps the loop inside the four-slot lists; with 3 heroes only
					// slots 0 to 2 are refreshed each frame.
					for(int i = 0; i < end; i++)
					{
						Unit pHero = Manager_Stage.Instance.List_CheckHeroUnits[i];
						
						// A missing or dead hero disables its slot, clears the cooldown display,
						// hides the usable marker and shows the dead marker.
						if(pHero == null || pHero.IsDead == true)
						{
							List_SkillButtons[i].isEnabled = false;	
							List_CoolTimeText[i].text = string.Empty;
							List_CoolTimeSprite[i].fillAmount = 0;
							
							Set_UsableSkill(i , false);
							
							if(List_SprDeadSkill[i] != null)
							{
								List_SprDeadSkill[i].alpha = 1;
							}
							
							continue;
						}
						else
						{
							List_SkillIcons[i].alpha = 1; 
							
							if(List_SprDeadSkill[i] != null)
							{
								List_SprDeadSkill[i].alpha = 0;
							}							
						}
						
						if(pHero.BattleData.List_Skill_CoolTime[0] > 0)
						{
							// Adding 0.5 before the int cast rounds the remaining seconds, so 2.6
							// shows 3 and 2.4 shows 2. The fill is the remaining time over the
							// skill's Cooltime, so 2.5 of 10 fills a quarter.
							List_CoolTimeText[i].text = string.Format("{0}" , (int)(pHero.BattleData.List_Skill_CoolTime[0] + 0.5f));
							List_CoolTimeSprite[i].fillAmount = pHero.BattleData.List_Skill_CoolTime[0] / pHero.List_Skills[0].Attack_Data.Cooltime;
							Set_UsableSkill(i , false);
						}
						else
						{
							List_CoolTimeText[i].text = string.Empty;
							List_CoolTimeSprite[i].fillAmount = 0;
							
							// A ready skill counts as usable when skill data 0 is of type
							// Attack_Type.회복, or when the hero has a target within AttackDistance;
							// a missing target is looked up first through Find_NearTargetEnemy.
							IsUsableCheck = false;
														
							if(pHero.BattleData.List_SkillData[0].Attack_Data.AttackType == Attack_Type.회복)
							{
								IsUsableCheck = true;
							}

							if(pHero.Target_Enemy == null)
							{
								Manager_Stage.Instance.Find_NearTargetEnemy(pHero);	
							}							
							
							if(pHero.Target_Enemy != null)
							{
								if(pHero.Distance_Enemy <= pHero.AttackDistance)
								{
									IsUsableCheck = true;
								}
							}
							
							Set_UsableSkill(i , IsUsableCheck);
							
						}	
				
					}
					
				}
				else if(Manager_Stage.Instance.Game_SkillPlayType == 1)
				{
					// Type 1 drives all four slots from the single selected hero, so slot i reads
					// cooldown i and skill i of that hero.
					Unit pHero = Manager_Stage.Instance.Selected_Hero;
					
					for(int i = 0; i < 4; i++)
					{
						if(pHero == null || pHero.IsDead == true)
						{
							List_SkillButtons[i].isEnabled = false;	
							List_CoolTimeText[i].text = string.Empty;
							List_CoolTimeSprite[i].fillAmount = 0;
							
							Set_UsableSkill(i , false);
							
							if(List_SprDeadSkill[i] != null)
							{
								List_SprDeadSkill[i].alpha = 1;
							}
							
							continue;
						}
						else
						{
							// Slots past the hero's cooldown count are disabled, cleared and have
							// their icon hidden.
							if(i < pHero.BattleData.List_Skill_CoolTime.Count)
							{
								if(pHero.BattleData.List_Skill_CoolTime[i] > 0)
								{
									List_CoolTimeText[i].text = string.Format("{0}" , (int)(pHero.BattleData.List_Skill_CoolTime[i] + 0.5f));
									List_CoolTimeSprite[i].fillAmount = pHero.BattleData.List_Skill_CoolTime[i] / pHero.List_Skills[i].Attack_Data.Cooltime;
									Set_UsableSkill(i , false);
								}
								else
								{
									List_CoolTimeText[i].text = string.Empty;
									List_CoolTimeSprite[i].fillAmount = 0;
									
									IsUsableCheck = false;
									
									if(pHero.BattleData.List_SkillData[0].Attack_Data.AttackType == Attack_Type.회복)
									{
										IsUsableCheck = true;
									}
		
									if(pHero.Target_Enemy == null)
									{
										Manager_Stage.Instance.Find_NearTargetEnemy(pHero);	
									}							
									
									if(pHero.Target_Enemy != null)
									{
										if(pHero.Distance_Enemy <= pHero.AttackDistance)
										{
											IsUsableCheck = true;
										}
									}
																	
									Set_UsableSkill(i , IsUsableCheck);
									
								}
							}
							else
							{						
								List_SkillButtons[i].isEnabled = false;
								List_CoolTimeText[i].text = string.Empty;
								List_CoolTimeSprite[i].fillAmount = 0;
								
								List_SkillIcons[i].alpha = 0;
							}
							
							if(List_SprDeadSkill[i] != null)
							{
								List_SprDeadSkill[i].alpha = 0;
							}							
						}
											
					}
				}
				break;
		}		
	}
	
	void Set_UsableSkill(int nIndex , bool isUsable)
	{
		// Needs nIndex within List_SprUseSkill; a null entry, stored for a slot with no usable
		// marker, makes this a no-op.
		if(List_SprUseSkill[nIndex] == null)
		{
			return;
		}
		
		if(isUsable)
		{
			List_SprUseSkill[nIndex].gameObject.SetActive(true);	
		}
		else
		{
			List_SprUseSkill[nIndex].gameObject.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Sets the battle_ counter step. 전투 시작시 3초전 연출
	/// </summary>
	/// <param name='nStep'>
	/// 3에서 1이 리턴되고 0일때 전투 시작이 되겠지 ...
	/// </param>
	public void Set_Battle_CounterStep(int nStep)
	{
		// Step 4 fades the counter out over 1 second without changing its sprite. Step 3 swaps in
		// its sprite fully visible with no fade, and steps below 3 swap the sprite and replay the
		// alpha tween. For example step 2 loads battle_title_start_02. Every step except 4 replays
		// the scale tween from the start.
		if(nStep == 4)
		{
			Tw_Alpha_BattleCounter.delay = 0;
			Tw_Alpha_BattleCounter.duration = 1;
			Tw_Alpha_BattleCounter.ResetToBeginning();
	        Tw_Alpha_BattleCounter.Play();
		}
		else 
		{
			Spr_Battle_Counter.Set_ChangeSprite(string.Format("battle_title_start_{0:00}", nStep));
			
			if(nStep < 3)
			{		
				Tw_Alpha_BattleCounter.ResetToBeginning();
		        Tw_Alpha_BattleCounter.Play();
			}
			else
			{
				Spr_Battle_Counter.alpha = 1;
			}
			
			Tw_Scale_BattleCounter.ResetToBeginning();
			Tw_Scale_BattleCounter.PlayForward();
		}
	}
	
		
	public void Init(Manager_Stage stage)
	{
		// Stage is stored first because Set_UI reads it. Boss_Raid leaves GuildBossRaid_UI as it
		// is, and the last four battle types leave every root unchanged.
		Stage = stage;
		
		switch(stage.BattleType)
		{
		case Battle_Type.Stage:
		case Battle_Type.Time_Attack:
		case Battle_Type.Infinity_Dungeon:
			Stage_UI.gameObject.SetActive(true);
			BossRaid_UI.gameObject.SetActive(false);
			
			if(GuildBossRaid_UI != null)
			{
				GuildBossRaid_UI.gameObject.SetActive(false);	
			}
			break;
		case Battle_Type.Boss_Raid:
			Stage_UI.gameObject.SetActive(false);
			BossRaid_UI.gameObject.SetActive(true);
			
			Obj_Root_DropBox.gameObject.SetActive(false);
			
			break;
		case Battle_Type.Guild_Raid:
			Stage_UI.gameObject.SetActive(false);
			BossRaid_UI.gameObject.SetActive(true);
			GuildBossRaid_UI.gameObject.SetActive(true);
			
			Obj_Root_DropBox.gameObject.SetActive(false);
			
			break;	
		case Battle_Type.Tower:
		case Battle_Type.Colosseum:
		case Battle_Type.Guild_Battle:
		case Battle_Type.Daily_Dungeon:
			break;
		}
	}
	
	
	//- 전체 데미지 갱신
	public void Update_TotalDamage()
	{
		// Only guild raids show this. The format groups digits and always prints at least one, so
		// 1234567 shows as 1,234,567 and 0 shows as 0.
		if(Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
		{
			Text_GuildRaidDamage.text = string.Format("[b]Dmg : {0:#,###,###,##0}" , Manager_Stage.Instance.User_StageDamage);
		}
	}
	
	public void Set_UI()
	{
		// Raid setup rebuilds List_HeroUI from the scene as 3 team groups of 4 Hero_XX panels, so
		// unit i lands in group i / 4 at panel i % 4. For example unit 5 goes to group 1, Hero_01.
		// At most 12 units are bound, and null units leave their panel untouched.
		if(Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid || Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
		{
			int nCount = Mathf.Min(12 , Stage.List_CheckHeroUnits.Count);
			Debug.Log(nCount);
			
			List_TeamGroupObj.Clear();
			List_HeroUI.Clear();
			List_TeamGroupUserName.Clear();
			
			for(int i = 0; i < 3; i++)
			{
				List_TeamGroupObj.Add(Util.Find_ChildObject(BossRaid_UI.transform , string.Format("UI_Team_{0:00}" , i)));
				
				List_TeamGroupUserName.Add(Util.Find_ChildObject(List_TeamGroupObj[i].transform , "01_Text_TeamName").GetComponent<UILabel>());
				for(int j = 0; j < 4; j++)
				{
					
					GameObject pObj = Util.Find_ChildObject(List_TeamGroupObj[i].transform , string.Format("Hero_{0:00}" , j));			
					List_HeroUI.Add(pObj.GetComponent<Control_HeroUI>());
				}
			}
			
			
			for(int i = 0; i < nCount; i++)
			{
				if(Stage.List_CheckHeroUnits[i] != null)
				{
					List_HeroUI[i].Init((Unit_Hero)Stage.List_CheckHeroUnits[i]);
				}
			}
			
			// Every group is hidden, then TeamCount + 1 are shown, so TeamCount must be at most 2
			// because only three groups exist.
			for(int i = 0; i < List_TeamGroupObj.Count; i++)
			{
				List_TeamGroupObj[i].gameObject.SetActive(false);
			}
			
			
			Debug.LogWarning("Manager_Stage.Instance.TeamCount : " + Manager_Stage.Instance.TeamCount);
			for(int i = 0; i < (Manager_Stage.Instance.TeamCount + 1); i++)
			{
				List_TeamGroupObj[i].gameObject.SetActive(true);
				
				if(Manager_Game.Instance.State == Game_State.Tutorial)
				{
					if(i == 0)
					{
						List_TeamGroupUserName[i].text = TranslateMessage.Write(Message_Translate.표시_로버트공작);
					}
					else
					{
						List_TeamGroupUserName[i].text = string.Empty;
					}
				}
				else if(Manager_Game.Instance.IsTest)
				{
					List_TeamGroupUserName[i].text = "TEST";
				}
				else
				{										
					// Outside the tutorial and test runs, group 0 shows the local user and group i
					// shows raid friend i - 1.
					if(i == 0)
					{
						List_TeamGroupUserName[i].text = Document.PlayingData.UserDB.UserName;
					}
					else if(Manager_Stage.Instance.List_RaidFriends.Count > (i-1))
					{
						List_TeamGroupUserName[i].text = Manager_Stage.Instance.List_RaidFriends[i-1].DBData.User_Name;
					}
					else
					{
						Debug.LogError("아놔 이거 멍미");
					}
				}
			}
			
		}
		else if(Manager_Game.Instance.BattleType == Battle_Type.Stage 
			 || Manager_Game.Instance.BattleType == Battle_Type.Tower
			 || Manager_Game.Instance.BattleType == Battle_Type.Time_Attack
			 || Manager_Game.Instance.BattleType == Battle_Type.Infinity_Dungeon
			 || Manager_Game.Instance.BattleType == Battle_Type.Daily_Dungeon)
		{
			// j moves only for non-null units, which packs heroes into the front panels: units [A,
			// null, B] give panel 0 to A and panel 1 to B. The remaining panels get Init(null).
			// List_HeroUI here is the list as assigned to the component, not rebuilt.
			int j = 0;
			int nCount = Mathf.Min(4 , Stage.List_CheckHeroUnits.Count);
			
			for(int i = 0; i < nCount; i++)
			{
				if(Stage.List_CheckHeroUnits[i] != null)
				{
					List_HeroUI[j].Init((Unit_Hero)Stage.List_CheckHeroUnits[i]);
					j++;
				}
			}
			
			for(int i = j; i < List_HeroUI.Count; i++)
			{
				List_HeroUI[i].Init(null);
			}
			
			if(Manager_Game.Instance.BattleType == Battle_Type.Stage)
			{
				Data_Stage dataStage = Manager_Stage.Instance.DataStage;
				Data_World dataWorld = Document.Data.Find_World(Manager_Stage.Instance.DataStage.World_Index);
				
				// Stage_Index is zero-based, so it shows one higher: index 4 appears as -5 after
				// the level and world name.
				Text_StageName.text = string.Format("[{0}]{1}-{2}" , (Stage_Level)Document.PlayingData.Selected_Leveling , Document.Get_HashText_Name(dataWorld) , dataStage.Stage_Index + 1);
			}
			else if(Manager_Game.Instance.BattleType == Battle_Type.Time_Attack)
			{
				Text_StageName.text = Document.PlayingData.List_TimeAttackStages[Document.PlayingData.Selected_Stage].Title;
			}
			else if(Manager_Game.Instance.BattleType == Battle_Type.Tower)
			{
				// Shows the floor after the highest cleared one, the floor being played.
				Text_StageName.text = TranslateMessage.Format(Message_Translate.Info_TowerFloor , Document.PlayingData.Max_Clear_Tower + 1);
			}
			else if(Manager_Game.Instance.BattleType == Battle_Type.Infinity_Dungeon || Manager_Game.Instance.BattleType == Battle_Type.Daily_Dungeon)
			{
				Text_StageName.text = string.Format("{0} [{1}]" ,  TranslateMessage.Write(Message_Translate.요일던전) , Util.Get_DayOfWeek(Document.PlayingData.Selected_Stage));
			}
		}
		else if(Manager_Game.Instance.BattleType == Battle_Type.Colosseum)
		{
			int j = 0;
			int nCount = Mathf.Min(4 , Stage.List_CheckHeroUnits.Count);
			
			for(int i = 0; i < nCount; i++)
			{
				if(Stage.List_CheckHeroUnits[i] != null)
				{
					List_HeroUI[j].Init(Stage.List_CheckHeroUnits[i]);
					j++;
				}
			}
			
			for(int i = j; i < List_HeroUI.Count; i++)
			{
				List_HeroUI[i].Init(null);
			}
		
			j = 0;
			nCount = Mathf.Min(4 , Stage.List_CheckEnemyUnits.Count);
			
			for(int i = 0; i < nCount; i++)
			{
				if(Stage.List_CheckEnemyUnits[i] != null)
				{
					List_EnemyUI[j].Init(Stage.List_CheckEnemyUnits[i]);
					j++;
				}
			}
			
			for(int i = j; i < List_HeroUI.Count; i++)
			{
				List_EnemyUI[i].Init(null);
			}
			
			List_UserNames[0].text = Document.PlayingData.UserDB.UserName;
			// The pattern always keeps one digit and groups thousands, so 12500 shows as Point
			// 12,500.
			List_UserRankPoint[0].text = string.Format("Point {0:#,###,##0}" , Document.PlayingData.UserDB.PVP_Point);
			
			// The local face icon comes from the first hero of the current team, at 82 by 82.
			Manager_Icon.Instance.Set_Resource_Icon(List_RankFaces[0] , string.Format("icon_hero_{0:0000}.png" , Document.PlayingData.Get_CurrentTeam_Heroes()[0].Data.Hero_Index) , 82 , 82 );					
			
		
			if(Document.PlayingData.UserDB.PVP_Continuos_Win_Count > 0)
			{
				List_RankWinContinuos[0].text = TranslateMessage.Format(Message_Translate.Info_ContinuousWin , Document.PlayingData.UserDB.PVP_Continuos_Win_Count);
			}
			else
			{
				// With no streak the label is hidden instead of showing zero.
				List_RankWinContinuos[0].gameObject.SetActive(false);
			}
			
			
			if(Document.PlayingData.PVP_Friend != null)
			{
				List_UserNames[1].text = Document.PlayingData.PVP_Friend.UserName;
				List_UserRankPoint[1].text = string.Format("Point {0:#,###,##0}" , Document.PlayingData.PVP_Friend.PVP_Point);
		
				if(Document.PlayingData.PVP_Friend.PVP_Continuos_Win_Count > 0)
				{
					List_RankWinContinuos[1].text = TranslateMessage.Format(Message_Translate.Info_ContinuousWin , Document.PlayingData.PVP_Friend.PVP_Continuos_Win_Count);
				}
				else
				{
					List_RankWinContinuos[1].gameObject.SetActive(false);
				}
				
				Manager_Icon.Instance.Set_Resource_Icon(List_RankFaces[1] , string.Format("icon_hero_{0:0000}.png" , Document.PlayingData.PVP_Friend.Hero_Leader.Data.Hero_Index) , 82 , 82 );			
			}			
		}
		else if(Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle)
		{
			int j = 0;
			int nCount = Mathf.Min(4 , Stage.List_CheckHeroUnits.Count);
			
			for(int i = 0; i < nCount; i++)
			{
				if(Stage.List_CheckHeroUnits[i] != null)
				{
					List_HeroUI[j].Init(Stage.List_CheckHeroUnits[i]);
					j++;
				}
			}
			
			for(int i = j; i < List_HeroUI.Count; i++)
			{
				List_HeroUI[i].Init(null);
			}
		
			j = 0;
			nCount = Mathf.Min(4 , Stage.List_CheckEnemyUnits.Count);
			
			for(int i = 0; i < nCount; i++)
			{
				if(Stage.List_CheckEnemyUnits[i] != null)
				{
					List_EnemyUI[j].Init(Stage.List_CheckEnemyUnits[i]);
					j++;
				}
			}
			
			for(int i = j; i < List_HeroUI.Count; i++)
			{
				List_EnemyUI[i].Init(null);
			}
			
			List_UserNames[0].text = Document.PlayingData.UserDB.UserName;
			// In guild battles the rank-point labels show guild names instead of points.
			List_UserRankPoint[0].text = Document.PlayingData.MyGuild.Guild_Name;
			
			Manager_Icon.Instance.Set_Resource_Icon(List_RankFaces[0] , string.Format("icon_hero_{0:0000}.png" , Document.PlayingData.Get_CurrentTeam_Heroes()[0].Data.Hero_Index) , 82 , 82 );					
			
		
			if(Document.PlayingData.UserDB.GB_Continuos_Win_Count > 0)
			{
				List_RankWinContinuos[0].text = TranslateMessage.Format(Message_Translate.Info_ContinuousWin , Document.PlayingData.UserDB.GB_Continuos_Win_Count);
			}
			else
			{
				List_RankWinContinuos[0].gameObject.SetActive(false);
			}
			
			
			if(Document.PlayingData.PVP_Friend != null)
			{
				List_UserNames[1].text = Document.PlayingData.PVP_Friend.UserName;
				List_UserRankPoint[1].text = Document.PlayingData.PVP_Friend.DBData.Guild_Name;
				
				List_RankWinContinuos[1].gameObject.SetActive(false);
								
				Manager_Icon.Instance.Set_Resource_Icon(List_RankFaces[1] , string.Format("icon_hero_{0:0000}.png" , Document.PlayingData.PVP_Friend.Hero_Leader.Data.Hero_Index) , 82 , 82 );			
			}	
		}
		
		//- 트레져 ui
		if(Stage.BattleType == Battle_Type.Time_Attack || Stage.BattleType == Battle_Type.Infinity_Dungeon || Stage.BattleType == Battle_Type.Daily_Dungeon)		
		{
			Obj_Root_DropBox.gameObject.SetActive(false);
			Obj_Root_KillCount.gameObject.SetActive(true);
			for(int i = 0; i < List_SprStageItem.Length; i++)
			{
				List_SprStageItem[i].gameObject.SetActive(false); 
			}		
		}
		else
		{
			//- 무한 던전에서는 이부분 처리안해도 되니까 
			if(Obj_Root_KillCount != null)
			{
				Obj_Root_KillCount.gameObject.SetActive(false);	
			}
		}
	}
	
	//- 영웅이 공격당했을때 ui에 출력을 하는 함수
	public void Show_DamagedEffect(int nTeamPosition)
	{
		// nTeamPosition indexes List_HeroUI directly, so in raids it follows the team times 4 plus
		// panel layout built by Set_UI.
		List_HeroUI[nTeamPosition].UI_DamageEffect();
	}
	
	//- 스킬씀
	public void Play_UseSkillAnimation(int nTeamPosition , Data_Attack skill)
	{
		List_HeroUI[nTeamPosition].Play_UseSkillAnimation(skill);
	}
		
	//- 영웅 선택
	public void Select_Hero(Control_HeroUI heroUI)
	{
		//- 스테이지가 시작이 되지 않으면 컨트롤 할수 없도록 막음
		if(!Manager_Stage.Instance.IsInit)
		{
			return;
		}			
		
		// Exactly the panel matching heroUI is marked selected and every other panel is cleared,
		// before the hero is passed to Manager_Stage.
		for(int i = 0; i < List_HeroUI.Count; i++)
		{
			if(List_HeroUI[i] == heroUI)
			{
				List_HeroUI[i].Set_Select(true);
			}
			else
			{
				List_HeroUI[i].Set_Select(false);
			}
		}
		
		if(Instance.Effect_Button_Party != null)
		{
			Instance.Effect_Button_Party.SetActive(false);
		}
		
		Manager_Stage.Instance.Select_ControlHero(heroUI.Hero);
	}
	
	public void Set_AllParty()
	{
		// Raid modes leave the toggle and selections alone. Other modes mirror IsSelectAll into
		// the toggle and select every enabled panel when it is true; when it is false no panel is
		// deselected here.
		if(Toggle_SetParty != null)
		{
			switch(Manager_Game.Instance.BattleType)
			{
			case Battle_Type.Boss_Raid:
			case Battle_Type.Guild_Raid:
				//- 보스레이드에서는 종달새와 리아네 조작 도중 해제가 아녀야 한다.
				break;
			default:
				Toggle_SetParty.value = Manager_Stage.Instance.IsSelectAll;
				
				if(Manager_Stage.Instance.IsSelectAll == true)
				{
					for(int i = 0; i < List_HeroUI.Count; i++)
					{
						if(List_HeroUI[i].Enable == true)
						{
							List_HeroUI[i].Set_Select(true);
						}
					}
				}				
				break;
			}			
		}
	}
	
	/// <summary>
	/// Raises the count, shows it as x N, and restarts every drop box tween.
	/// </summary>
	public void Add_DropBox()
	{
		Get_DropBoxCount++;	
		
		Text_DropBox_Count.text = string.Format("x {0}", Get_DropBoxCount);
		
		for(int i = 0; i < TW_GetDropBox_Ani.Length; i++)
		{
			TW_GetDropBox_Ani[i].Play();
		}
	}
	
	/// <summary>
	/// Stopping and resetting the scale to one before replaying restarts the pulse from normal size
	/// when kills come faster than the animation.
	/// </summary>
	public void Update_TimeAttack_KillCount()
	{
		TW_KillMonster_Ani[0].Stop();
		TW_KillMonster_Ani[0].gameObject.transform.localScale = Vector3.one;
		TW_KillMonster_Ani[0].Play();
		
		Text_KillMonster_Count.text = string.Format("Kill : {0:#,###,##0}" , Manager_Stage.Instance.User_Monster_Kill_Count);	
	}
	
	/// <summary>
	/// Passes true to Manager_Stage.Select_AllParty; this handler does not touch the toggle itself.
	/// </summary>
	public void OnClick_SetParty()
	{
		Manager_Stage.Instance.Select_AllParty(true);
	}
	
}
