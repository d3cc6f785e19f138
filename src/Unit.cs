/*
 * Runs one battle unit, hero or enemy, from setup to death on top of Unit_Base. Init runs once:
 * InitComponent wires movement, animation, trails, shadow and materials, and for battle units
 * InitUnit then sets stats, skill cooldowns and materials before team or enemy links are made.
 * Set_Next_State only records Reserved_State by priority, while Set_Force_State also calls
 * Change_State; the per-state Enter, Update and Exit handlers poll the Animator's curState and
 * nextState. LateUpdate ticks combo, aggro, hit-list and cooldown timers, then runs Update_AI and
 * Update_Buff. Hits pass from Set_Collision_Start and Set_Collision through Make_Collision_List
 * into the target's Set_Damage.
 */
using UnityEngine;
using System.Collections.Generic;
using PigeonCoopToolkit.Effects.Trails;

/// <summary>
/// Shared bookkeeping lives in Manager_Stage.Instance and in BattleData. Set_Aggro and
/// Set_Aggro_PVP read List_EnemyInfos by the attacker's Team_Position, so the list builders here
/// must keep entry i for the unit whose Team_Position is i.
/// </summary>
public class Unit : Unit_Base
{
	public int AI_ErrorCount;
	
	public int Event_Index;
	
	public float Distance_AttackRange;

	/// <summary>
	/// Passed to Control_Move.Set_WalkableLayer at the end of Init when
	/// Manager_Stage.Use_BattleLayer is set; the constructor leaves it at -1.
	/// </summary>
	public int Battle_Layer_Index;
	public int Battle_Line;

	/// <summary>
	/// Formation followers get a GroupOffset slot in Init and are sent to Move_Enemy when their
	/// leader enters Fight. In Fight_Update they drop back to Follow_Leader once Distance_Leader
	/// exceeds 100, unless IsControl is set.
	/// </summary>
	public bool IsFormation;
	
	/// <summary>
	/// In Set_Aggro and Set_Aggro_PVP, an aggro retarget only requests the Fight state when this is
	/// true; the target itself changes either way.
	/// </summary>
	public bool IsAI;
	/// <summary>
	/// Update_AI returns at once while this is false. InitComponent turns it on for every non-UI
	/// unit outside the player's team.
	/// </summary>
	public bool IsSkillAI;
	/// <summary>
	/// Read only in Fight_Update, where it keeps a formation follower from being pulled back to
	/// Follow_Leader.
	/// </summary>
	public bool IsControl;

	public bool IsLeader;
	
	public bool IsHero;
	
	/// <summary>
	/// Raised by Set_MoveTargetPosition when a leader issues a move.
	/// </summary>
	public bool IsGroupMove;
	/// <summary>
	/// Filled in Init from the team's List_TeamUnits, so it may list this unit itself; SetLeader
	/// compares against this before clearing IsLeader. Several loops over it skip null, dead or
	/// waiting members.
	/// </summary>
	public List<Unit> MyGroup;
	/// <summary>
	/// Set in Init to element 0 of the team's List_TeamUnits, and by a leader's SetLeader for each
	/// living member.
	/// </summary>
	public Unit MyLeader;
	
	/// <summary>
	/// A UI unit keeps no NavMeshAgent, uses the per-character _unitmat_UI material and skips
	/// InitUnit and all team bookkeeping. Init also forces it on in the main menu and for UI_Hero
	/// units.
	/// </summary>
	public bool IsUI;
	
	/// <summary>
	/// Last position handed to Control_Move.Set_Move by Set_MoveTargetPosition.
	/// </summary>
	public Vector3 Move_Position;
	
	/// <summary>
	/// Starts at 400, above the threshold of 100 that Fight_Update compares it with.
	/// </summary>
	public float Distance_Leader;
	/// <summary>
	/// Push written by Set_Physic and cleared by Release_Physic. A zero vector is read as not being
	/// pushed: the death handlers only disable navigation, and Set_Damage only adds a death knock,
	/// while it is zero.
	/// </summary>
	protected Vector3 vPhysicForce;
	/// <summary>
	/// Length of the current push. Damage_Update compares it with 0 and with negative thresholds to
	/// stage the recovery from a hit.
	/// </summary>
	public float PhysicTime = 1;
	
	/// <summary>
	/// Makes Init run only once. Start calls Init(false) as a fallback when nothing has initialised
	/// the unit yet.
	/// </summary>
	public bool IsInit;
	
	// 보스 레이드 강제위치
	public Vector3 Position_Boss_Raid;
	
	/// <summary>
	/// Shared material placed on every renderer whose material name contains unitmat. Except in
	/// Make_Marking_Enemy, variants are cloned once per character and cached in Manager_Resource
	/// under the character name plus _unitmat_Default, _unitmat_UI, _unitmat_Enemy, _unitmat_Dead
	/// or _unitmat_Disable. Later units of the same character therefore reuse the same instance,
	/// and any SetColor or SetFloat on it shows on all of them.
	/// </summary>
	public Material Default_Material;
	
	/// <summary>
	/// Set_Next_State writes 1 for Idle or Fight queued behind a running skill, 0 for an accepted
	/// Move_Touch and 2 for requests ranked at or above Skill.
	/// </summary>
	public int Reserved_Frame;
	
	public List<AnimationState> List_Clips = new List<AnimationState>();
	
	public Control_Effect Effect_FootDust;
	
	public bool Is2D;
	
	/// <summary>
	/// Set to zero when the unit dies and destroyed in Dead_End_Enter.
	/// </summary>
	public UIProgressBar Follow_HpBar;
	
	/// <summary>
	/// Created lazily. InitComponent makes it for the player's team outside Colosseum and
	/// Guild_Battle; otherwise Play_Skill makes it on first use, or Set_Damage does outside raids.
	/// The hero or enemy prefab is chosen by Camp.
	/// </summary>
	public Control_UnitUI Control_UI;
	
	/// <summary>
	/// Seconds left in which the next normal attack continues the combo. LateUpdate counts it down
	/// only outside Attack_Manual and Attack_Combo; when it runs out, Attack_Index returns to 0 and
	/// the normal-attack delay starts. The attack handlers reset it to 0.5, or to 1.0 when a manual
	/// combo breaks off to chase.
	/// </summary>
	public float LeftComboTime;
	
	/// <summary>
	/// Unsquared reach left by the last AttackDistance read that had a target. OnDrawGizmos draws
	/// it, and Make_Collision_List uses it to reject a 타겟광역 centre that lies too far away, so it
	/// holds whatever the most recent read computed.
	/// </summary>
	public float m_AttackDistance;
	
	/// <summary>
	/// Children named bulletPos_00, bulletPos_01 and so on, collected in order until the first
	/// missing number. Set_Collision fires projectile effects from a random one.
	/// </summary>
	public List<GameObject> List_Bullet_Positions;
	/// <summary>
	/// Four weapon anchors, looked up by index through Attack_Data.UseWeaponPosition. Slot 0
	/// prefers a child named weaponPos and falls back to weaponPos_00; the others use weaponPos_01
	/// to weaponPos_03.
	/// </summary>
	public GameObject[] Position_weapon;
	
	/// <summary>
	/// -1 when no skill is queued. Set_Skill_Attack fills it and Skill_Enter moves it into
	/// Skill_Index. While it is set, AttackDistance and AttackRange measure the queued skill and
	/// Update_AI picks no new skill.
	/// </summary>
	public int Reserved_Skill_Index;
	/// <summary>
	/// -1 means Current_AttackData is the normal attack; otherwise it indexes
	/// BattleData.List_SkillData. Release_Skill_Attack returns it to -1.
	/// </summary>
	public int Skill_Index;
	
	/// <summary>
	/// While true, the attack, manual-attack, combo and skill Update handlers call Set_Collision
	/// every frame. Set_Collision_Start raises it; Set_Collision_End and the state Exit handlers
	/// lower it.
	/// </summary>
	public bool IsCollision;
	/// <summary>
	/// True once Play_Skill has started the skill clip. Before that, Skill_Update only checks range
	/// and either starts the skill or walks toward the target.
	/// </summary>
	public bool IsSkillAnimation;
	
	/// <summary>
	/// Manual attack input. Attack_Manual_Update ends the chain when IsAttack is false, and sets it
	/// again at each combo step while LeftAttackInput, counted down in LateUpdate, is above zero
	/// and IsAttackContinue is set.
	/// </summary>
	public bool IsAttack;
	public bool IsAttackContinue;
	public float LeftAttackInput;
	
	/// <summary>
	/// Target position captured in Play_Skill, or the unit's own position when it has no target.
	/// 타겟위치광역 hits land around this snapshot, where the target stood when the skill began; 타겟광역
	/// overwrites it with Enemy_Attacking_Target's current position.
	/// </summary>
	public Vector3 Attack_Target_Position;
	
	/// <summary>
	/// Units already hit in the current hit window, with their remaining re-hit time at the same
	/// index in List_AttackedUnitTime. Make_Collision_List skips listed units. LateUpdate removes a
	/// pair once its time, reduced each frame by delta time times AttackSpeed, reaches zero.
	/// </summary>
	public List<Unit_Base> List_AttackedUnit;
	public List<float> List_AttackedUnitTime;
	
	/// <summary>
	/// Uses -1 as the none value for the skill, event, layer and line indices; Distance_Leader
	/// starts at 400 and PhysicTime at 1.
	/// </summary>
	public Unit()
	{
		List_Bullet_Positions = new List<GameObject>();
		Position_weapon = new GameObject[4];
		Reserved_Skill_Index = -1;
		Skill_Index = -1;
		List_AttackedUnit = new List<Unit_Base>();
		List_AttackedUnitTime = new List<float>();
		Event_Index = -1;
		Battle_Layer_Index = -1;
		Battle_Line = -1;
		MyGroup = new List<Unit>();
		Distance_Leader = 400f;
		PhysicTime = 1f;
		List_Clips = new List<AnimationState>();
	}

	public Vector3 PhysicForce
	{
		get
		{
			return vPhysicForce;
		}		
	}

	/// <summary>
	/// Fetched from Manager_Stage on every read, so loops that index it repeatedly call
	/// Get_EnemyList each time.
	/// </summary>
	public List<Unit> List_Enemys
	{
		get
		{
			return Manager_Stage.Instance.Get_EnemyList(this);
		}
	}

	/// <summary>
	/// A disabled unit counts as waiting, and the group, collision and AI loops that check IsWait
	/// then pass over it.
	/// </summary>
	void OnDisable()
	{
		IsWait = true;
	}
	
	public override List<Unit> List_MyTeam	
	{
		get
		{
			return Manager_Stage.Instance.Get_TeamList(this);
		}
	}
	
	/// <summary>
	/// Half of Control_Move.NavHeight scaled by UnitScale; a nav height of 2 at scale 1.5 gives
	/// 1.5.
	/// </summary>
	public float Height
	{
		get
		{
			return Control_Move.NavHeight * 0.5f * BattleData.UnitScale;
		}
	}

	/// <summary>
	/// Body centre used for hit tests: the ground position raised by Height plus the avatar's local
	/// Y, which includes Nav_Offset when InitComponent set one.
	/// </summary>
	public override Vector3 Body_Collision
	{
		get
		{
			return transform.position + new Vector3(0, Height + Avatar.transform.localPosition.y, 0);
		}
	}

	// 캐릭터 충돌 반경을 리턴 합니다.
	public override float Body_Radius
	{
		// Nav radius plus 0.1, scaled: a radius of 0.5 gives 0.6 at scale 1 and 1.2 at scale 2.
		get
		{
			return (Control_Move.NavRadius + 0.1f) * BattleData.UnitScale;
		}
	}

	/// <summary>
	/// Squared reach, for comparison against Distance_Enemy. Reach is the attack range of the
	/// queued skill, or of the current attack, plus the target's Body_Radius plus this unit's
	/// Body_Radius less 0.3; Enemy_Raid_Boss units stretch it by 1.2. Example: range 2 and both
	/// radii 0.6 give 2 + 0.6 + 0.3 = 2.9, returned as 8.41; for a raid boss the reach is 3.48,
	/// about 12.11 squared.
	/// </summary>
	public float AttackDistance
	{
		get
		{
			if(Target_Enemy != null)
			{
				// 캐릭터의 크기가 1보다 클때 - 보스의 경우 이부분 타격처리가 변경됨
				if(BattleData.UnitScale > 1)
				{
					if(Reserved_Skill_Index != -1)
						m_AttackDistance = List_Skills[Reserved_Skill_Index].Attack_Data.AttackRange + Target_Enemy.Body_Radius + (Body_Radius - 0.3f);
					else
						m_AttackDistance = Current_AttackData.Attack_Data.AttackRange + Target_Enemy.Body_Radius + (Body_Radius - 0.3f);
				}
				else
				{
					if(Reserved_Skill_Index != -1)
						m_AttackDistance = List_Skills[Reserved_Skill_Index].Attack_Data.AttackRange + Target_Enemy.Body_Radius + (Body_Radius - 0.3f);
					else
						m_AttackDistance = Current_AttackData.Attack_Data.AttackRange + Target_Enemy.Body_Radius + (Body_Radius - 0.3f);
				}
				
				if(UnitType == Stage_Unit_Type.Enemy_Raid_Boss) {
					m_AttackDistance *= 1.2f;
				}
				// 제곱 처리
				return m_AttackDistance * m_AttackDistance;
			}

			// With no target it returns 4000 and leaves m_AttackDistance as it was.
			return 4000f;
		}
	}
	
	/// <summary>
	/// Unsquared, unpadded range of the queued skill, or of the current attack when none is queued.
	/// </summary>
	public override float AttackRange
	{
		get
		{
			if(Reserved_Skill_Index != -1)
				return List_Skills[Reserved_Skill_Index].Attack_Data.AttackRange;
			else
				return Current_AttackData.Attack_Data.AttackRange;
		}
	}
	
	/// <summary>
	/// Must run before InitUnit, because it creates or fetches the components, trails, renderers
	/// and Default_Material that the stat and material steps there use. Order matters inside too:
	/// the shadow, ring and UI material steps read Avatar and Default_Material, which are set
	/// earlier.
	/// </summary>
	public virtual void InitComponent()
	{
		BattleData.Hero_Index = Data_Index;
		
		// Fetch or add the movement component and initialise it. It is initialised again below if
		// a NavMeshAgent has to be added first.
		Control_Move = GetComponent<Control_Unit_Move>();
		if(Control_Move == null)
			Control_Move = gameObject.AddComponent<Control_Unit_Move>();
		
		Control_Move.Init(this);
		
		Control_Animation = GetComponent<Control_Unit_Animation>();
		if(Control_Animation == null)
			Control_Animation = gameObject.AddComponent<Control_Unit_Animation>();
		
		// UI units lose their NavMeshAgent, so only the back-reference is set. Battle units
		// without an agent get one, and Control_Move.Init runs again to pick it up.
		if(IsUI)
		{
			Destroy(Control_Move.GetComponent<NavMeshAgent>());
			Control_Move.unit = this;
		}
		else if(Control_Move.HaveNavAgent == false)
		{
			gameObject.AddComponent<NavMeshAgent>();
			Control_Move.Init(this);
		}
		
		// Trail Renderer 설정하기
		TrailRenderer_Base[] arrayTrails = transform.GetComponentsInChildren<TrailRenderer_Base>();
		// Trails are grouped by the number after the sixth character of their name, or of their
		// parent's name when their own name is six characters or shorter; a trail named Trail_2
		// goes into group 2. int.Parse throws if that suffix is not a number.
		int nMaxIndex = -1;
		for(int i = 0; i < arrayTrails.Length; i++)
		{
			if(arrayTrails[i].name.Length > 6)
			{
				int nIndex = int.Parse(arrayTrails[i].name.Substring(6));
				nMaxIndex = Mathf.Max(nMaxIndex, nIndex);
			}

		}
		// Highest index plus one is the group count: a highest index of 2 gives three lists.
		nMaxIndex++;
		
		List_Trails = new List<TrailRenderer_Base>[nMaxIndex];
		for(int i = 0; i < nMaxIndex; i++)
			List_Trails[i] = new List<TrailRenderer_Base>();

		for(int i = 0; i < arrayTrails.Length; i++)
		{
			int Type = -1;
			
			if(arrayTrails[i].name.Length > 6)
				Type = int.Parse(arrayTrails[i].name.Substring(6));
			else
				Type = int.Parse(arrayTrails[i].transform.parent.name.Substring(6));
			
			// Trails start hidden; Trail_OnOff switches whole groups.
			arrayTrails[i].Emit = false;
			List_Trails[Type].Add(arrayTrails[i]);
		}

		// The first renderer whose shared material name contains _unitmat supplies the base
		// Default_Material that every variant below is cloned from.
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renders.Length; i++)
		{
			if(renders[i].sharedMaterial.name.Contains("_unitmat"))
			{
				Default_Material = renders[i].sharedMaterial; break;
			}
		}

