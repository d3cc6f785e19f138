/*
 * Receives animation events for a unit and turns them into gameplay actions: attack collision
 * setup and toggling, sounds, camera shake and view presets, effect spawning, bullet creation,
 * trails and buffs. Most handlers return early while the game is in the main menu or the
 * effect-test state. Effects are placed at the unit, at its current enemy or at its stored attack
 * target position, and several prefab flags decide whether an effect copies rotation or scale, is
 * parented, or follows. A physics-move event stores a Control_PhysicMove keyframe list. LateUpdate
 * then advances the segment timers by stage delta time scaled by animator speed, and FixedUpdate
 * interpolates between consecutive keyframes and passes the result to unit.Set_Physic. The move
 * ends and the unit's physics is released when the keyframes run out or the unit's animator state
 * no longer matches the move's animation name.
 */
using UnityEngine;

/// <summary>
/// 유닛의 이벤트를 받는 스크립트
/// 애니메이션의 이벤트에 맞추어 수행
/// </summary>
public class Control_Unit_EventReciver : MonoBehaviour
{
    /// <summary>
    /// Most handlers dereference this without a null check; only the sound and trail handlers and
    /// OnEvent_SetSenderBuff test it first.
    /// </summary>
    public Unit unit; // 유닛
    /// <summary>
    /// Used only by the trail handlers, and only when unit is null.
    /// </summary>
    public Unit_Extra extra; // Extra 유닛
    
    /// <summary>
    /// 변수
    /// </summary>
    public Control_PhysicMove PhysicMove; // 물리 이동 정보.
    /// <summary>
    /// -1 means no physics move is active; otherwise it is the index of the keyframe that the
    /// current segment starts from.
    /// </summary>
    public int PhysicMove_Process = -1; // 물리 이동 과정 값.
    /// <summary>
    /// Physic value of the keyframe that ends the current segment; FixedUpdate lerps toward it.
    /// </summary>
    public Vector3 NextPhysic = Vector3.zero;
    /// <summary>
    /// Length of the current segment in seconds, derived from keyframe frame numbers at 60 frames
    /// per second.
    /// </summary>
    public float FrameLengthTime;
    /// <summary>
    /// Seconds elapsed in the current segment, advanced by LateUpdate and reduced by one segment
    /// length each time FixedUpdate moves to the next keyframe.
    /// </summary>
    public float CurrentFrameTime;
    /// <summary>
    /// Only reset to zero in OnEvent_SetPhysic.
    /// </summary>
    public float PrevFrameTime;
    /// <summary>
    /// Total seconds elapsed since the physics move started; it is reset to zero but never reduced
    /// per segment.
    /// </summary>
    public float AllFrameTime;

    /// <summary>
    /// 인스턴스 : 공격 시작.
    /// </summary>
    public void OnEvent_Attack_Instance()
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;
        
        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 콤보시 리스트 초기화.
        if (unit.IsCombo)
        {
            // Both hit lists are cleared together so that the new collision created below starts
            // from an empty record.
            unit.List_AttackedUnit.Clear();
            unit.List_AttackedUnitTime.Clear();
        }

