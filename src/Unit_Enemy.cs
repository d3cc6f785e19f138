/*
 * Runs a regular enemy unit on the shared Unit state machine. Each LateUpdate, after the base
 * update, it measures squared distances to the heroes in List_Enemys, lets an idle unit target the
 * nearest one in sight, faces a target in sight, then runs the current state handler and any
 * reserved state change. Idle_Update starts the chase and can alert idle group members;
 * Move_Enemy_Update re-paths toward the target and hands over to Fight once in attack range.
 * Colosseum and Guild_Battle replace the distance-based pick with Manager_Stage.Find_MoveEnemy,
 * and Tower and Colosseum skip the group alert.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class Unit_Enemy : Unit
{
	public Unit_Enemy(){}


	public override void InitComponent (){
		base.InitComponent ();
		Set_ColliderClick (true);
	}

	/// <summary>
	/// Derived from the current target on every read, giving -1 without a target.
	/// </summary>
	public int Target_Hero_Index {
		get { 
			if (Target_Enemy == null) {
				return -1;
			}
			return Target_Enemy.Team_Position;
		}
	}

	public override void CheckDistance()
	{
		float distance = 0;

		// Enemy는 Hero를 표시한다.
		for (int i = 0; i < List_Enemys.Count; ++i)
		{
			Unit enemy = List_Enemys [i];
			if(enemy != null && List_EnemyInfos.Count <= enemy.Team_Position){
				Debug.LogError ("!!!!");
			}
			// Waiting heroes are skipped along with null and dead ones, so they are neither
			// targeted nor given distances.
			if( enemy == null || enemy.IsDead || enemy.IsWait) { continue;}// 죽은 적은 찾을 필요가 없다.
			distance = Vector3.SqrMagnitude (transform.position - enemy.transform.position);
			if(enemy.IsLeader){
				enemy.List_EnemyInfos [Team_Position].Distance = distance;
			}
			if(enemy.Target_Enemy == this){
				enemy.Distance_Enemy = distance;
			}

			// Only idle units pick targets here, and the nearer of the current target and any hero
			// within sight range wins. In other states only the distance to the existing target is
			// refreshed.
			if(Current_State == Unit_State.Idle){
				switch(Manager_Game.Instance.BattleType){
				case Battle_Type.Colosseum: case Battle_Type.Guild_Battle:
					break;
				default:
					if (distance < Global.SightRange) { // 근처에 적임?
						if(Target_Enemy != null){
							if (distance < Distance_Enemy) { // 거리 비교. 
								Distance_Enemy = distance; // 디스턴스 값 교체.
								Set_TargetEnemy(enemy);
							}

						} else {
							Distance_Enemy = distance;
							Set_TargetEnemy(enemy);
						}
					}
					break;
				}


			} else if(Target_Enemy == enemy) {
				Distance_Enemy = distance;
			}
			// Indexed by the hero's Team_Position, the same index Target_Hero_Index reads in
			// Idle_Update.
			List_EnemyInfos [enemy.Team_Position].Distance = distance;
		}
	}


	void Idle_Enter() {
		Set_TargetEnemy (null);
		Distance_Enemy = 4000;
		Avatar.SetBool ("IsAttack", false);
		if (IsWait) {
			IsWait = false;
		}
	}

	void Idle_Update () {
		// Without a target, Colosseum and Guild_Battle ask Manager_Stage for one; other modes rely
		// on the pick in CheckDistance.
		if (Target_Enemy == null) {
			switch(Manager_Game.Instance.BattleType){
				case Battle_Type.Colosseum: case Battle_Type.Guild_Battle:
				Set_TargetEnemy(Manager_Stage.Instance.Find_MoveEnemy(this));
				break;
			}
		} else { // 타겟 존재?
			if(Target_Hero_Index < 0){ return; }
			if (List_EnemyInfos [Target_Hero_Index].Distance < Global.SightRange) {
				Set_Aggro(Target_Enemy, 30);
				Set_Next_State (Unit_State.Move_Enemy);
				switch(Manager_Game.Instance.BattleType){
				case Battle_Type.Tower: case Battle_Type.Colosseum:
					break;
				default:
					Find_Hero_ShoutMyGroup(Target_Enemy);
					break;
				}
			}
		}
	}

	void Find_Hero_ShoutMyGroup(Unit_Base hero){
		for (int i = 0; i < MyGroup.Count; i++) {
			if (MyGroup [i] == null) {
				continue;
			}
			if (MyGroup [i].IsDead) {
				continue;
			}
		
			if(MyGroup[i].Current_State == Unit_State.Idle){
				MyGroup[i].Set_Aggro(hero, 30);
				MyGroup[i].Set_TargetEnemy(hero);
				MyGroup[i].Set_Next_State (Unit_State.Move_Enemy);
			}
		}
	}
		
	void Move_Enemy_Enter() {


		if (Target_Enemy != null) {
			Set_MoveTargetPosition (Get_EnemyPosition(), true);
			switch(Manager_Game.Instance.BattleType){
				case Battle_Type.Tower: case Battle_Type.Colosseum:
					break;
				default:
				break;
			}
		} else {
			Set_Next_State (Unit_State.Idle);
		}
	}
		
	void Move_Enemy_Update () {
		// Checked first so Target_Enemy is non-null for the LookAt further down.
		if (Target_Enemy == null) {
			Set_Next_State (Unit_State.Idle);
			return;
		}

		if (AI_RefreshTime > 0) {
			AI_RefreshTime -= Manager_Stage.DeltaTime;
			if (AI_RefreshTime <= 0) {
				if (Target_Enemy != null) {
					Set_MoveTargetPosition(Get_EnemyPosition(), true);
					AI_RefreshTime = UnityEngine.Random.Range (0.16f, 0.24f);
				} else {
					Set_Next_State (Unit_State.Idle);
				}
			}
		}
		if(Distance_Enemy < Global.SightRange){
			transform.LookAt(Target_Enemy.transform);
		}
			
		if(Distance_Enemy <= AttackDistance){
			Control_Move.Stop_Move ();
			Set_Next_State (Unit_State.Fight);
		}

	}
		
	protected override void LateUpdate () {

		// 3/25 여기 순서 중요함.
		base.LateUpdate ();
		// Pause and an unstarted stage return before the animator states are sampled, so curState
		// and nextState keep their last values while paused.
		if(Manager_Stage.IsPause || !Manager_Stage.Instance.IsStart) { return; }

		nextState = Avatar.GetNextAnimatorStateInfo(0);
		curState = Avatar.GetCurrentAnimatorStateInfo(0);
		if(Manager_Stage.Instance.State != Stage_State.Play) { return; }

		if(nextState.IsName("Base Layer.hit")) { Avatar.SetBool ("IsHit", false); }

		if (IsDead == false)
		{
			if((float)BattleData.Left_AttackDelay > 0) { BattleData.Left_AttackDelay -= Manager_Stage.DeltaTime; }
			CheckDistance ();

			// Turning toward the target is skipped for states with enum values 17 to 19.
			if (16 < (int)Current_State && (int)Current_State < 20) {  }
			else if(Target_Enemy != null && Distance_Enemy <= Global.SightRange)
			{ transform.LookAt(Target_Enemy.transform); }

		}

		if (callUpdate != null) { callUpdate (); }
		if (Reserved_State != Unit_State.None) { Change_State (Reserved_State); }
	}
}
