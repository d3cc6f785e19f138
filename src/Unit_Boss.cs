/*
 * Runs a boss unit on top of the shared Unit behaviour. Init derives a boss family index from
 * Data_Index, stops the unit's own movement, binds the boss UI and sets up a material shared by
 * bosses of the same name. Each LateUpdate, after the base update, measures squared distances to
 * the heroes, ticks the attack delay, sets the angry animation flag and the HP tint, then runs the
 * current state handler and any reserved state change. Update_AI counts down a skill timer and
 * dispatches by name to the Update_AI_ method for the boss index, which draws a weighted skill for
 * the current HP band. A separate timer in Update_AI periodically picks a random living target,
 * while the Idle, Move_Enemy and Fight handlers move the boss toward its target and start attacks
 * or skills.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Unit_Boss : Unit
{
	/// <summary>
	/// UI panel found by object name in Init and bound to this boss with InitBoss.
	/// </summary>
	public Control_HeroUI BossUI;

	public int Angry_Step;

	/// <summary>
	/// Threshold compared against Manager_Stage.Instance.User_PlayTime. Init replaces the 180
	/// default with Global.Time_AngryBoss plus Selected_Leveling times Global.Time_AngryBossLevel.
	/// </summary>
	public float Boss_AngryTime = 180;

	/// <summary>
	/// Team_Position of the hero picked in CheckDistance. It is -1 until one is picked, and
	/// Idle_Update does nothing while it is negative.
	/// </summary>
	public int Target_Hero_Index = -1;

	/// <summary>
	/// Cooldown taken from the cool table for the slot of the last weighted skill draw;
	/// Set_AngryBoss scales it by 0.2.
	/// </summary>
	public float Boss_Skill_CoolTime = 10;

	/// <summary>
	/// Countdown in Update_AI to the next skill draw. After a dispatch it is reset to 30, not to
	/// Boss_Skill_CoolTime.
	/// </summary>
	public float Left_Boss_Skill_CoolTime = 10;

	/// <summary>
	/// Countdown in Update_AI to the next random retarget. After each retarget it is reset to a
	/// random value from 5 to 8.
	/// </summary>
	public float Boss_Targeting_AI_RefreshTime = 5;

	/// <summary>
	/// Data_Index rounded down to a multiple of ten. It forms the suffix of the Update_AI_ method
	/// name that Update_AI dispatches to.
	/// </summary>
	public int Boss_Index = -1;

	public override Vector3 Body_Collision {
		get { return transform.position + new Vector3 (0, 0, 0);}
	}

	public override void Init (bool isUI){
		base.Init (isUI);
		// Integer division drops the last digit. For example, Data_Index 8204 gives 820 * 10 =
		// 8200, so every variant in a block of ten shares one AI method.
		Boss_Index = Data_Index / 10 * 10;

		Control_Move.CanMove = false;
		Boss_AngryTime = Global.Time_AngryBoss + Document.PlayingData.Selected_Leveling * Global.Time_AngryBossLevel;

		Control_Move.Set_NavPriority (0);
		// Looked up by name on each Init. The scene needs an object named Control_BossUI with a
		// Control_HeroUI component, otherwise GetComponent is called on null.
		BossUI = GameObject.Find ("Control_BossUI").GetComponent<Control_HeroUI> ();
		BossUI.InitBoss (this);

		// Bosses with the same BattleData name share one material. The first one clones its
		// material, tints it gray and registers it under name + "_Boss"; later ones fetch the
		// registered copy. Because LateUpdate recolours Default_Material, every renderer using
		// that copy shows the tint of whichever boss set it last.
		if(Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_Boss") == null)
		{
			// The clone keeps the gray tint and the HP recolouring off the material the unit
			// started with.
			Default_Material = new Material(Default_Material);
			var btns = GetComponentsInChildren<SkinnedMeshRenderer>();
			Default_Material.SetColor("_Color", Color.gray);
			Default_Material.name = BattleData.Data.Name + "_Boss";
			for (int i = 0; i < btns.Length; i++) {
				SkinnedMeshRenderer skinnedMeshRenderer = btns[i];
				skinnedMeshRenderer.sharedMaterial = Default_Material;
			}

			Manager_Resource.Instance.Add_Material(BattleData.Data.Name + "_Boss", Default_Material);
		}
		else
		{
			Default_Material = Manager_Resource.Instance.Get_Material(BattleData.Data.Name + "_Boss");
			var btns = GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int i = 0; i < btns.Length; i++) {
				SkinnedMeshRenderer skinnedMeshRenderer = btns[i];
				skinnedMeshRenderer.sharedMaterial = Default_Material;
			}
		}
	}



	/// <summary>
	/// Draws a random slot and takes it if that entry is present and alive. If not, the second loop
	/// falls back to the first living entry; with no living entry the target stays unchanged. For
	/// example, with 3 entries and slot 1 drawn but dead, entry 0 is chosen if it is alive.
	/// </summary>
	void Check_TargetEnemy(){
		Debug.Log ("Check Target Enemy!!");
		int randomTarget = UnityEngine.Random.Range (0, List_Enemys.Count);
		for (int i = 0; i < List_Enemys.Count; i++) {
			if (List_Enemys [i] == null){continue;}
			if (List_Enemys [i].IsDead) {continue;}

			if (randomTarget == i) {
				Set_TargetEnemy (List_Enemys [i]);
				return;
			}
		}

		for (int i = 0; i < List_Enemys.Count; i++) {
			if (List_Enemys [i] == null){continue;}
			if (List_Enemys [i].IsDead) {continue;}

			Set_TargetEnemy (List_Enemys [i]);
			return;
		}
	}
	/// <summary>
	/// Both Set_Physic overloads are empty, so pushes sent through them never move the boss.
	/// </summary>
	public override void Set_Physic(Vector3 vPhysic, float fTime)
	{}
	public override void Set_Physic(Vector3 senderPos, Vector3 vPhysic, float fTime)
	{

	}

	public override int Set_Damage (Unit_Base enemy, Control_Bullet bullet, PlayData_Attack attack){
		return base.Set_Damage (enemy, bullet, attack);
	}

	/// <summary>
	/// Distances are squared (SqrMagnitude), so the values they are compared with, such as the 4000
	/// reset in Idle_Enter and Global.SightRange, act on squared units. Besides choosing its own
	/// target, the method writes distances into hero data: into a leader's List_EnemyInfos at this
	/// boss's Team_Position, and into Distance_Enemy of any hero targeting this boss.
	/// </summary>
	public override void CheckDistance()
	{
		float distance = 0;
		Unit admin = null;
		for (int i = 0; i < Manager_Stage.Instance.List_CheckHeroUnits.Count; ++i)
		{
			Unit enemy = Manager_Stage.Instance.List_CheckHeroUnits [i];
			if(List_EnemyInfos.Count <= i){
				Debug.LogError ("!?!");
			}
			if( enemy == null || enemy.IsDead) { continue;}// 죽은 적은 찾을 필요가 없다.
			distance = Vector3.SqrMagnitude (transform.position - enemy.transform.position);
			if(enemy.IsLeader){
				enemy.List_EnemyInfos [Team_Position].Distance = distance;
			}
			if(enemy.Target_Enemy == this){
				enemy.Distance_Enemy = distance;
			}


			// A new target is sought only while idle with no target. Each hero closer than the
			// best so far replaces it, so the nearest living hero under the starting
			// Distance_Enemy wins.
			if(Current_State == Unit_State.Idle && Target_Enemy == null){
				if (distance < Distance_Enemy) { // 거리 비교. 
					Distance_Enemy = distance; // 디스턴스 값 교체.
					admin = enemy;
				}

			} else if(Target_Enemy == enemy) {
				Distance_Enemy = distance;
			}
			// The boss's own info list is indexed by the loop position i in List_CheckHeroUnits.
			List_EnemyInfos [i].Distance = distance;
		}


		// A reserved skill keeps the current target. Otherwise the nearest hero becomes the
		// target, and its Team_Position is stored for Idle_Update.
		if(admin != null && Reserved_Skill_Index == -1){
			Set_TargetEnemy (admin);
			Target_Hero_Index = admin.Team_Position;
		}

	}



	void Idle_Enter() {
		Set_TargetEnemy (null);
		// Starting value for the nearest-hero search in CheckDistance. Only heroes whose squared
		// distance is below 4000 can be picked from idle.
		Distance_Enemy = 4000;
		Avatar.SetBool ("IsAttack", false);
	}

	void Idle_Update () {
		if (Target_Enemy == null) { return; } // 타겟 없으면 리턴.
		else if (Target_Hero_Index < 0) { return; } 

		// Once the squared distance to the target falls inside sight range, the boss takes aggro,
		// starts moving and alerts its group.
		if (List_EnemyInfos [Target_Hero_Index].Distance < Global.SightRange) {
			Set_Aggro (Target_Enemy, 30);
			Set_Next_State (Unit_State.Move_Enemy);
			Find_Hero_ShoutMyGroup (Target_Enemy);
		}
	}

	/// <summary>
	/// Only idle, living group members are pulled in; members in other states keep their current
	/// targets.
	/// </summary>
	void Find_Hero_ShoutMyGroup(Unit_Base hero){
		for (int i = 0; i < MyGroup.Count; i++) {
			if (MyGroup [i] == null) {
				continue;
			}
			if (MyGroup [i].IsDead) {
				continue;
			}

			if(MyGroup[i].Current_State == Unit_State.Idle){
				MyGroup[i].Set_Aggro (hero, 30);
				MyGroup[i].Set_TargetEnemy (hero);
				MyGroup[i].Set_Next_State (Unit_State.Move_Enemy);
			}
		}
	}


	public override void Set_TargetEnemy (Unit_Base target){
		if (IsBoss && target != null) {
		}
		base.Set_TargetEnemy (target);
		// A null target clears the target without turning the boss.
		if (target != null) {
			Control_Move.LookAt(target.transform);
		}
	}

	/// <summary>
	/// Falls back to the nearest fighting enemy from Manager_Stage, and drops to Idle when there is
	/// none. An attack starts only when four conditions hold: the animator is in idle, it is not
	/// already blending into atk, the attack delay has run out, and the target is within
	/// AttackDistance. The IsSkill flag of Current_AttackData then chooses Skill over Attack.
	/// </summary>
	protected override void Fight_Update () {
		if (Target_Enemy == null) {
			Set_TargetEnemy (Manager_Stage.Instance.Find_NearFightingEnemy(this));
			if(Target_Enemy == null){
				Debug.Log (name + " 여기서 아웃 Fight 타겟 없음");
				Set_Force_State (Unit_State.Idle);
				return;
			}
		}

		// Applies only to OurTeam formation members that are not the leader, not player-controlled
		// and more than 100 (squared) from the leader.
		if (Camp == Unit_Camp.OurTeam && IsLeader == false && IsFormation && Distance_Leader > 100 && IsControl == false) {
			Set_Force_State (Unit_State.Follow_Leader);
			return;
		}

		if (curState.IsName("Base Layer.idle") && !nextState.IsName("Base Layer.atk") && (float)BattleData.Left_AttackDelay <= 0 && Distance_Enemy <= AttackDistance) 
		{
			if(Current_AttackData.Attack_Data.IsSkill == false){
				Set_Next_State (Unit_State.Attack);
			} else {
				Set_Next_State (Unit_State.Skill);
			}
			return;
		}
		else if (Target_Enemy != null && Distance_Enemy > AttackDistance)
		{
			Set_Force_State (Unit_State.Move_Enemy);
		}

		else
		{
		}
	}

	void Move_Enemy_Enter() {

		if (Target_Enemy != null) {
			Set_MoveTargetPosition (Get_EnemyPosition(), true);
		} else {
			Set_Next_State (Unit_State.Idle);
		}
	}

	/// <summary>
	/// The path is refreshed only while the AI_RefreshTime countdown is running. Each expiry
	/// re-paths to the target and restarts the countdown at 0.16 to 0.24, so the target position is
	/// re-sent several times a second.
	/// </summary>
	void Move_Enemy_Update () {
		if (AI_RefreshTime > 0) {
			AI_RefreshTime -= Manager_Stage.DeltaTime;
			if (AI_RefreshTime <= 0) {
				if (Target_Enemy != null) {
					Set_MoveTargetPosition (Get_EnemyPosition(), true);
					AI_RefreshTime = UnityEngine.Random.Range (0.16f, 0.24f);
				} else {
					Set_Next_State (Unit_State.Idle);
				}
			}
		}
		if(Distance_Enemy < Global.SightRange){
		}

		// CheckDistance in LateUpdate keeps Distance_Enemy current. Reaching AttackDistance stops
		// the path and hands over to Fight_Update.
		if(Distance_Enemy <= AttackDistance){
			Control_Move.Stop_Move ();
			Set_Next_State (Unit_State.Fight);
		}
	}

	protected override void LateUpdate () {

		// 3/25 여기 순서 중요함.
		base.LateUpdate ();

		// The base update runs first, then the animator states Fight_Update reads are sampled.
		// This frame's distances are measured before callUpdate runs the state handler, and a
		// reserved state change is applied last.
		nextState = Avatar.GetNextAnimatorStateInfo(0);
		curState = Avatar.GetCurrentAnimatorStateInfo(0);

		// A paused or unstarted stage, or any stage state other than Play, returns before the
		// per-frame logic.
		if (Manager_Stage.IsPause || !Manager_Stage.Instance.IsStart)
		{ return; }
		if(Manager_Stage.Instance.State != Stage_State.Play) { return; }

		// IsHit is cleared as soon as the animator heads into the hit state.
		if(nextState.IsName("Base Layer.hit")) { Avatar.SetBool ("IsHit", false); }

		if (IsDead == false)
		{
			if((float)BattleData.Left_AttackDelay > 0)
			{ BattleData.Left_AttackDelay -= Manager_Stage.DeltaTime; }
			CheckDistance ();

			if (16 < (int)Current_State && (int)Current_State < 20)
			{}
			else if(Target_Enemy != null && Distance_Enemy <= Global.SightRange)
			{
			}

			// Below half HP the angry flag is on; it turns off again once HP_Percent is 0.5 or
			// more.
			if(BattleData.HP_Percent < 0.5f){
				Avatar.SetBool ("IsAngry", true);
			} else {
				Avatar.SetBool ("IsAngry", false);
			}

			// Red rises as HP falls. At HP_Percent 1 the colour is (0.6, 0.6, 0.6); at 0.25 red is
			// 0.6 + 0.75 * 0.4 = 0.9.
			Default_Material.SetColor("_Color", new Color(0.6f + ((1 - BattleData.HP_Percent) * 0.4f), 0.6f, 0.6f));
		}

		if (callUpdate != null) { callUpdate (); }
		if (Reserved_State != Unit_State.None) { Change_State (Reserved_State); }
	}



	/// <summary>
	/// The weight and cooldown tables hold one entry per skill slot, 0 to 6. The HP band picks the
	/// pair, Boss_Skill_Selector draws a slot by weight, and that slot's cooldown is stored. For
	/// example, at 60% HP the weights 4500/4500/1000 give slots 0 and 1 a 45% chance each and slot
	/// 2 a 10% chance.
	/// </summary>
	void Update_AI_8100(){
		int[] array = null;
		float[] cool = null;



		// 내리치기, 회전 찍기.
		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {5000, 5000, 0, 0, 0, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {4500, 4500, 1000, 0, 0, 0, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 1000, 4500, 4500, 0, 0, 0 };
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 0, 5000, 5000, 0, 0, 0};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		// Past the anger time, every draw shortens the cooldown and sets attack speed to 2 before
		// the skill starts.
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}

		Set_Skill_Attack (slect);

	}

	/// <summary>
	/// Scales the cooldown just drawn, so 9 becomes 1.8, and overwrites AttackSpeed in Last_Stat
	/// with 2.
	/// </summary>
	void Set_AngryBoss(){
		Boss_Skill_CoolTime = Boss_Skill_CoolTime * 0.2f;
		BattleData.Last_Stat.AttackSpeed = 2;

	}

	public override void Set_Skill_Attack (int nSkillIndex){

		base.Set_Skill_Attack (nSkillIndex);

	}

	protected override void Skill_Enter (){

		if(Boss_Index == 8200 && Reserved_Skill_Index == 5){
		}
		base.Skill_Enter ();
	}


	/// <summary>
	/// Same scheme as Update_AI_8100 with this boss's weight tables. Below 25% HP, slot 6 has the
	/// largest weight, 5000 of 10000.
	/// </summary>
	void Update_AI_8200(){
		int[] array = null;
		float[] cool = null;



		// 창 던지기, 바닥 찍기
		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {5000, 0, 0, 0, 5000, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {3000, 3000, 1000, 0, 3000, 0, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 0, 0, 0, 5000, 2000, 3000};
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 0, 0, 0, 3000, 2000, 5000};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}
		Debug.Log ("Boss Select Skill : " + slect);
		Set_Skill_Attack (slect);

	}

	/// <summary>
	/// Same scheme as Update_AI_8100. The top two HP bands share one weight table and differ only
	/// in cooldowns, as do the bottom two.
	/// </summary>
	void Update_AI_8300(){
		int[] array = null;
		float[] cool = null;



		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {0, 5000, 3000, 0, 2000, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {0, 5000, 3000, 0, 2000, 0, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 2000, 0, 0, 3000, 5000, 0};
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 2000, 0, 0, 3000, 5000, 0};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}
		Debug.Log ("Boss Select Skill : " + slect);
		Set_Skill_Attack (slect);

	}

	/// <summary>
	/// Same scheme as Update_AI_8100; slot 4 has a non-zero weight in every HP band.
	/// </summary>
	void Update_AI_8400 () {
		int[] array = null;
		float[] cool = null;



		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {0, 5000, 0, 0, 5000, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {0, 5000, 0, 0, 3000, 2000, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 0, 0, 0, 4000, 3000, 3000};
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 0, 0, 0, 3000, 3000, 4000};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}
		Debug.Log ("Boss Select Skill : " + slect);
		Set_Skill_Attack (slect);

	}

	/// <summary>
	/// Same scheme as Update_AI_8100; slot 3 carries half the total weight between 50% and 75% HP.
	/// </summary>
	void Update_AI_8500(){
		int[] array = null;
		float[] cool = null;



		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {5000, 4000, 0, 1000, 0, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {1000, 2000, 2000, 5000, 0, 0, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 0, 4000, 3000, 3000, 0, 0};
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 1000, 4000, 0, 5000, 0, 0};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}
		Debug.Log ("Boss Select Skill : " + slect);
		Set_Skill_Attack (slect);

	}

	void Update_AI_8600() {
		int[] array = null;
		float[] cool = null;



		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {5000, 4000, 1000, 0, 0, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {0, 2000, 3000, 5000, 0, 0, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 0, 4000, 3000, 3000, 0, 0};
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 0, 0, 5000, 5000, 0, 0};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}
		Debug.Log ("Boss Select Skill : " + slect);
		Set_Skill_Attack (slect);

	}


	/// <summary>
	/// Same scheme as Update_AI_8100. Only slots 0 to 3 ever have weight: 0 and 1 above 50% HP, 2
	/// and 3 below.
	/// </summary>
	void Update_AI_9000(){
		int[] array = null;
		float[] cool = null;



		if (BattleData.HP_Percent > 0.75f) {
			array = new int[] {6000, 4000, 0, 0, 0, 0, 0};
			cool = new float[] {8f, 8f, 9f, 9f, 8f, 8f, 9f};
		} else if (BattleData.HP_Percent > 0.50f) {
			array = new int[] {5000, 5000, 0, 0, 0, 0, 0};
			cool = new float[] {6f, 6f, 7f, 7f, 6f, 6f, 7f};
		} else if (BattleData.HP_Percent > 0.25f) {
			array = new int[] {0, 0, 7000, 3000, 0, 0, 0};
			cool = new float[] {4f, 4f, 5f, 5f, 4f, 4f, 5f};
		} else {
			array = new int[] {0, 0, 6000, 4000, 0, 0, 0};
			cool = new float[] {2f, 2f, 3f, 3f, 2f, 2f, 3f};
		} 

		int slect = Boss_Skill_Selector (array);
		Boss_Skill_CoolTime = cool [slect];
		if (Manager_Stage.Instance.User_PlayTime > Boss_AngryTime) {
			Set_AngryBoss ();
		}
		Debug.Log ("Boss Select Skill : " + slect);
		Set_Skill_Attack (slect);

	}

	/// <summary>
	/// Weighted random pick: draws r in [0, total) and returns the first slot whose running sum
	/// exceeds r. For example, with weights {0, 2000, 0, 0, 3000, 5000, 0} the total is 10000, and
	/// r = 4200 passes 2000 at slot 1 and stops at slot 4 (running sum 5000). Zero-weight slots
	/// never match because they don't raise the running sum, and if all weights are 0 the result is
	/// -1.
	/// </summary>
	int Boss_Skill_Selector(int[] array){
		int Sum = 0;
		for (int i = 0; i < array.Length; i++) {
			Sum += array[i];
		}
		int Slect = UnityEngine.Random.Range (0, Sum);
		Sum = 0;

		for (int i = 0; i < array.Length; i++) {
			Sum += array [i];
			if(Slect < Sum) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// The skill timer runs only outside the Skill state, and a draw is dispatched only from states
	/// with enum value 5 or less. Otherwise the timer stays at or below zero and fires on the first
	/// eligible frame. States 5 through 9 also skip the periodic retarget.
	/// </summary>
	protected override void Update_AI(){


		if (Current_State != Unit_State.Skill) { 
			Left_Boss_Skill_CoolTime -= Manager_Stage.DeltaTime;
			if (Left_Boss_Skill_CoolTime <= 0) {
				if ((int)Current_State <= 5) {
					// The method name is built from Boss_Index, e.g. Update_AI_8200.
					StartCoroutine (string.Format ("Update_AI_{0}", Boss_Index));
					Left_Boss_Skill_CoolTime = 30;
				}
			}
		}
		if (5 <= (int)Current_State && (int)Current_State <= 9) {
			return;
		}
		Boss_Targeting_AI_RefreshTime -= Manager_Stage.DeltaTime;
		if (Boss_Targeting_AI_RefreshTime <= 0) {
			Boss_Targeting_AI_RefreshTime = UnityEngine.Random.Range (5.0f, 8.0f);
			Check_TargetEnemy ();
		}
	}
}
