/*
 * Destructible map object that heroes can target and damage. Init sets up the navigation agent,
 * the animator, a reserved Idle state, a transparent clone of its material and click detection.
 * Each LateUpdate stores the squared distance to every checked hero, feeds it to heroes targeting
 * this object, and applies any reserved state. Set_Damage turns an attacker's stats and attack
 * data into damage, plays hit feedback, lowers HP and reports death to the stage. Dead_Enter
 * disables navigation and the collider, then a coroutine waits, clears the stage's slot, fades the
 * cloned material out and destroys the object; OnDestroy frees the clone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//-----------------------------------------------------------------------------
/**
 *	@Class   Unit_MapObject
 *	@brief 	맵 오브젝트
 */
public class Unit_MapObject : Unit_Base
{
    public int          HP  = 100;
    public int          ATK = 0;                // 사용하지 않음. 맵 오브젝트 때문에 여기로 이동시킴.
    public int          DEF = 0;
    
    public Data_MapObject   Data;

    public Material         DefaultMaterial;
    public Material         ClonMaterial;

	/// <summary>
	/// Entry i is the squared distance to Manager_Stage.Instance.List_CheckHeroUnits[i]. New
	/// entries start at 20000, and null or dead heroes keep their last value.
	/// </summary>
	public List<float>      List_HeroDistanceSqrt   = new List<float>();

	public bool				IsBox	= true;

    public override Vector3 Body_Collision
    {
         // The collision point is lifted by Data.NavHeight above the object's origin.
         get { return transform.position + new Vector3(0, Data.NavHeight, 0); }
    }
    public override float   Body_Radius { get { return (Data.NavRadus); } }


	public void Init(Data_MapObject data)
	{
		UnitType	= Stage_Unit_Type.Map_Object;

		Data 		= data;

		NavAgent	= gameObject.AddComponent<NavMeshAgent>();
		// Priority 0 is the most important level for Unity agent avoidance, so other agents steer
		// around this object.
		NavAgent.avoidancePriority	= 0;
		Avatar		= GetComponent<Animator>();

		Set_Next_State(Unit_State.Idle);

		// The material is cloned so the death fade does not change the shared DefaultMaterial.
		// OnDestroy releases the clone.
		ClonMaterial		= new Material(DefaultMaterial);
		ClonMaterial.name	= ClonMaterial.name + "_Trans";
		
			// The clone uses a transparent unlit shader so Dead_Effect_Process can fade its alpha.
			ClonMaterial.shader	= Shader.Find("00_지그재그/TransparentUnlit");


		Set_ColliderClick(true);
	}

	


	protected override void LateUpdate()
	{
		base.LateUpdate();


		nextState	= Avatar.GetNextAnimatorStateInfo(0);
		curState	= Avatar.GetCurrentAnimatorStateInfo(0);


		// Grows the list to match the hero count. It never shrinks.
		for (int i = List_HeroDistanceSqrt.Count; i < Manager_Stage.Instance.List_CheckHeroUnits.Count; ++i)
		{
			List_HeroDistanceSqrt.Add(20000);
		}
		
		
		for (int i = 0; i < Manager_Stage.Instance.List_CheckHeroUnits.Count; ++i)
		{
			if (Manager_Stage.Instance.List_CheckHeroUnits[i] == null || Manager_Stage.Instance.List_CheckHeroUnits[i].IsDead)		continue;
			
			List_HeroDistanceSqrt[i]	= Vector3.SqrMagnitude( Manager_Stage.Instance.List_CheckHeroUnits[i].transform.position - transform.position );
			
			
			// Writes the same squared distance that Unit_Hero computes for map-object targets,
			// into each hero that currently targets this object.
			if (Manager_Stage.Instance.List_CheckHeroUnits[i].Target_Enemy == this) 
            {
				Manager_Stage.Instance.List_CheckHeroUnits[i].Distance_Enemy = List_HeroDistanceSqrt[i];
            }
        }



        if (Reserved_State != Unit_State.None)
        {
            // The reserved state applies on the same frame it is found, with no frame delay.
            Change_State(Reserved_State);
        }
    }


	public override int Set_Damage(Unit_Base enemy, PlayData_Attack attack)
	{
		// The overload without a bullet passes null, which skips the bullet's attack index in the
		// combo check.
		return Set_Damage(enemy, null, attack);
	}	


