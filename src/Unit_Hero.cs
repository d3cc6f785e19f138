/*
 * Player hero unit built on a per-state handler scheme (Name_Enter, Name_Update, Name_Exit). Init
 * decides from the battle type whether the hero keeps formation. LateUpdate runs only while the
 * stage is playing, unpaused and started. It caches animator states, refreshes the squared leader
 * distance, ticks the attack delay, calls the current state's update, then applies a reserved
 * state once Reserved_Frame reaches zero. The state handlers choose targets through Manager_Stage
 * and compare Distance_Enemy against AttackDistance and Global.SightRange. They move between Idle,
 * Follow_Leader, Move_Enemy, Fight and the movement states only by reserving them with
 * Set_Next_State. Leaders and non-formation heroes find targets themselves, while formation
 * followers copy the leader's target or fall back to Follow_Leader.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
/**
 *	@Class   Unit_Hero
 *	@brief 	플레이어 공통객체
 */
public class Unit_Hero : Unit
{
	//---------------------------------------
	/**
	 *	@Class  	init
	 *	@brief 		초기화
	 */
	public override void Init(bool isUI)
	{
		// Base setup runs first. Battle types not listed below leave IsFormation at whatever value
		// it already had.
		base.Init(isUI);

		switch (Manager_Game.Instance.BattleType)
		{
		case Battle_Type.Stage:
		case Battle_Type.Tower:
		case Battle_Type.Time_Attack:
		case Battle_Type.Daily_Dungeon:
		case Battle_Type.Infinity_Dungeon:
			{
				IsFormation = true;
			}
			break;
		case Battle_Type.Boss_Raid:
		case Battle_Type.Colosseum:
		case Battle_Type.Guild_Raid:
		case Battle_Type.Guild_Battle:
			{
				IsFormation = false;
			}
			break;
		}
	}

	//-------------------------------------------------------------------------
	protected 	override void	Dead_End_Enter()
	{
		// Navigation is switched off once the death animation has finished.
		Control_Move.Set_NavEnable(false);
	}	
	


	//-------------------------------------------------------------------------
	protected	override void Dead_End_Update()
	{
		// 생존 시 효과가 적용되지 않었을때 처리
		if (vPhysicForce == Vector3.zero)	Control_Move.Set_NavEnable(false);
	}
	



	//-------------------------------------------------------------------------
	protected	override void	Dead_Enter()
	{
		// Clears the vertical offset and halts movement as soon as the hero dies.
		Control_Move.OffsetY = 0;		
		Control_Move.Stop_Move();
	}	
	

	//-------------------------------------------------------------------------
	protected	override void Dead_Update()
	{
		
    
        // Waits until the animator is actually in the die state before reserving Dead_End.
        if (curState.IsName("Base Layer.die"))  
		{
			Set_Next_State(Unit_State.Dead_End);
		}
	}		
	

	//-------------------------------------------------------------------------
	/**
	 *	@Class  	CheckDistance
	 *	@brief 		리더와의 거리체크
	 */
	public override void CheckDistance()
	{
		// Without a leader, Distance_Leader keeps its previous value.
		if (MyLeader == null) return;

		// Squared distance with no square root. For example, being 3 units apart on x and 4 on z
		// gives 25.
		Distance_Leader = Vector3.SqrMagnitude(MyLeader.transform.position -transform.position );
	}	

	//-------------------------------------------------------------------------
	private static Unit_Hero ConvertToHero( Unit unit )
	{
		// A plain cast, so a Unit that is not a Unit_Hero throws InvalidCastException.
		return ( Unit_Hero )unit;
	}

	//-------------------------------------------------------------------------
	private	void		Follow_Leader_Enter()
	{
		// Drops any target and sets Distance_Enemy to 200 as a placeholder, so the range checks in
		// Follow_Leader_Update do not fire until a real distance is read.
		Set_TargetEnemy(null);
		
		Distance_Enemy			= 200f;
		
		Avatar.SetBool("IsAttack", false);
		
		
		Control_Move.IsMove = true;
	}	
	