		// Battle heroes clone the base once per character and cache it as _unitmat_Default, which
		// Reset later loads back.
		if(IsUI == false && IsHero)
		{
			if(Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Default") == null)
			{
				Default_Material = new Material(Default_Material);
				Manager_Resource.Instance.Add_Material(BattleData.Data.Name + "_unitmat_Default",
													   Default_Material);
			}
		}
		
		Control_Move = GetComponent<Control_Unit_Move>();
		Control_Animation = GetComponent<Control_Unit_Animation>();
		// Avatar is the first child Animator. Its object gets an event receiver bound to this
		// unit, created if missing.
		Avatar = GetComponentInChildren<Animator>();
		Control_Unit_EventReciver ctlEvent = Avatar.GetComponent<Control_Unit_EventReciver>();
		if(ctlEvent == null)
		{
			ctlEvent = Avatar.gameObject.AddComponent<Control_Unit_EventReciver>();
		}
		ctlEvent.Setup(this);

		GameObject pActorBip = Util.Find_ChildObject(transform, "Bip001");
		// Shadow
		Control_Shadow Shadow = Instantiate(Manager_Resource.Instance.Prefab_Shadow) as Control_Shadow;
		Shadow.transform.parent = transform;
		Shadow.transform.localPosition = new Vector3(0, 0.02f, 0);
		Shadow.transform.rotation = Quaternion.identity;
		Shadow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Shadow.name = "shadow";

		// UI units share one _unitmat_UI clone per character. Its outline width starts at 0.005.
		// When the parent's or great-grandparent's Y scale is above 10, the width is multiplied by
		// that scale over 192; a parent scale of 384 gives 0.01.
		if(IsUI)
		{
			if(Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_UI") == null)
			{
				Default_Material = new Material(Default_Material);

				float OutlineBase = 0.005f;

				if(transform.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.localScale.y / 192f;
				else if(transform.parent.parent.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.parent.parent.localScale.y / 192f;
				
				Default_Material.SetFloat("_Outline", OutlineBase);
				for(int i = 0; i < renders.Length; i++)
				{
					if(renders[i].material.name.Contains("unitmat"))
						renders[i].sharedMaterial = Default_Material;
				}
				Default_Material.name = BattleData.Data.Name + "_unitmat_UI";
				Manager_Resource.Instance.Add_Material(BattleData.Data.Name + "_unitmat_UI",
													   Default_Material);
			}
			else
			{
				// Reusing the cached material means this SetFloat changes the outline for every UI
				// unit of the character, and the last one set up wins.
				Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_UI");
				
				float OutlineBase = 0.005f;
				if(transform.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.localScale.y / 192f;
				else if(transform.parent.parent.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.parent.parent.localScale.y / 192f;
				
				Default_Material.SetFloat("_Outline", OutlineBase);
				for(int i = 0; i < renders.Length; i++)
				{
					if(renders[i].material.name.Contains("unitmat"))
						renders[i].sharedMaterial = Default_Material;
				}
			}
		}

		// 설정 파일에 Y 위치가 있다면 설정해 주기.
		if(0 < BattleData.Base.Nav_Offset)
		{
			// Raises the avatar and the nav offset by the configured amount; Dead_Enter sets
			// OffsetY back to 0.
			Control_Move.OffsetY = BattleData.Base.Nav_Offset;
			Avatar.transform.localPosition = new Vector3(0, BattleData.Base.Nav_Offset, 0);
		}
		
		// Battle units get a selection ring under the avatar at 1.3 scale. For anyone outside the
		// player's team it is tinted red through its own material instance.
		if(IsUI == false) // UI이외
		{
			// 캐릭터의 하위 원형 꾸미기
			Control_Shadow RingObject = Instantiate(Manager_Resource.Instance.Prefab_SelectCharacter) as Control_Shadow;
			RingObject.transform.parent = Avatar.transform;
			RingObject.transform.localPosition = Vector3.zero;
			RingObject.transform.rotation = Quaternion.identity;
			RingObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
			RingObject.name = "character_ring";
			if(Camp != Unit_Camp.OurTeam)
			{
				RingObject.renderer.material.SetColor("_TintColor", new Color(1, 0, 0, 0.2f));				
			}

			// Hero만 UI를 생성 해 준다.
			if(Camp == Unit_Camp.OurTeam)
			{
				// Team UI is made here for the player's heroes except in Colosseum and
				// Guild_Battle; other units get theirs lazily in Play_Skill or Set_Damage.
				switch(Manager_Stage.Instance.BattleType)
				{
				case Battle_Type.Colosseum:
				case Battle_Type.Guild_Battle:
					break;
				default:
					if(Control_UI == null)
					{
						Control_UI = Instantiate(Manager_Resource.Instance.Prefab_UnitHeroUI) as Control_UnitUI;
						Control_UI.Init(this);
					}
					break;
				}
			}
			
			// bulletPos_00 형태로 검색해서 리스트를 만들어 주고 리스트가 없다면 MuzzleFlash위치를 설정해 준다.
			int nPosIndex = 0;
			// Position names are zero-padded: index 3 gives bulletPos_03.
			string strPosName = string.Format("bulletPos_{0:00}", nPosIndex);
			GameObject pPos = Util.Find_ChildObject(transform, strPosName);
			while(pPos != null)
			{
				List_Bullet_Positions.Add(pPos);
				
				nPosIndex++;
				strPosName = string.Format("bulletPos_{0:00}", nPosIndex);
				pPos = Util.Find_ChildObject(transform, strPosName);
			}			
			
			// Slot 0 tries weaponPos first; any slot still empty tries weaponPos_ plus its
			// two-digit index.
			for(int i = 0; i < Position_weapon.Length; i++)
			{
				if(i == 0)
				{
					Position_weapon[i] = Util.Find_ChildObject(transform, "weaponPos");
				}
				
				if(Position_weapon[i] == null)
					Position_weapon[i] = Util.Find_ChildObject(transform, string.Format("weaponPos_{0:00}", i));
			}
			
			// Name
			if(Camp == Unit_Camp.OurTeam)
			{
				// Team_Position 1, hero index 7 and level 30 give 01_Unit_Hero_07_Lv.30.
				name = string.Format("{0:00}_Unit_Hero_{1:00}_Lv.{2}", Team_Position, BattleData.Data.Hero_Index, BattleData.Level);
			}
			else
			{
				name = string.Format("{0:00}_Unit_Enemy_{1:00}_Lv.{2}", Team_Position, BattleData.Data.Hero_Index, BattleData.Level);
				// Non-player units are handed to the skill AI.
				IsSkillAI = true;
			}
		}
		
	}
	
	/// <summary>
	/// Brings a dead or used unit back for a restart. The order matters: IsDead is cleared before
	/// Set_Force_State, because that method refuses states below Stun for dead units.
	/// </summary>
	public void Reset(Vector3 resetPosition)
	{
		// A zero vector means keep the current position.
		if(resetPosition == Vector3.zero)
		{
			transform.position = transform.position;
		}
		else
		{
			transform.position = resetPosition;
		}
		
		// Buffs are removed, HP returns to the original maximum, the cached _unitmat_Default or
		// _unitmat_Enemy material goes back on, and every skill cooldown is cleared.
		Release_AllBuff();
		Control_Move.Set_NavEnable(true);
		// 무조건 Default로 설정해야 함.
		BattleData.HP = BattleData.Org_MaxHP;
		if(IsHero)
		{
			Debug.Log ("Reset Material Set Default");
			Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Default");
		}
		else
			Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Enemy");
		
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renders.Length; i++)
		{
			if(renders[i].material.name.Contains("unitmat"))
				renders[i].sharedMaterial = Default_Material;
		}
		
		for(int i = 0; i < BattleData.List_Skill_CoolTime.Count; i++)
			BattleData.List_Skill_CoolTime[i] = 0.0f;
		
		Control_Move.Set_NavEnable(true);
		Avatar.SetBool("IsDead", false);
		Avatar.Play("idle");
		IsDead = false;
		Set_Force_State(Unit_State.Idle);
	}

	// 2D에서 Outline 해주는 메서드 추가
	public void Set_2DOutline()
	{
		Is2D = true;
	}
	
	/// <summary>
	/// Only stores the target. Enemy_Attacking_Target, which the fight handlers track, is updated
	/// by those handlers separately.
	/// </summary>
	public override void Set_TargetEnemy(Unit_Base target)
	{
		m_Target_Enemy = target;
	}
	
	// 계산 Data를 LoadIndex가 들어있는지 확인하기 위해서..
	public virtual void Calculate_Stat_New(bool isReset)
	{
		// In the main menu, equipment stats are cleared and recomputed with the hero's own stats,
		// and the method returns before any battle scaling.
		if(Manager_Game.Instance.State == Game_State.MainMenu)				// 메인 메뉴
		{
			BattleData.Equip_Stat.Clear();
			Calculate_BattleData.Calc_Hero_Stat (ref BattleData, true);
			Calculate_BattleData.Calc_Equipment_Stat (ref BattleData, PlayData);
			return;
		}
		
		// In battle, player-side units use their hero and equipment stats, with map buffs added
		// except in Time_Attack and Colosseum.
		if(Camp == Unit_Camp.OurTeam)							// Player Control Hero, Arena, Raid Boss
		{
			Calculate_BattleData.Calc_Hero_Stat (ref BattleData, true);
			Calculate_BattleData.Calc_Equipment_Stat (ref BattleData, PlayData);

			switch(Manager_Game.Instance.BattleType)
			{
			case Battle_Type.Time_Attack:
			case Battle_Type.Colosseum:
				break;
			default:
				Calculate_BattleData.Calc_MapBuff_Stat(ref BattleData);
				break;
			}
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Stage)	// Normal 
		{
			// Enemies in normal stages scale their level first, truncating: LevelFactor 1.5 on
			// level 10 gives 15, and Calc_Hero_Stat then works from that level.
			BattleData.Level = (int)(Manager_Stage.Instance.DataStage.LevelFactor * BattleData.Level);
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			// One chained assignment writes the same value to Last_Stat.MaxHP, Body_Stat.HP and
			// Body_Stat.MaxHP. Org_MaxHP 1000 with StatFactor 1.2, Power_Factor 0.3 and HP_Factor
			// 2 gives 3000. ATK and DEF use the same factor sum without HP_Factor.
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.HP = BattleData.Body_Stat.MaxHP = (int)(BattleData.Org_MaxHP * (Manager_Stage.Instance.DataStage.StatFactor + Power_Factor) * HP_Factor);
			BattleData.Last_Stat.ATK = BattleData.Body_Stat.ATK = (int)(BattleData.Org_ATK * (Manager_Stage.Instance.DataStage.StatFactor + Power_Factor));
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Org_DEF * (Manager_Stage.Instance.DataStage.StatFactor + Power_Factor));
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Boss_Raid)			// Boss Raid
		{
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.HP = BattleData.Body_Stat.MaxHP = (int)(BattleData.Org_MaxHP * Power_Factor * HP_Factor);
			BattleData.Last_Stat.ATK = BattleData.Body_Stat.ATK = (int)(BattleData.Org_ATK * Power_Factor);
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Org_DEF * Power_Factor);
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Guild_Raid)
		{
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			// Guild raid enemies take their maximum from the shared Max_BossHP; Body_Stat.MaxHP is
			// left as Calc_Hero_Stat set it.
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.HP = Document.PlayingData.GuildRaidInfo.Max_BossHP;
			BattleData.Last_Stat.ATK = BattleData.Body_Stat.ATK = (int)(BattleData.Org_ATK * Power_Factor);
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Org_DEF * Power_Factor);
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Colosseum || Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)			// Arena
		{
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			Calculate_BattleData.Calc_Equipment_Stat (ref BattleData, PlayData);
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Tower)			// Tower
		{
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			// Tower enemies triple the computed maximum HP and keep 80 percent of their defence:
			// 2000 becomes 6000 and 100 becomes 80.
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.MaxHP = (int)(BattleData.Body_Stat.MaxHP * 3f);
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Body_Stat.DEF * 0.8f);
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Time_Attack)		// Time Attack
		{
			BattleData.Level = (int)(Manager_Stage.Instance.DataStage.LevelFactor * BattleData.Level);
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.HP = BattleData.Body_Stat.MaxHP = (int)(BattleData.Org_MaxHP * Power_Factor * HP_Factor);
			BattleData.Last_Stat.ATK = BattleData.Body_Stat.ATK = (int)(BattleData.Org_ATK * Power_Factor);
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Org_DEF * Power_Factor);
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Daily_Dungeon)
		{
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.HP = BattleData.Body_Stat.MaxHP = (int)(BattleData.Org_MaxHP * Power_Factor * HP_Factor);
			BattleData.Last_Stat.ATK = BattleData.Body_Stat.ATK = (int)(BattleData.Org_ATK * Power_Factor);
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Org_DEF * Power_Factor);
		}
		else if(Manager_Stage.Instance.BattleType == Battle_Type.Infinity_Dungeon)
		{
			Calculate_BattleData.Calc_Hero_Stat(ref BattleData, false);
			BattleData.Last_Stat.MaxHP = BattleData.Body_Stat.HP = BattleData.Body_Stat.MaxHP = (int)(BattleData.Org_MaxHP * Power_Factor * HP_Factor);
			BattleData.Last_Stat.ATK = BattleData.Body_Stat.ATK = (int)(BattleData.Org_ATK * Power_Factor);
			BattleData.Last_Stat.DEF = BattleData.Body_Stat.DEF = (int)(BattleData.Org_DEF * Power_Factor);
		}
		
		// 아레나와 길드 대전 체력 증가, 방어력 감소
		if(Manager_Stage.Instance.BattleType == Battle_Type.Colosseum || Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)
		{
			// Applies to both camps on top of the branches above, changing only Last_Stat: a
			// maximum of 1500 becomes 4500 and a defence of 100 becomes 80.
			BattleData.Last_Stat.MaxHP = (int)(BattleData.Last_Stat.MaxHP * 3f);
			BattleData.Last_Stat.DEF = (int)(BattleData.Last_Stat.DEF * 0.8f);
		}
		
		// A reset starts the unit at full health.
		if(isReset)
		{
			BattleData.HP = BattleData.MaxHP;
		}
		
		// 길드 보스 공용 HP
		if(Manager_Stage.Instance.BattleType == Battle_Type.Guild_Raid && IsEnemy)
		{
			// Guild raid enemies then take the shared remaining boss HP, overriding the reset.
			BattleData.HP = Document.PlayingData.GuildRaid.Left_BossHP;
		}
	}
	
	/// <summary>
	/// Apply_Passive_Skill and Release_Passive_Skill differ only in the last argument to
	/// Calc_Passive_Stat, so a release undoes an apply only when given the same passive and value.
	/// </summary>
	public void Release_Passive_Skill(Data_PassiveSkill passive, float value)
	{
		Calculate_BattleData.Calc_Passive_Stat(ref BattleData, passive, value, false);
	}
	
	public void Apply_Passive_Skill(Data_PassiveSkill passive, float value)
	{
		Calculate_BattleData.Calc_Passive_Stat(ref BattleData, passive, value, true);
	}
	
	public void Check_Passive_Skill_Release()
	{
		if(BattleData.IsCalcPassive)
		{
			// The value grows with grade above the minimum: base 10, Increase_Factor 2, grade 5
			// and minimum 3 give 14. Check_Passive_Skill computes it the same way, so the release
			// matches the earlier apply as long as the grade has not changed since.
			float Value = BattleData.Passive.Value + BattleData.Passive.Increase_Factor * (PlayData.Data.Grade - PlayData.Base.MinGrade);
			
			Set_Passive_Skill(false, Value);
		}
		else
		{
			Debug.LogWarning("이미 패시브가 제거되었다.");
		}
		BattleData.IsCalcPassive = false;
	}
	
	public void Check_Passive_Skill()
	{
		// 패시브 가 없다면 처리 할 필요가 없음.
		if(BattleData.Passive == null)
			return;
		
		if(BattleData.Passive.Target == Passive_Target.None)
			return;
		
		if(BattleData.IsCalcPassive == true)
			return;
		
		// Only the 항상 condition is applied. Any other condition is logged, yet IsCalcPassive is
		// still set below, so the passive counts as handled and the early return stops it being
		// tried again.
		if(BattleData.Passive.ConditionType == Passive_Condition_Type.항상)
		{
			float Value = BattleData.Passive.Value + BattleData.Passive.Increase_Factor * (PlayData.Data.Grade - PlayData.Base.MinGrade);
			Set_Passive_Skill(true, Value);
		}
		else
			Debug.LogError("패시브는 항상만 적용됨");
		
		BattleData.IsCalcPassive = true;
	}
	
	/// <summary>
	/// Spreads the passive to this unit for 자신, to MyGroup for 아군파티 or to List_MyTeam for 아군전체. The
	/// release branch skips null members; any other target value is only logged.
	/// </summary>
	void Set_Passive_Skill(bool isApply, float value)
	{
		if(isApply == true)
		{
			if(BattleData.Passive.Target == Passive_Target.자신)
				Apply_Passive_Skill(BattleData.Passive, value);
			else if(BattleData.Passive.Target == Passive_Target.아군파티)
			{
				for(int i = 0; i < MyGroup.Count; i++)
				{
					MyGroup[i].Apply_Passive_Skill(BattleData.Passive, value);
				}
			}
			else if(BattleData.Passive.Target == Passive_Target.아군전체)
			{
				for(int i = 0; i < List_MyTeam.Count; i++)
				{
					List_MyTeam[i].Apply_Passive_Skill(BattleData.Passive, value);
				}
			}
			else
				Debug.LogError("패시브 범위가 난감한 녀석이 있다!", this);
		}
		else // 해제
		{
			if(BattleData.Passive.Target == Passive_Target.자신)
				Release_Passive_Skill(BattleData.Passive, value);
			else if(BattleData.Passive.Target == Passive_Target.아군파티)
			{
				for(int i = 0; i < MyGroup.Count; i++)
				{
					if(MyGroup[i] == null)
						continue;
					MyGroup[i].Release_Passive_Skill(BattleData.Passive, value);
				}
			}
			else if(BattleData.Passive.Target == Passive_Target.아군전체)
			{
				for(int i = 0; i < List_MyTeam.Count; i++)
				{
					if(List_MyTeam[i] == null)
						continue;
					List_MyTeam[i].Release_Passive_Skill(BattleData.Passive, value);
				}
			}
			else
				Debug.LogError("패시브 범위가 난감한 녀석이 있다!", this);
		}
	}
	
	/// <summary>
	/// Tints Default_Material with the current zone's Unit_Color. Because the material is shared
	/// per character, every unit using it changes colour.
	/// </summary>
	public void Set_UnitColor_LightMap()
	{
		Default_Material.SetColor("_Color", Manager_Stage.Instance.Current_Control_Zone.Unit_Color);
	}
	
	/// <summary>
	/// Runs only for battle units, after InitComponent. Scale, attack data and stats are set before
	/// the cooldown list and the material step, which read them.
	/// </summary>
	public virtual void InitUnit()
	{
		BattleData.Hero_Index = Data_Index;
		
		// Stage에서 Unit이 배치될때 만들어짐.
		BattleData.UnitScale = transform.localScale.x;
		
		// UnitScale, just taken from the transform's X scale, feeds Height, Body_Radius,
		// Attack_ColliderRadius and the push scaling in Set_Physic.
		BattleData.Init_AttackData();
		
		Calculate_Stat_New(true);
		
		// One cooldown entry per skill, appended in skill order so that index i matches
		// List_SkillData[i]. In Colosseum and Guild_Battle skills start on cooldown: 10 s with
		// factors 0.9 and 1.5 gives 13.5 s. Elsewhere they start ready at 0.
		for(int i = 0; i < BattleData.List_SkillData.Count; i++)
		{
			if(Manager_Stage.Instance.BattleType == Battle_Type.Colosseum || 
			   Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)
			{
				BattleData.List_Skill_CoolTime.Add(BattleData.List_SkillData[i].Attack_Data.Cooltime * BattleData.SkillCooltimeFactor * Manager_Game.Instance.PVP_CoolTime_Factor);
			}
			else
				BattleData.List_Skill_CoolTime.Add(0);
			
		}
		
		// 재시작을 위해서 세팅해 줘야 함. 특히 NavData정보.
		Control_Move.InitData();
		
		// Non-player units switch to a per-character _unitmat_Enemy clone tinted with the zone
		// colour. The clone's own name ends in _Enemy, while its cache key ends in _unitmat_Enemy.
		if(Camp != Unit_Camp.OurTeam)
		{
			if(Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Enemy") == null)
			{
				Default_Material = new Material(Default_Material);
				Default_Material.name = BattleData.Data.Name + "_Enemy";
				Manager_Resource.Instance.Add_Material(BattleData.Data.Name + "_unitmat_Enemy",
														Default_Material);
				Set_UnitColor_LightMap();
			}
			else
			{
				Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Enemy");
				Set_UnitColor_LightMap();
			}
		}
		
		// 캐릭터 디폴트 재질을 가지고 온다. - 라이트맵 김에 Skinmatrix가 있고 Material이 다른 것이 있어서 Default에서 구성함.
		// 라이트맵 틴트컬러를 읽어온다.
		Set_UnitColor_LightMap();
		
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renders.Length; i++)
		{
			if(renders[i].material.name.Contains("unitmat"))
				renders[i].sharedMaterial = Default_Material;
		}
		
		switch(Manager_Game.Instance.BattleType)
		{
		case Battle_Type.Boss_Raid:
		case Battle_Type.Guild_Raid:
			// Raid heroes record their assigned slot, found as Hero_Position_NN under zone_NNN of
			// the current linked zone: linked zone 3 and Team_Position 2 give zone_003 and
			// Hero_Position_02. Get_EnemyPosition pulls the unit back to this slot.
			string strZoneName = string.Format("zone_{0:000}", Manager_Stage.Instance.List_LinkZone[Manager_Stage.Instance.Current_Zone]);
			string strObjectName = string.Format("Hero_Position_{0:00}", Team_Position);
			
			Debug.Log(strZoneName);
			Debug.Log(strObjectName);
			
			GameObject ZoneObject = Util.FindChild(strZoneName, strObjectName);
			Position_Boss_Raid = ZoneObject.transform.position;
			break;
		}
	}
	
	/// <summary>
	/// Builds a fresh, uncached clone on each call, with a gray tint and a green outline of 0.01
	/// times the X scale (0.02 at scale 2). Default_Material itself is left unchanged.
	/// </summary>
	public void Make_Marking_Enemy()
	{
		// 캐릭터 디폴트 재질을 가지고 온다. - 라이트맵 김에 Skinmatrix가 있고 Material이 다른 것이 있어서 Default에서 구성함.
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		Material mat = new Material(Default_Material);
		// 지정 재질을 만들어 낸다.
		mat.name += "_Clone";
		mat.SetColor("_Color", Color.gray);
		mat.SetColor("_OutlineColor", Color.green);
		mat.SetFloat("_Outline", 0.01f * transform.localScale.x);
		// 라이트 매핑은 지정한 재질에서 세팅하지 않음.
		for(int i = 0; i < renders.Length; i++)
		{
			if(renders[i].material.name.Contains("unitmat"))
				renders[i].sharedMaterial = mat;
		}
		
	}
	
	/// <summary>
	/// Swaps in a per-character _unitmat_Dead material. It is created once with the tint Color.gray
	/// times 0.5, which is RGB 0.25 with alpha 0.5, and reused by later deaths.
	/// </summary>
	public void Make_DeadMaterial()
	{
		// 캐릭터가 죽을경우.
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		if(Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Dead") == null)
		{
			Default_Material = new Material(Default_Material);
			Default_Material.SetColor("_Color", Color.gray * 0.5f);
			Default_Material.name = BattleData.Data.Name + "_unitmat_Dead";
			Manager_Resource.Instance.Add_Material(BattleData.Data.Name + "_unitmat_Dead", Default_Material);

			for(int i = 0; i < renders.Length; i++)
			{
				if(renders[i] == null)
					continue;
				
				if(renders[i].material.name.Contains("unitmat"))
					renders[i].sharedMaterial = Default_Material;
			}
			
		}
		else
		{
			Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Dead");
			for(int i = 0; i < renders.Length; i++)
			{
				if(renders[i].material.name.Contains("unitmat"))
					renders[i].sharedMaterial = Default_Material;
			}
		}
	}
	
	/// <summary>
	/// Unity calls Start once before the first frame the object is enabled; this catches units that
	/// nothing initialised beforehand.
	/// </summary>
	public void Start()
	{
		// 혹시 Manager_Stage로 가입을 요청 안했는지 확인하는 루틴
		if(IsInit == false)
		{
			Init(false);
		}
	}
	
	/// <summary>
	/// Shows a boss model on a UI screen. Init(false) becomes a UI init in the main menu or for a
	/// UI_Hero unit. A disabled boss then gets the cached _unitmat_Disable look, with
	/// Texture_BossDisable as its _MatCap and the same scale-based outline as UI units.
	/// </summary>
	public void Init_UIBoss(bool isEnable)
	{
		Init(false);
		
		Debug.LogWarning("Init_UIBoss() : " + isEnable);
		
		if(isEnable == false)
		{
			Renderer[] renders = GetComponentsInChildren<Renderer>();
			
			if(Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Disable") == null)
			{
				Default_Material = new Material(Default_Material);
				float OutlineBase = 0.005f;
				if(transform.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.localScale.y / 192f;
				else if(transform.parent.parent.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.parent.parent.localScale.y / 192f;
				
				Default_Material.SetFloat("_Outline", OutlineBase);
				Default_Material.SetTexture("_MatCap", Manager_Resource.Instance.Texture_BossDisable);
				Debug.Log ("Change MatCap Texeture : " + Manager_Resource.Instance.Texture_BossDisable);
				Default_Material.name = BattleData.Data.Name + "_Disable";
				for(int i = 0; i < renders.Length; i++)
				{
					if(renders[i].material.name.Contains("unitmat"))
						renders[i].sharedMaterial = Default_Material;
				}
				
				Manager_Resource.Instance.Add_Material(BattleData.Data.Name + "_unitmat_Disable",
													   Default_Material);
			}
			else
			{
				Debug.Log("UI 메테리얼 생성");
				Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_unitmat_Disable");
				
				float OutlineBase = 0.005f;
				if(transform.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.localScale.y / 192f;
				else if(transform.parent.parent.parent.localScale.y > 10f)
					OutlineBase = OutlineBase * transform.parent.parent.parent.localScale.y / 192f;
				
				Default_Material.SetFloat("_Outline", OutlineBase);
				for(int i = 0; i < renders.Length; i++)
				{
					if(renders[i].material.name.Contains("unitmat"))
						renders[i].sharedMaterial = Default_Material;
				}
			}
		}
		
		// Shadow Control
		Debug.Log ("Shadow Control");
		GameObject pShadow = Util.Find_ChildObject(transform, "shadow");

		// The model is turned 20 degrees, and the shadow made in InitComponent, found by its name,
		// is reset and enlarged 2.5 times.
		transform.localRotation = Quaternion.Euler(0,20, 0);
		pShadow.transform.localRotation = Quaternion.Euler(0,0,0);
		pShadow.transform.localPosition = new Vector3(0, 0.2f, 0);
		pShadow.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
	}
	
	/// <summary>
	/// Guarded by IsInit, so repeat calls do nothing. IsInit is set only at the end, after the
	/// team, leader or enemy lists are linked.
	/// </summary>
	public virtual void Init(bool isUI)
	{
		if(IsInit == true)
			return;
		IsUI = isUI;
		
		// isUI is overridden to true in the main menu and for UI_Hero units, whatever the caller
		// passed.
		if(Manager_Game.Instance.State == Game_State.MainMenu)
			IsUI = true;
		else if(UnitType == Stage_Unit_Type.UI_Hero)
			IsUI = true;
		
		InitComponent();
		
		if(IsUI == true)
		{
			BattleData.Hero_Index = Data_Index;
		}
		else
		{
			InitUnit();
			
			Set_Next_State(Unit_State.Idle);
			
			// Player units join the team: MyGroup gets the whole team list, and the Team_Position
			// 0 unit becomes stage and group leader. The others follow element 0 of the list and
			// take formation offsets when IsFormation is set or in raids.
			if(Camp == Unit_Camp.OurTeam)
			{				
				// leader and team setting
				MyGroup.AddRange(Manager_Stage.Instance.List_TeamInformations[Team_Index].List_TeamUnits);
				if(Team_Position == 0) // Center
				{
					Manager_Stage.Instance.Set_Leader(this);
					SetLeader();
				}
				else
				{
					MyLeader = Manager_Stage.Instance.List_TeamInformations[Team_Index].List_TeamUnits[0];
					
					if(IsFormation)
						Set_OffsetPosition(true);
					
					switch(Manager_Game.Instance.BattleType)
					{
					case Battle_Type.Boss_Raid:
					case Battle_Type.Guild_Raid:
						Set_OffsetPosition(true);
						break;
					}
				}
			}
			else
			{
				// Enemies build their aggro list instead.
				Make_EnemyInfo();
			}
		}
		
		if(IsUI == false)
		{
			// NavMash AreaMask 처리
			if(Manager_Stage.Instance.Use_BattleLayer == true)
			{
				Control_Move.Set_WalkableLayer(Battle_Layer_Index);
			}
		}
		IsInit = true;
	}
	
	/// <summary>
	/// Adds one aggro entry per hero in Manager_Stage's hero list, in that list's order, starting
	/// at distance 4000 and aggro 0. Set_Aggro reads entries by the attacker's Team_Position, so
	/// entry i must be the hero whose Team_Position is i. In Infinity_Dungeon and Daily_Dungeon, an
	/// entry for this enemy is also appended to each hero's own list.
	/// </summary>
	public void Make_EnemyInfo()
	{
		for(int i = 0; i < Manager_Stage.Instance.List_CheckHeroUnits.Count; i++)
			{
				Enemy_Infomation info = new Enemy_Infomation();
				info.Enemy = Manager_Stage.Instance.List_CheckHeroUnits[i];
				info.Distance = 4000f;
				info.Aggressive = 0;
				List_EnemyInfos.Add(info);
				
				if(Manager_Stage.Instance.BattleType == Battle_Type.Infinity_Dungeon || 
					Manager_Stage.Instance.BattleType == Battle_Type.Daily_Dungeon)
				{
					Unit target_unit = Manager_Stage.Instance.List_CheckHeroUnits[i];
					{
						Enemy_Infomation info2 = new Enemy_Infomation();
						info2.Enemy = this;
						info2.Distance = 4000f;
						info2.Aggressive = 0;
						target_unit.List_EnemyInfos.Add(info2);
					}
				}
			}
	}
	
	/// <summary>
	/// Builds a hero's aggro list: every enemy, then every map object. Each map object's
	/// Team_Position is set to its index in this list, so with 5 enemies the first map object
	/// becomes 5 and Set_Aggro can find it.
	/// </summary>
	public void Create_ListEnemyInfos()
	{
		for(int i = 0; i < Manager_Stage.Instance.List_CheckEnemyUnits.Count; i++)
		{
			Enemy_Infomation info = new Enemy_Infomation();
			info.Enemy = Manager_Stage.Instance.List_CheckEnemyUnits[i];
			info.Distance = 4000f;
			info.Aggressive = 0;
			List_EnemyInfos.Add(info);
		}
		
		for(int i = 0; i < Manager_Stage.Instance.List_MapObjects.Count; i++)
		{
			Manager_Stage.Instance.List_MapObjects[i].Team_Position = List_EnemyInfos.Count;
			Enemy_Infomation info = new Enemy_Infomation();
			info.Enemy = Manager_Stage.Instance.List_MapObjects[i];
			info.Distance = 4000f;
			info.Aggressive = 0;
			List_EnemyInfos.Add(info);
		}
	}
	
	// 1,2 캐릭 다음 3캐릭은 기준이 두개가 되는 것임...
	// Team_Position로 Set 한 후 Offset 재 정의하기
	public void Set_OffsetPosition(bool isReset)
	{
		// Computes this unit's formation slot relative to the leader. Team_Position 1 and 2 sit
		// one step back and to either side, and 3 sits two steps back. With spacing 2, position 1
		// is (-2, 0, -2) and position 3 is (0, 0, -4).
		Vector3 v = new Vector3(0,0,0);
		
		float Distance = 2.0f;
		
		switch(Manager_Stage.Instance.BattleType)
		{
		case Battle_Type.Colosseum:
		case Battle_Type.Guild_Battle:
			Distance = 3.0f;
			break;
		}
		
		// 전투 인원이 많으면 간격을 줄여라!
		if(Manager_Stage.Instance.List_CheckHeroUnits.Count > 4)
		{
			// More than four heroes shrink the spacing to 1, overriding the PvP spacing of 3.
			Distance = 1.0f;
		}
		
		switch(Team_Position)
		{
		case 0:
			v = new Vector3(0, 0, 0);
			break;
		case 1:
			v = new Vector3(Distance * -1, 0, Distance * -1);
			break;
		case 2:
			v = new Vector3(Distance * 1, 0, Distance * -1);
			break;
		case 3:
			v = new Vector3(0, 0, Distance * -2);
			break;
		default:
			// Higher positions pair off by (Team_Position + 1) / 2 with integer division. Position
			// 4 gives column 2, row -2 and, being even, (-2, 0, -2 × spacing). Position 5 gives
			// column 3, row -3 and, being odd, (2, 0, -3 × spacing + 1). The X part here is not
			// multiplied by the spacing.
			int nColumn = (Team_Position + 1) / 2;
			int nRow = (Team_Position + 1) / 2 * -1;
			
			if(Team_Position % 2 == 0)
				v = new Vector3(nColumn * -1, 0, nRow * Distance);
			else
				v = new Vector3(nColumn * 1 - 1, 0, nRow * Distance + 1);
			break;
		}
		
		// Control_Move keeps the offset. With isReset the unit is also placed at once relative to
		// Manager_Stage.MyLeader, the offset turned by that leader's rotation.
		Control_Move.GroupOffset = v;
		
		if(isReset == true)
		{
			transform.localPosition = Manager_Stage.Instance.MyLeader.transform.localPosition + Manager_Stage.Instance.MyLeader.transform.rotation * v;
		}
	}
	
	/// <summary>
	/// Makes this unit the leader of every living member of MyGroup, including itself if it is
	/// listed, and clears IsLeader on the others.
	/// </summary>
	public void SetLeader()
	{
		IsLeader = true;
		
		for(int i = 0; i < MyGroup.Count; i++)
		{
			if(MyGroup[i] == null || MyGroup[i].IsDead == true)
				continue;
			
			MyGroup[i].MyLeader = this;
			if(this != MyGroup[i])
				MyGroup[i].IsLeader = false;
		}
	}
	
	public virtual void CheckDistance()
	{
		
	}
	
	/// <summary>
	/// Only records Reserved_State; the actual switch happens elsewhere. The checks run in order
	/// and compare Unit_State by enum value, so their outcome depends on the enum's ordering. A
	/// request for the current state is ignored, RunAway rejects anything below Attack, and a
	/// multi-hit normal attack becomes Attack_Combo. A dead unit accepts only Stun and above, and a
	/// request ranked below the one already reserved is dropped.
	/// </summary>
	public override void Set_Next_State(Unit_State state)
	{
		// 같은 상태일때 처리
		if(state == Current_State)
			return;
		
		// 강제이동인 경우 낮은 상태는 무시
		if(Current_State == Unit_State.RunAway && state < Unit_State.Attack)
			return;
		
		// 콤보 공격이 있는 경우 콤보 공격으로 변경
		if(state == Unit_State.Attack && Normal_Attack.Attack_Data.Combo_Count > 1)
			state = Unit_State.Attack_Combo;
		
		// 캐릭터가 죽으면 아무 명령도 하지 마라 단 부활할 때는 예외적용
		if(IsDead == true &&
			state < Unit_State.Stun)
			return;
		
		// Both tests match only WinPos itself: while the unit is in, or reserved for, the win
		// pose, anything ranked below Dead_End is ignored.
		if((Unit_State.WinPos <= Current_State && Current_State <= Unit_State.WinPos) ||
			(Unit_State.WinPos <= Reserved_State && Reserved_State <= Unit_State.WinPos))	
		{
			// Win 모션일 경우에는 예상되는 것 이외에 것은 막기
			if(state < Unit_State.Dead_End)
				return;
		}
		
		// 현재 들어온 상태 순위가 아래 있다면 처리 하지 않음
		if(Reserved_State > state)
			return;
		
		// 스킬 사용의 경우 체크
		if(Current_State == Unit_State.Skill)
		{
			// During a skill, Idle and Fight are queued with frame 1. Move_Touch is accepted,
			// cancelling the queued skill, only before the skill clip starts and while the target
			// is in reach. Any other lower-ranked request is dropped.
			if(state < Unit_State.Skill)
			{
				switch(state)
				{
				case Unit_State.Idle:
				case Unit_State.Fight:
					Reserved_State = state;
					Reserved_Frame = 1;
					break;
				case Unit_State.Move_Touch:
					if(IsSkillAnimation == false)
					{
						if(Distance_Enemy < AttackDistance)
						{
							Reserved_Skill_Index = -1;
							Reserved_State = state;
							Reserved_Frame = 0;
							break;
						}
					}
					return;
				default:
					return;
				}
			}
			else
			{
				// A request ranked at or above Skill is reserved with frame 2.
				Reserved_State = state;
				Reserved_Frame = 2;
			}
		}
		
		//2014.4.25 / 프레임 충돌처리를 위한 예약된 프레임 추가
		Reserved_State = state;
	}
	
	/// <summary>
	/// Like Set_Next_State but immediate. It skips the same-state and reserved-priority checks,
	/// tests the win pose only on Current_State, and calls Change_State right after reserving.
	/// Fight_Enter, Fight_Update and Play_Skill, among others, use it when they must leave the
	/// current state at once.
	/// </summary>
	public override void Set_Force_State(Unit_State state)
	{
		//2014.4.26 추가함
		if(state == Unit_State.Attack && Normal_Attack.Attack_Data.Combo_Count > 1)
			state = Unit_State.Attack_Combo;
		// 강제이동인 경우 낮은 상태는 무시
		if(Current_State == Unit_State.RunAway && state < Unit_State.Attack)
			return;
		
		if(Unit_State.WinPos <= Current_State && Current_State <= Unit_State.WinPos)	
		{
			// Win 모션일 경우에는 예상되는 것 이외에 것은 막기
			if(state < Unit_State.Dead_End)
				return;
		}
		
		if(IsDead == true &&
			state < Unit_State.Stun)
			return;
		
		Reserved_State = state;
		Change_State(state);
	}
	
	/// <summary>
	/// Direction input from manual control. It is ignored while attacking, attacking manually or
	/// using a skill, whether current or reserved. A zero direction stops action movement and asks
	/// for Idle. Otherwise the unit faces the direction when idle or moving manually, and asks for
	/// Move_Manual only from states ranked below Move_Enemy.
	/// </summary>
	public void Set_MoveDir(Vector3 dir)
	{
		
		switch(Current_State)
		{
		case Unit_State.Attack:
		case Unit_State.Attack_Manual:
		case Unit_State.Skill:
			return;
		}
		
		switch(Reserved_State)
		{
		case Unit_State.Attack:
		case Unit_State.Attack_Manual:
		case Unit_State.Skill:
			return;
		}
		
		if(dir == Vector3.zero)
		{
			Control_Move.IsActionMove = false;
			Control_Move.Set_SpeedDown();
			Set_Next_State(Unit_State.Idle);
		}
		else
		{
			switch(Current_State)
			{
			case Unit_State.Idle:
			case Unit_State.Move_Manual:
				transform.LookAt(transform.position + dir);
				break;
			}
			
			if(Current_State < Unit_State.Move_Enemy)
			{
				Set_Next_State(Unit_State.Move_Manual);
			}
		}
		// ActionDir is stored even for zero input, after the state requests.
		Control_Move.ActionDir = dir;
	}
	
	/// <summary>
	/// Moves the unit unless it is dead or Control_Move is in an action move; without isForce, a
	/// running skill also blocks it. A leader additionally flags its living, non-waiting members as
	/// moving and sets IsGroupMove.
	/// </summary>
	public override void Set_MoveTargetPosition(Vector3 targetPos, bool isForce)
	{
		if(IsDead == true)
			return;
		
		//2014.08.25 - ISForce 가 거짓이라면
		if(isForce == false)
		{
			if(Current_State == Unit_State.Skill)
				return;
		
			////2014.12.02
			if(Unit_State.WinPos < Current_State && Current_State < Unit_State.WinPos)
				return;
		}		
		
		if(Control_Move.IsActionMove == true)
			return;
		
		Move_Position = targetPos;
		Control_Move.Set_Move(Move_Position);
		
		if(IsLeader == true)	                      
		{
			for(int i = 0; i < MyGroup.Count; i++)
			{
				if(MyGroup[i] == null || MyGroup[i].IsDead == true || MyGroup[i].IsWait == true)
					continue;
				
				MyGroup[i].Control_Move.IsMove = true;
			}
			
			IsGroupMove = true;
		}
	}
	
	// 물리값은 곧 속도이다.
	public virtual void Set_Physic(Vector3 vPhysic, float fTime)
	{
		// The push is divided by UnitScale, so a force of (0, 0, 10) on a scale-2 unit becomes (0,
		// 0, 5), and is then turned into world space by this unit's own rotation.
		// Control_Move.Vec3Jump and vPhysicForce are then taken from the scaled and rotated
		// vectors through Y and XZ.
		vPhysic /= BattleData.UnitScale;
		vPhysicForce = transform.rotation * vPhysic;
		PhysicTime = fTime;
		Control_Move.Vec3Jump = Y(vPhysic);
		vPhysicForce = XZ(vPhysicForce);
	}
	
	/// <summary>
	/// Pushes away from the sender: the Z axis of vPhysic points from senderPos to this unit. With
	/// the sender at the origin, the unit at (0, 0, 5) and a force of (0, 3, 6), the push is 6
	/// along +Z.
	/// </summary>
	public virtual void Set_Physic(Vector3 senderPos, Vector3 vPhysic, float fTime)
	{
		vPhysic /= BattleData.UnitScale;
		
		// 생성자가 바라보고 있으면 밀려지는 방향은 생성자에서 타겟을 봤을때의 z 축 방향이다.
		Vector3 Direction = transform.position - senderPos;
		vPhysicForce = Quaternion.LookRotation(Direction) * vPhysic;
		PhysicTime = fTime;
		Control_Move.Vec3Jump = Y(vPhysic);
		vPhysicForce = XZ(vPhysicForce);
	}
	
	/// <summary>
	/// Stops any push at once and zeroes its timer.
	/// </summary>
	public void Release_Physic()
	{
		vPhysicForce = Vector3.zero;
		PhysicTime = 0.0f;
	}
	
	/// <summary>
	/// Position to walk to when chasing. Tower, Colosseum and Guild_Battle go straight at the
	/// target. Raids go to the target once it is in reach, otherwise back to Position_Boss_Raid
	/// when more than 12 units from it. Elsewhere enemies go straight, heroes spread out around the
	/// target, and a hero without a target gets Vector3.zero.
	/// </summary>
	protected Vector3 Get_EnemyPosition()
	{
		switch(Manager_Game.Instance.BattleType)
		{
		case Battle_Type.Tower:
		case Battle_Type.Colosseum:
		case Battle_Type.Guild_Battle:
			
			// 콜로세움일 경우에는 타겟을 강제로 설정함
			return Target_Enemy.transform.position;
		case Battle_Type.Boss_Raid:
		case Battle_Type.Guild_Raid:
			// 이동하는 시점이 가장 가까이 있을 때임.
			if(Distance_Enemy < AttackDistance)
				return Target_Enemy.transform.position;
			
			if(Vector3.Distance(Position_Boss_Raid, transform.position) > 12)
			{
				return Position_Boss_Raid;
			}
			return Target_Enemy.transform.position;
			
		default:
			if(IsEnemy == true)
				return Target_Enemy.transform.position;
			else if(Target_Enemy != null)
			{
				// 타겟 position에서 내 팀 유닛의 포지션을 기준으로 오프셋 좌표를 만들어 리턴 해야 함.
				Vector3 Direction = (transform.position - Target_Enemy.transform.position).normalized;
				
				// Team_Position 0 stands one unit in front of the target along its forward. The
				// others stand one unit out along the direction from the target to themselves,
				// turned by 20, -30 or 60 degrees for positions 1 to 3. Higher even positions turn
				// by -10 times the position and odd ones by +10 times it: position 4 turns -40 and
				// position 5 turns 50.
				switch(Team_Position)
				{
				case 0: // Center
					return Target_Enemy.transform.position + Target_Enemy.transform.forward;
				case 1: // Left_Middle
					return Target_Enemy.transform.position + (Quaternion.Euler(0, 20, 0) * Direction);
				case 2: // Right_Middle
					return Target_Enemy.transform.position + (Quaternion.Euler(0, -30, 0) * Direction);
				case 3: // Top_Center
					return Target_Enemy.transform.position + (Quaternion.Euler(0, 60, 0) * Direction);
				default:
					if(Team_Position % 2 == 0)
						return Target_Enemy.transform.position + (Quaternion.Euler(0, -10 * Team_Position, 0) * Direction);
					else
						return Target_Enemy.transform.position + (Quaternion.Euler(0, 10 * Team_Position, 0) * Direction);
				}
			}
			break;
		}
		return Vector3.zero;
	}
	
	// PvP에서 Aggro 변경
	// 아군 탱커는 아군근딜에게 2배의 Aggro를 전달
	// 아군 근딜은 아군원딜에게 2배의 Aggro를 전달
	// 아군 원딜은 아군 탱커에게 2배의 Aggro를 전달
	void Set_Aggro_PVP(Unit_Base enemy, float fAggro)
	{
		// In PvP, aggro from some attacker types is doubled according to the pairing below: a 탱커
		// hit by a 근접딜러 records 20 instead of 10.
		switch(BattleData.Base.UnitType)
		{
		case Unit_Type.탱커 :
			if(enemy.BattleData.Base.UnitType == Unit_Type.근접딜러)
				fAggro *= 2;
			break;
		case Unit_Type.근접딜러 :
			if(enemy.BattleData.Base.UnitType == Unit_Type.근접딜러)
				fAggro *= 2;
			break;
		case Unit_Type.원거리딜러 :
			if(enemy.BattleData.Base.UnitType == Unit_Type.탱커)
				fAggro *= 2;
			break;
		default:
			break;
		}
		
		// 피격 정보 리스트에서 Aggressive를 증가해 준다.
		List_EnemyInfos[enemy.Team_Position].Aggressive += fAggro;
		
		// 강제 이동 중에는 적 타겟 왔다갔다 하지 마세요.
		if(Unit_State.RunAway <= Current_State && Current_State <= Unit_State.Skill)
			return;
		
		// Aggre값으로 Target 설정하는 곳 일단 강제 이동에 밀릴 때는 변경이 필요 없겠지.
		Unit_Base orgTarget = Target_Enemy;
		
		// Target_Enemy가 강제 설정인 경우에는 타겟을 변경하지 않음.
		if(Target_Enemy != null && List_EnemyInfos[Target_Enemy.Team_Position].IsForce == true)
			return;
		
		// If any living entry now has more aggro than the current target's, the unit switches to
		// the attacker passed in, and an AI unit not reserved for Damage asks for Fight. Nothing
		// switches when there is no current target or during Move_Touch.
		for(int i = 0; i < List_EnemyInfos.Count; i++)
		{
			if(List_EnemyInfos[i] == null || List_EnemyInfos[i].Enemy == null || List_EnemyInfos[i].Enemy.IsDead == true)
				continue;
			
			if(Target_Enemy != null && List_EnemyInfos[i].Aggressive > List_EnemyInfos[Target_Enemy.Team_Position].Aggressive)
			{
				if(Current_State != Unit_State.Move_Touch)
				{
					Set_TargetEnemy(enemy);
					if(Reserved_State != Unit_State.Damage)
						if(IsAI == true)
							Set_Next_State(Unit_State.Fight);
				}
			}
		}
		
		// After a switch, the new target gains 100 and every other living entry is halved: 60
		// against 40 becomes 160 against 20, so the new lead is hard to lose.
		if(Target_Enemy != orgTarget)
		{
			// Target이 Aggro 최상위로 변경 되었다면 나머지는 절반으로 떨어지게 처리
			for(int i = 0; i < List_EnemyInfos.Count; i++)
			{
				if(List_EnemyInfos[i] == null || List_EnemyInfos[i].Enemy == null || List_EnemyInfos[i].Enemy.IsDead == true)
					continue;
				
				if(Target_Enemy == List_EnemyInfos[i].Enemy)
				{
					// 2배차이로 해야 따라감.
					List_EnemyInfos[i].Aggressive += 100;
				}
				else
				{
					List_EnemyInfos[i].Aggressive *= 0.5f;
				}
			}
		}
	}
	
	/// <summary>
	/// Records aggro from an attacker and may retarget. Dead units ignore it, bosses ignore it
	/// while using or holding a skill, and PvP goes to Set_Aggro_PVP. The rest matches that method
	/// without the type multiplier, and with a bonus of 200 instead of 100 on switching.
	/// </summary>
	public override void Set_Aggro(Unit_Base enemy, float fAggro)
	{
		if(IsDead == true)
			return;
		
		// 보스는 스킬 사용 중에는 Aggro를 변경하지 않음.
		if(IsBoss == true)
		{
			if(Current_State == Unit_State.Skill || Reserved_Skill_Index >= 0)
				return;
		}
		
		switch(Manager_Stage.Instance.BattleType)
		{
		case Battle_Type.Colosseum:
		case Battle_Type.Guild_Battle:
			Set_Aggro_PVP(enemy, fAggro);
			return;
		default:
			// 피격 정보 리스트에서 Aggressive를 증가해 준다.
			List_EnemyInfos[enemy.Team_Position].Aggressive += fAggro;
			
			// 강제 이동 중에는 적 타겟 왔다갔다 하지 마세요.
			if(Unit_State.RunAway <= Current_State && Current_State <= Unit_State.Skill)
				return;
			
			// Aggre값으로 Target 설정하는 곳 일단 강제 이동에 밀릴 때는 변경이 필요 없겠지.
			Unit_Base orgTarget = Target_Enemy;
			
			// Target_Enemy가 강제 설정인 경우에는 타겟을 변경하지 않음.
			if(Target_Enemy != null && List_EnemyInfos[Target_Enemy.Team_Position].IsForce == true)
				return;
			
			for(int i = 0; i < List_EnemyInfos.Count; i++)
			{
				if(List_EnemyInfos[i] == null || List_EnemyInfos[i].Enemy == null || List_EnemyInfos[i].Enemy.IsDead == true)
					continue;
				
				if(Target_Enemy != null && List_EnemyInfos[i].Aggressive > List_EnemyInfos[Target_Enemy.Team_Position].Aggressive)
				{
					if(Current_State != Unit_State.Move_Touch)
					{
						Set_TargetEnemy(enemy);
						if(Reserved_State != Unit_State.Damage)
							if(IsAI == true)
								Set_Next_State(Unit_State.Fight);
					}
				}
			}
			
			if(Target_Enemy != orgTarget)
			{
				// Target이 Aggro 최상위로 변경 되었다면 나머지는 절반으로 떨어지게 처리
				for(int i = 0; i < List_EnemyInfos.Count; i++)
				{
					if(List_EnemyInfos[i] == null || List_EnemyInfos[i].Enemy == null || List_EnemyInfos[i].Enemy.IsDead == true)
						continue;
					
					// With 200 added, 60 against 40 becomes 260 against 20.
					if(Target_Enemy == List_EnemyInfos[i].Enemy)
					{
						// 2배차이로 해야 따라감.
						
						List_EnemyInfos[i].Aggressive += 200;
					}
					else
					{
						List_EnemyInfos[i].Aggressive *= 0.5f;
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Starts the next hit of a normal combo. Attack_Index runs from 1 to Combo_Count and wraps to
	/// 1 past the end; a single-hit attack uses index 0 and the plain atk clip. The clip starts
	/// only when Left_AttackDelay has run out. Frame_Attack 0 begins the clip-tracking handshake in
	/// Attack_Combo_Update.
	/// </summary>
	protected void Attack_Combo_Enter()
	{
		Control_Move.Stop_Move();
		Control_Move.Set_SpeedDown();
		
		if(Attack_Index == 0)
			Attack_Index++;
		
		if(Attack_Index > Current_AttackData.Attack_Data.Combo_Count)
			Attack_Index = 1;
		
		if(BattleData.Left_AttackDelay <= 0.0f)
		{
			if(Current_AttackData.Attack_Data.Combo_Count > 1)
			{
				Avatar.SetInteger("AttackIndex", Attack_Index);
				PlayAnimation = string.Format("Base Layer.atk_{0}", Attack_Index);
				AnimationHash = Animator.StringToHash(PlayAnimation);
			}
			else
			{
				Attack_Index = 0;
				PlayAnimation = "Base Layer.atk";
				AnimationHash = Animator.StringToHash(PlayAnimation);
			}
			Avatar.SetBool("IsAttack", true);
			Avatar.speed = BattleData.AttackSpeed;
			Avatar.CrossFade(AnimationHash, 0.1f);
		}
		
		Frame_Attack = 0;
	}
	
	/// <summary>
	/// Frame_Attack tracks the clip. Below 100 the unit waits for the Animator to reach it; 100
	/// means the clip is the next state, and 200 means it is playing. If the clip is not reached
	/// within 15 frames, the unit asks for Fight.
	/// </summary>
	protected void Attack_Combo_Update()
	{
		
		if(IsCollision == true)
		{
			Set_Collision();
		}
		
		if(Frame_Attack < 100)
		{
			if(AnimationHash == nextState.nameHash)
			{
				Frame_Attack = 100;
				return;
			}
			if(AnimationHash == curState.nameHash)
			{
				Frame_Attack = 200;
				return;
			}
			
			Frame_Attack++;
			if(Frame_Attack >= 15)
			{
				Debug.LogWarning("Frame was stopped");
				Set_Next_State(Unit_State.Fight);
			}
			return;
		}
		
		if(Frame_Attack >= 100 && Frame_Attack < 200)
		{
			if(AnimationHash == curState.nameHash)
			{
				Frame_Attack = 200;
				return;
				
			}
			if(AnimationHash == nextState.nameHash)
			{
				Frame_Attack = 100;
				return;
			}
			
			Debug.LogWarning("Frame was stopped");
			Set_Next_State(Unit_State.Fight);
			return;
		}
		
		// Past 80 percent of a combo clip the next hit is prepared: the index advances, the combo
		// window resets to 0.5 s, and the hit lists clear so the same targets can be hit again.
		if(AnimationHash == curState.nameHash)
		{
			if(curState.normalizedTime > 0.8f && Current_AttackData.Attack_Data.Combo_Count > 1)
			{
				Attack_Index++;
				LeftComboTime = 0.5f;
				
				List_AttackedUnit.Clear();
				List_AttackedUnitTime.Clear();
				
				// After the last hit, the attack delay is Cooltime over AttackSpeed: 1.5 at speed
				// 1.2 gives 1.25 s. IsEnemy units outside PvP wait twice as long, 2.5 s.
				if(Attack_Index > Current_AttackData.Attack_Data.Combo_Count)
				{
					Control_Move.Stop_Move();
					BattleData.Left_AttackDelay = Normal_Attack.Attack_Data.Cooltime / BattleData.AttackSpeed;
					switch(Manager_Stage.Instance.BattleType)
					{
					case Battle_Type.Colosseum:
					case Battle_Type.Guild_Battle:
						break;
					default:
						if(IsEnemy == true)
							BattleData.Left_AttackDelay *= 2.0f;
						break;
					}
					Attack_Index = 0;
					Set_Next_State(Unit_State.Idle);
					return;
				}
				
				// 타겟이 사라진 상황의 처리
				if(Enemy_Attacking_Target == null || Enemy_Attacking_Target.IsDead == true)
				{
					// 가까운 적 타겟팅하고 그 타겟으로 바라보는 처리
					Set_TargetEnemy((Unit_Base)Manager_Stage.Instance.Find_NearFightingEnemy(this));
					
					// 다시 타겟팅 했음이 따라서 공격을 진행해야하는지 확인하는 루틴.
					if(Target_Enemy != null)
					{
						// A lost target is replaced by the nearest fighting enemy. If that enemy
						// is in reach the next combo clip plays at once; otherwise the unit stops
						// and returns to Fight.
						Enemy_Attacking_Target = Target_Enemy;
						
						// 사정거리 내라면 처리
						if(Distance_Enemy <= AttackDistance)
						{
							// 콤보처리
							PlayAnimation = string.Format("Base Layer.atk_{0}", Attack_Index);
							AnimationHash = Animator.StringToHash(PlayAnimation);
							Avatar.CrossFade(AnimationHash, 0.1f);
							Avatar.SetInteger("AttackIndex", Attack_Index);
							Frame_Attack = 0;
							// Stage_Unit_Type values from 4 up turn through Control_Move.LookAt;
							// lower ones turn the transform directly.
							if((int)UnitType >= 4)
							{
								Control_Move.LookAt(Enemy_Attacking_Target.transform);
							}
							else
							{
								transform.LookAt(Enemy_Attacking_Target.transform);
							}
							
							Set_Next_State(Unit_State.Fight);
							
						}
						else // 사정거리 밖이라면 대기
						{
							Control_Move.Stop_Move();
							// 전투로 들어감.
							Set_Next_State(Unit_State.Fight);
						}
					}
					else // 가까운 적이 없으므로 .. 대기
					{
						Control_Move.Stop_Move();
						// 대기 상태로 들어감.
						Set_Next_State(Unit_State.Idle);
					}
				}
				else // 타겟이 사라지지 않았기 때문에 이동 체크 해야 함
				{
					// 사정거리 내라면 처리
					if(Distance_Enemy <= AttackDistance)
					{
						// 콤보처리
						PlayAnimation = string.Format("Base Layer.atk_{0}", Attack_Index);
						AnimationHash = Animator.StringToHash(PlayAnimation);
						Avatar.CrossFade(AnimationHash, 0.1f);
						Avatar.SetInteger("AttackIndex", Attack_Index);
						Frame_Attack = 0;
						if((int)UnitType >= 4)
						{
							Control_Move.LookAt(Enemy_Attacking_Target.transform);
						}
						else
						{
							transform.LookAt(Enemy_Attacking_Target.transform);
						}
						
						Set_Next_State(Unit_State.Fight);
						
					}
					else // 사정거리 밖이라면 대기
					{
						Control_Move.Stop_Move();
						// 전투로 들어감.
						Set_Next_State(Unit_State.Fight);
					}
				}
			}
		}
		else
		{
			// When the combo clip is no longer playing, the unit goes idle at once if it has no
			// target, or otherwise asks for Fight.
			if(Enemy_Attacking_Target == null)
				Set_Force_State(Unit_State.Idle);
			else
				Set_Next_State(Unit_State.Fight);
		}
	}
	
	/// <summary>
	/// When the combo is left part-way, the 0.5 s window keeps the index so a quick return
	/// continues the chain; LateUpdate applies the delay if the window expires.
	/// </summary>
	protected void Attack_Combo_Exit()
	{
		LeftComboTime = 0.5f;
		Avatar.speed = 1.0f;
		// attack_Index가 0이라는 뜻은 마지막 타까지 진행했다는 뜻으로 공격 딜레이를 적용한다.
		if(Attack_Index == 0)
		{
			BattleData.Left_AttackDelay = Normal_Attack.Attack_Data.Cooltime / BattleData.AttackSpeed;
			switch(Manager_Stage.Instance.BattleType)
			{
			case Battle_Type.Colosseum:
			case Battle_Type.Guild_Battle:
				break;
			default:
				if(IsEnemy == true)
					BattleData.Left_AttackDelay *= 2.0f;
				break;
			}
		}
		Avatar.SetBool("IsAttack", false);
		List_AttackedUnit.Clear();
		List_AttackedUnitTime.Clear();
		IsCollision = false;
	}
	
	/// <summary>
	/// Single-hit attack: stops, plays atk at AttackSpeed and restarts the Frame_Attack handshake.
	/// </summary>
	protected void Attack_Enter()
	{
		Control_Move.Stop_Move();
		Control_Move.Set_SpeedDown();
		
		PlayAnimation = "Base Layer.atk";
		AnimationHash = Animator.StringToHash(PlayAnimation);
		Avatar.speed = BattleData.AttackSpeed;
		Avatar.CrossFade(AnimationHash, 0.1f);
		
		Frame_Attack = 0;
		Avatar.SetBool("IsAttack", true);
	}
	
	protected void Attack_Update()
	{
		if(IsCollision == true)
		{
			Set_Collision();
		}
		
		if(Frame_Attack < 100)
		{
			if(AnimationHash == nextState.nameHash)
			{
				Frame_Attack = 100;
				Avatar.SetBool("IsAttack", false);
				return;
			}
			
			if(AnimationHash == curState.nameHash)
			{
				Frame_Attack = 200;
				Avatar.SetBool("IsAttack", false);
				return;
			}
			
			Frame_Attack++;
			if(Frame_Attack >= 15)
			{
				Debug.LogWarning("Frame was stopped");
				Set_Next_State(Unit_State.Fight);
			}
			return;
		}
		
		// Unlike the combo handler, a clip seen as current or next falls through to the completion
		// check below in the same frame.
		if(Frame_Attack >= 100 && Frame_Attack < 200)
		{
			if(AnimationHash == curState.nameHash)
				Frame_Attack = 200;
			else if(AnimationHash == nextState.nameHash)
				Frame_Attack = 100;
			else
			{
				Debug.LogWarning("Frame was stopped");
				Set_Next_State(Unit_State.Fight);
				return;
			}
		}
		
		// At 80 percent the unit returns to Fight if it still has a target. Without one it waits
		// for the clip to end and then goes idle.
		if(AnimationHash == curState.nameHash)
		{
			if(curState.normalizedTime > 0.8f)
			{
				if(Target_Enemy != null)
				{
					Control_Move.Stop_Move();
					Set_Next_State(Unit_State.Fight);
					return;
				}
			}
		}
		else
		{
			// 타겟이 사라진 상황의 처리
			if(Target_Enemy == null)
			{
				Set_Next_State(Unit_State.Idle);
			}
			else
			{
				Set_Next_State(Unit_State.Fight);
			}
		}
	}
	
	/// <summary>
	/// Always starts the attack delay; here IsEnemy units double it in every battle type.
	/// </summary>
	protected void Attack_Exit()
	{
		LeftComboTime = 0.5f;
		
		BattleData.Left_AttackDelay = Normal_Attack.Attack_Data.Cooltime / BattleData.AttackSpeed;
		if(IsEnemy == true)
			BattleData.Left_AttackDelay *= 2.0f;
		
		Avatar.speed = 1.0f;
		
		Avatar.SetBool("IsAttack", false);
		Avatar.Play("idle");
		// Clearing AnimationHash keeps a later handler from matching the old clip.
		AnimationHash = 0;
		List_AttackedUnit.Clear();
		List_AttackedUnitTime.Clear();
		IsCollision = false;
	}
	
	/// <summary>
	/// Manual attack from player input. It faces the target, starts at hit 1 with a 0.5 s combo
	/// window, and chooses atk_N or atk as the automatic combo does.
	/// </summary>
	protected void Attack_Manual_Enter()
	{
		Debug.LogWarning("Attack Manual Enter : " + Attack_Index);
		Control_Move.Stop_Move();
		Control_Move.Set_SpeedDown();
		
		if(Target_Enemy != null)
		{
			transform.LookAt(Target_Enemy.transform);
		}
		
		if(Attack_Index == 0)
		{
			Attack_Index++;
			LeftComboTime = 0.5f;
			Debug.LogWarning("Attack_Index : " + Attack_Index);
		}
		
		if(Attack_Index > Current_AttackData.Attack_Data.Combo_Count)
			Attack_Index = 1;
		
		if(Current_AttackData.Attack_Data.Combo_Count > 1)
		{
			PlayAnimation = string.Format("Base Layer.atk_{0}", Attack_Index);
			AnimationHash = Animator.StringToHash(PlayAnimation);
			Avatar.SetInteger("AttackIndex", Attack_Index);
			Avatar.CrossFade(AnimationHash, 0.1f);
		}
		else
		{
			Attack_Index = 0;
			PlayAnimation = "Base Layer.atk";
			AnimationHash = Animator.StringToHash(PlayAnimation);
			Avatar.CrossFade(AnimationHash, 0.1f);
		}
		Avatar.SetBool("IsAttack", true);
		
		Avatar.speed = BattleData.AttackSpeed;
		
		Frame_Attack = 0;		
	}
	
	/// <summary>
	/// Frame_Attack 0 holds the handler until the clip is actually playing, so a target lost before
	/// then does not end the attack.
	/// </summary>
	protected void Attack_Manual_Update()
	{
		if(IsCollision == true)
		{
			Set_Collision();
		}
		
		// 애니메이션이 플레이되기 전의 타겟이 사라지는 것을 막아 주기 위해 시작
		if(Frame_Attack == 0)
		{
			// 애니메이션이 플레이 된 이후부터 타이밍 체킹 작업하기
			if(AnimationHash == curState.nameHash)
				Frame_Attack++;
			else
				return;
		}
		if(AnimationHash == curState.nameHash)
		{
			if(curState.normalizedTime > 0.8f)
			{
				// 만약 다단공격이라면..
				if(Current_AttackData.Attack_Data.Combo_Count > 1)
				{
					Debug.Log("Current Attack Index : " + Attack_Index);
					
					Attack_Index++;
					LeftComboTime = 0.5f;
					
					Debug.LogWarning("Attack_Index : " + Attack_Index);
					
					// Each combo step needs the input to still be held or buffered; otherwise the
					// chain ends in Idle.
					if(LeftAttackInput > 0 && IsAttackContinue == true)
						IsAttack = true;
					
					if(IsAttack == false)					// 점프(계속누르고 있었으나 끝났을 경우)
					{
						Debug.Log ("out 10 isattack false");
						Set_Next_State(Unit_State.Idle);
						return;
					}
					
					List_AttackedUnit.Clear();
					List_AttackedUnitTime.Clear();
					
					// 마지막 콤보까지 도달했다면 1단부터 다시 진행되게 하기
					if(Attack_Index > Current_AttackData.Attack_Data.Combo_Count)
					{
						// Setting the index to 0 here, while the finished clip is still current,
						// makes the next frame's increment start the chain again at hit 1.
						Attack_Index = 0;
						Control_Move.Stop_Move();
						Debug.Log("3타 다침 Out 00 : " + Attack_Index);
						return;
					}
					
					if(Target_Enemy == null)
						Set_TargetEnemy((Unit_Base)Manager_Stage.Instance.Find_NearFightingEnemy(this));
					
					if(Target_Enemy != null)
					{
						// 사정거리 내라면 처리
						if(Distance_Enemy <= AttackDistance)
						{
							PlayAnimation = string.Format("Base Layer.atk_{0}", Attack_Index);
							AnimationHash = Animator.StringToHash(PlayAnimation);
							Avatar.SetInteger("AttackIndex", Attack_Index);
							Avatar.CrossFade(AnimationHash, 0.1f);
							
							Frame_Attack = 0;
							if((int)UnitType >= 4)
							{
								Control_Move.LookAt(Target_Enemy.transform);
							}
							else
							{
								transform.LookAt(Target_Enemy.transform);
							}
						}
						else // 사정거리 밖이라면 대기
						{
							Debug.Log ("Out 02");
							Control_Move.Stop_Move();
							// Out of reach, the chain pauses with a 1 s window while the unit
							// chases through Move_Enemy.
							LeftComboTime = 1.0f;
							Set_Next_State(Unit_State.Move_Enemy);
						}
					}
					else // 캐릭터의 타겟이 없을 경우 계속 진행
					{
						// Without any target, the combo keeps swinging in place.
						Debug.Log ("Out 03");
						
						PlayAnimation = string.Format("Base Layer.atk_{0}", Attack_Index);
						AnimationHash = Animator.StringToHash(PlayAnimation);
						Avatar.SetInteger("AttackIndex", Attack_Index);
						Avatar.CrossFade(AnimationHash, 0.1f);
						
						Frame_Attack = 0;
					}
				}
				else
				{
					// A single-hit manual attack ends at 80 percent, going to Idle when input has
					// stopped or a target exists. With no target and input still held, it stays
					// until the clip ends.
					if(IsAttack == false)					// 점프(계속누르고 있었으나 끝났을 경우)
					{
						Debug.Log ("Out !isAttack");
						Set_Next_State(Unit_State.Idle);
						return;
					}
					if(Target_Enemy != null)
					{
						Debug.Log ("Out 04");
						Control_Move.Stop_Move();
						Set_Next_State(Unit_State.Idle);
						return;
					}
				}
			}
		}
		else
		{
			if(IsAttack == false)					// 점프(계속누르고 있었으나 끝났을 경우)
			{
				Debug.LogWarning ("Out 07");
				Set_Next_State(Unit_State.Idle);
			}
			// 타겟이 사라진 상황의 처리
			if(Target_Enemy == null)
			{
				Debug.Log ("Out 05");
				Set_Next_State(Unit_State.Idle);
			}
			else
			{
				Debug.Log ("Out 06");
				Set_Next_State(Unit_State.Fight);
			}
		}
	}
	
	/// <summary>
	/// Unlike Attack_Exit, no attack delay is set here; LateUpdate sets it when the combo window
	/// runs out.
	/// </summary>
	protected void Attack_Manual_Exit()
	{
		if(IsHero == true)
		{
			Debug.LogWarning("Attack Manual Exit : " + Reserved_State);
		}
		
		Avatar.speed = 1.0f;
		
		Avatar.SetBool("IsAttack", false);
		List_AttackedUnit.Clear();
		List_AttackedUnitTime.Clear();
		IsCollision = false;
	}
	
	/// <summary>
	/// Picks the nearest fighting enemy if there is no target, or goes idle. A formation leader
	/// sends its living, active followers to Move_Enemy. Unless the Animator is already heading
	/// into atk, a queued skill is forced at once, or a normal attack when movement, delay and
	/// range all allow.
	/// </summary>
	protected void Fight_Enter()
	{
		if(Target_Enemy == null)
		{
			Set_TargetEnemy((Unit_Base)Manager_Stage.Instance.Find_NearFightingEnemy(this));
			if(Target_Enemy == null)
			{
				Set_Force_State(Unit_State.Idle);
				return;
			}
		}
		
		if(IsLeader == true && IsFormation == true)
		{
			for(int i = 0; i < MyGroup.Count; i++)
			{
				if(MyGroup[i] != null && MyGroup[i].IsDead == false && MyGroup[i].IsWait == false)
				{
					MyGroup[i].Set_Next_State(Unit_State.Move_Enemy);
				}
			}
		}
		
		if((int)UnitType >= 4)
		{
			Control_Move.LookAt(Target_Enemy.transform);
		}
		else
		{
			transform.LookAt(Target_Enemy.transform);
		}
		
		// 타겟이 잡혀있고, 타겟이 유효하다면 전투 시작
		if(nextState.IsName("Base Layer.atk") == false)
		{
			// 스킬에 예약된 값이 없을 경우만 일반 공격을 함.
			if(Reserved_Skill_Index == -1)
			{
				// 전투 시작
				if(Control_Move.IsActionMove == false)
				{
					if(BattleData.Left_AttackDelay <= 0)
					{
						// 지금 상황이 공격 사정거리에 있다면
						if(Distance_Enemy <= AttackDistance)
						{
							Set_Force_State(Unit_State.Attack);
						}
					}
				}
				
			}
			else
			{
				// 스킬을 강제로 발동
				Set_Force_State(Unit_State.Skill);
			}
		}	
		// Enemy_Attacking_Target becomes the target that the fight handlers watch.
		Enemy_Attacking_Target = Target_Enemy;
	}
	
	/// <summary>
	/// Each frame, a lost target is replaced or the unit goes idle, and formation followers fall
	/// back to the leader outside raids. The unit then attacks when the idle clip is playing, the
	/// delay is over and the target is in reach, or chases when the target is out of reach.
	/// </summary>
	protected virtual void Fight_Update()
	{
		if(Enemy_Attacking_Target == null || Enemy_Attacking_Target.IsDead == true)
		{
			Set_TargetEnemy((Unit_Base)Manager_Stage.Instance.Find_NearFightingEnemy(this));
			if(Target_Enemy == null)
			{
				Set_Force_State(Unit_State.Idle);
				return;
			}
			Enemy_Attacking_Target = Target_Enemy;
		}
		
		if(Camp == Unit_Camp.OurTeam)
		{
			switch(Manager_Game.Instance.BattleType)
			{
			case Battle_Type.Boss_Raid:
			case Battle_Type.Guild_Raid:
				break;
			default:
				if(IsLeader == false)
				{
					if(IsFormation == true)
					{
						if(Distance_Leader > 100f && IsControl == false)
						{	
							Set_Force_State(Unit_State.Follow_Leader);
							return;
						}
					}
				}
				break;
			}
		}
		
		// A normal attack is requested only when there is no action move and the current attack is
		// not a skill; a skill attack or a queued skill requests Skill.
		if(curState.IsName("Base Layer.idle") && nextState.IsName("Base Layer.atk") == false &&
			BattleData.Left_AttackDelay <= 0 && Distance_Enemy <= AttackDistance)
		{
			if(Control_Move.IsActionMove == false && Current_AttackData.Attack_Data.IsSkill == false)
				// 공격 00 - 일반 공격으로 차단한다.
				Set_Next_State(Unit_State.Attack);
			else if(Current_AttackData.Attack_Data.IsSkill == true || Reserved_Skill_Index >= 0)
				Set_Next_State(Unit_State.Skill);
			return;
		}
		
		if(Enemy_Attacking_Target != null)
		{
			if(Distance_Enemy > AttackDistance)
				Set_Next_State(Unit_State.Move_Enemy);
			else
			{
				if((int)UnitType >= 4)
				{
					Control_Move.LookAt(Enemy_Attacking_Target.transform);
				}
				else
				{
					transform.LookAt(Enemy_Attacking_Target.transform);
				}					
			}
		}
	}
	
	/// <summary>
	/// Restores animation speed and drops any hit window left from the fight.
	/// </summary>
	protected void Fight_Exit()
	{
		Avatar.speed = 1.0f;
		Avatar.SetBool("IsAttack", false);
		
		Control_Move.Set_SpeedDown();
		
		List_AttackedUnit.Clear();
		List_AttackedUnitTime.Clear();
		IsCollision = false;
	}
	
	
	/// <summary>
	/// Moves the queued skill into Skill_Index, so Current_AttackData becomes the skill, then picks
	/// a target by skill type. Ally heals and invincibility buffs go to the ally with the lowest HP
	/// ratio, and self buffs go to this unit. Attack skills face the enemy and either start or walk
	/// closer.
	/// </summary>
	protected virtual void Skill_Enter()
	{
		// Play_Skill sets Frame_Attack back to 0 when the clip actually starts.
		Frame_Attack = -1000;
		IsSkillAnimation = false;
		Control_Move.Stop_Move();
		Avatar.speed = BattleData.AttackSpeed;
		
		Skill_Index = Reserved_Skill_Index;
		Reserved_Skill_Index = -1;
		
		Enemy_Attacking_Target = Target_Enemy;
		
		if(Skill_Attack.Attack_Data.AttackType == Attack_Type.회복)
		{
			Data_Buff buff = Skill_Attack.Target_Buff;
			if(Skill_Attack.Target_Buff != null && buff.Target == Buff_Target.유닛아군)
			{
				// 아군 체력을 비교해서 가장 낮은 체력 *먼저 찾아준 사람을 인정해줘야 함
				float lastHP = 2.0f;
				// The search starts at 2.0, so any HP ratio up to 1 replaces it. The strict
				// comparison keeps the first of equal ratios, such as an earlier 0.4 over a later
				// 0.4.
				Target_MyUnit = this;
				
				for(int i = 0; i < List_MyTeam.Count; i++)
				{
					if(List_MyTeam[i] == null || List_MyTeam[i].IsDead == true)
						continue;
						
					
					float HPPercent = (float)List_MyTeam[i].BattleData.HP / (float)List_MyTeam[i].BattleData.MaxHP;
					
					Debug.LogWarning("fMinHP > fHPPercent : " + lastHP + " > " + HPPercent);
					if(lastHP > HPPercent)
					{
						lastHP = HPPercent;
						Target_MyUnit = List_MyTeam[i];
					}
				}
			}
			if(Skill_Attack.Target_Buff != null && buff.Target == Buff_Target.자신)
			{
				Target_MyUnit = this;
			}
			// 자기 버프와 타겟 체크 유닛에 대한 캐스팅계산
			if(Target_MyUnit != null && (bool)Target_MyUnit)
			{
				transform.LookAt(Target_MyUnit.transform);
			}
			
			Play_Skill();
		}
		else if(Skill_Attack.Attack_Data.AttackType == Attack_Type.버프스킬)
		{
			// 자신의 팀에서 가장 체력이 낮은 녀석에 버프 걸어 주기
			Data_Buff buff = Skill_Attack.Target_Buff;
			// An invincibility buff picks its receiver but does not start the clip. Skill_Update
			// starts it through Play_Skill once Enemy_Attacking_Target is in reach, or returns to
			// Fight when there is none.
			if(buff != null && buff.Type == Buff_Type.무적)
			{
				if(buff.Target == Buff_Target.자신)
				{
					// 셀프 버프형식이라면 바로 이펙트를 쏴 준다.
					Target_MyUnit = this;
				}
				else
				{
					// 아군 체력을 비교해서 가장 낮은 체력 *먼저 찾아준 사람을 인정해줘야 함
					float lastHP = 2.0f;
					Target_MyUnit = this;
					
					for(int i = 0; i < List_MyTeam.Count; i++)
					{
						if(List_MyTeam[i] == null || List_MyTeam[i].IsDead == true)
							continue;
							
						float HPPercent = (float)List_MyTeam[i].BattleData.HP / (float)List_MyTeam[i].BattleData.MaxHP;
						
						Debug.LogWarning("fMinHP > fHPPercent : " + lastHP + " > " + HPPercent);
						if(lastHP > HPPercent)
						{
							lastHP = HPPercent;
							Target_MyUnit = List_MyTeam[i];
						}
					}
				}
			}
			else
			{
				// 자기 버프와 타겟 체크 유닛에 대한 캐스팅계산
				if(Skill_Attack.Target_Buff != null && buff.Target == Buff_Target.자신)
				{
					Target_MyUnit = this;
				}
				else
				{
					// Non-self buffs face a Target_MyUnit already set, for example by Update_AI;
					// with none, the caster takes the buff.
					if(Target_MyUnit != null)
					{
						transform.LookAt(Target_MyUnit.transform);
					}
				}
				
				// 단독으로 쓰는 버프는 자기 자신에게 쓰는 것으로 타겟을 지정함
				if(Target_MyUnit == null)
				{
					Target_MyUnit = this;
				}
				
				Play_Skill();
			}
		}
		else if(Enemy_Attacking_Target != null)
		{
			// Attack skills out of reach only start walking; Skill_Update plays them once they are
			// in reach.
			if((int)UnitType >= 4)
			{
				Control_Move.LookAt(Enemy_Attacking_Target.transform);
			}
			else
			{
				transform.LookAt(Enemy_Attacking_Target.transform);
			}
			
			// 사정거리 밖이라면 이동
			if(Distance_Enemy > AttackDistance)
			{
				Control_Move.Set_Move(Enemy_Attacking_Target.transform.position);
			}
			else // 사정거리 내라면 스킬 사용
			{
				Play_Skill();
			}
		}
	}
	
	/// <summary>
	/// Starts the skill clip and its cooldown. Stage_Unit_Type values below 3 check the cooldown
	/// first and return to Fight if it is still running; other types skip the check.
	/// </summary>
	protected void Play_Skill()
	{
		// cooltime 체크
		if((int)UnitType < 3)
		{
			if(BattleData.List_Skill_CoolTime[Skill_Index] > 0)
			{
				Set_Force_State(Unit_State.Fight);
				return;
			}
		}
		
		// The shout needs the unit UI, which is created here for units that do not have it yet.
		if(Control_UI == null)
		{
			if(Camp == Unit_Camp.OurTeam)
			{
				Control_UI = Instantiate(Manager_Resource.Instance.Prefab_UnitHeroUI) as Control_UnitUI;
			}
			else
			{
				Control_UI = Instantiate(Manager_Resource.Instance.Prefab_UnitEnemyUI) as Control_UnitUI;
			}
			Control_UI.Init(this);
		}
		Control_UI.Set_SkillShout();
		
		Control_Move.Stop_Move();
		Frame_Attack = 0;
		
		// Attack_Target_Position is frozen here for 타겟위치광역 hits.
		if(Target_Enemy != null)
		{
			Attack_Target_Position = Target_Enemy.transform.position;
		}
		else
		{
			Attack_Target_Position = transform.position;
		}
		
		IsSkillAnimation = true;
		
		// Animation_Index 2 plays Base Layer.skill_02. The cooldown set next is Cooltime times
		// SkillCooltimeFactor, so 12 s at 0.8 gives 9.6 s, and LateUpdate counts it down.
		PlayAnimation = string.Format("Base Layer.skill_{0:00}", Skill_Attack.Attack_Data.Animation_Index);
		AnimationHash = Animator.StringToHash(PlayAnimation);
		Avatar.SetInteger("AttackIndex", Attack_Index);
		Avatar.CrossFade(AnimationHash, 0.1f);
		
		// cooltime 얻어오기
		BattleData.List_Skill_CoolTime[Skill_Index] = Skill_Attack.Attack_Data.Cooltime * BattleData.SkillCooltimeFactor;
		
		// 조작하는 캐릭터라면 스킬 아이콘 사용을 해 준다.
		if(IsHero == true)
		{
			// Heroes also show the skill-icon animation for their team slot.
			Manager_BattleUI.Instance.Play_UseSkillAnimation(Team_Position, Skill_Attack.Attack_Data);
		}
	}
	
	protected void Skill_Update()
	{
		if(IsCollision == true)
		{
			Set_Collision();
		}
		
		// Once the clip is started, Frame_Attack is raised at the top of every frame and again in
		// the waiting phase, so the limit of 25 arrives after about a dozen frames. After that,
		// the 100 and 200 stages match those of the attack handlers.
		if(IsSkillAnimation == true)
		{
			Frame_Attack++;
			if(Frame_Attack < 100)
			{
				if(AnimationHash == nextState.nameHash)
				{
					Frame_Attack = 100;
					Avatar.SetBool("IsSkill", false);
					return;
				}
				
				if(AnimationHash == curState.nameHash)
				{
					Frame_Attack = 200;
					Avatar.SetBool("IsSkill", false);
					return;
				}
				
				Frame_Attack++;
				if(Frame_Attack >= 25)
				{
					Set_Next_State(Unit_State.Fight);
				}
				return;
			}
			
			if(Frame_Attack >= 100 && Frame_Attack < 200)
			{
				if(AnimationHash == curState.nameHash)
				{
					Frame_Attack = 200;
					return;
				}
				
				if(AnimationHash == nextState.nameHash)
				{
					Frame_Attack = 100;
					return;
				}
				
				Set_Next_State(Unit_State.Fight);
				return;
			}
			
			if(AnimationHash == curState.nameHash)
			{
				// Stage_Unit_Type values below 4 leave the skill at 85 percent of the clip; higher
				// types stay until the clip stops playing.
				if((int)UnitType < 4)
				{
					if(curState.normalizedTime > 0.85f)
					{
						Control_Move.Stop_Move();
						Set_Next_State(Unit_State.Fight);
						return;
					}
				}
			}
			else
			{
				// 타겟이 사라진 상황의 처리
				if(Enemy_Attacking_Target == null || Enemy_Attacking_Target.IsDead == true)
				{
					Set_Next_State(Unit_State.Idle);
				}
				else
				{
					Set_Next_State(Unit_State.Fight);
				}
			}
			return;
		}
		
		// Before the clip starts, a live target in reach fires the skill, and one out of reach is
		// chased with a forced move. With no target the unit returns to Fight.
		if(Enemy_Attacking_Target != null && Enemy_Attacking_Target.IsDead == false)
		{
			// 아군의 경우에는 타겟이 지정되어 있은 상황에서 캐스팅을 체크해서 스킬을 쏘아 준다.(이동이 들어간 것을 취소할 것.)
			if(Distance_Enemy <= AttackDistance)
			{
				Play_Skill();
			}
			else
			{
				Set_MoveTargetPosition(Get_EnemyPosition(), true);
			}
		}
		else
		{
			Set_Next_State(Unit_State.Fight);
		}
	}
	
	/// <summary>
	/// Clears the watched target and the skill index, so Current_AttackData falls back to
	/// Normal_Attack, and closes any hit window.
	/// </summary>
	protected virtual void Skill_Exit()
	{
		Avatar.SetBool("IsSkill", false);
		Avatar.speed = 1.0f;
		Enemy_Attacking_Target = null;
		IsSkillAnimation = false;
		Release_Skill_Attack();
		List_AttackedUnit.Clear();
		List_AttackedUnitTime.Clear();
		IsCollision = false;
		
		AnimationHash = 0;

		// Types from 4 up with Data_Index above 8000 are cast to Unit_Boss to restart the boss
		// skill cooldown, so such units must be Unit_Boss instances or the cast throws.
		if((int)UnitType >= 4 && Data_Index > 8000)
		{
			((Unit_Boss)this).Left_Boss_Skill_CoolTime = ((Unit_Boss)this).Boss_Skill_CoolTime;
		}
	}
	
	/// <summary>
	/// Hit reaction: sets the Animator's IsHit flag and stops moving.
	/// </summary>
	protected void Damage_Enter()
	{
		Avatar.SetBool("IsHit", true);
		Control_Move.Stop_Move();
	}
	
	/// <summary>
	/// While the unit is not floating, any PhysicTime at or below 0 ends the hit: Fight in PvP,
	/// Idle elsewhere. The later branches are therefore reached only while floating, when the -0.3
	/// stage slows the clip to 0.15.
	/// </summary>
	protected void Damage_Update()
	{
		if(PhysicTime <= 0 && Control_Move.IsFloat == false)
		{
			switch(Manager_Stage.Instance.BattleType)
			{
			case Battle_Type.Colosseum:
			case Battle_Type.Guild_Battle:
				Set_Next_State(Unit_State.Fight);
				break;
			default:
				Set_Next_State(Unit_State.Idle);
				break;
			}
		}
		else if(PhysicTime <= -0.6f)
		{
			if(Control_Move.IsFloat == false)
				Set_Next_State(Prev_State);
		}
		else if(PhysicTime <= -0.3f)
		{
			Avatar.speed = 0.15f;
		}
	}
	
	protected void Damage_Exit()
	{		
		Avatar.speed = 1.0f;
	}
	
	/// <summary>
	/// Called through Invoke by name from Dead_End_Enter, so renaming it without changing that
	/// string stops it being called. It plays the stage or PvP death effect, clears this unit's
	/// slot in List_ZoneEnemyUnits by Team_Position, and destroys the object 0.1 s later.
	/// </summary>
	private void Dead_Effect_Process()
	{
		if(Manager_Game.Instance.BattleType == Battle_Type.Stage)
			Manager_Effect.Create_Effect_Position(Effect_Type.Effect_004_사망, transform.position);
		else
			Manager_Effect.Create_Effect_Position(Effect_Type.Effect_068_PVP_다이, transform.position);
		Manager_Stage.Instance.List_ZoneEnemyUnits[Team_Position] = null;
		Destroy(gameObject, 0.1f);
	}
	
	/// <summary>
	/// Units from another zone are destroyed at once. Otherwise the HP bar goes, and outside PvP
	/// non-player units clean up 1.1 s later through Dead_Effect_Process; player units and PvP
	/// units stay.
	/// </summary>
	protected virtual void Dead_End_Enter()
	{
		// 현재 존에 있지 않은 유닛은 바로 삭제
		if(Zone_Index != Manager_Stage.Instance.Current_Zone)
		{
			DestroyObject(gameObject);
			return;
		}
		
		if (Follow_HpBar != null) {
			DestroyObject (Follow_HpBar.gameObject);
			Follow_HpBar = null;
		}
		
		// PVP에서 적의 경우 번호가 유지 되어야 함으로 정보를 삭제하지 않음.
		switch(Manager_Stage.Instance.BattleType)
		{
		case Battle_Type.Colosseum:
		case Battle_Type.Guild_Battle:
			break;
		default:
			if(Camp != Unit_Camp.OurTeam)
			{
				base.Invoke("Dead_Effect_Process", 1.1f);
			}
			break;
		}
	}
	
	/// <summary>
	/// Turns navigation off once no push is left, so the body stops where the slide ends.
	/// </summary>
	protected virtual void Dead_End_Update()
	{
		if(vPhysicForce == Vector3.zero)
		{
			// 이렇게 함으로서 속도를 먼저 감소 한 후 죽은 모션 플레이
			Control_Move.Set_NavEnable(false);
		}
	}
	
	/// <summary>
	/// Drops the nav offset, turns off the first collider on the unit or its children, empties the
	/// HP bar, plays the death voice and stops movement.
	/// </summary>
	protected virtual void Dead_Enter()
	{
		Control_Move.OffsetY = 0f;
		
		Collider col = transform.GetComponentInChildren<Collider>();
		if(col != null)
		   col.enabled = false;
		
		if (Follow_HpBar != null) {
			Follow_HpBar.value = 0.0f;
		}
		
		// Sound_Die is an offset from D3_ZIC_MON_VO_DIE_BASIC; -1 means no sound.
		if(BattleData.Base.Sound_Die != -1)
			Manager_Sound.Instance.PlaySound((SOUND_EFFECT)((int)SOUND_EFFECT.D3_ZIC_MON_VO_DIE_BASIC + BattleData.Base.Sound_Die));
		
		Control_Move.Stop_Move();
	}
	
	/// <summary>
	/// Moves on to Dead_End once the die clip plays, and disables navigation at once if nothing is
	/// pushing the body.
	/// </summary>
	protected virtual void Dead_Update()
	{
		// die 플레이가 끝났다면 end 상태 호출 하기
		if(curState.IsName("Base Layer.die"))
		{
			Set_Next_State(Unit_State.Dead_End);
			
			// 죽었는데 밀리지 않는다면 Nav 해제하기
			if(vPhysicForce == Vector3.zero)
			{
				Control_Move.Set_NavEnable(false);
			}
		}
	}
	
	/// <summary>
	/// Per-frame timers use Manager_Stage.DeltaTime and run only while the stage exists, is started
	/// and is not paused.
	/// </summary>
	protected virtual void LateUpdate()
	{
		// 스테이지가 진행 중이 아니면 처리하지 않음
		if(Manager_Stage.Instance == null || Manager_Stage.IsPause || !Manager_Stage.Instance.IsStart)
			return;
		
		// The combo window counts down only outside the combo states. Expiry resets the index and
		// starts the normal delay, doubled for IsEnemy units.
		if(LeftComboTime > 0 && Current_State != Unit_State.Attack_Manual && Current_State != Unit_State.Attack_Combo)
		{
			LeftComboTime -= Manager_Stage.DeltaTime;
			
			if(LeftComboTime <= 0)
			{
				Attack_Index = 0;
				Avatar.SetInteger("AttackIndex", 0);
				BattleData.Left_AttackDelay = Normal_Attack.Attack_Data.Cooltime / BattleData.AttackSpeed;
				if(IsEnemy == true)
					BattleData.Left_AttackDelay *= 2.0f;
			}
		}
		
		// Buffered manual-attack input fades over time; Attack_Manual_Update reads it to continue
		// a combo.
		if(LeftAttackInput > 0)
		{
			LeftAttackInput -= Manager_Stage.DeltaTime;
		}
		
		// Aggro
		for(int i = 0; i < List_EnemyInfos.Count; i++)
		{
			if(List_EnemyInfos[i] == null || List_EnemyInfos[i].Enemy == null || List_EnemyInfos[i].Enemy.IsDead == true)
				continue;
			
			// Aggro decays by 5 per second and is clamped at 0, so a value of 20 fades in 4 s.
			if(List_EnemyInfos[i].Aggressive > 0)
				List_EnemyInfos[i].Aggressive -= (5 * Manager_Stage.DeltaTime);
			else
				List_EnemyInfos[i].Aggressive = 0;
		}
		
		// Re-hit timers run at AttackSpeed, so 0.5 at speed 2 expires in 0.25 s. The i-- after
		// removal keeps the next pair from being skipped.
		for(int i = 0; i < List_AttackedUnitTime.Count; i++)
		{
			List_AttackedUnitTime[i] -= Manager_Stage.DeltaTime * BattleData.AttackSpeed;
			if(List_AttackedUnitTime[i] <= 0)
			{
				List_AttackedUnit.RemoveAt(i);
				List_AttackedUnitTime.RemoveAt(i);
				i--;
			}
		}
		
		// 죽은 캐릭터는 관리하지 않는다.
		if(IsDead == true)
			return;
		
		// Only living units tick skill cooldowns, run the skill AI and update buffs.
		for(int i = 0; i < BattleData.List_Skill_CoolTime.Count; i++)
		{
			if(BattleData.List_Skill_CoolTime[i] > 0)
			{
				BattleData.List_Skill_CoolTime[i] -= Manager_Stage.DeltaTime;
			}
		}
		
		Update_AI();
		
		Update_Buff();
	}
	
	// animation 관리 setting
	public void Set_AttackSpeed()
	{
		// Pushes AttackSpeed into the Animator's AttackSpeed parameter.
		Avatar.SetFloat("AttackSpeed", BattleData.AttackSpeed);
	}
	
	/// <summary>
	/// nHand 2 switches trail groups 0 and 1 together. Any other value switches that group alone,
	/// and is ignored when the unit has fewer groups.
	/// </summary>
	public void Trail_OnOff(bool isOn, int nHand)
	{
		if(nHand == 2)
		{
			if(List_Trails.Length >= 1)
			{
				for(int i = 0;  i < List_Trails[0].Count; i++)
				{
					List_Trails[0][i].Emit = isOn;
				}
			}
			if(List_Trails.Length >= 2)
			{
				for(int i = 0;  i < List_Trails[1].Count; i++)
				{
					List_Trails[1][i].Emit = isOn;	
				}
			}
		}
		else
		{
			if(List_Trails.Length <= nHand)
				return;
			for(int i = 0; i < List_Trails[nHand].Count; i++)
			{
				List_Trails[nHand][i].Emit = isOn;	
			}	
		}
	}
	
	/// <summary>
	/// From idle only, plays one of three preview clips, skill_00, skill_01 or an attack, each a
	/// third of the time since the integer Range excludes 3.
	/// </summary>
	public void PlayAnimation_Random()
	{
		if(Avatar.GetCurrentAnimatorStateInfo(0).IsName("idle"))
		{
			int rand = UnityEngine.Random.Range(0, 3);
			switch(rand)
			{
			case 0:
				PlayAnimation_Skill(0);
				break;
			case 1:
				PlayAnimation_Skill(1);
				break;
			case 2:
				PlayAnimation_Attack();
				break;
			}
		}
	}
	
	public void PlayAnimation_Idle()
	{
		Avatar.Play("idle");
	}
	
	/// <summary>
	/// Looks up the unit's first attack through its container. A single-hit attack plays atk; a
	/// combo of 3 plays atk_1, atk_2 or atk_3 at random, since the upper bound is exclusive.
	/// </summary>
	public void PlayAnimation_Attack()
	{
		Data_Unit _xDataUnit = Document.Data.Get_UnitData(BattleData.Hero_Index);
		Data_Unit_Container _Container = Document.Data.Find_UnitContainer(_xDataUnit.Container_Index);
		Data_Attack _xDataAttack = Document.Data.Find_AttackByIndex(_Container.List_AttackIndex[0]);
		
		if (_xDataAttack.Combo_Count == 1)
			Avatar.Play("atk");
		else
			Avatar.Play(string.Format("atk_{0}", UnityEngine.Random.Range(1, _xDataAttack.Combo_Count+1)));
	}
	
	public void PlayAnimation_Skill(int nSkillIndex)
	{
		Avatar.Play(string.Format("skill_{0:00}", nSkillIndex));
	}
	
	public void PlayAnimation_Dead()
	{
		Avatar.Play("die");
	}
	
	public void PlayAnimation_Move()
	{
		Avatar.Play("move");
	}
	
	public void PlayAnimation_Hit()
	{
		Avatar.Play("hit");
	}
	
	public void PlayAnimation_Win()
	{
		Avatar.Play("win");
	}
	
	/// <summary>
	/// In the editor, a unit with a trigger index is marked by a green box while not playing. In
	/// battle, living units show their attack sphere, opaque during a hit window, and their body
	/// sphere. Units larger than scale 1 also show m_AttackDistance.
	/// </summary>
	protected virtual void OnDrawGizmos()
	{
		// 편집기에서 표시할 수 있게 제작
		if(IsUI == true) return;
		
		
		if(Trigger_Index != -1 && Application.isPlaying == false)
		{
			Gizmos.color = new Color(0, 1, 0, 0.5f);
			Gizmos.DrawCube(transform.position, new Vector3(1.5f, 8, 1.5f));
		}
		
		if(Application.isPlaying == false)
			return;
		
		
		if(Manager_Game.Instance.State != Game_State.Battle)
			return;
		
		if(IsDead == true)
			return;
		
		if(Camp == Unit_Camp.OurTeam)
			Gizmos.color = new Color(0.2f, 0.7f, 0.2f, 0.5f);
		else
			Gizmos.color = new Color(1f, 0.3f, 0.3f, 0.5f);
		
		if(Camp == Unit_Camp.OurTeam)
			Gizmos.color = Color.blue;
		else
			Gizmos.color = Color.red;
		
		if(IsCollision == true)
		{
			Gizmos.color = new Color(Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, 1.0f);
		}
		else
		{
			Gizmos.color = new Color(Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, 0.6f);
		}
		
		Gizmos.DrawSphere(Attack_Collision, Attack_ColliderRadius);
		
		// Normal Attack Range 그리기 (보스일 경우)
		if(BattleData.UnitScale > 1)
		{
			Gizmos.color = new Color(0.8f, 0, 0.8f, 1f);
			Gizmos.DrawWireSphere(transform.position, m_AttackDistance);
		}
		
		// Body 충돌체
		if(Application.isPlaying)
		{
			Gizmos.color = new Color(0, 1, 0, 0.2f);
			Gizmos.DrawSphere(Body_Collision, Body_Radius);
		}
	}
	
	/// <summary>
	/// Flees 15 units straight away from the target, or backwards when there is none, at raised
	/// speed, and sets AI_RefreshTime to a random 1.5 to 3 s.
	/// </summary>
	protected virtual void RunAway_Enter()
	{
		// 도망가는 속도를 증가 시킴
		Control_Move.Set_SpeedUp();
		
		Vector3 vDirection = Vector3.zero;
		if(Target_Enemy != null)
		{
			vDirection = this.transform.position - Target_Enemy.transform.position;
		}
		else
			vDirection = -transform.forward; // 도망가다가 반대편 유닛을 보고 싶지 않아서 처리함.
		Set_MoveTargetPosition(this.transform.position + vDirection.normalized * 15f);
		
		AI_RefreshTime = Random.Range(1.5f, 3.0f);
	}
	
	/// <summary>
	/// When the path runs out, the unit stands idle, finds a target if it has none, and keeps
	/// facing it.
	/// </summary>
	protected virtual void RunAway_Update()
	{
		if(Control_Move.NavHasPath == false)
		{
			Avatar.Play("idle");
			
			// 해당 위치에서 계속 타겟을 설정해 보기
			if(Target_Enemy == null)
			{
				Set_TargetEnemy((Unit_Base)Manager_Stage.Instance.Find_NearFightingEnemy(this));
			}
			
			if(Target_Enemy != null)
			{
				transform.LookAt(Target_Enemy.transform.position);
			}
		}
	}
	
	/// <summary>
	/// A Release_RunAway request is turned into Fight on leaving.
	/// </summary>
	protected virtual  void RunAway_Exit()
	{
		if(Reserved_State == Unit_State.Release_RunAway)
			Reserved_State = Unit_State.Fight;
	}
	
	/// <summary>
	/// Win pose: plays the win clip and turns off both trail groups. Only the leader plays
	/// Sound_Win, an offset from the same base sound as the death voice.
	/// </summary>
	protected virtual void WinPos_Enter()
	{
		// 승리 이벤트 Win
		Avatar.Play("win");
		Trail_OnOff(false, 2);
		
		if(IsLeader == true)
		{
			if(BattleData.Base.Sound_Win != -1)
				Manager_Sound.Instance.PlaySound((SOUND_EFFECT)((int)SOUND_EFFECT.D3_ZIC_MON_VO_DIE_BASIC + BattleData.Base.Sound_Win));
		}
	}
	
	protected virtual void WinPos_Update()
	{
		
	}
	
	protected virtual  void WinPos_Exit()
	{
		
	}
	
	
	
	
	//# AI
	protected virtual void Update_AI()
	{
		// 죽었으면 명령 안받음.
		if(IsDead == true)
			return;
		
		
		// 캐릭터의 스킬모드 AI경우에만 체크를 함.
		if(IsSkillAI == false)
			return;
		
		// 예약된 스킬이 있다면 체크할 필요가 없음.
		if(Reserved_Skill_Index != -1)
			return;
		
		// States from RunAway to Skill, like a queued skill above, block new picks.
		if(Unit_State.RunAway <= Current_State && Current_State <= Unit_State.Skill)	return;
		if(Current_State == Unit_State.RunAway) return;
		
		// isControl stays -1, so the strict-mode conditions below depend only on the state test.
		int isControl = -1;
		// nLoopStart decides whether skill 0 may be picked. Player units in full auto, mode 0,
		// start at 1, and in mode 1 the selected hero is left to the player. Mode 2, the other
		// heroes in mode 1, and PvP enemies consider every skill.
		int nLoopStart = 0; // 전체자동인 영웅의 경우 기초공격을 제외하고 시작함.
		
		// 일반체크 (Arena AI or Hero)
		if(Camp == Unit_Camp.OurTeam || Manager_Stage.Instance.BattleType == Battle_Type.Colosseum
			|| Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)
		{
			if(Camp == Unit_Camp.OurTeam)
			{
				if(Manager_Stage.Instance.Game_SkillPlayType == 0) // 전체자동
				{
					nLoopStart = 1; // 일반공격은 사용 안함.
				}
				else if(Manager_Stage.Instance.Game_SkillPlayType == 1) // 혼자서
				{
					// 선택된 놈이면 체크할 필요 없음
					if(Manager_Stage.Instance.Selected_Hero == this)
						return;
				}
				else if(Manager_Stage.Instance.Game_SkillPlayType == 2) // 팀 전체
				{
					nLoopStart = 0;
				}
			}
			else
			{
				nLoopStart = 0;
			}
			
			// 파괴 오브젝트를 타겟하고 있다면 스킬을 사용하지 않음.
			if(Target_Enemy != null)
			{
				// A living map-object target blocks automatic skills.
				if(Target_Enemy.IsDead == false)
				{
					if(Target_Enemy.UnitType == Stage_Unit_Type.Map_Object)
					{
						// 파괴 오브젝트에 의한 자동스킬 사용 방지
						return;
					}
					
				}
			}
				
			// Skills are tried in list order, and the first ready one whose condition holds is
			// reserved through Set_Skill_Attack, so lower indices have priority.
			for(int i = nLoopStart; i < List_Skills.Count; i++)
			{
				if(BattleData.List_Skill_CoolTime[i] > 0)
					continue;
				
				// 버프 의뢰 카운팅 처리
				if(BattleData.List_SkillData[i].Attack_Data.AttackType == Attack_Type.버프스킬)
				{
					// A buff skill is judged by its Sender_Buff, or by its Target_Buff when it has
					// none.
					Data_Buff tBuff = null;
					if(BattleData.List_SkillData[i].Sender_Buff != null)
					{
						tBuff = BattleData.List_SkillData[i].Sender_Buff;
					}
					else if(BattleData.List_SkillData[i].Target_Buff != null)
					{
						tBuff = BattleData.List_SkillData[i].Target_Buff;
					}

					if(tBuff != null)
					{
						// Cleanse skills fire only when something needs cleansing: DebuffCount, or
						// List_Buff_Style_Count slot 2, 1 or 0, on this unit, on a group member,
						// or for 버프해제 on an enemy. The chosen ally goes into Target_MyUnit.
						if(tBuff.Type == Buff_Type.디퍼프해제)
						{
							if(tBuff.Target == Buff_Target.자신)
							{
								if(DebuffCount > 0)
								{
									Target_MyUnit = this;
									Set_Skill_Attack(i);
									return;
								}
							}
							else if(tBuff.Target == Buff_Target.유닛아군 || tBuff.Target == Buff_Target.아군전체)
							{
								for(int j = 0; j < MyGroup.Count; j++)
								{
									if(MyGroup[j] == null || MyGroup[j].IsDead == true || MyGroup[j].IsWait == true)
										continue;
									
									if(MyGroup[j].DebuffCount > 0)
									{
										Target_MyUnit = MyGroup[j];
										Debug.LogWarning("아군중 디버프 걸린아이가 있다.");
										Set_Skill_Attack(i);
										return;
									}
								}
							}
						}
						else if(tBuff.Type == Buff_Type.새상태이상해제)
						{
							if(tBuff.Target == Buff_Target.자신)
							{
								if(List_Buff_Style_Count[2] > 0)
								{
									Target_MyUnit = this;
									Set_Skill_Attack(i);
									return;
								}
							}
							else if(tBuff.Target == Buff_Target.유닛아군 || tBuff.Target == Buff_Target.아군전체)
							{
								for(int j = 0; j < MyGroup.Count; j++)
								{
									if(MyGroup[j] == null || MyGroup[j].IsDead == true || MyGroup[j].IsWait == true)
										continue;
									
									if(MyGroup[j].List_Buff_Style_Count[2] > 0)
									{
										Target_MyUnit = MyGroup[j];
										Debug.LogWarning("아군중 상태이상에 걸린아이가 있다.");
										Set_Skill_Attack(i);
										return;
									}
								}
							}
						}
						else if(tBuff.Type == Buff_Type.새디버프해제)
						{
							if(tBuff.Target == Buff_Target.자신)
							{
								if(List_Buff_Style_Count[1] > 0)
								{
									Target_MyUnit = this;
									Set_Skill_Attack(i);
									return;
								}
							}
							else if(tBuff.Target == Buff_Target.유닛아군 || tBuff.Target == Buff_Target.아군전체)
							{
								for(int j = 0; j < MyGroup.Count; j++)
								{
									if(MyGroup[j] == null || MyGroup[j].IsDead == true || MyGroup[j].IsWait == true)
										continue;
									
									if(MyGroup[j].List_Buff_Style_Count[1] > 0)
									{
										Target_MyUnit = MyGroup[j];
										Debug.LogWarning("아군중 상태이상에 걸린아이가 있다.");
										Set_Skill_Attack(i);
										return;
									}
								}
							}
						}
						else if(tBuff.Type == Buff_Type.버프해제)
						{
							// PVP일 때만 버프를 해제함.
							if(Manager_Stage.Instance.BattleType == Battle_Type.Colosseum || Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)
							{
								// In PvP the first enemy with a buff becomes the target; elsewhere
								// only the current target is checked.
								List<Unit> tmpList = Manager_Stage.Instance.Get_EnemyList(this);
								for(int j = 0; j < tmpList.Count; j++)
								{
									if(tmpList[j] == null || tmpList[j].IsDead == true)
										continue;
									
									if(tmpList[j].List_Buff_Style_Count[0] > 0)
									{
										Debug.LogWarning("네팀의 버프를 해제해주마!!!");
										Set_TargetEnemy(tmpList[j]);
										Set_Skill_Attack(i);
										return;
									}
								}
							}
							else if(Target_Enemy != null && Target_Enemy.List_Buff_Style_Count[0] > 0)
							{
								Debug.LogWarning("네놈 버프를 해제해주마!!!");
								Set_Skill_Attack(i);
								return;
							}
							
						}
						else if(tBuff.Type == Buff_Type.무적)
						{
							// Invincibility on an ally fires when a living member's HP_Percent is
							// below the buff's Buff_Value.
							if(tBuff.Target == Buff_Target.유닛아군)
							{
								for(int j = 0; j < MyGroup.Count; j++)
								{
									if(MyGroup[j] == null || MyGroup[j].IsDead == true)
										continue;
									
									if(MyGroup[j].BattleData.HP_Percent < tBuff.Buff_Value)
									{
										Target_MyUnit = MyGroup[j];
										Set_Skill_Attack(i);
										return;
									}
								}
							}
						}
						else if(isControl == -1) // PVP 혹은 Follow 모드일 경우에는 스킬 사용이 엄격함.
						{
							// PVP or Follow Skill Cast 
							if(Current_State == Unit_State.Fight || Current_State == Unit_State.Move_Enemy)
							{
								// Other buffs fire while the unit is fighting or chasing.
								Set_Skill_Attack(i);
								return;
							}
						}
					}
				}
				else if(BattleData.List_SkillData[i].Attack_Data.AttackType == Attack_Type.회복)
				{
					// Heal skills fire when any living teammate is below 80 percent for team
					// heals, or when this unit is below 70 percent for self heals.
					if(BattleData.List_SkillData[i].Sender_Buff == null 
						&& BattleData.List_SkillData[i].Target_Buff == null)
					{
						Debug.LogError("회복관련 버프 데이터가 없습니다.");
					}
					
					Data_Buff buff = null;
					if(BattleData.List_SkillData[i].Sender_Buff != null)
					{
						buff = BattleData.List_SkillData[i].Sender_Buff;
					}
					else if(BattleData.List_SkillData[i].Target_Buff != null)
					{
						buff = BattleData.List_SkillData[i].Target_Buff;
					}
					
					if(buff.Target == Buff_Target.아군전체 || buff.Target == Buff_Target.유닛아군)
					{
						for(int j = 0; j < List_MyTeam.Count; j++)
						{
							if(List_MyTeam[j] == null || List_MyTeam[j].IsDead == true)
								continue;
							if(List_MyTeam[j].BattleData.HP_Percent < 0.8f)
							{
								Set_Skill_Attack(i);
								return;
							}
						}
						
					}
					else if(buff.Target == Buff_Target.자신 && BattleData.HP_Percent < 0.7f)
					{
						Set_Skill_Attack(i);
						return;
					}
				}
				else if(isControl == -1) // PVP 혹은 Follow 모드일 경우에는 스킬 사용이 엄격함.
				{
					// PvE 와 Friend Unit Check
					if(Current_State == Unit_State.Fight || Current_State == Unit_State.Move_Enemy)
					{
						Set_Skill_Attack(i);
						return;
					}
				}
			}
		}
		else // 몬스터
		{
			// Non-PvP enemies use skills only when IsSkill allows: a heal below half HP, otherwise
			// the first ready skill while in Fight.
			if(IsSkill == true)
			{
				// 사용해야 할 스킬 끼워넣기
				for(int i = 0; i < List_Skills.Count; i++)
				{
					if(BattleData.List_Skill_CoolTime[i] > 0)
						continue;
					
					if(BattleData.List_SkillData[i].Attack_Data.AttackType == Attack_Type.회복 && BattleData.HP_Percent < 0.5f)
					{
						Set_Skill_Attack(i);
						return;
					}

					if(isControl == -1 && Current_State == Unit_State.Fight)
					{
						Set_Skill_Attack(i);
						return;
					}
				}
			}
		}
	}
	
	//* member Method
	//* ------------------------------------------------
	public bool IsCombo
	{
		// Normal attacks with more than one hit count as a combo.
		get
		{
			if(Current_AttackData.Attack_Data.IsSkill == false && Current_AttackData.Attack_Data.Combo_Count > 1)
				return true;
			else
				return false;
		}
	}
	
	public float Attack_ColliderRadius
	{
		get
		{
			// Hit sphere radius scaled by UnitScale; player units in raids get 20 percent more, so
			// 1 becomes 1.2 at scale 1.
			switch(Manager_Game.Instance.BattleType)
			{
			case Battle_Type.Boss_Raid :
			case Battle_Type.Guild_Raid :
				if(!IsEnemy)
					return Current_AttackData.Attack_Data.CollisionRadius * BattleData.UnitScale * 1.2f;
				break;
			}
			
			return Current_AttackData.Attack_Data.CollisionRadius * BattleData.UnitScale;
		}
	}
	
	public Vector3 Attack_Collision
	{
		get
		{
			// With a weapon slot set and found, the hit point is that anchor plus the offset
			// turned by the anchor's rotation; otherwise it is placed relative to the unit's own
			// transform.
			if(Current_AttackData.Attack_Data.UseWeaponPosition != -1)
				if(Position_weapon[Current_AttackData.Attack_Data.UseWeaponPosition] != null)
					return (Position_weapon[Current_AttackData.Attack_Data.UseWeaponPosition].transform.position + Position_weapon[Current_AttackData.Attack_Data.UseWeaponPosition].transform.rotation * Current_AttackData.Attack_Data.CollisionPosition);
			
			return transform.position + transform.rotation * Current_AttackData.Attack_Data.CollisionPosition;
		}
	}
	
	/// <summary>
	/// The skill in Skill_Index while one is active, otherwise Normal_Attack.
	/// </summary>
	public override PlayData_Attack Current_AttackData
	{
		get
		{
			if(Skill_Index < 0)
				return Normal_Attack;
			else
				return this.Skill_Attack;
		}
	}
	
	public PlayData_Attack Normal_Attack
	{
		get
		{
			// Builds the attack data on first read, so that element 0 exists.
			if(BattleData.List_AttackData.Count == 0)
				BattleData.Init_AttackData();
			
			return BattleData.List_AttackData[0];
		}
	}
	
	public PlayData_Attack Skill_Attack
	{
		get
		{
			// Indexes List_SkillData directly, so it is valid only while Skill_Index is.
			return BattleData.List_SkillData[Skill_Index];
		}
	}
	
	public List<PlayData_Attack> List_Skills
	{
		get
		{
			return BattleData.List_SkillData;
		}
	}
	
	/// <summary>
	/// Returns to the normal attack by dropping the active skill index.
	/// </summary>
	public void Set_Normal_Attack()
	{
		Debug.Log ("Set_Normal_Attack()");
		Release_Skill_Attack();
	}
	
	public void Release_Normal_Attack()
	{
		
	}
	
	/// <summary>
	/// Queues a skill and steers toward using it. Silence blocks it, and an index past the list
	/// clears the queue. Bosses ignore cooldowns. Heals go straight to Skill; other skills need a
	/// target and go to Move_Enemy when out of reach, or Skill when in reach.
	/// </summary>
	public virtual void Set_Skill_Attack(int nSkillIndex)
	{
		if(IsBoss)
		{
			Debug.LogWarning(name + " called Set Skill Attack : " + nSkillIndex);
		}
		
		// 침묵에 걸렸으면 스킬 사용 안함으로...
		if(Get_Buff(Buff_Type.침묵) != null)
		{
			UnityEngine.Debug.Log("침묵이 걸려 스킬 사용 불가");
			return;
		}
		
		Reserved_Skill_Index = nSkillIndex;
		
		if(Reserved_Skill_Index >= List_Skills.Count)
			Reserved_Skill_Index = -1;
		else if(IsBoss == true || BattleData.List_Skill_CoolTime[nSkillIndex] <= 0)
		{
			// 회복인 경우에는 강제 스킬 사용
			if(BattleData.List_SkillData[Reserved_Skill_Index].Attack_Data.AttackType == Attack_Type.회복)
			{
				Set_Next_State(Unit_State.Skill);			// 타겟이 없을 수도 있기 때문에 다시 한 번 설정하지 않음..
				return;
			}
		
			// If there is still no target after the search, the reservation stays set. Update_AI
			// returns while a skill is reserved, so it picks nothing new until the reservation is
			// used.
			if(Target_Enemy == null || Target_Enemy.IsDead == true)
			{
				Manager_Stage.Instance.Find_NearTargetEnemy(this);
			}
			
			if(Target_Enemy != null)
			{
				if(Distance_Enemy > AttackDistance)
				{	
					Set_Next_State(Unit_State.Move_Enemy);
				}
				else
				{
					Set_Next_State(Unit_State.Skill);
				}
			}
		}
	}
	
	public void Release_Skill_Attack()
	{
		Skill_Index = -1;
	}
	
	/// <summary>
	/// Opens a hit window with an immediate hit, and sets IsCollision so that the running Update
	/// handler calls Set_Collision each frame.
	/// </summary>
	public void Set_Collision_Start()
	{
		if(Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.광역공격)
		{
			List<Unit_Base> List_cols = Make_Collision_List(Current_AttackData.Attack_Data);
			
			// An area attack lands here only when MultipleGapTime is positive. Each target is
			// recorded with that gap, so Set_Collision does not hit it again until the timer ends.
			if(List_cols.Count > 0 && Current_AttackData.Attack_Data.MultipleGapTime > 0)
			{
				for(int i = 0; i < List_cols.Count; i++)
				{
					List_AttackedUnit.Add(List_cols[i]);
					List_AttackedUnitTime.Add(Current_AttackData.Attack_Data.MultipleGapTime);
					// 중복 데미지 문제 해결하기
					List_cols[i].Set_Damage(this, Current_AttackData);
				}
			}
		}
		else if(Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.단일공격)
		{
			if(Target_Enemy != null)
			{
				// 원거리의 경우 거리 검사를 하지 않음.
				if(Current_AttackData.Attack_Data.AttackType == Attack_Type.원거리즉시)
				{
					Target_Enemy.Set_Damage(this, Current_AttackData);
				}
				else // 원거리를 제외한 타입 설정
				{
					// Melee single hits need the attack point within attack range plus the
					// target's radius, compared squared: range 1.5 and radius 0.6 allow a distance
					// of 2.1, squared 4.41.
					float fMul = (Current_AttackData.Attack_Data.AttackRange + Target_Enemy.Body_Radius) * (Current_AttackData.Attack_Data.AttackRange + Target_Enemy.Body_Radius);
					
					if((Target_Enemy.Body_Collision - Attack_Collision).sqrMagnitude <= fMul)
					{
						Target_Enemy.Set_Damage(this, Current_AttackData);
					}
				}
			}
		}
		
		IsCollision = true;
	}
	
	public void Set_Collision_End()
	{
		IsCollision = false;
		List_AttackedUnit.Clear();
		List_AttackedUnitTime.Clear();
	}
	
	/// <summary>
	/// Per-frame hit check during a hit window. It fires a projectile effect from a random bullet
	/// anchor when the attack has one, then applies the hit shape.
	/// </summary>
	public void Set_Collision()
	{
		// 발사체 공격은 발사 이펙트 생성
		if(Current_AttackData.Attack_Data.AttackType == Attack_Type.발사체
			|| Current_AttackData.Attack_Data.AttackType == Attack_Type.원거리즉시)
		{
			if(List_Bullet_Positions.Count > 0 && Current_AttackData.Attack_Data.Fire_Effect != -1)
				Manager_Effect.Create_Effect_Transform((Effect_Type)Current_AttackData.Attack_Data.Fire_Effect, List_Bullet_Positions[UnityEngine.Random.Range(0, List_Bullet_Positions.Count)].transform, transform.localScale);
		}
		
		// Area hits land only on units not yet in List_AttackedUnit; a timer is stored beside each
		// one only when MultipleGapTime is positive.
		if(Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.광역공격)
		{
			List<Unit_Base> List_cols = Make_Collision_List(Current_AttackData.Attack_Data);
			for(int i = 0; i < List_cols.Count; i++)
			{
				// 이미 충돌처리 한 유닛인지 체크
				List_AttackedUnit.Add(List_cols[i]);
				
				// 중복히트 공격이 발생할 경우 시간 갱신시키기
				if(Current_AttackData.Attack_Data.MultipleGapTime > 0)
				{
					// 중복 데미지 문제 해결하기
					List_AttackedUnitTime.Add(Current_AttackData.Attack_Data.MultipleGapTime);
				}
				List_cols[i].Set_Damage(this, Current_AttackData);
			}
		}
		else if(Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.단일공격)
		{
			// Single hits here measure against the collider radius plus the target's body radius,
			// rather than the attack range used in Set_Collision_Start.
			if(Target_Enemy != null)
			{
				// 원거리의 경우 거리 검사를 하지 않음.
				if(Current_AttackData.Attack_Data.AttackType == Attack_Type.원거리즉시)
				{
					Target_Enemy.Set_Damage(this, Current_AttackData);
				}
				else // 원거리를 제외한 타입 설정
				{
					float fPower = (Attack_ColliderRadius + Target_Enemy.Body_Radius) * (Attack_ColliderRadius + Target_Enemy.Body_Radius);
					if((Target_Enemy.Body_Collision - Attack_Collision).sqrMagnitude <= fPower)
					{
						Target_Enemy.Set_Damage(this, Current_AttackData);
					}
				}
			}
		}
		else if(Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.타겟광역
			|| Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.타겟위치광역)
		{
			List<Unit_Base> List_cols = Make_Collision_List(Current_AttackData.Attack_Data);
			for(int i = 0; i < List_cols.Count; i++)
			{
				List_AttackedUnit.Add(List_cols[i]);
				
				if(Current_AttackData.Attack_Data.MultipleGapTime > 0)
				{
					List_AttackedUnitTime.Add(Current_AttackData.Attack_Data.MultipleGapTime);
				}
				List_cols[i].Set_Damage(this, Current_AttackData);
			}
		}
	}
	
	/// <summary>
	/// Collects living, non-waiting enemies not already hit whose body sphere overlaps the attack
	/// sphere around the chosen centre. Heroes also collect map objects other than the 폭팔물, 트랩 and
	/// 버프 styles.
	/// </summary>
	private List<Unit_Base> Make_Collision_List(Data_Attack data)
	{
		List<Unit_Base> List_cols = new List<Unit_Base>();
		
		// 광역공격 centres on Attack_Collision, and the overlap test uses Vector3.Distance against the
		// radius sum.
		if(data.HitType == Attack_Hit_Type.광역공격)
		{
			for(int i = 0; i < List_Enemys.Count; i++)
			{
				if(List_Enemys[i] == null || List_Enemys[i].IsDead == true || List_Enemys[i].IsWait == true)
					continue;
				
				if(List_AttackedUnit.IndexOf(List_Enemys[i]) == -1 && Vector3.Distance(List_Enemys[i].Body_Collision, Attack_Collision) < (Attack_ColliderRadius + List_Enemys[i].Body_Radius))
				{
					List_cols.Add(List_Enemys[i]);
				}
			}
			
			if(IsHero == true)
			{
				for(int i = 0; i < Manager_Stage.Instance.List_MapObjects.Count; i++)
				{
					
					if(Manager_Stage.Instance.List_MapObjects[i] == null || Manager_Stage.Instance.List_MapObjects[i].IsDead == true)
						continue;
					
					switch(Manager_Stage.Instance.List_MapObjects[i].Data.Style)
					{
					case MapObject_Style.폭팔물 :
						case MapObject_Style.트랩 :
						case MapObject_Style.버프 :
							continue;
					}
					
					if(List_AttackedUnit.IndexOf(Manager_Stage.Instance.List_MapObjects[i]) == -1 && 
						Vector3.Distance(Manager_Stage.Instance.List_MapObjects[i].Body_Collision, Attack_Collision) 
						< (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius))
					{
						List_cols.Add(Manager_Stage.Instance.List_MapObjects[i]);
					}
				}
			}
			
		}
		else if(data.HitType == Attack_Hit_Type.타겟광역)
		{
			// 타겟광역 first refreshes the centre to the watched target, then stops if that centre
			// lies beyond m_AttackDistance. Units are then tested around Target_Enemy's position,
			// or around Attack_Target_Position when there is no target.
			if(Enemy_Attacking_Target != null)
			{
				Attack_Target_Position = Enemy_Attacking_Target.transform.position;
			}
			
			if(Vector3.Distance(Attack_Target_Position, transform.position) > m_AttackDistance)
				return List_cols;
			
			for(int i = 0; i < List_Enemys.Count; i++)
			{
				if(List_Enemys[i] == null || List_Enemys[i].IsDead == true || List_Enemys[i].IsWait == true)
					continue;
				
				if(List_AttackedUnit.IndexOf(List_Enemys[i]) == -1)
				{
					if(Target_Enemy == null)
					{
						if((List_Enemys[i].Body_Collision - Attack_Target_Position).sqrMagnitude 
							< (Attack_ColliderRadius + List_Enemys[i].Body_Radius) * (Attack_ColliderRadius + List_Enemys[i].Body_Radius))
						{
							List_cols.Add(List_Enemys[i]);
						}
					}
					else if((List_Enemys[i].Body_Collision - Target_Enemy.transform.position).sqrMagnitude 
						< (Attack_ColliderRadius + List_Enemys[i].Body_Radius) * (Attack_ColliderRadius + List_Enemys[i].Body_Radius))
					{
						List_cols.Add(List_Enemys[i]);
					}
				}
			}
			
			if(IsHero == true)
			{
				for(int i = 0; i < Manager_Stage.Instance.List_MapObjects.Count; i++)
				{
					
					if(Manager_Stage.Instance.List_MapObjects[i] == null || Manager_Stage.Instance.List_MapObjects[i].IsDead == true)
						continue;
					
					switch(Manager_Stage.Instance.List_MapObjects[i].Data.Style)
					{
					case MapObject_Style.폭팔물 :
						case MapObject_Style.트랩 :
						case MapObject_Style.버프 :
							continue;
					}
					if(List_AttackedUnit.IndexOf(Manager_Stage.Instance.List_MapObjects[i]) == -1)
					{
						if(Target_Enemy == null)
						{
							if((Manager_Stage.Instance.List_MapObjects[i].Body_Collision - Attack_Target_Position).sqrMagnitude < (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius) * (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius))
							{
								List_cols.Add(Manager_Stage.Instance.List_MapObjects[i]);
							}
						}
						else if((Manager_Stage.Instance.List_MapObjects[i].Body_Collision - Target_Enemy.transform.position).sqrMagnitude < (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius) * (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius))
						{
							List_cols.Add(Manager_Stage.Instance.List_MapObjects[i]);
						}
					}
				}
			}
		}
		else if(data.HitType == Attack_Hit_Type.타겟위치광역)
		{
			// 타겟위치광역 uses only the snapshot taken in Play_Skill. The squared comparisons avoid a
			// square root: radii 1.2 and 0.6 compare against 3.24.
			for(int i = 0; i < List_Enemys.Count; i++)
			{
				if(List_Enemys[i] == null || List_Enemys[i].IsDead == true || List_Enemys[i].IsWait == true)				
					continue;
				
				if(List_AttackedUnit.IndexOf(List_Enemys[i]) == -1 && (List_Enemys[i].Body_Collision - Attack_Target_Position).sqrMagnitude < (Attack_ColliderRadius + List_Enemys[i].Body_Radius) * (Attack_ColliderRadius + List_Enemys[i].Body_Radius))
				{
					List_cols.Add(List_Enemys[i]);
				}
			}
			
			if(IsHero == true)
			{
				for(int i = 0; i < Manager_Stage.Instance.List_MapObjects.Count; i++)
				{
					
					if(Manager_Stage.Instance.List_MapObjects[i] == null || Manager_Stage.Instance.List_MapObjects[i].IsDead == true)
						continue;
					
					switch(Manager_Stage.Instance.List_MapObjects[i].Data.Style)
					{
					case MapObject_Style.폭팔물 :
						case MapObject_Style.트랩 :
						case MapObject_Style.버프 :
							continue;
					}
					
					if(List_AttackedUnit.IndexOf(Manager_Stage.Instance.List_MapObjects[i]) == -1 && (Manager_Stage.Instance.List_MapObjects[i].Body_Collision - Attack_Target_Position).sqrMagnitude < (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius) * (Attack_ColliderRadius + Manager_Stage.Instance.List_MapObjects[i].Body_Radius))
					{
						List_cols.Add(Manager_Stage.Instance.List_MapObjects[i]);
					}
				}
			}
		}
		
		return List_cols;
	}
	
	/// <summary>
	/// Static helper that compares summed squared differences with the squared radius sum. With a
	/// at the origin, b at (3, 0, 4) and radii 2 and 3, both sides are 25, so touching counts.
	/// </summary>
	public static bool CollisionCheck_CircleToCircle(Vector3 a, Vector3 b, float aRaidus, float bRadius)
	{
		if(Mathf.Pow(b.x - a.x, 2) + Mathf.Pow(b.y - b.y, 2) + Mathf.Pow(b.z - a.z, 2) <= Mathf.Pow(aRaidus + bRadius, 2))
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Applies reflected damage straight to HP, without the hit, crit, aggro or reflect steps, so a
	/// reflected hit cannot bounce back. Damage under 5 becomes a random 1 to 9.
	/// </summary>
	public override void Set_Damage_Reflect(Unit enemy, int nDamage)
	{
		if(IsDead == true)
		{
			UnityEngine.Debug.Log("이미 사망한 캐릭터");
			return;
		}
		
		if(nDamage < 5)
			nDamage = UnityEngine.Random.Range(1,10);
		
		Set_Change_HP(enemy, -nDamage);
		
		Manager_Effect.Create_Effect_Position(Effect_Type.Effect_000_평타히트, 
											 Body_Collision 
											 + new Vector3(UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius),
														             UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius), 
														             UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius)) 
												 * BattleData.UnitScale * 0.5f);
		
		// Death knock of (0, 3, 6) scaled by 0.8 to 1.2, applied only if nothing is already
		// pushing the body.
		if(BattleData.HP <= 0)
		{
			BattleData.HP = 0;
			
			if(vPhysicForce == Vector3.zero)
			{
				Vector3 vPos = new Vector3(0, 3, 6);
				Set_Physic(enemy.transform.position, vPos * UnityEngine.Random.Range(0.8f, 1.2f), 0.03f);
			}
			
			Manager_Stage.Instance.Set_Dead(this);
		}
		
		Manager_Resource.Instance.Set_ResourceDamage(this, Damage_Type.Damage_Refrect, nDamage, 1f);
	}
	
	/// <summary>
	/// Melee form, with no bullet.
	/// </summary>
	public override int Set_Damage(Unit_Base enemy, PlayData_Attack attack)
	{
		return Set_Damage(enemy, null, attack);
	}
	
	/// <summary>
	/// Resolves one hit on this unit and returns the damage, or 0 for a dead, invincible or missed
	/// target. The order is: hit roll, UI, base damage, raid tuning, skill scaling, defence, hit
	/// split, crit, combo and PvP factors, and HP change. Effects, push, aggro divided by the
	/// attacker's Hit_Count, death, retargeting, buffs, lifesteal and reflection follow.
	/// </summary>
	public override int Set_Damage(Unit_Base enemy, Control_Bullet bullet, PlayData_Attack attack)
	{
		// 죽은 캐릭터는 처리하지 않음
		if(Current_State == Unit_State.Dead)
		{
			return 0;
		}

		// Invincibility absorbs the whole hit before the hit roll.
		if(Get_Buff(Buff_Type.무적) != null)
		{
			Manager_Resource.Instance.Set_ResourceMessage(this, "무적!!", Color.yellow, 60, 0.8f);
			return 0;
		}
		// 대미지를 입는 유닛에 회피율을 이용한 대미지 계산시 계산값을 반환하고.
		int HIT_Chance = UnityEngine.Random.Range(0, 100000);
		// Hit roll on a 100000 scale. HITRate 95000 against 10 percent avoidance gives 85500, so
		// rolls above that miss, about 14.5 percent of the time.
		float fcalcAvoid = 1.0f - BattleData.Avoid_Chance;
		
		if(HIT_Chance > enemy.BattleData.HITRate * fcalcAvoid)
		{
			// 명중하지못했으므로 타격과 이펙트는 0으로 반환한다. - Miss 처리!
			// Damage값만 들어오므로 AllMiss처리는 공격자에서 처리한다.
			Manager_Resource.Instance.Set_ResourceMessage((Unit)enemy, "Miss!!", Color.blue, 30, 0.8f);
			return 0;
		}

		switch(Manager_Game.Instance.BattleType)
		{
		case Battle_Type.Boss_Raid:
		case Battle_Type.Guild_Raid:
			break;
		default:
			if(Control_UI == null)
			{
				if(Camp == Unit_Camp.OurTeam)
				{
					Control_UI = Instantiate(Manager_Resource.Instance.Prefab_UnitHeroUI) as Control_UnitUI;
				}
				else
				{
					Control_UI = Instantiate(Manager_Resource.Instance.Prefab_UnitEnemyUI) as Control_UnitUI;
				}
				Control_UI.Init(this);
			}
			break;
		}

		//		g_Critical Damage 계산
		int nDamage = 0;				// 최종 데미지
		float rDamage = 0.0f;			// 곱연산 대미지
		float extractDamage = 0.0f;		// 최종 대미지
		int CalcPierceDefense = 0;		// 관통력
		float enemyATK_Skill = 1.0f;			// 스킬 대미지
		
		// Defence after piercing: DEF 200 with Piercing 0.8 gives 160.
		CalcPierceDefense = (int)(BattleData.DEF * enemy.BattleData.Piercing);								// 상대방 관통력까지 계산된 방어력 구하기.
		rDamage = enemy.BattleData.ATK * attack.Attack_Data.Damage_Factor;
		// Base damage is ATK times Damage_Factor, 1000 × 1.5 = 1500, jittered by up to 10 percent
		// either way.
		extractDamage = rDamage + UnityEngine.Random.Range(rDamage * -0.1f, rDamage * 0.1f);
		
		// In raids, Boss_Control_Type 1 raises a hero defender's defence by 30 percent and cuts
		// damage taken by an enemy defender to 70 percent. Type 2 cuts a hero's defence to 30
		// percent and raises damage taken by an enemy by 30 percent.
		if(Manager_Game.Instance.BattleType == Battle_Type.Boss_Raid || Manager_Game.Instance.BattleType == Battle_Type.Guild_Raid)
		{
			// 보스한테 그로가 확실할때
			if(Manager_Stage.Instance.Boss_Control_Type == 1)
			{
				if(IsHero)
				{
					CalcPierceDefense = (int)(CalcPierceDefense * 1.3f);			// 영웅 방어력 30% 증가
				}
				else if(IsEnemy)
				{
					extractDamage = extractDamage * 0.7f;							// 보스 공격력 30% 감소
				}
			}
			// 보스한테 그로가 힘들 때
			else if(Manager_Stage.Instance.Boss_Control_Type == 2)
			{
				if(IsHero)
				{
					CalcPierceDefense = (int)(CalcPierceDefense * 0.3f);			// 영웅 방어력 감소
				}
				else if(IsEnemy)
				{
					extractDamage = extractDamage * 1.3f;							// 보스 공격력 30% 증가
				}
			}
		}
		
		//# [최종 대미지 스킬 대미지 계산]
		if(attack.Attack_Data.IsSkill)								// 스킬대미지 계산적용
		{
			// 상대 스킬 대미지와 나의 스킬 저항 처리
			extractDamage = extractDamage * enemy.BattleData.Skill_Damage;		//	상대방 스킬 특화 계산 공격력
			enemyATK_Skill = BattleData.Regist_Skill_Damage;					//	나의 스킬 특화 대미지 감쇼
		}
		
		// Defence curve of 400 / (400 + defence): 1500 against 160 gives 1071. The defender's
		// skill resistance multiplies this, then 30 percent of defence, 48, is subtracted, leaving
		// 1023 at resistance 1.
		nDamage = (int)(extractDamage * (400 / (float)(400 + CalcPierceDefense)));
		nDamage = (int)(nDamage * enemyATK_Skill);
		
		// Dividing by Hit_Count, next, spreads one attack's damage over its hits: 1023 over 3 hits
		// gives 341.
		nDamage -= (int)(CalcPierceDefense * 0.3f);
		
		// 2타 이상의 공격에 대해서 계산하기 위해서...
		nDamage = (int)((float)nDamage / (float)attack.Attack_Data.Hit_Count);
		
		//# [Critical] 크리티컬 처리 여부
		bool isCritical = false;
		// Crit roll on the same scale, against the attacker's Critical_Chance times the defender's
		// Critical_Chance_Def. A crit multiplies by Critical_Power plus Critical_Def, so 341 × 1.5
		// gives 511.
		int isCriticalStrike = UnityEngine.Random.Range(0, 100000);
		
		int nSC = (int)Mathf.RoundToInt((float)enemy.BattleData.Critical_Chance * (float)BattleData.Critical_Chance_Def);
		if(isCriticalStrike < nSC)			// 크리티컬 Power 확률
		{
			float CalcRCriticalPower = (float)enemy.BattleData.Critical_Power + (float)BattleData.Critical_Def;
			nDamage = (int)(nDamage * CalcRCriticalPower);
			isCritical = true;
		}
		
		// 콤보의 마지막 타가 아닌 일반 공격은 대미지 절반
		if(attack.Attack_Data.IsSkill == false)
		{
			// Normal attacks deal half damage unless the hit index, taken from the bullet when it
			// carries one, equals the attacker's Combo_Count.
			int nAttackIndex = enemy.Attack_Index;
			if(bullet != null && bullet.Attack_Index > 0)
				nAttackIndex = bullet.Attack_Index;
			
			if(nAttackIndex != enemy.Current_AttackData.Attack_Data.Combo_Count)
				nDamage = (int)(nDamage * 0.5f);
		}
		
		// PvP pairings cut damage to 80 percent, for example a 탱커 attacker against a 원거리딜러.
		if(Manager_Stage.Instance.BattleType == Battle_Type.Colosseum || Manager_Stage.Instance.BattleType == Battle_Type.Guild_Battle)
		{
			switch(enemy.BattleData.Base.UnitType)
			{
			case Unit_Type.탱커 :
				if(BattleData.Base.UnitType == Unit_Type.원거리딜러)
					nDamage = (int)(nDamage * 0.8f);
				break;
			case Unit_Type.근접딜러 :
				if(BattleData.Base.UnitType == Unit_Type.탱커)
					nDamage = (int)(nDamage * 0.8f);
				break;
			case Unit_Type.원거리딜러 :
				if(BattleData.Base.UnitType == Unit_Type.근접딜러)
					nDamage = (int)(nDamage * 0.8f);
				break;
			}		
		}
		
		// Only damaging attacks change HP here, with a floor of a random 2 to 9. Attacks with a
		// Damage_Factor of 0 or less apply no HP change and show no crit.
		if(attack.Attack_Data.Damage_Factor > 0)
		{
			if(nDamage <= 0)
				nDamage = UnityEngine.Random.Range(2,10);
			
			Set_Change_HP(enemy, -nDamage);
		}
		else
			isCritical = false;							// 회복류의 공격일 경우 Critical 표시 방지하기.
		
		SOUND_EFFECT ActionSound = SOUND_EFFECT.None;
		
		if(attack.Attack_Data.Damage_Factor > 0)
		{
			
			Damage_Type Type = Damage_Type.None;
			Effect_Type Fx = Effect_Type.None;
			// Crits shake the camera and spawn a jittered crit effect. Fx, the effect drawn below,
			// is the plain hit for normal hits and none for crits; an attack's own Damage_Effect
			// replaces it when battle effects are on in the user's settings.
			if(Camp == Unit_Camp.OurTeam)
			{
				// 영웅체크
				if(isCritical)
				{
					Manager_Stage.Instance.ControlCamera.SetShake(1);
					ActionSound = SOUND_EFFECT.D3_ZIC_ENEMY_CRITICAL;
					Manager_Effect.Create_Effect_Position(Effect_Type.Effect_001_크리티컬히트, 
							    Body_Collision 
						 + new Vector3(
						
							UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius),
							UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius), 
							UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius)) 
						 * BattleData.UnitScale * 0.5f);
					Type = Damage_Type.Hero_Critical;
				}
				else
				{
					
					ActionSound = SOUND_EFFECT.D3_ZIC_ENEMY_DAMAGE;
					Fx = Effect_Type.Effect_000_평타히트;
					Type = Damage_Type.Hero_Normal;
				}
			}
			else
			{
				if(isCritical)
				{
					Manager_Stage.Instance.ControlCamera.SetShake(1);
					Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_ZIC_ENEMY_CRITICAL, transform.position);
					Manager_Effect.Create_Effect_Position(Effect_Type.Effect_001_크리티컬히트, 
							    Body_Collision 
						 + new Vector3(
							UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius),
							UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius), 
							UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius)) 
						 * BattleData.UnitScale * 0.5f);
					Type = Damage_Type.Enemy_Critical;
				}
				else
				{
					ActionSound = SOUND_EFFECT.D3_ZIC_ENEMY_DAMAGE;
					Fx = Effect_Type.Effect_000_평타히트;
					Type = Damage_Type.Enemy_Normal;
				}
			}
			
			if(attack.Attack_Data.Damage_Effect != -1)
			{
				if(Document.UserData.Setup.OnBattle_Effect == true)
					Fx = (Effect_Type)attack.Attack_Data.Damage_Effect;
			}
			
			// With a custom damage sound, the default hit sound plays first, and ActionSound then
			// becomes the voice offset from D3_ZIC_MON_VO_DIE_BASIC, which plays next.
			if(attack.Attack_Data.Sound_Damage != -1)
			{
				Manager_Sound.Instance.PlaySound(ActionSound, transform.position);
				ActionSound = (SOUND_EFFECT)((int)SOUND_EFFECT.D3_ZIC_MON_VO_DIE_BASIC + attack.Attack_Data.Sound_Damage);
			}
			Manager_Sound.Instance.PlaySound(ActionSound, transform.position);
			
			if(Fx != Effect_Type.None && Fx != Effect_Type.Effect_Delete)
			{
				if(bullet != null) // Bullet의 좌표에서 피격 시킴.
					Manager_Effect.Create_Effect_Position(Fx, bullet.transform.position);
				else
					Manager_Effect.Create_Effect_Position(Fx, 
														 Body_Collision + new Vector3(UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius),
											                                          UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius), 
											                                          UnityEngine.Random.Range(-Control_Move.NavRadius, Control_Move.NavRadius)) 
													     * BattleData.UnitScale * 0.5f);
			}
			
			Manager_Resource.Instance.Set_ResourceDamage(this, Type, nDamage, 1);
		}

		////강제 이동은 명령어 허가시 이동이므로 TargetEnemy의 공격별로 달라짐
		bool isPushed = false;
		// Only Stage_Unit_Type values below 4 can be pushed, by attacks with a force or by any
		// skill. A positive Y force launches the unit into the float state.
		if((int)UnitType < 4)
		{
			if(attack.Attack_Data.PhysicForce != Vector3.zero || attack.Attack_Data.IsSkill == true)
			{
				// 위로 띄우는 공격일 경우 Float Mode 진입
				if(attack.Attack_Data.PhysicForce.y > 0)
				{
					Avatar.SetBool("IsFloat", true);
					Avatar.Play("hit_up");
					Set_Next_State(Unit_State.Damage);
				}
				
				// Knockback comes from the bullet's position when there is one, otherwise from the
				// attacker's.
				if(bullet != null)		// 블렛이 있을경우 넉백 방향은 총알로 정해지게 된다.
				{
					Set_Physic(bullet.transform.position, attack.Attack_Data.PhysicForce, attack.Attack_Data.PhysicTime);
				}
				else
				{
					Set_Physic(enemy.transform.position, attack.Attack_Data.PhysicForce, attack.Attack_Data.PhysicTime);
				}
				isPushed = true;
			}
		}	
		
		// An unpushed crit still nudges the target back, harder for non-player units (13) than for
		// player units (8). Stage and raid bosses also flinch, unless they are in a state from
		// RunAway to Skill.
		if(isPushed == false)
		{
			// 크리티컬은 밀리는 공격과 별도 호출 처리
			if(isCritical == true && attack.Attack_Data.PhysicForce == Vector3.zero)
			{
				if(Camp != Unit_Camp.OurTeam)
				{
					Set_Physic(enemy.transform.position, new Vector3(0, 0, 13), 0.02f);
				}
				else
				{
					Set_Physic(enemy.transform.position, new Vector3(0, 0, 8), 0.015f);
				}
				
				// 강제 이동, 공격 중에는 피격 상태로 바꾸지 않음.
				if(!(Unit_State.RunAway <= Current_State && Current_State <= Unit_State.Skill))
				{
					if(UnitType == Stage_Unit_Type.Enemy_Stage_Boss || UnitType == Stage_Unit_Type.Enemy_Raid_Boss)
					{
						Set_Next_State(Unit_State.Damage);
					}
				}
			}
		}
		
		// Aggro 데이터 전달
		Set_Aggro(enemy, Mathf.RoundToInt(attack.Attack_Data.Aggro / enemy.Current_AttackData.Attack_Data.Hit_Count));
		
		if(BattleData.HP <= 0)
		{
			BattleData.HP = 0;
			
			// Death knock as in Set_Damage_Reflect, with a longer push time;
			// Manager_Stage.Set_Dead then handles the death.
			if(vPhysicForce == Vector3.zero)
			{
				Vector3 vPos = new Vector3(0, 3, 6);
				Set_Physic(enemy.transform.position, vPos * UnityEngine.Random.Range(0.8f, 1.2f), 0.05f);
			}
			
			Manager_Stage.Instance.Set_Dead(this);
		}
		
		//		2014.5.7
		if(Target_Enemy == null && IsDead == false)
		{
			// A living unit with no target takes the attacker as its target and asks for Fight,
			// unless it is touch-moving. An idle living unit is retargeted to the attacker either
			// way.
			Set_TargetEnemy(enemy);
			if(Current_State != Unit_State.Move_Touch)
			{
				Set_Next_State(Unit_State.Fight);
			}
		}
		
		if(IsDead == false)
		{
			if(Current_State == Unit_State.Idle)
			{
				//Idle - > Fight
				Set_TargetEnemy(enemy);
				Set_Next_State(Unit_State.Fight);
			}
			
			// The attack's target buff is applied to a unit that survives.
			if(attack.Target_Buff != null && attack.Target_Buff.Type != Buff_Type.None)
			{
				Set_Buff(enemy, attack.Target_Buff); 
			}
			
			if(nDamage > 0)
			{
				// 상대방의 흡혈 이벤트 처리
				if(enemy.Get_Buff( Buff_Type.흡혈) != null)
				{
					// Lifesteal returns damage times Buff_Value to the attacker, at least 1: 500
					// damage at 0.1 heals 50.
					PlayData_Buff tBuff = enemy.Get_Buff( Buff_Type.흡혈);
					int tHP = (int)(nDamage * tBuff.Data.Buff_Value);
					if(tHP <= 0)
						tHP = 1;
					
					Manager_Resource.Instance.Set_ResourceDamage(enemy,
																 Damage_Type.BloodHP,
																 tHP, 0.5f);
					enemy.Set_Change_HP(this, tHP);
					
					Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_034_흡혈, this);
				}
			}
			
			
			//# [OverlayImage] Show Overlay Blood - 2014.09.19 추가
			if((nDamage >= BattleData.MaxHP * 0.05f) && (Manager_Game.Instance.BattleType == Battle_Type.Stage) && IsHero)
			{
				// Heroes in normal stages flash the damage overlay for hits of at least 5 percent
				// of maximum HP, which is 200 on 4000.
				Manager_BattleUI.Instance.Show_DamagedEffect(Team_Position);	// 팀 위치값을 그대로 인지 시킴으로 이로서 Left,Right,Center가 결정 되는 것임.
			}
			//#OverlayImage
			
			
			if(nDamage > 0)
			{
				// 나의 반사 데미지 계산 처리
				if(Get_Buff(Buff_Type.대미지반사) != null)
				{
					// Reflection sends damage times Buff_Value back through Set_Damage_Reflect,
					// truncated to an integer.
					PlayData_Buff tBuff = Get_Buff(Buff_Type.대미지반사);
					float tHP = nDamage * tBuff.Data.Buff_Value;
					enemy.Set_Damage_Reflect(this, (int)tHP);
				}
			}
		}
	
		// The value returned is the computed damage, even when the attack had no damage factor and
		// HP was not changed.
		return nDamage;
	}
}