	public override int Set_Damage(Unit_Base enemy, Control_Bullet bullet, PlayData_Attack attack)
	{
		Debug.Log("맵 오브젝트 쳐맞음");

		// Only the four listed styles take damage. Any other style logs, returns 0 and leaves HP
		// unchanged.
		switch (Data.Style)
		{
		case MapObject_Style.파괴됨:
		case MapObject_Style.폭팔물:
		case MapObject_Style.필수장애물:
		case MapObject_Style.상자:			
			break;
		default :
			Debug.Log(Data.Type + " 은 영웅에게 대미지를 입지 않습니다.");
			return 0;
		}


		float fSpell	= 0f;
		float fATK		= 0f;
		int nATK		= 0;
		
		
		float	fFactorATK	= 1f;
		
		
		//-----------------------------------------
		//		방어력 계산하기		
		//-----------------------------------------
		int	nPiercing		= (int)(DEF * enemy.BattleData.Piercing);
		
		
		//-----------------------------------------
		//		공격력 계산하기
		//		- 스킬 퍼센트 * 공격력 * ( AttackData.fAttackFactor + 스킬 지속시간 )
		//		- 방어력은 관통력을 계산하여 다시계산한다.
		//-----------------------------------------
		
		fATK = enemy.BattleData.ATK * attack.Attack_Data.Damage_Factor;
		
		
		//-----------------------------------------
		//		데미지 계산식 적용
		//		- 장비 공격력 - (계산된 방어력 * 30%) : 0이하는 0. 계산된 방어력은 (400 / 400 + (적 방어력 - 자신 관통력) * 공격자 보정값)	
		//-----------------------------------------
		nATK = (int)( fATK * (400f / (400f + nPiercing)));
		// Worked example: DEF 100 with Piercing 0.5 gives nPiercing 50. An ATK of 200 with
		// Damage_Factor 1 gives 200 × 400 / 450 = 177, minus (int)(50 × 0.3) = 15, which leaves
		// 162.
		nATK = nATK - (int)(nPiercing * 0.3f);

		
		
		//-----------------------------------------
		//		콤보수에 따른 체크
		//-----------------------------------------
		nATK = (int)((float)nATK / (float)attack.Attack_Data.Hit_Count);



		//-----------------------------------------
		//		크리티컬
		//-----------------------------------------
		bool bIsCritical = false;

		// The roll is 0 to 99999, so Critical_Chance is out of 100000. For example, 5000 means a
		// 5% critical rate, and a critical multiplies damage by Critical_Power.
		int nRate = Random.Range(0, 100000);

		int nChance  =  enemy.BattleData.Critical_Chance;
		
		if (nRate < nChance)
		{
			nATK =(int) ( nATK * enemy.BattleData.Critical_Power);
			bIsCritical = true;
		}		

		
		
		//-----------------------------------------
		//		최소대미지는 5, 단 회복스킬이면 패스
		//-----------------------------------------
		if ((attack.Attack_Data.Damage_Factor > 0) && (nATK < 5))
		{
			// Positive-factor attacks below 5 damage, including negative results, are replaced by
			// a random 1 to 4, because the int maximum is excluded.
			nATK = Random.Range(1, 5);
		}

		
		
		//-----------------------------------------
		//		콤보에 따른 대미지 판단 = 100% 60% 50%
		//-----------------------------------------		
		if (!attack.Attack_Data.IsSkill)
		{
			int nIndex = 0;
			
			
			// The bullet's Attack_Index overrides the attacker's when it is positive. A hit whose
			// index differs from the current attack's Combo_Count deals half damage; for example,
			// hit 1 of a 3-hit combo.
			nIndex = enemy.Attack_Index;
			
			
			if (bullet != null)
			{
				if (bullet.Attack_Index > 0 ) nIndex = bullet.Attack_Index;
			}
			
			
			
			if (nIndex != enemy.Current_AttackData.Attack_Data.Combo_Count)
			{
				nATK = (int)(nATK * 0.5f);
			}
		}
		

		
		

		
		
		//-----------------------------------------
		//		사운드 정하기
		//-----------------------------------------
			SOUND_EFFECT	eSound = SOUND_EFFECT.None;
		
		
		
		
		
		//-----------------------------------------
		//		공격의 경우
		//		- 회복 스킬의 경우는 대미지 처리 이팩트 처리안함.
		//-----------------------------------------	
		if (attack.Attack_Data.Damage_Factor > 0)
		{
			// Attacks with a Damage_Factor of 0 or less skip all hit feedback, but HP below still
			// drops by nATK.
			Color		cDamageColor	= Color.white;
			Damage_Type	eDamageType		= Damage_Type.None;
			Effect_Type	eEffect			= Effect_Type.None;

			// A critical hit shakes the camera, plays its own sound and effect at half the
			// object's height, and leaves eSound and eEffect at None unless the attack data sets
			// an effect.
			if (bIsCritical)
			{
				// 크리티컬 흔들림
				Manager_Stage.Instance.ControlCamera.SetShake(1);
			
				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_ZIC_ENEMY_CRITICAL, transform.position);
			

				cDamageColor= Color.yellow;

				Manager_Effect.Create_Effect_Position(Effect_Type.Effect_001_크리티컬히트, transform.position + new Vector3(0, Data.NavHeight * 0.5f, 0));

				eDamageType	= Damage_Type.Enemy_Critical;
			}
			else
			{
				eSound		= SOUND_EFFECT.D3_ZIC_ENEMY_DAMAGE;
				eEffect		= Effect_Type.Effect_000_평타히트;
				eDamageType	= Damage_Type.Enemy_Normal;
			}



			
			//-----------------------------------------
			//		발사체의 개별 연출이 아닌 공격 자체가 데이터 이펙트가 있다면 해당 위치에 이펙트를 표시 ( 발사체 제외)
			//-----------------------------------------
			if (attack.Attack_Data.AttackType != Attack_Type.발사체)
			{
				// For non-projectile attacks, the attack data's own effect replaces the default
				// when it is set and the player's battle-effect option is on.
				if ((attack.Attack_Data.Damage_Effect != -1) && Document.UserData.Setup.OnBattle_Effect)
				{
					eEffect	= (Effect_Type)attack.Attack_Data.Damage_Effect;
				}
			}





			// When Sound_Damage is set, the current sound plays once here. For values other than
			// 13 and 26 it is then remapped to enum value 7 + Sound_Damage (for example, 3 becomes
			// 10), and that sound plays below.
			if (attack.Attack_Data.Sound_Damage != -1)
			{
				Manager_Sound.Instance.PlaySound(eSound, transform.position);
				
				switch (attack.Attack_Data.Sound_Damage)
				{
				case 13:
				case 26:
					{
						// 그냥 사운드 중복되게 나오도록 한다. 예전부터 쓰던 방식
					}
					break;
				default :
					{
						eSound = (SOUND_EFFECT)(7 + attack.Attack_Data.Sound_Damage);
					}
					break;
				}
			}

			Manager_Sound.Instance.PlaySound(eSound, transform.position);
			
			
			if (eEffect != Effect_Type.None)
			{
				Manager_Effect.Create_Effect_Position(eEffect, transform.position + new Vector3(0, Data.NavHeight * 0.5f, 0));
			}
			
			

            // Hands the damage type and amount to Manager_Resource for display.
            Manager_Resource.Instance.Set_ResourceDamage(this, eDamageType, nATK, 1f);

		}