	/**
	 *	@Class   Follow_Leader_Update
	 *	@brief 	매 프레임단위로 갱신.	
	 */
	private	void	Follow_Leader_Update()
	{
        if (IsControl || !IsFormation)      // 조종캐릭은 주변에 가까운적을 찾아 뛰어간다.
        {
            // 공격할 적이 없으면 가장가까운 적을찾는다.
            if (Target_Enemy == null)
            {
                // When a target is found, the hero goes to Idle, whose update does the range
                // checks and picks Fight or Move_Enemy.
                Set_TargetEnemy(Manager_Stage.Instance.Find_NearFightingEnemy(this));

                if (Target_Enemy != null)
                {
                    Set_Next_State(Unit_State.Idle);
                }
            }
        }
        //-----------------------------------------
        //        추격모드
        //-----------------------------------------
        else if (MyLeader.Current_State == Unit_State.Fight
            || MyLeader.Current_State == Unit_State.Move_Enemy
            || MyLeader.Current_State == Unit_State.Move_Manual)
        {
            // In chase mode the follower takes the leader's target every frame instead of
            // searching for one.
            Set_TargetEnemy(MyLeader.Target_Enemy);

            if (Target_Enemy != null)
            {
                if (Target_Enemy.UnitType == Stage_Unit_Type.Map_Object)
                {
                    // For map objects the distance is a squared world distance; the map object's
                    // own LateUpdate writes the same squared value.
                    Distance_Enemy = Vector3.SqrMagnitude(transform.position - Target_Enemy.transform.position);
                }
                else
                {
                    // For units, the distance comes from the target's List_EnemyInfos entry at
                    // this hero's Team_Position.
                    Distance_Enemy = Target_Enemy.List_EnemyInfos[Team_Position].Distance;
                }
            }

            // 리더가 싸우고 있을 경우
            if (MyLeader.Current_State == Unit_State.Fight)
            {
                if (Target_Enemy == null)
                {
                    // 싸우고 있을 경우 추격은 공격할 대상이 없으면 리더의 대상자를 공격
                    Set_TargetEnemy(MyLeader.Target_Enemy);
                }

                // While the leader fights, followers always reserve Move_Enemy, whatever their own
                // distance is.
                Set_Next_State(Unit_State.Move_Enemy);
            }
            // 리더가 도망가다 따라잡을 수 있는 거리일 경우
            else if (Distance_Enemy < AttackDistance)
            {
                if (Target_Enemy == null)
                {
                    Set_TargetEnemy(MyLeader.Target_Enemy);
                }

                // When the leader is only moving, a follower joins in only if its target is
                // already inside AttackDistance. Otherwise it keeps following.
                Set_Next_State(Unit_State.Move_Enemy);
                
            }

            
        }

	}	

	



