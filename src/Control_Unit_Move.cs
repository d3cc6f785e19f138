/*
 * Moves a unit through its NavMeshAgent, its Animator parameters and direct transform translation.
 * Init must run before InitData, which reads the unit's battle data to size the agent, set its
 * speed and choose an avoidance priority. Each frame, LateUpdate feeds the agent's velocity into
 * the Animator's Speed and the foot dust emitter, and in skill play mode 3 it moves the unit along
 * ActionDir by hand. FixedUpdate handles facing, jump arcs, physics pushes, the timed speed boost
 * and, for ally followers, walking to their formation slot. Leaders pass speed changes on to the
 * other units in MyGroup.
 */
using UnityEngine;

public class Control_Unit_Move : Master
{
	/// <summary>
	/// Base agent speed. Set_SpeedFactor turns it into the real speed as Speed times the factor,
	/// plus a tenth of OffsetDistance.
	/// </summary>
	public float Speed = 5f;

	public float SpeedFactor = 1f;

	/// <summary>
	/// Set once the 2.2 boost is active; Set_SpeedDown clears it.
	/// </summary>
	public bool IsSpeedUp = false;

	public Unit unit;

	public bool IsMove = false;

	/// <summary>
	/// With skill play type 3, makes LateUpdate translate the unit along ActionDir itself instead
	/// of leaving the movement to the agent.
	/// </summary>
	public bool IsActionMove = false;

	public bool IsGroupMove = false;

	public Vector3 ActionDir = Vector3.zero;

	/// <summary>
	/// Countdown in seconds until the speed boost. Set_SpeedDown resets it to 1.2 in the lobby and
	/// 0.05 elsewhere.
	/// </summary>
	public float Left_MoveSpeedUpTime = 1.6f;

	private NavMeshAgent NavAgent;

	/// <summary>
	/// Local velocity of the Avatar's jump arc. A non-zero y starts the airborne branch in
	/// FixedUpdate, which applies a gravity of 25.
	/// </summary>
	public Vector3 Vec3Jump = Vector3.zero;

	public bool IsStart = false;

	public bool CanMove = true;

	/// <summary>
	/// Formation slot relative to the leader, turned by the leader's rotation before use.
	/// </summary>
	public Vector3 GroupOffset;

	/// <summary>
	/// Resting local height of the Avatar; jumps land back on it.
	/// </summary>
	public float OffsetY = 0f;

	public bool IsFloat = false;

	public Quaternion LookRot = Quaternion.identity;

	/// <summary>
	/// Avoidance priority that Set_NavPriority() restores. In Unity, agents with higher numbers
	/// give way to agents with lower ones.
	/// </summary>
	public int Start_Priority = 0;

	/// <summary>
	/// Each unit of this distance adds 0.1 to the agent speed in Set_SpeedFactor, so 20 adds 2.
	/// </summary>
	public float OffsetDistance = 0f;

	public Transform LookAtTransform;

	public float NavHeight
	{
		get
		{
			return NavAgent.height;
		}
		set
		{
			NavAgent.height = value;
		}
	}

	public float NavRadius
	{
		get
		{
			return NavAgent.radius;
		}
		set
		{
			NavAgent.radius = value;
		}
	}

	public bool NavHasPath
	{
		get
		{
			return NavAgent.hasPath;
		}
	}

	public float NavStopDistance
	{
		get
		{
			return NavAgent.stoppingDistance;
		}
		set
		{
			NavAgent.stoppingDistance = value;
		}
	}