        // 콜리전 생성.
        unit.Set_Collision();
    }

    /// <summary>
    /// 효과음 재생.
    /// </summary>
    /// <param name="nSoundIndex"></param>
    public void OnEvent_PlaySound(int nSoundIndex)
    {
        // Only unit is checked; Manager_Sound must already exist. The effect enum is offset from
        // STEP_GRASS_1, so an index of 2 plays the entry two after it.
        if (unit != null)
        {
            // The sound plays at this receiver's own position, which may be a child of the unit.
            Manager_Sound.Instance.PlaySound(SOUND_EFFECT.STEP_GRASS_1 + nSoundIndex, this.transform.position);
        }
    }

    /// <summary>
    /// 물리속성을 설정한다.
    /// </summary>
    /// <param name="obj"></param>
    public void OnEvent_SetPhysic(UnityEngine.Object obj)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;
        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        //GameObject 변환.
        GameObject o = (GameObject)obj;

        // Casting a non-GameObject asset here throws; the component must be on the passed object.
        PhysicMove = o.GetComponent<Control_PhysicMove>();

        // 히어로, 적
        if (unit.IsHero == true)
        {
            // Heroes and enemies both get priority 15 for the duration of the move; FixedUpdate
            // restores the default with the no-argument Set_NavPriority on most exit paths.
            this.unit.Control_Move.Set_NavPriority(15);
        }
        else if (this.unit.IsEnemy == true)
        {
            this.unit.Control_Move.Set_NavPriority(15);
        }

        // The first segment runs from keyframe 0 to keyframe 1, so ListPhysic needs at least two
        // entries or the next line throws.
        PhysicMove_Process = 0;

        // The segment's end value; its start value is always read from
        // ListPhysic[PhysicMove_Process] in FixedUpdate.
        NextPhysic = PhysicMove.ListPhysic[1].Physic;
        // The first segment's length is measured from frame zero, e.g. Frame 30 gives 30 ×
        // 0.0166667 ≈ 0.5 seconds, while later segments use frame differences.
        FrameLengthTime = (float)PhysicMove.ListPhysic[1].Frame * 0.0166667f;
        // Timers restart so a new move interrupting an old one begins its interpolation from zero.
        CurrentFrameTime = 0f;
        PrevFrameTime = 0f;
        AllFrameTime = 0f;
    }
    
    /// <summary>
    /// 카메라 이벤트.
    /// </summary>
    /// <param name="nCameraAnimationIndex"></param>
    public void OnEvent_CameraWork(int nCameraAnimationIndex)
    {
        // 시작 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        //카메라 흔들림.
        Manager_Stage.Instance.ControlCamera.SetShake(nCameraAnimationIndex);
    }

    /// <summary>
    /// 이펙트 생성.(타겟 대상 위치)
    /// </summary>
    /// <param name="nEffectIndex"></param>
    public void OnEvent_CreateEffect_Animation_TargetPosition(int nEffectIndex)
    {
        // No game-state check here, unlike the target variants; the prefab list index must be in
        // range.
        Control_Effect effect = GameObject.Instantiate(Manager_Effect.Instance.List_Animation_Effects[nEffectIndex]) as Control_Effect;
        // Only position and a multiplicative scale are set; no rotation, parenting or follow flags
        // are applied in this variant.
        effect.transform.position = unit.Attack_Target_Position;
        // Multiplies the prefab's own scale, e.g. a scale of 2 with UnitScale 1.5 becomes 3.
        effect.transform.localScale *= unit.BattleData.UnitScale;
    }

    /// <summary>
    /// 이펙트 생성.
    /// </summary>
    /// <param name="obj"></param>
    public void OnEvent_CreateEffect_TargetPosition(UnityEngine.Object obj)
    {
        // Logs at error level on every call, and reads Current_AttackData and obj.name before any
        // null check.
        Debug.LogError(string.Format("Call OnEvent_CreateEffect : {0}, {1}, {2}", this.unit.name, this.unit.Current_AttackData.Attack_Data.Animation_Index, obj.name));
        
        //GameObject 변환.
        GameObject o = (GameObject)obj;

        // The passed asset is cloned and its Control_Effect is read from the clone, so the prefab
        // must carry that component.
        GameObject m = GameObject.Instantiate(o) as GameObject;
        Control_Effect effect = m.GetComponent<Control_Effect>();
        // Uses the stored attack target position rather than a live enemy transform.
        effect.transform.position = this.unit.Attack_Target_Position;
        effect.transform.localScale *= unit.BattleData.UnitScale;
    }


    /// <summary>
    /// 이펙트 생성.
    /// </summary>
    /// <param name="nEffectIndex"></param>
    public void OnEvent_CreateEffect_Index_TargetPosition(int nEffectIndex)
    {
        Control_Effect effect = GameObject.Instantiate(Manager_Effect.Instance.List_Effects[nEffectIndex]) as Control_Effect;
        effect.transform.position = unit.Attack_Target_Position;
        effect.transform.localScale *= unit.BattleData.UnitScale;
    }


    /// <summary>
    /// 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="nEffectIndex"></param>
    public void OnEvent_CreateEffect_Animation_Target(int nEffectIndex)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 타겟이 없으면 처리 안함.
        if (unit.Target_Enemy == null)
            return;

        // 공격 거리가 타겟 대상보다 멀면 처리 안함.
        if (unit.AttackDistance < unit.Distance_Enemy)
            return;

        // Reached only when there is a target and AttackDistance is not less than Distance_Enemy,
        // e.g. 3 against 5 skips while 5 against 5 spawns.
        Control_Effect effect = GameObject.Instantiate(Manager_Effect.Instance.List_Animation_Effects[nEffectIndex]) as Control_Effect;
        // The spawn point is the enemy's position at event time; later tracking depends on the
        // flags below.
        effect.transform.position = unit.Target_Enemy.transform.position;

        if (effect.LocalRotation)
        {
            // Copies the enemy's local rotation, not its world rotation.
            effect.transform.localRotation = unit.Target_Enemy.transform.localRotation;
        }

        if (effect.IsScale)
        {
            effect.transform.localScale = unit.Target_Enemy.transform.localScale;
        }

        if (effect.IsAttach)
        {
            // Parenting keeps the current world position, so the effect stays on the enemy and
            // moves with it.
            effect.transform.parent = unit.Target_Enemy.transform;
        }

        if (effect.IsFollow)
        {
            // Follow stores the transform for Control_Effect to use instead of parenting.
            effect.Follow_Target = unit.Target_Enemy.transform;
        }
    }


    /// <summary>
    /// 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="obj"></param>
    public void OnEvent_CreateEffect_Target(UnityEngine.Object obj)
    {
        // Logs every call at error level, before the state and null checks below.
        Debug.LogError(string.Format("Call OnEvent_CreateEffect : {0}, {1}, {2}", this.unit.name, this.unit.Current_AttackData.Attack_Data.Animation_Index, obj != null ? obj.name : "null"));


        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // A missing asset on the animation event is reported and the event is ignored.
        if (obj == null)
        {
            Debug.LogError("오브젝트 설정 안됨");
            return;
        }

        // 타겟이 없으면 처리 안함.
        if (unit.Target_Enemy == null)
            return;

        // 공격 거리가 타겟 대상보다 멀면 처리 안함.
        if (unit.AttackDistance < unit.Distance_Enemy)
            return;




        //GameObject 변환.
        GameObject o = (GameObject)obj;

        // Instantiates the given asset itself rather than an indexed list entry; the same target
        // and range rules as the indexed variants apply above.
        GameObject m = GameObject.Instantiate(o) as GameObject;
        Control_Effect effect = m.GetComponent<Control_Effect>();
        effect.transform.position = this.unit.Target_Enemy.transform.position;


        // The flag checks run in the same order as in OnEvent_CreateEffect_Animation_Target, so
        // the copied rotation and scale are set before any parenting.
        if (effect.LocalRotation)
        {
            effect.transform.localRotation = unit.Target_Enemy.transform.localRotation;
        }

        if (effect.IsScale)
        {
            effect.transform.localScale = unit.Target_Enemy.transform.localScale;
        }

        if (effect.IsAttach)
        {
            effect.transform.parent = unit.Target_Enemy.transform;
        }

        if (effect.IsFollow)
        {
            effect.Follow_Target = unit.Target_Enemy.transform;
        }
    }

    /// <summary>
    /// 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="nEffectIndex"></param>
    public void OnEvent_CreateEffect_Index_Target(int nEffectIndex)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 타겟이 없으면 처리 안함.
        if (unit.Target_Enemy == null)
            return;

        // 공격 거리가 타겟 대상보다 멀면 처리 안함.
        if (unit.AttackDistance < unit.Distance_Enemy)
            return;

        // Same as the animation-list variant but indexes Manager_Effect.List_Effects.
        Control_Effect effect = GameObject.Instantiate(Manager_Effect.Instance.List_Effects[nEffectIndex]) as Control_Effect;
        // The position is set before the optional rotation, scale, parenting and follow steps.
        effect.transform.position = unit.Target_Enemy.transform.position;

        if (effect.LocalRotation)
        {
            effect.transform.localRotation = unit.Target_Enemy.transform.localRotation;
        }

        if (effect.IsScale)
        {
            effect.transform.localScale = unit.Target_Enemy.transform.localScale;
        }

        if (effect.IsAttach)
        {
            effect.transform.parent = unit.Target_Enemy.transform;
        }

        if (effect.IsFollow)
        {
            effect.Follow_Target = unit.Target_Enemy.transform;
        }
    }


    /// <summary>
    /// 카메라 시점 조정 이벤트.
    /// </summary>
    /// <param name="nType"></param>
    public void OnEvent_SetCameraView(int nType)
    {
        // Only 0 and 1 change the camera; 2, 3, 4 and any other value leave it as it is.
        switch (nType)
        {
            case 0: // 기본.
                // The default view offsets the tracking point 1.5 units up with a 360 degree yaw
                // target.
                Manager_Stage.Instance.ControlCamera.TrackingCamera.Set_OffsetTo(new Vector3(0f, 1.5f, 0f));
                Manager_Stage.Instance.ControlCamera.TrackingCamera.Set_Camera(16f, 16f, 20f, 25f);
                Manager_Stage.Instance.ControlCamera.TrackingCamera.Set_RotationTo(new Vector3(0f, 360f, 0f));
                break;

            case 1: // 타겟.
                // The target view moves the offset 4 units left and 6 up and turns to 45 degrees
                // yaw.
                Manager_Stage.Instance.ControlCamera.TrackingCamera.Set_OffsetTo(new Vector3(-4f, 6f, 0f));
                Manager_Stage.Instance.ControlCamera.TrackingCamera.Set_Camera(-4f, -4f, 18f, 24f);
                Manager_Stage.Instance.ControlCamera.TrackingCamera.Set_RotationTo(new Vector3(0f, 45f, 0f));
                break;

            case 2: // 치유.
                break;

            case 3: // 흡수.
                break;
            
            case 4: // 보호.
                break;
        }
    }


    /// <summary>
    /// 보스 경고 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="obj"></param>
    public void OnEvent_CreateEffect_BossWarning(UnityEngine.Object obj)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // No target or distance checks here; placement depends only on the current attack's hit
        // type.
        if (obj == null)
        {
            Debug.LogError("오브젝트 설정 안됨");
            return;
        }
        
        //GameObject 변환.
        GameObject o = (GameObject)obj;

        // The clone must carry Control_Effect, since every branch below dereferences it.
        GameObject m = GameObject.Instantiate(o) as GameObject;
        Control_Effect effect = m.GetComponent<Control_Effect>();
        
        // 타겟 광역 일 경우.
        if (unit.Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.타겟광역)
        {
            // Reads Enemy_Attacking_Target, a different field from Target_Enemy used by the other
            // target handlers.
            effect.transform.position = this.unit.Enemy_Attacking_Target.transform.position;
            // Scale grows by collision radius times unit scale, e.g. radius 3 and UnitScale 1.5
            // multiply the prefab scale by 4.5.
            effect.transform.localScale *= unit.Current_AttackData.Attack_Data.CollisionRadius * unit.BattleData.UnitScale;
            effect.transform.rotation = this.unit.transform.rotation;
        }

        // 타겟위치 광역일 경우.
        else if (unit.Current_AttackData.Attack_Data.HitType == Attack_Hit_Type.타겟위치광역)
        {
            // Target-position area attacks centre the warning on the stored attack position.
            effect.transform.position = this.unit.Attack_Target_Position;
            effect.transform.localScale *= unit.Current_AttackData.Attack_Data.CollisionRadius * unit.BattleData.UnitScale;
            effect.transform.rotation = this.unit.transform.rotation;
        }

        // 다른 타입일 경우.
        else
        {
            // All other hit types centre the warning on the attacking unit and size it by
            // Warning_Attack_Radius instead of CollisionRadius.
            effect.transform.position = this.unit.transform.position;
            effect.transform.localScale *= unit.Current_AttackData.Attack_Data.Warning_Attack_Radius * unit.BattleData.UnitScale;
            effect.transform.rotation = this.unit.transform.rotation;
        }
    }

    /// <summary>
    /// 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="nEffectIndex"></param>
    public void OnEvent_CreateEffect_Animation(int nEffectIndex)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // Only the main-menu state is filtered here, so this still runs during effect testing.
        Control_Effect effect = GameObject.Instantiate(Manager_Effect.Instance.List_Animation_Effects[nEffectIndex]) as Control_Effect;
        // Spawned at the unit itself rather than at a target.
        effect.transform.position = unit.transform.position;
        
        if (effect.IsScale)
        {
            effect.transform.localScale = unit.transform.localScale;
        }

        // Attaching resets local rotation so the effect takes the unit's facing; LocalRotation is
        // consulted only when not attaching and copies world rotation.
        if (effect.IsAttach)
        {
            effect.transform.parent = unit.transform;
            effect.transform.localRotation = Quaternion.identity;
        }
        else if (effect.LocalRotation)
        {
            effect.transform.rotation = unit.transform.rotation;
        }

        if (effect.IsFollow)
        {
            effect.Follow_Target = unit.transform;
        }

        // Runs last, so it overrides any earlier parenting and rotation by snapping the effect
        // onto the child named "effectTarget".
        if (effect.IsHaveEffectTarget)
        {
            // The child must exist or the next line throws.
            GameObject effectTarget = Util.Find_ChildObject(this.unit.transform, "effectTarget");
            effect.transform.parent = effectTarget.transform;

            // Zeroing local rotation and position makes the child transform define the effect's
            // full pose.
            effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            effect.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="obj"></param>
    public void OnEvent_CreateEffect(UnityEngine.Object obj)
    {
        // Logs every call at error level; like OnEvent_CreateEffect_Animation, it skips only the
        // main menu.
        Debug.LogError(string.Format("Call OnEvent_CreateEffect : {0}, {1}, {2}", this.unit.name, this.unit.Current_AttackData.Attack_Data.Animation_Index, obj != null ? obj.name : "null"));


        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // A missing asset is reported and ignored.
        if (obj == null)
        {
            Debug.LogError("오브젝트 설정 안됨");
            return;
        }

        //GameObject 변환.
        GameObject o = (GameObject)obj;

        // Spawns a clone of the passed asset at the unit's position.
        GameObject m = GameObject.Instantiate(o) as GameObject;
        Control_Effect effect = m.GetComponent<Control_Effect>();
        effect.transform.position = this.unit.transform.position;


        // Unlike OnEvent_CreateEffect_Animation, this copies local rotation and applies it whether
        // or not the effect attaches.
        if (effect.LocalRotation)
        {
            effect.transform.localRotation = this.unit.transform.localRotation;
        }

        if (effect.IsScale)
        {
            effect.transform.localScale = unit.transform.localScale;
        }
            
        if (effect.IsAttach)
        {
            effect.transform.parent = unit.transform;
        }

        if (effect.IsFollow)
        {
            effect.Follow_Target = unit.transform;
        }

        // This step runs last, so the effectTarget child wins over the plain unit parenting above.
        if (effect.IsHaveEffectTarget)
        {
            GameObject effectTarget = Util.Find_ChildObject(this.unit.transform, "effectTarget");
            effect.transform.parent = effectTarget.transform;

            effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            effect.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// 이펙트 생성.(타겟 대상)
    /// </summary>
    /// <param name="nEffectIndex"></param>
    public void OnEvent_CreateEffect_Index(int nEffectIndex)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;
        
        // Uses the general effect list and, unlike the animation-list variant, also skips the
        // effect-test state.
        Control_Effect effect = GameObject.Instantiate(Manager_Effect.Instance.List_Effects[nEffectIndex]) as Control_Effect;
        effect.transform.position = unit.transform.position;

        // Flags apply in the same order as OnEvent_CreateEffect, so rotation and scale are copied
        // before parenting.
        if (effect.LocalRotation)
        {
            effect.transform.localRotation = unit.transform.localRotation;
        }

        if (effect.IsScale)
        {
            effect.transform.localScale = unit.transform.localScale;
        }

        if (effect.IsAttach)
        {
            effect.transform.parent = unit.transform;
        }

        if (effect.IsFollow)
        {
            effect.Follow_Target = unit.transform;
        }

        if (effect.IsHaveEffectTarget)
        {
            // Same child lookup and zeroed local pose as the other unit-anchored variants.
            GameObject effectTarget = Util.Find_ChildObject(this.unit.transform, "effectTarget");
            effect.transform.parent = effectTarget.transform;

            effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            effect.transform.localPosition = Vector3.zero;
        }
    }


    /// <summary>
    /// 공격 활성화.
    /// </summary>
    public void OnEvent_Attack_Enter()
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 콜리전 활성화.
        unit.Set_Collision_Start();
    }


    /// <summary>
    /// 공격 비활성화.
    /// </summary>
    public void OnEvent_Attack_Exit()
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;
        
        // 콜리전 비활성화.
        unit.Set_Collision_End();
    }


    /// <summary>
    /// 원거리 공격하기.
    /// </summary>
    /// <param name="str">원거리 공격 소환 위치 Index, 오브젝트 Index.</param>
    public void OnEvent_Create_Bullet_Position_And_ObjectIndex(string str)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 문자열 파싱.
        int nBulletPositionIndex = int.Parse(str.Split(',')[0]);
        // The parameter is "position,object", e.g. "2,5" uses bullet position 2 and object index
        // 5; a string without a comma or with a non-numeric part throws.
        int nBulletObjectIndex = int.Parse(str.Split(',')[1]);
        // Fires at Target_Enemy from the chosen spawn transform, with the current attack's own
        // bullet data.
        Manager_Bullet.Create_Bullet(this.unit, this.unit.Target_Enemy, this.unit.List_Bullet_Positions[nBulletPositionIndex].transform, unit.Current_AttackData, unit.Current_AttackData.Bullet_Data, nBulletObjectIndex);
    }

    /// <summary>
    /// 원거리 공격하기.
    /// </summary>
    /// <param name="str">원거리 공격 소환 위치 Index, 오브젝트 Index.</param>
    public void OnEvent_Create_Bullet_Reverse_Position_And_ObjectIndex(string str)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 문자열 파싱.
        int nBulletPositionIndex = int.Parse(str.Split(',')[0]);
        // Parsed the same way as the forward variant, before the bullet-data null check.
        int nBulletObjectIndex = int.Parse(str.Split(',')[1]);

        // Without bullet data there is nothing to mirror, so no bullet is fired.
        if (unit.Current_AttackData.Bullet_Data == null)
            return;

        // Fire_Angle is negated on the object returned by SallowCopy, not on Bullet_Data directly,
        // e.g. 30 becomes -30 for this shot.
        Data_Bullet data = (Data_Bullet)unit.Current_AttackData.Bullet_Data.SallowCopy();
        data.Fire_Angle *= -1f;

        Manager_Bullet.Create_Bullet(this.unit, this.unit.Target_Enemy, this.unit.List_Bullet_Positions[nBulletPositionIndex].transform, unit.Current_AttackData, data, nBulletObjectIndex);
    }


    /// <summary>
    /// 트레일 On.
    /// </summary>
    /// <param name="nHands">손의 종류.</param>
    public void OnEvent_Trail_On(int nHands)
    {
        // unit takes precedence; extra is used only when no unit is set, and with neither set
        // nothing happens.
        if (unit != null)
        {
            unit.Trail_OnOff(true, nHands);
        }
        else if (extra != null)
        {
            extra.Trail_OnOff(true, nHands);
        }
    }


    /// <summary>
    /// 트레일 Off.
    /// </summary>
    /// <param name="nHands">손의 종류.</param>
    public void OnEvent_Trail_Off(int nHands)
    {
        // Mirrors OnEvent_Trail_On with false, using the same unit-then-extra precedence.
        if (unit != null)
        {
            unit.Trail_OnOff(false, nHands);
        }
        else if (extra != null)
        {
            extra.Trail_OnOff(false, nHands);
        }
    }


    /// <summary>
    /// 공격자 버프 설정.
    /// </summary>
    public void OnEvent_SetSenderBuff()
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // 처리 안함.
        if (unit == null || unit.IsDead || !unit.Current_AttackData.Attack_Data.IsSkill)
            return;

        // The sender buff is applied only for living units whose current attack is a skill, and
        // only when one is set.
        if (unit.Current_AttackData.Sender_Buff != null)
        {
            unit.Buff_Process(unit.Current_AttackData.Sender_Buff);
        }
    }


    /// <summary>
    /// 타겟 버프 설정.
    /// </summary>
    public void OnEvent_SetTargetBuff()
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;
        
        // Applies Target_Buff through this unit's own Buff_Process; a missing buff only logs a
        // warning.
        if (unit.Current_AttackData.Target_Buff != null)
        {
            unit.Buff_Process(unit.Current_AttackData.Target_Buff);
        }
        else
        {
            Debug.LogWarning("버프 데이터가 없습니다.");
        }
    }

    /// <summary>
    /// 이벤트 리시버 설정.
    /// </summary>
    /// <param name="_unit"></param>
    public void Setup(Unit _unit)
    {
        // 메인 메뉴일시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.MainMenu)
            return;

        // 이펙트 테스트 시 처리 안함.
        if (Manager_Game.Instance.State == Game_State.Test_Effect)
            return;

        // In the main menu and effect-test states the assignment is skipped, so unit keeps
        // whatever value it already had.
        this.unit = _unit;
    }




    void LateUpdate()
    {
        // 메인 메뉴일시 처리 안함.
        if ((Manager_Game.Instance.State == Game_State.MainMenu) || (Manager_Game.Instance.State == Game_State.Test_Effect))
            return;

        // Timers freeze while the stage is paused or not started, matching the guard in
        // FixedUpdate.
        if ((Manager_Stage.IsPause == true) || (Manager_Stage.Instance.IsStart == false))
            return;

        // Timers only run while a move is active and the keyframe index is still in range.
        if (PhysicMove_Process != -1 && PhysicMove_Process < PhysicMove.ListPhysic.Count)
        {

            // Scaling by animator speed keeps the keyframe timing in step with the animation, e.g.
            // speed 2 advances the timers twice as fast.
            AllFrameTime += Manager_Stage.DeltaTime * this.unit.Avatar.speed;
            CurrentFrameTime += Manager_Stage.DeltaTime * this.unit.Avatar.speed;

        }
    }

    /// <summary>
    /// 유니티 메소드 : 물리 값을 갱신.
    /// </summary>
    public void FixedUpdate()
    {        
        //애니메이션 플레이 상태에서만 갱신.
        if (Manager_Game.Instance.IsAnimationUpdate == false)
            return;

        // Pausing here holds the current keyframe position rather than ending the move.
        if ((Manager_Stage.IsPause == true) || (Manager_Stage.Instance.IsStart == false))
            return;

        //물리 데이터 값이 존재하면 진행.
        if (PhysicMove != null)
        {
            // If the animator has left the move's state, the move is cancelled below and nav
            // priority is restored.
            if (this.unit.curState.IsName(PhysicMove.AnimationName))
            {
                // An index past the last keyframe ends the move without restoring nav priority.
                if (PhysicMove_Process < PhysicMove.ListPhysic.Count)
                {
                    AnimatorStateInfo anidInfo = unit.Avatar.GetCurrentAnimatorStateInfo(0);
                    
                    // t = CurrentFrameTime / FrameLengthTime, and Lerp clamps it to 0..1, e.g.
                    // 0.25 s into a 0.5 s segment gives the midpoint; the result is scaled by
                    // animator speed and the unit's Y scale.
                    this.unit.Set_Physic((Vector3.Lerp(PhysicMove.ListPhysic[PhysicMove_Process].Physic, NextPhysic, CurrentFrameTime / FrameLengthTime)) * unit.Avatar.speed * unit.transform.localScale.y, 2f);

                    if (CurrentFrameTime > FrameLengthTime)
                    {
                        // Advances only while the new segment's end keyframe exists, e.g. with
                        // four keyframes the segments 0–1, 1–2 and 2–3 run before the else branch
                        // releases.
                        if (PhysicMove_Process + 2 < PhysicMove.ListPhysic.Count)
                        {
                            PhysicMove_Process++;
                            // Overshoot carries into the next segment instead of being dropped.
                            CurrentFrameTime -= FrameLengthTime;
                            // Later segments span the frame difference between consecutive
                            // keyframes, e.g. frames 30 to 45 give 0.25 seconds.
                            FrameLengthTime = ((float)PhysicMove.ListPhysic[PhysicMove_Process + 1].Frame - (float)PhysicMove.ListPhysic[PhysicMove_Process].Frame) * 0.0166667f;
                            NextPhysic = PhysicMove.ListPhysic[PhysicMove_Process + 1].Physic;
                        }
                        else if (PhysicMove_Process + 1 == PhysicMove.ListPhysic.Count)
                        {
                            // 엑스트라로 나갈 시 다른 물리 설정이 일어난다.
                            PhysicMove_Process++;
                        }
                        else
                        {
                            // Clearing PhysicMove and the index stops both update loops, then
                            // physics and the default nav priority are restored.
                            PhysicMove = null;
                            PhysicMove_Process = -1;
                            this.unit.Release_Physic();
                            this.unit.Control_Move.Set_NavPriority();
                        }

                    }
                }
                else
                {
                    // This exit releases physics but does not call Set_NavPriority.
                    PhysicMove = null;
                    PhysicMove_Process = -1;
                    this.unit.Release_Physic();
                }
            }
            else
            {
                // An animation change cancels the move fully, including the nav priority reset.
                PhysicMove = null;
                PhysicMove_Process = -1;
                this.unit.Release_Physic();
                this.unit.Control_Move.Set_NavPriority();
            }
        }
    }
}