	//-------------------------------------------------------------------------
	private	void		Idle_Enter()
	{
		// Same reset as Follow_Leader_Enter, and the hero also stops in place.
		Set_TargetEnemy(null);
		
		Distance_Enemy			= 200f;
		
		Avatar.SetBool("IsAttack", false);
		
		Control_Move.Stop_Move();
	}	
		
    
	/// <summary>
	/// Three branches: leaders and non-formation heroes, the player-controlled hero, and formation
	/// followers. Only AI heroes reserve Fight or Move_Enemy from here.
	/// </summary>
	private	void	Idle_Update()
	{
        //-----------------------------------------
        //		현재 캐릭터가 리더 이거나, 동적인 팀이다. 
        //-----------------------------------------
        if (IsLeader || !IsFormation)
		{
			if (Target_Enemy == null)
			{

				// An AI leader looks for a moving enemy. If it finds none outside Tower battles,
				// it heads for the map warp, but only while the stage runs its next-zone process
				// and is not already Clear.
				if (IsAI)
				{
					// 타겟을 정했음.(이동몹)
					Set_TargetEnemy( Manager_Stage.Instance.Find_MoveEnemy(this) );

					// 대상이 있으면  쫓아가라.
					if (Target_Enemy != null)
					{
						Set_Next_State(Unit_State.Move_Enemy);
					}
					// 대상이 없으면 워프 포탈 으로 이동하라.
					else if (Manager_Game.Instance.BattleType != Battle_Type.Tower)
					{
						
						///조건 추가됨. 스테이지 클리어(Manager_Stage.Instance.StageStatus == Stage_State.Clear) 시에는 다음 구역으로 이동하지 않음
						if(Manager_Stage.Instance.IsNextZoneProcess == true)
						{
							Debug.Log("Set move map warp");

							if (Manager_Stage.Instance.StageStatus != StagePlay_Status.Clear)
							{
								Set_Next_State(Unit_State.Move_MapWarp);
							}
						}
					}
				}
				else
				{
                    if (Manager_Stage.Instance.Find_MoveEnemy(this) == null)    { }

                    // 타겟을 정했음.
					Set_TargetEnemy( Manager_Stage.Instance.Find_NearFightingEnemy(this) );
		
				}

			}
			
			// The distance is refreshed every frame while a target exists, even when the target
			// was kept from an earlier frame.
			if (Target_Enemy != null)
			{
                if (Target_Enemy.UnitType == Stage_Unit_Type.Map_Object)
                {
                    Distance_Enemy = Vector3.SqrMagnitude(transform.position - Target_Enemy.transform.position);
                }
                else
                {
                    Distance_Enemy = Target_Enemy.List_EnemyInfos[Team_Position].Distance;
                }


				if (IsAI)
				{
					//-----------------------------------------
					//		캐릭터가 공격 사거리 내면 공격
					//-----------------------------------------		
					if  ( Distance_Enemy <= AttackDistance )
					{
						Set_Next_State(Unit_State.Fight);
					}
					else if (Distance_Enemy <= Global.SightRange )
					{

						Set_Next_State(Unit_State.Move_Enemy);
					}
				}
			}
		}
        //-----------------------------------------
        //        조종 캐릭터 이거나
        //-----------------------------------------
        else if (IsControl)
		{
			
            // The controlled hero only ever targets the nearest fighting enemy and never goes to
            // the warp.
            if (Target_Enemy == null)
            {
                // 타겟을 정했음.
                Set_TargetEnemy( Manager_Stage.Instance.Find_NearFightingEnemy(this) );

            }

            if (Target_Enemy != null)
            {
                if (Target_Enemy.UnitType == Stage_Unit_Type.Map_Object)
                {
                    Distance_Enemy = Vector3.SqrMagnitude(transform.position - Target_Enemy.transform.position);
                }
                else
                {
                    Distance_Enemy = Target_Enemy.List_EnemyInfos[Team_Position].Distance;
                }
				
				if (IsAI)
				{
					//-----------------------------------------
					//		캐릭터가 공격 사거리 내면 공격
					//-----------------------------------------		
					if  ( Distance_Enemy <= AttackDistance )
					{
						Set_Next_State(Unit_State.Fight);
					}
					else if (Distance_Enemy <= Global.SightRange )
					{
						Set_Next_State(Unit_State.Move_Enemy);
					}
				}
				
			}
		}
		else 
		{
			// In this branch the hero is a formation follower, neither leader nor controlled. It
			// picks the nearest fighting enemy, or with no target it returns to Follow_Leader,
			// since IsFormation is always true here.
			if (Target_Enemy == null) 
			{
				// 타겟을 정했음.
				Set_TargetEnemy( Manager_Stage.Instance.Find_NearFightingEnemy(this) );
			}
		

			
			if (Target_Enemy != null)
            {
                if (Target_Enemy.UnitType == Stage_Unit_Type.Map_Object)
                {
                    Distance_Enemy = Vector3.SqrMagnitude(transform.position - Target_Enemy.transform.position);
                }
                else
                {
                    Distance_Enemy = Target_Enemy.List_EnemyInfos[Team_Position].Distance;
                }
				

				if (IsAI)
				{
					//-----------------------------------------
					//		캐릭터가 공격 사거리 내면 공격
					//-----------------------------------------			
	
					if  ( Distance_Enemy <= AttackDistance )
					{
						Set_Next_State(Unit_State.Fight);
					}
					else if (Distance_Enemy <= Global.SightRange )
					{
						
						Set_Next_State(Unit_State.Move_Enemy);
					}
					
				}


			}
			else if (IsFormation)
			{
				Set_Next_State(Unit_State.Follow_Leader);
			}
		}
	}
    