		// Death is reported before HP is reduced, whenever this hit brings HP to 0 or below. HP
		// may end up negative.
		if (HP - nATK <= 0) Manager_Stage.Instance.Set_Dead(this);

		HP -= nATK;

		
		if (HP <= 0) Debug.LogWarning("맵오브젝트 터져요~");

		return nATK;
	}







	protected virtual void Dead_Enter()
	{
		// Disables navigation and the first child collider, so the wreck neither blocks agents nor
		// takes clicks.
		NavAgent.enabled	= false;

		Collider collid	= transform.GetComponentInChildren<Collider>();
		if (collid != null)		collid.enabled = false;

		if (Data.Style == MapObject_Style.폭팔물)
		{
			Debug.Log("폭팔물은 터지면서 0.3초 후에 스플래시 대미지를 준다.");
		}

		StartCoroutine(Dead_Effect_Process());
	}
	

	protected virtual void Dead_Update()
	{
		
		Debug.Log("dead update");
		// Waits for the die animation before reserving Dead_End. If the stage has moved on to
		// another zone, the object is destroyed at once.
		if (curState.IsName("Base Layer.die"))  Set_Next_State(Unit_State.Dead_End);
		else             Debug.Log(curState.nameHash);

		if (Zone_Index != Manager_Stage.Instance.Current_Zone)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
	}


	IEnumerator Dead_Effect_Process()
	{
		float	fWaitTime = 1f;

		// A one-second wait counted in stage delta time; yield return 0 resumes on the next frame.
		while (fWaitTime > 0)
        {
            fWaitTime -= Manager_Stage.DeltaTime;

			yield return 0;
        }

		// The slot is set to null rather than removed, so the other map objects keep their
		// indices.
		Manager_Stage.Instance.List_MapObjects[Manager_Stage.Instance.List_MapObjects.IndexOf(this)]	= null;

		Renderer ren 		= transform.GetComponentInChildren<Renderer>();


		Renderer[]	rens	= transform.GetComponentsInChildren<Renderer>();

		// All child renderers share the single clone, so one SetColor call fades all of them
		// together.
		for (int i = 0; i < rens.Length; ++i)
		{
			rens[i].material	= ClonMaterial;
		}


        Color color = ClonMaterial.GetColor("_Color");


        while (color.a > 0)
        {
            // Alpha drops by the frame's delta time and snaps to 0 below 0.1. Starting from 1, the
            // fade lasts about 0.9 seconds of stage time.
            color.a -= Manager_Stage.DeltaTime;

            if (color.a < 0.1f) color.a = 0;

            ClonMaterial.SetColor("_Color", color);

            yield return 0;
        }



		// The object is destroyed 0.1 seconds after the fade ends.
		Object.Destroy(gameObject, 0.1f);

	}

	void OnDestroy()
	{
		if (ClonMaterial != null)
		{
			// Materials created at runtime with new Material are not destroyed along with the
			// GameObject, so the clone is destroyed here.
			Object.Destroy(ClonMaterial);
			ClonMaterial = null;
		}
	}
}