	/// <summary>
	/// Finds the Unit component on demand if none was assigned, so the Animator can be reached even
	/// before Init.
	/// </summary>
	private global::UnityEngine.Animator Avatar
	{
		get
		{
			if (unit == null)
			{
				unit = GetComponent<Unit>();
			}
			return unit.Avatar;
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Must run before InitData or any member that touches NavAgent, because those use the agent
	/// fetched here without checking it.
	/// </summary>
	public void Init(Unit myUnit)
	{
		unit = myUnit;
		NavAgent = GetComponent<NavMeshAgent>();
	}

	public void InitData()
	{
		NavRadius = unit.BattleData.Base.Nav_Radius;
		NavAgent.angularSpeed = 720f;
		Set_SpeedFactor(1f);
		Make_FootDustEffect();
		NavAgent.height = unit.BattleData.Base.Nav_Height;
		OffsetY = unit.BattleData.Base.Nav_Offset;
		// Only a positive offset lifts the Avatar; zero or a negative value leaves its local
		// position as it is.
		if (0f < OffsetY)
		{
			Avatar.transform.localPosition = new Vector3(0f, OffsetY, 0f);
		}
		// An acceleration this high makes the agent reach its set speed almost at once.
		NavAgent.acceleration = 100000f;
		// Enemies get 70. For allies it depends on the battle type: the default case with
		// Team_Position 3 gives 30 + 6 = 36, and raids with AttackDistance 7.5 give 20 + 7 = 27
		// because the cast truncates.
		if (unit.IsEnemy)
		{
			Start_Priority = 70;
		}
		else
		{
			switch (Manager_Game.Instance.BattleType)
			{
			case global::Battle_Type.Tower:
			case global::Battle_Type.Colosseum:
			case global::Battle_Type.Guild_Battle:
				Start_Priority = 30;
				break;
			case global::Battle_Type.Boss_Raid:
			case global::Battle_Type.Guild_Raid:
				Start_Priority = 20 + (int)unit.AttackDistance;
				break;
			default:
				Start_Priority = 30 + unit.Team_Position * 2;
				break;
			}
		}
		// Boss unit types override whatever priority was chosen above, whatever their camp.
		if (unit.UnitType == global::Stage_Unit_Type.Enemy_Raid_Boss)
		{
			Start_Priority = 0;
		}
		else if (unit.UnitType == global::Stage_Unit_Type.Enemy_Stage_Boss)
		{
			Start_Priority = 15;
		}
		Set_NavPriority(Start_Priority);
		NavAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
	}

	/// <summary>
	/// Only allies get foot dust, spawned 0.05 above the unit. LateUpdate switches its emitter on
	/// and off.
	/// </summary>
	private void Make_FootDustEffect()
	{
		if (unit.Camp == Unit_Camp.OurTeam)
		{
			unit.Effect_FootDust = Manager_Effect.Create_Effect_Unit(global::Effect_Type.Effect_005_발자국, unit, base.transform.position + new Vector3(0f, 0.05f, 0f));
		}
	}

	/// <summary>
	/// False until Init has found a NavMeshAgent.
	/// </summary>
	public bool HaveNavAgent
	{
		get
		{
			if (NavAgent == null)
			{
				return false;
			}
			return true;
		}
	}

	public Vector3 Get_NavVelocity()
	{
		return NavAgent.velocity;
	}

	/// <summary>
	/// Restores the priority computed in InitData after a temporary change.
	/// </summary>
	public void Set_NavPriority()
	{
		Set_NavPriority(Start_Priority);
	}

	public void Set_NavPriority(int nPriority)
	{
		NavAgent.avoidancePriority = nPriority;
	}

	public void Set_WalkableLayer(int nLayer)
	{
		if (HaveNavAgent)
		{
			NavAgent.walkableMask = nLayer;
		}
	}

	public void Set_NavEnable(bool isEnable)
	{
		NavAgent.enabled = isEnable;
	}

	/// <summary>
	/// Ignored while the agent is disabled, so a destination given then is lost.
	/// </summary>
	public void Set_Move(Vector3 targetPos)
	{
		if (NavAgent.enabled)
		{
			NavAgent.SetDestination(targetPos);
		}
	}

	/// <summary>
	/// Setting the destination to the current position and zeroing the Animator Speed stops both
	/// the path and the run animation. While the agent is disabled nothing happens, and IsMove
	/// keeps its value.
	/// </summary>
	public void Stop_Move()
	{
		if (NavAgent.enabled)
		{
			IsMove = false;
			NavAgent.SetDestination(base.transform.position);
			NavAgent.stoppingDistance = 1f;
			NavAgent.Stop(false);
			Avatar.SetFloat("Speed", 0f);
		}
	}

	/// <summary>
	/// Ends the boost: leaders return to factor 1 and others to 1.2. Outside Tower battles a leader
	/// also calls this on every living member of MyGroup except itself; skipping itself keeps the
	/// call from recursing forever.
	/// </summary>
	public void Set_SpeedDown()
	{
		if (Manager_Game.Instance.BattleType == Battle_Type.Lobby)
		{
			Left_MoveSpeedUpTime = 1.2f;
		}
		else
		{
			Left_MoveSpeedUpTime = 0.05f;
		}
		IsSpeedUp = false;
		if (unit.IsLeader)
		{
			Set_SpeedFactor(1f);
		}
		else
		{
			Set_SpeedFactor(1.2f);
		}
		if (Manager_Game.Instance.BattleType == Battle_Type.Tower)
		{
			return;
		}
		if (unit.IsLeader)
		{
			for (int i = 0; i < unit.MyGroup.Count; i++)
			{
				if (!(unit.MyGroup[i] == null) && !unit.MyGroup[i].IsDead && !(unit.MyGroup[i] == unit))
				{
					unit.MyGroup[i].Control_Move.Set_SpeedDown();
				}
			}
		}
	}

	/// <summary>
	/// Boosts only this unit; callers loop over the group themselves.
	/// </summary>
	public void Set_SpeedUp()
	{
		IsSpeedUp = true;
		Set_SpeedFactor(2.2f);
	}

	/// <summary>
	/// Keeps the target so that FixedUpdate goes on turning toward it each step.
	/// </summary>
	public void LookAt(Transform trans)
	{
		LookAtTransform = trans;
		LookRot = Quaternion.LookRotation(trans.position - base.transform.position);
	}

	private void LateUpdate()
	{
		if (Manager_Stage.Instance == null || unit.IsUI)
		{
			return;
		}
		if (Avatar != null)
		{
			// While the stage is warping, the run animation and dust are forced off whatever the
			// velocity.
			if (Manager_Stage.Instance.State == Stage_State.Warping)
			{
				Avatar.SetFloat("Speed", 0f);
				if (unit.Effect_FootDust != null)
				{
					unit.Effect_FootDust.GetComponentInChildren<ParticleEmitter>().emit = false;
				}
			}
			else
			{
				Avatar.SetFloat("Speed", NavAgent.velocity.magnitude);
				if (unit.Effect_FootDust != null)
				{
					// A squared speed under 32 means a speed below about 5.66, so dust shows only
					// at a run, and no square root is needed.
					if (NavAgent.velocity.sqrMagnitude < 32f)
					{
						unit.Effect_FootDust.GetComponentInChildren<ParticleEmitter>().emit = false;
					}
					else
					{
						unit.Effect_FootDust.GetComponentInChildren<ParticleEmitter>().emit = true;
					}
				}
			}
		}
		// The Animator updates above still run while paused or before the stage starts; only the
		// movement below is gated.
		if (Manager_Stage.IsPause || !Manager_Stage.Instance.IsStart || unit == null)
		{
			return;
		}
		if (!CanMove)
		{
			NavAgent.speed = 0f;
		}
		else if (Manager_Game.Instance.State == Game_State.MainMenu)
		{
			Avatar.transform.localPosition = new Vector3(0f, OffsetY, 0f);
		}
		else if (Manager_Stage.Instance.Game_SkillPlayType == 3 && unit.Current_State != Unit_State.Attack && unit.Current_State != Unit_State.Skill && IsActionMove)
		{
			// The transform is moved directly here: Move_Speed 4, factor 2.2 and a 0.02 s frame
			// move it 0.176 along ActionDir.
			float move_Speed = unit.BattleData.Move_Speed;
			if (!IsSpeedUp)
			{
				// Counts down with the stage's DeltaTime. At zero, this unit and every living
				// member of MyGroup, itself included, switch to the boost.
				Left_MoveSpeedUpTime -= Manager_Stage.DeltaTime;
				if (Left_MoveSpeedUpTime <= 0f)
				{
					Set_SpeedUp();
					for (int i = 0; i < unit.MyGroup.Count; i++)
					{
						if (!(unit.MyGroup[i] == null) && !unit.MyGroup[i].IsDead)
						{
							unit.MyGroup[i].Control_Move.Set_SpeedUp();
						}
					}
				}
			}
			base.transform.Translate(ActionDir * move_Speed * SpeedFactor * Manager_Stage.DeltaTime, Space.World);
			Avatar.SetFloat("Speed", unit.BattleData.Move_Speed);
		}
	}

	/// <summary>
	/// Speed 5, factor 2.2 and OffsetDistance 20 give 5*2.2 + 2 = 13. The Animator receives the
	/// bare factor.
	/// </summary>
	public void Set_SpeedFactor(float fFactor)
	{
		NavAgent.speed = Speed * fFactor + OffsetDistance * 0.1f;
		SpeedFactor = fFactor;
		Avatar.SetFloat("SpeedFactor", SpeedFactor);
	}

	private void FixedUpdate()
	{
		if (Manager_Stage.Instance == null || Manager_Stage.IsPause || !Manager_Stage.Instance.IsStart)
		{
			return;
		}
		// Zeroing the speed here does not end the step, so facing, jumps and pushes still run.
		if (!CanMove)
		{
			NavAgent.speed = 0f;
		}
		if (unit == null)
		{
			return;
		}
		if (Manager_Game.Instance.State == Game_State.MainMenu)
		{
			Avatar.transform.localPosition = new Vector3(0f, OffsetY, 0f);
			return;
		}
		// Turns toward the target faster while attacking or casting (rate 12) than otherwise (rate
		// 4), both scaled by the stage's fixed step.
		if (LookAtTransform != null)
		{
			LookRot = Quaternion.LookRotation(LookAtTransform.position - base.transform.position);
			if (unit.Current_State == Unit_State.Attack || unit.Current_State == Unit_State.Skill)
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, LookRot, 12f * Manager_Stage.FixedDeltaTime);
			}
			else
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, LookRot, 4f * Manager_Stage.FixedDeltaTime);
			}
		}
		// Airborne while a jump velocity is pending or the Avatar sits above its rest height. With
		// Vec3Jump.y 10 and a 0.02 step, the Avatar rises 0.2 and loses 0.5 of velocity per step,
		// so it lands after about 0.8 s.
		if (Vec3Jump.y != 0f || Avatar.transform.localPosition.y > OffsetY)
		{
			Avatar.SetBool("IsFloat", true);
			IsFloat = true;
			if (Avatar == null)
			{
				return;
			}
			Avatar.transform.localPosition += Vec3Jump * Manager_Stage.FixedDeltaTime;
			Vec3Jump += new Vector3(0f, -25f, 0f) * Manager_Stage.FixedDeltaTime;
			// On landing it snaps back to rest height, and physics is released only if PhysicTime
			// has already run out.
			if (Avatar.transform.localPosition.y <= OffsetY)
			{
				Vec3Jump = Vector3.zero;
				Avatar.transform.localPosition = new Vector3(0f, OffsetY, 0f);
				IsFloat = false;
				Avatar.SetBool("IsFloat", false);
				if (unit.PhysicTime <= 0f)
				{
					unit.Release_Physic();
				}
			}
		}
		// PhysicTime counts down every step, even when no force is applied.
		unit.PhysicTime -= Manager_Stage.FixedDeltaTime;
		// A non-zero PhysicForce moves the transform in world space. Physics is released once the
		// time has expired and the Avatar is back down.
		if (unit.PhysicForce != Vector3.zero)
		{
			base.transform.Translate(unit.PhysicForce * Manager_Stage.FixedDeltaTime, Space.World);
			y = OffsetY;
			if (unit.PhysicTime <= 0f && Avatar.transform.localPosition.y <= OffsetY)
			{
				unit.Release_Physic();
			}
		}
		// Leaders count down toward the boost while moving to an enemy with no boost yet, and
		// always in Move_MapWarp or Skill. When the time runs out, the boost is copied to each
		// living group member.
		if (unit.IsLeader && ((!IsSpeedUp && NavAgent.velocity.magnitude > 0f && unit.Current_State == Unit_State.Move_Enemy) || unit.Current_State == Unit_State.Move_MapWarp || unit.Current_State == Unit_State.Skill))
		{
			Left_MoveSpeedUpTime -= Manager_Stage.FixedDeltaTime;
			if (Left_MoveSpeedUpTime < 0f)
			{
				IsSpeedUp = true;
				Set_SpeedFactor(2.2f);
				if (unit.IsLeader)
				{
					for (int i = 0; i < unit.MyGroup.Count; i++)
					{
						if (!(unit.MyGroup[i] == null) && !unit.MyGroup[i].IsDead)
						{
							unit.MyGroup[i].Control_Move.IsSpeedUp = true;
							unit.MyGroup[i].Control_Move.Set_SpeedFactor(2.2f);
						}
					}
				}
			}
		}
		// Idle and RunAway units get no speed or follow handling.
		if (unit.Current_State == Unit_State.Idle || unit.Current_State == Unit_State.RunAway)
		{
			return;
		}
		if (unit.Camp == Unit_Camp.OurTeam)
		{
			if (unit.MyLeader == null)
			{
				return;
			}
			if (unit.IsLeader)
			{
				// Leaders use Speed times SpeedFactor, without the OffsetDistance term that
				// Set_SpeedFactor adds.
				NavAgent.speed = Speed * SpeedFactor;
			}
			else
			{
				if (unit.Current_State == Unit_State.Idle && unit.IsFormation)
				{
					OffsetDistance = Vector3.Distance(unit.MyLeader.transform.position + unit.MyLeader.transform.rotation * GroupOffset, base.transform.position);
					if (OffsetDistance > 100f)
					{
						IsMove = true;
					}
				}
				// A controlled formation member more than 100 from its leader is switched to
				// Follow_Leader instead of moving this step.
				if (unit.IsControl && unit.IsFormation && unit.Current_State != Unit_State.Move_Touch && unit.Current_State != Unit_State.Follow_Leader && unit.Distance_Leader > 100f)
				{
					unit.Set_Next_State(Unit_State.Follow_Leader);
				}
				else
				{
					// Followers choose a new speed and destination only while IsMove is set.
					if (!IsMove)
					{
						return;
					}
					// Follower speed factors: 2.2 while boosted, 1.5 in Move_Enemy, 2 in Fight or
					// Skill, and 1 otherwise.
					if (IsSpeedUp)
					{
						Set_SpeedFactor(2.2f);
					}
					else if (unit.Current_State == Unit_State.Move_Enemy)
					{
						if (unit.IsLeader)
						{
							if (IsSpeedUp)
							{
								Set_SpeedFactor(2.2f);
							}
							else
							{
								Set_SpeedFactor(1f);
							}
						}
						else
						{
							Set_SpeedFactor(1.5f);
						}
					}
					else if (unit.Current_State == Unit_State.Fight || unit.Current_State == Unit_State.Skill)
					{
						if (unit.IsLeader)
						{
							Set_SpeedFactor(1.3f);
						}
						else
						{
							Set_SpeedFactor(2f);
						}
					}
					else
					{
						Set_SpeedFactor(1f);
					}
					// In Follow_Leader, a 0.1 stopping distance lets the follower settle on its
					// slot, which is the leader's position plus GroupOffset turned by the leader's
					// rotation. Unless the leader has IsGroupMove set, IsMove is cleared, so the
					// path is set only once.
					if (unit.IsFormation && unit.Current_State == Unit_State.Follow_Leader)
					{
						NavAgent.stoppingDistance = 0.1f;
						if (unit.MyLeader.IsGroupMove)
						{
							Set_Move(unit.MyLeader.transform.position + unit.MyLeader.transform.rotation * GroupOffset);
						}
						else
						{
							Set_Move(unit.MyLeader.transform.position + unit.MyLeader.transform.rotation * GroupOffset);
							IsMove = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws a line in the editor from the unit to its look target.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (LookAtTransform != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine(base.transform.position, LookAtTransform.position);
		}
	}
}