	//-------------------------------------------------------------------------
	private	void		Move_MapWarp_Enter()
	{
		// A stop distance of 0 lets the hero reach the warp point exactly. Move_MapWarp_Exit sets
		// it to 1 on leaving.
		Control_Move.NavStopDistance= 0f;
		

		Field_Event					warp;
		

		
		
		// If the current zone has no warp, no move target is set and the hero stays where it is in
		// this state.
		warp	=	Manager_Stage.Instance.Find_CurrentZoneWarp();
		if (warp != null)
		{
			Set_MoveTargetPosition(warp.transform.position, true);		// Warp 포지션을 요청한다
		}

	}	
	private	void		Move_MapWarp_Exit()
	{
		Control_Move.NavStopDistance = 1f;
	}	





	//-------------------------------------------------------------------------
	private	void		Move_Enemy_Enter()
	{
		// A missing or dead target sends the hero straight back to Idle instead of moving.
		if (Target_Enemy != null && !Target_Enemy.IsDead )		
		{
			Set_MoveTargetPosition(Get_EnemyPosition(), true);				// 땅바닥의 포지션을 알려줌
		}
		else 
		{
			Set_Next_State(Unit_State.Idle);
		}
				
	}	


	//-------------------------------------------------------------------------
	private	void		Move_Enemy_Update()
	{
		// Losing the target at any point reserves Idle. The distance checks below run only while a
		// target is still set.
		if (Target_Enemy == null) 
		{
			Set_Next_State(Unit_State.Idle);
		}
		else 
		{
			// Colosseum and Guild_Battle skip the periodic retargeting entirely.
			switch (Manager_Stage.Instance.BattleType)
			{
			case Battle_Type.Colosseum:
			case Battle_Type.Guild_Battle:
				//-----------------------------------------
				//		보스 레이드에서는 보스앞 지역을 초점을 맞춘다.
				//-----------------------------------------		
				break;
			default  :
				// The leader's retarget countdown runs only while AI_RefreshTime is positive. If
				// no new target is found when it reaches zero, the block stays idle until the
				// timer is set above zero again.
				if (IsLeader)
				{
					//-----------------------------------------
					//		적들이 흩어져만 지내기때문에 체크방식을 변경  적스탯의 공격 AI와 연관되어짐
					//-----------------------------------------
					
					if  ( AI_RefreshTime > 0 )
					{
						AI_RefreshTime -= Manager_Stage.DeltaTime;
						
						// If the target is still alive and this hero's List_EnemyInfos entry for
						// the target's Team_Position has IsForce set, the path is simply re-aimed.
						// Otherwise a new moving enemy is chosen.
						if  ((AI_RefreshTime <= 0) &&  Target_Enemy != null && !Target_Enemy.IsDead && List_EnemyInfos[Target_Enemy.Team_Position].IsForce )
						{
							AI_RefreshTime = Random.Range(0.2f, 0.4f);
							
							Set_MoveTargetPosition(Get_EnemyPosition(), true);				// 땅바닥의 포지션을 알려줌
						}
						else if (AI_RefreshTime <= 0)
						{
							// 이니면 다시 타겟팅을 한다.
							Set_TargetEnemy( Manager_Stage.Instance.Find_MoveEnemy(this) );
							
							if (Target_Enemy != null)
							{
								Set_MoveTargetPosition(Get_EnemyPosition(), true);			// 땅바닥의 포지션을 알려줌

								AI_RefreshTime = Random.Range(0.2f, 0.4f);
							}
						}
					}
					
				}			
				else 
				{

					// Non-leaders run the same retarget countdown, but only in Boss_Raid and
					// Guild_Raid.
					switch (Manager_Game.Instance.BattleType)
					{
					case Battle_Type.Boss_Raid:
					case Battle_Type.Guild_Raid:
						{
							//-----------------------------------------
							//		적들이 흩어져만 지내기때문에 체크방식을 변경
							//-----------------------------------------
							
							if  ( AI_RefreshTime > 0 )
							{
								AI_RefreshTime -= Manager_Stage.DeltaTime;
								
								if  ((AI_RefreshTime <= 0) &&  Target_Enemy != null && !Target_Enemy.IsDead && List_EnemyInfos[Target_Enemy.Team_Position].IsForce )
								{
									AI_RefreshTime = Random.Range(0.2f, 0.4f);
									
									Set_MoveTargetPosition(Get_EnemyPosition(), true);				// 땅바닥의 포지션을 알려줌
								}
								else if (AI_RefreshTime <= 0)
								{
									// 이니면 다시 타겟팅을 한다.
									Set_TargetEnemy( Manager_Stage.Instance.Find_MoveEnemy(this) );
									
									if (Target_Enemy != null)
									{
										Set_MoveTargetPosition(Get_EnemyPosition(), true);			// 땅바닥의 포지션을 알려줌
										
										AI_RefreshTime = Random.Range(0.2f, 0.4f);
									}
								}
							}
						}
						break;
					default :
						break;
					}

						
				}


				break;
			}

			//-----------------------------------------
			//		보스 앞일 때 캐릭터가 너무 가까이 뛰어가지 않도록 하기 위해 추가 
			//-----------------------------------------		
			if (IsFormation) 
			if (Distance_Enemy < 9f)   
			{
				// Heroes in formation slow down below a Distance_Enemy of 9. For a map-object
				// target that value is squared, which means closer than 3 units.
				Control_Move.Set_SpeedDown();
			}
			
			//-----------------------------------------
			//		캐릭터가 공격 사거리 내면 공격
			//-----------------------------------------		
			if (Target_Enemy != null)
			{
				// Inside attack range the hero stops and reserves Fight. Otherwise the path to the
				// target is re-aimed every 0.2 to 0.4 seconds using Move_CheckRefreshTime.
				if  ( Distance_Enemy <= AttackDistance )
				{
					Control_Move.Stop_Move();
					Set_Next_State(Unit_State.Fight);
				}
				else 
				{
					Move_CheckRefreshTime -= Manager_Stage.DeltaTime;
					
					if (Move_CheckRefreshTime <= 0)
					{
						Set_MoveTargetPosition(Get_EnemyPosition(), true);				// 땅바닥의 포지션을 알려줌
						Move_CheckRefreshTime = Random.Range(0.2f, 0.4f);
					}
				}
			}
			
		}	

	}	




	//-------------------------------------------------------------------------
	private	void		Move_Manual_Enter()
	{
		Debug.LogWarning("Move_Manual_Enter()");
		
		
		// Manual movement always counts as an action move.
		Control_Move.IsActionMove = true;						// 강제로 이동이므로 무조건 강제이동이다 

		if  (!IsLeader)	Debug.LogError("!!?");
		
		// Every other living group member is forced into Follow_Leader, so the group trails the
		// manually moved leader.
		for (int i = 0; i < MyGroup.Count; ++i)
		{
			if (MyGroup[i]== null || MyGroup[i].IsDead)		continue;		
			
			if (MyGroup[i] == this)							continue;		
			
			
			MyGroup[i].Set_Force_State(Unit_State.Follow_Leader);
		}
		
	}	
	
	
	private	void		Move_Manual_Update()
	{

		// Only logs once no target and no moving enemy remain; it reserves no state.
		if (Target_Enemy == null && (Manager_Stage.Instance.Find_MoveEnemy(this) == null) )
		{
			Debug.Log("다 잡 았 다");
			
		}	

		
	}	

	private	void		Move_Manual_Exit()
	{
		
	}	






	//-------------------------------------------------------------------------
	private	void		Move_Touch_Enter()
	{
		// A stop distance of 0 lets the hero reach the touched point exactly.
		Control_Move.NavStopDistance= 0;				// 강제로 이동이므로 0f이다

			
		// 선택 룰일 경우 
		if (Manager_Stage.Instance.IsSelectAll)
		{
			// Under the select-all rule, every other living group member is forced to Idle.
			for (int i = 0; i < MyGroup.Count; ++i)
			{
				if (MyGroup[i]== null || MyGroup[i].IsDead)		continue;		
				
				if (MyGroup[i] == this)							continue;		
				
				
				MyGroup[i].Set_Force_State(Unit_State.Idle);
			}
		}
	}	
		
	private	void		Move_Touch_Update()
	{
		// 목표 거리에 왔으면 
		float	SqrDistance = Vector3.SqrMagnitude(Move_Position - transform.position);
		
		// Both branches act only once the agent has no path left. Then IsGroupMove is cleared and
		// Idle reserved, whether or not the hero got within about 0.45 units (0.2 squared).
		if (SqrDistance < 0.2f)												// 위치에 도착했으면 
		{
			// 이미 다왔으면 
			if (Control_Move.NavHasPath == false)
			{
				
				IsGroupMove = false;
				
				
				Set_Next_State(Unit_State.Idle);
			}
		}
		else 
		{
			// 이미 다왔으면 아직안왔다.
			if (Control_Move.NavHasPath == false)
			{
				IsGroupMove = false;
				
				
				Set_Next_State(Unit_State.Idle);		
				
			}
		}

	}	

	private	void		Move_Touch_Exit()
	{
		// Leaving the touch move always halts the agent.
		Control_Move.Stop_Move();
	}	


	//-------------------------------------------------------------------------
	protected override void LateUpdate()
	{
		base.LateUpdate();

		// While any of these checks fails, nothing below runs: no state update, no attack-delay
		// countdown and no reserved transition.
		if (Manager_Stage.Instance.State != Stage_State.Play) 	return;
		if (Manager_Stage.IsPause) return;
		if (Manager_Stage.Instance.IsStart == false) return;

		// Cached for the state handlers; for example, Dead_Update reads curState.
		nextState	= Avatar.GetNextAnimatorStateInfo(0);
		curState	= Avatar.GetCurrentAnimatorStateInfo(0);

        // IsHit is cleared once the hit animation is queued as the next state, so one hit plays
        // only once.
        if (nextState.IsName("Base Layer.hit"))     Avatar.SetBool("IsHit", false);


        CheckDistance();
		
		
		
		//-----------------------------------------
		//		현재 이팩트 중인 타겟을 설정해 준다.
		//-----------------------------------------		
		// 맵 오브젝트는 리더가 날려준다 
		if (Manager_Stage.Instance.MyLeader == this)
		{
            // Only the stage's leader hero reports its target for the target effect.
            Manager_Stage.Instance.Set_EnemyTarget_Effect(Target_Enemy);
		}
		
		
		if (nextState.IsName("Base Layer.hit"))     Avatar.SetBool("IsHit", false);
		
		
		//-----------------------------------------
		
		// 공격 딜레이 체크
		if (BattleData.Left_AttackDelay > 0)
		{
			// Counts down by stage delta time and may drop below zero.
			BattleData.Left_AttackDelay	-= Manager_Stage.DeltaTime;			
		}


		// The current state's update runs before the reservation is checked, so a state reserved
		// inside it can apply in the same frame.
		if (callUpdate != null) callUpdate();

	        
	        if (Reserved_State != Unit_State.None)
            {
                // Reserved_Frame delays the switch. For example, with 2 the first frame lowers it
                // to 1 and the second lowers it to 0 and changes state; with 0 or 1 the switch
                // happens this frame.
                if (Reserved_Frame > 0)
                {
                    Reserved_Frame--;
                }

                if (Reserved_Frame <= 0)
                {
                    Change_State(Reserved_State);
                }
            }

	}	



    //-------------================================================================
    protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();


		if (IsLeader)
        {
            // Leaders are marked with a yellow sphere of radius 1 in the scene view.
            Gizmos.color = (Color.yellow);
            Gizmos.DrawSphere(XYZ() + Y(3), 1f );
        }
	}

    
    
}
