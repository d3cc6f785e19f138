/*
 * Runs the shared combat side of a battle unit: health changes with damage and heal totals, a
 * click collider, a state machine bound by reflection, timed buffs and debuffs, and the Stun,
 * Freezing and Fear state handlers. Buffs enter through Buff_Process or Set_Buff, which roll
 * resistance, compute a duration and call Apply_Buff to spawn a visual, shift stats or reserve a
 * state. Update_Buff then counts down ticks and durations and hands expired entries to
 * Release_Buff, which undoes the stat change and restores movement or state. Stat changes go into
 * BattleData.Buff_Stat, so applying and releasing must use the same formula. States are requested
 * through Set_Next_State, which only records a reservation, or Set_Force_State, which enters at
 * once; Change_State binds the <State>_Enter, _Exit and _Update methods by name, so the handlers
 * at the end are reached only through that lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using PigeonCoopToolkit.Effects.Trails;
using JsonFx.Json;
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
public partial class Unit_Base : Master
{
    #region Unity_Method

    public int Level = 1;
    public float Power_Factor = 1;
    public float HP_Factor = 1;
    public int Trigger_Index = -1;
    public Stage_Unit_Type UnitType = Stage_Unit_Type.Enemy;
    public Animator Avatar;
    public int Data_Index = -1;
    public int Zone_Index = -1;
    public string PlayAnimation = "idle";
    public int AnimationHash;

    public int Attack_Index = 0;
    public int Frame_Attack;
    public Unit_Base m_Target_Enemy;
    public Unit_Base Enemy_Attacking_Target;

    public NavMeshAgent NavAgent;

    /// <summary>
    /// Fear_Enter and Fear_Update reuse this as the countdown before a new escape point is picked,
    /// resetting it to a random 1.5 to 3 seconds each time.
    /// </summary>
    public float AI_RefreshTime = 0.2f;

    public float Move_CheckRefreshTime = 0.2f;

    public int Team_Index = -1;
    public int Camp_Position = -1;
    public int Team_Position = -1;
    public Unit_Camp Camp = Unit_Camp.None;

    public List<Enemy_Infomation> List_EnemyInfos = new List<Enemy_Infomation>();

    /// <summary>
    /// Change_State binds these to the current state's _Update, _Enter and _Exit methods, or sets
    /// them to null when the runtime type has no method of that name.
    /// </summary>
    protected Delegate_FSM callUpdate;
    protected Delegate_FSM callEnter;
    protected Delegate_FSM callExit;

    public Unit_State Prev_State = Unit_State.Idle;
    public Unit_State Current_State = Unit_State.Idle;
    /// <summary>
    /// Pending state request. Set_Next_State only replaces it with an equal or higher enum value,
    /// so the larger request wins. Change_State resets it to None once that state is actually
    /// entered.
    /// </summary>
    public Unit_State Reserved_State = Unit_State.Idle;

    public List<TrailRenderer_Base>[] List_Trails;

    public bool IsDead = false;
    public bool IsWait = false;
    public bool IsBoss = false;
    public bool IsSkill = false;

    #endregion Unity_Method

    public bool IsEnemy = false;
    public PlayData_Hero PlayData;

    public Battle_Data_Unit BattleData = new Battle_Data_Unit();
    public Data_Unit UnitData { get { return BattleData.Data; } }

    #region Control_Property

    public Control_Unit_Move Control_Move;

    public Control_Unit_Animation Control_Animation;

    public virtual PlayData_Attack Current_AttackData { get { return null; } }

    #endregion Control_Property

    public float Height = 1;
    public float Radius = 0.5f;

    public Unit_Base Target_MyUnit;

    public AnimatorStateInfo nextState;
    public AnimatorStateInfo curState;

    public virtual float AttackRange { get { return 0; } }

    public Unit_Base Target_Enemy { get { return m_Target_Enemy; } }
    public virtual List<Unit> List_MyTeam { get { return null; } }

    public float Distance_Enemy = 400;

    public Transform myTrans;

    public virtual float Body_Radius { get { return 1; } }

    /// <summary>
    /// The centre of the body, half the height above the pivot: with Height 2 the point sits 1 unit
    /// above myTrans.position. It needs Awake to have cached myTrans.
    /// </summary>
    public virtual Vector3 Body_Collision
    {
        get { return myTrans.position + new Vector3(0, Height * 0.5f, 0); }
    }

    public SphereCollider UnitCollider;

    /// <summary>
    /// Caches the Transform that Body_Collision reads, so subclasses overriding Awake must call
    /// this base version.
    /// </summary>
    public virtual void Awake()
    {
        myTrans = GetComponent<Transform>();
    }

    public virtual void Set_Damage_Reflect(Unit enemy, int nDamage)
    { }
    /// <summary>
    /// Applies a signed HP change: positive values heal and are capped at MaxHP, negative values
    /// damage with no lower clamp here. The sender is credited in either branch, so it must not be
    /// null.
    /// </summary>
    public virtual void Set_Change_HP(Unit_Base sender, int nDamage)
    {
        BattleData.HP += nDamage;
        if (BattleData.HP > BattleData.MaxHP)
        {
            BattleData.HP = BattleData.MaxHP;
        }

        // Example: nDamage -30 lowers HP by 30, adds 30 to the sender's Total_Damage and to this
        // unit's Total_Get_Damage. nDamage +50 adds 50 to the sender's Total_Heal even when the
        // cap at MaxHP swallowed part of it.
        if (nDamage > 0)
        {
            sender.BattleData.Total_Heal += nDamage;
        }
        else
        {
            //받은 대미지는 음수로 들어오므로 합산으로.
            sender.BattleData.Total_Damage -= nDamage;
            BattleData.Total_Get_Damage -= nDamage;

            // Only damage dealt to enemy units feeds the stage-wide damage total and refreshes its
            // UI display.
            if (IsEnemy)
            {
                Manager_Stage.Instance.User_StageDamage -= nDamage;
                Manager_BattleUI.Instance.Update_TotalDamage();
            }
        }
    }
    public void Release_Marking_Material(Unit_Base next)
    {
    }

    protected virtual void LateUpdate()
    {
    }

    public virtual void Set_TargetEnemy(Unit_Base target)
    { }

    public virtual void Set_MoveTargetPosition(Vector3 targetPos, bool isForce)
    { }

    public virtual void Set_MoveTargetPosition(Vector3 targetPos)
    {
        Set_MoveTargetPosition(targetPos, false);
    }

    public virtual int Set_Damage(Unit_Base enemy, PlayData_Attack attack)
    {
        return Set_Damage(enemy, null, attack);
    }

    public virtual int Set_Damage(Unit_Base enemy, Control_Bullet bullet, PlayData_Attack attack)
    {
        return 0;
    }

    /// <summary>
    /// Idempotent: enabling when a collider exists, or disabling when none exists, returns early.
    /// Otherwise a trigger sphere is added to the Avatar's object or the existing one is destroyed.
    /// </summary>
    public void Set_ColliderClick(bool isEnable)
    {
        if ((isEnable) && (UnitCollider != null))
        {
            return;
        }

        if ((isEnable == false) && (UnitCollider == null))
        {
            return;
        }
        if (isEnable)
        {
            UnitCollider = Avatar.gameObject.AddComponent<SphereCollider>();
            // Scaled by UnitScale because the collider lives on the Avatar. Example: Height 2,
            // Radius 0.5, UnitScale 1.5 gives a centre at y 1.5 and a radius of (0.5 + 0.3) * 1.5
            // = 1.2.
            UnitCollider.center = new Vector3(0, Height * 0.5f * BattleData.UnitScale, 0);
            UnitCollider.radius = (Radius + 0.3f) * BattleData.UnitScale;
            UnitCollider.isTrigger = true;
            UnitCollider.tag = "Click_Object";
            UnitCollider.gameObject.layer = 22;
        }
        else
        {
            Destroy(UnitCollider);
            UnitCollider = null;
        }
    }

    /// <summary>
    /// Enters the state immediately, ignoring the reservation priority. It stores the state as
    /// reserved first, so Change_State's final check clears the reservation to None. While dead,
    /// states ordered before Idle are refused.
    /// </summary>
    public virtual void Set_Force_State(Unit_State state)
    {
        if ((IsDead) && ((int)state < (int)Unit_State.Idle))
        {
            return;
        }
        Reserved_State = state;
        Change_State(state);
    }

    /// <summary>
    /// Only records a request and never calls Change_State. It ignores the current state, states
    /// ordered before Idle while dead, and anything ranked below an existing reservation.
    /// </summary>
    public virtual void Set_Next_State(Unit_State state)
    {
        if (state == Current_State)
        {
            return;
        }
        if ((IsDead) && ((int)state < (int)Unit_State.Idle))
        {
            return;
        }
        if ((int)Reserved_State > (int)state)
        {
            return;
        }
        Reserved_State = state;
    }

    /// <summary>
    /// The order matters: the old state's exit runs before Prev_State and Current_State move on,
    /// and the new state's enter runs only after all three delegates are rebound.
    /// </summary>
    protected virtual void Change_State(Unit_State state)
    {
        if (callExit != null)
        {
            callExit();
        }

        Prev_State = Current_State;
        Current_State = state;

        // The method name comes from the enum name: for Unit_State.Stun the lookup is for
        // "Stun_Enter", "Stun_Exit" and "Stun_Update". The flags include non-public instance
        // members, so the protected handlers below are found.
        if (GetType().GetMethod(Current_State.ToString() + "_Enter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
        {
            callEnter = (Delegate_FSM)Delegate.CreateDelegate(typeof(Delegate_FSM), this, Current_State.ToString() + "_Enter");
        }
        else
        {
            callEnter = null;
        }

        if (GetType().GetMethod(Current_State.ToString() + "_Exit", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
        {
            callExit = (Delegate_FSM)Delegate.CreateDelegate(typeof(Delegate_FSM), this, Current_State.ToString() + "_Exit");
        }
        else
        {
            callExit = null;
        }

        if (GetType().GetMethod(Current_State.ToString() + "_Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
        {
            callUpdate = (Delegate_FSM)Delegate.CreateDelegate(typeof(Delegate_FSM), this, Current_State.ToString() + "_Update");
        }
        else
        {
            callUpdate = null;
        }

        if (callEnter != null)
        {
            callEnter();
        }

        // A reservation is consumed only when the state entered matches it; a different state
        // leaves the pending request in place.
        if (state == Reserved_State)
        {
            Reserved_State = Unit_State.None;
        }
    }

    public virtual void Set_Aggro(Unit_Base enemy, float Aggro)
    { }
}
public partial class Unit_Base
{
    /// <summary>
    /// Holds only buffs whose remaining time was positive when applied. Instant effects are applied
    /// once by Set_Buff and never stored. Set_Buff replaces or refreshes an existing entry of the
    /// same type, so each type appears once.
    /// </summary>
    public List<PlayData_Buff> List_HaveBuffs = new List<PlayData_Buff>();

    public int DebuffCount = 0;

    /// <summary>
    /// One counter per Buff_Style value, indexed by its integer value. Set_Buff increments it and
    /// Release_Buff decrements it.
    /// </summary>
    private int[] m_List_Buff_Style_Count = new int[3] { 0, 0, 0 };
    public int[] List_Buff_Style_Count { get { return m_List_Buff_Style_Count; } }

    /// <summary>
    /// Linear search returning the first stored buff of the type, or null when none is held.
    /// </summary>
    public PlayData_Buff Get_Buff(Buff_Type type)
    {
        for (int i = 0; i < List_HaveBuffs.Count; i++)
        {
            if (List_HaveBuffs[i].Data.Type == type)
            {
                return List_HaveBuffs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Routes the buff by its target: to this unit, to Target_MyUnit when one is set, or to every
    /// team member.
    /// </summary>
    public void Buff_Process(Data_Buff data)
    {
        if (data.Target == Buff_Target.자신)
        {
            Set_Buff(this, data);
        }

        else if (data.Target == Buff_Target.유닛아군)
        {
            if (Target_MyUnit != null)
            {
                Target_MyUnit.Set_Buff(this, data);
            }
        }

        else if (data.Target == Buff_Target.아군전체)
        {
            for (int i = 0; i < List_MyTeam.Count; i++)
            {
                // Null, dead and waiting team members are skipped, so they neither receive the
                // buff nor roll resistance.
                if ((List_MyTeam[i] == null) || (List_MyTeam[i].IsDead) || (List_MyTeam[i].IsWait))
                {
                    continue;
                }

                List_MyTeam[i].Set_Buff(this, data);
            }
        }
    }
    /// <summary>
    /// Returns the refreshed existing buff, the newly applied buff (even when it is instant and not
    /// stored), or null when the unit is immune or resists.
    /// </summary>
    public PlayData_Buff Set_Buff(Unit_Base sender, Data_Buff data)
    {
        PlayData_Buff buff = Get_Buff(data.Type);

        if (buff != null)
        {
            // For the four control types, a re-application only resets the timer to the raw
            // Duration, without ResTime or time factors, and returns the existing entry without
            // spawning a new one.
            switch (buff.Data.Type)
            {
                case Buff_Type.스턴:
                case Buff_Type.프리징:
                case Buff_Type.공포:
                case Buff_Type.홀딩:
                    buff.Left_BuffTime = data.Duration;
                    break;

                // Every other type is fully released, undoing its stat change and effect, and then
                // applied again from scratch below.
                default:
                    //강제 해제
                    Release_Buff(buff);
                    buff = null;
                    break;
            }
        }
        if (buff == null)
        {
            // A held 디퍼프해제 buff acts as immunity: every debuff is refused and a floating message
            // is shown.
            if ((data.Debuff) && (Get_Buff(Buff_Type.디퍼프해제) != null))
            {
                Manager_Resource.Instance.Set_ResourceMessage((Unit)this, "면역!!", Color.yellow, 60, 0.8f);
                return null;
            }

            float final = UnityEngine.Random.Range(0f, 100f);

            if (data.Debuff)
            {
                // Raid bosses, and units whose ResTime is 0, reject every debuff before the chance
                // roll.
                if ((UnitType == Stage_Unit_Type.Enemy_Raid_Boss) || (BattleData.Data.ResTime == 0))
                {
                    Debug.LogWarning("레이드 보스라 디버프에 저항했다! : " + data.Type);
                    return null;
                }
            }

            // Resistance scales the chance multiplicatively. Example: Chance_Factor 60 with
            // Regist_Debuff_Chance 0.25 gives 45, and a roll of 30 lands. CC-style buffs use
            // Regist_CC_Chance instead.
            float chanceFactor = data.Chance_Factor;
            if (Util.Get_BuffStyle(data) == Buff_Style.Debuff)
            {
                chanceFactor = chanceFactor * (1 - BattleData.Regist_Debuff_Chance);
            }
            else if (Util.Get_BuffStyle(data) == Buff_Style.CC)
            {
                chanceFactor = chanceFactor * (1 - BattleData.Regist_CC_Chance);
            }

            // Non-debuffs always apply; debuffs apply only when the roll in [0, 100) falls below
            // the adjusted chance.
            if ((data.Debuff == false) || (final < chanceFactor))
            {
                buff = new PlayData_Buff();

                buff.Data = data;
                buff.Sender = sender;

                // A Duration of 0 or less marks an instant buff: Left_BuffTime -1 keeps it out of
                // List_HaveBuffs and out of Update_Buff's countdown.
                if (data.Duration <= 0)
                {
                    buff.Left_BuffTime = -1;
                }
                else
                {
                    // Example: a debuff with Duration 4, ResTime 0.5 and DeBuffTime_Factor 1.2
                    // lasts 4 * 0.5 * 1.2 = 2.4 seconds. A buff with Duration 10 and
                    // BuffTime_Factor 1.1 lasts 11.
                    if (data.Debuff)
                    {
                        buff.Left_BuffTime = data.Duration * BattleData.Data.ResTime;
                    }
                    else
                    {
                        buff.Left_BuffTime = data.Duration;
                    }

                    if (buff.Data.Debuff)
                    {
                        buff.Left_BuffTime = buff.Left_BuffTime * BattleData.DeBuffTime_Factor;
                    }
                    else
                    {
                        buff.Left_BuffTime = buff.Left_BuffTime * BattleData.BuffTime_Factor;
                    }
                }

                m_List_Buff_Style_Count[(int)Util.Get_BuffStyle(buff.Data)]++;

                if (buff.Data.Debuff)
                {
                    DebuffCount++;
                }

                // Effects are applied before storing, so an instant buff still heals, cleanses or
                // shifts stats once.
                Apply_Buff(buff);

                if (buff.Left_BuffTime > 0)
                {
                    List_HaveBuffs.Add(buff);
                }
            }
            else
            {
                Debug.LogWarning("디버프에 저항했다!!");
            }
        }

        return buff;
    }

    private void Apply_Buff(PlayData_Buff buff)
    {
        // The user's effect setting only decides whether visuals are spawned; every stat and state
        // change below happens either way.
        bool isBuffEffect = Document.UserData.Setup.OnBuff_Effect;

        if (buff.Data.Type == Buff_Type.스턴)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_007_스턴, this).gameObject;
            }

            // Only reserves Stun through Set_Next_State, so it takes effect when the reservation
            // is next consumed and can be outranked by a higher request.
            Set_Next_State(Unit_State.Stun);
        }
        else if (buff.Data.Type == Buff_Type.프리징)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_078_프리징, this).gameObject;
            }

            Set_Next_State(Unit_State.Freezing);
        }
        else if (buff.Data.Type == Buff_Type.침묵)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_093, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.회복)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_003_힐, this).gameObject;
            }

            // Percent heals scale with the sender's ATK and both units' heal factors. Example: ATK
            // 500, Buff_Value 0.3, sender Heal_Factor 1.2 gives 180; with a target Heal_Factor of
            // 1.0 it stays 180 and is capped at MaxHP.
            int heal = 0;
            if (buff.Data.Operation == Buff_Operation.퍼센트)
            {
                heal = (int)((buff.Sender.BattleData.ATK * buff.Data.Buff_Value) * buff.Sender.BattleData.Heal_Factor);
            }
            else if (buff.Data.Operation == Buff_Operation.절대값)
            {
                heal = (int)buff.Data.Buff_Value;
            }

            heal = (int)(heal * BattleData.Heal_Factor);

            BattleData.HP += heal;
            buff.Sender.BattleData.Total_Heal += heal;

            if (BattleData.HP > BattleData.MaxHP)
            {
                BattleData.HP = BattleData.MaxHP;
            }
            Manager_Resource.Instance.Set_ResourceDamage(this, Damage_Type.Heal, heal, 1f);
        }
        else if (buff.Data.Type == Buff_Type.도트힐)
        {
            // Unlike the other branches this does not check for an existing Obj_Effect, and it
            // spawns the visual only for a positive value.
            if ((buff.Data.Buff_Value > 0) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_046_도트힐, this).gameObject;
            }

            // Runs the first heal tick at once; that tick also advances Left_Interval for the next
            // one.
            Apply_Buff_Interval(buff);
        }
        else if (buff.Data.Type == Buff_Type.새도트화염)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_035_도트_화염, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.새도트출혈)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_018_도트대미지, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.도트화염)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_035_도트_화염, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.새도트독)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_036_도트_독, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.도트독)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_036_도트_독, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.공포)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_010_공포, this).gameObject;
            }

            Set_Next_State(Unit_State.Fear);
        }
        else if (buff.Data.Type == Buff_Type.공격력증감)
        {
            if (buff.Data.Buff_Value > 0)
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_012_공격력증가, this).gameObject;
                }
            }
            else
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_028_공격하락, this).gameObject;
                }
            }

            // Percent values are taken from Org_ATK, so Release_Buff recomputes the same amount to
            // subtract. Example: Org_ATK 1000 and Buff_Value 0.2 add 200 ATK.
            int buffValue = 0;
            if (buff.Data.Operation == Buff_Operation.퍼센트)
            {
                buffValue = (int)(BattleData.Org_ATK * buff.Data.Buff_Value);
            }
            else
            {
                buffValue = (int)(buff.Data.Buff_Value);
            }

            BattleData.Buff_Stat.ATK += buffValue;
        }
        else if (buff.Data.Type == Buff_Type.실명)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_094, this).gameObject;
            }

            // Assigns rather than adds, and Release_Buff sets the value back to 0.
            BattleData.Buff_Stat.HITRate = -100000;
        }
        else if (buff.Data.Type == Buff_Type.회피)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            { }

            BattleData.Buff_Stat.Avoid_Chance += buff.Data.Buff_Value;
        }
        else if (buff.Data.Type == Buff_Type.방어력증감)
        {
            if (buff.Data.Buff_Value > 0)
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_013_방어력증가, this).gameObject;
                }
            }
            else
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_030_방어력하락, this).gameObject;
                }
            }

            int buffValue = 0;
            if (buff.Data.Operation == Buff_Operation.퍼센트)
            {
                buffValue = (int)(BattleData.Org_DEF * buff.Data.Buff_Value);
            }
            else
            {
                buffValue = (int)(buff.Data.Buff_Value);
            }

            BattleData.Buff_Stat.DEF += buffValue;
        }
        else if (buff.Data.Type == Buff_Type.대미지반사)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_069_대미지반사, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.크리증감)
        {
            if (buff.Data.Buff_Value > 0)
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_031_크리증가, this).gameObject;
                }
            }
            else
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_032_크리다운, this).gameObject;
                }
            }

            // The fraction is stored scaled by 100000: Buff_Value 0.05 adds 5000, and the same
            // scaled amount is subtracted on release.
            BattleData.Buff_Stat.Critical_Chance += (int)(buff.Data.Buff_Value * 100000);
        }
        else if (buff.Data.Type == Buff_Type.무적)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_014_무적, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.흡혈)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_015_흡혈, this).gameObject;
            }
        }
        else if (buff.Data.Type == Buff_Type.홀딩)
        {
            // Holding only blocks movement and reserves no state; Release_Buff sets CanMove back
            // to true.
            Control_Move.CanMove = false;
        }
        else if (buff.Data.Type == Buff_Type.부활)
        { }
        else if (buff.Data.Type == Buff_Type.이동속도증감)
        {
            if (buff.Data.Buff_Value > 0)
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_038_이속증가, this).gameObject;
                }
            }
            else
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_009_이속저하, this).gameObject;
                }
            }
        }
        else if (buff.Data.Type == Buff_Type.공격속도증감)
        {
            if (buff.Data.Buff_Value > 0)
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_021_공속증가, this).gameObject;
                }
            }
            else
            {
                if ((buff.Obj_Effect == null) && (isBuffEffect))
                {
                    buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_029_공속하락, this).gameObject;
                }
            }

            BattleData.Buff_Stat.AttackSpeed += buff.Data.Buff_Value;
        }
        else if (buff.Data.Type == Buff_Type.주변대미지)
        { }
        else if (buff.Data.Type == Buff_Type.디퍼프해제)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_047_IGNORE_BUFF, this).gameObject;
            }
            Manager_Resource.Instance.Set_ResourceMessage((Unit)this, "[b]해제!![/b]", Color.white, 40, 0.8f);

            // Strips every stored debuff. Because this buff is also stored, it stays as the
            // immunity checked in Set_Buff for its lifetime.
            Release_AllDebuff();

            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_022_치료, this);
            }
        }
        else if (buff.Data.Type == Buff_Type.새디버프해제)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_047_IGNORE_BUFF, this).gameObject;
            }
            Manager_Resource.Instance.Set_ResourceMessage((Unit)this, "[b]디버프 해제!![/b]", Color.white, 40, 0.8f);

            Release_Style(Buff_Style.Debuff);

            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_022_치료, this);
            }
        }
        else if (buff.Data.Type == Buff_Type.새상태이상해제)
        {
            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                buff.Obj_Effect = Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_047_IGNORE_BUFF, this).gameObject;
            }
            Manager_Resource.Instance.Set_ResourceMessage((Unit)this, "[b]디버프 해제!![/b]", Color.white, 40, 0.8f);

            Release_Style(Buff_Style.CC);

            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_022_치료, this);
            }
        }
        else if (buff.Data.Type == Buff_Type.버프해제)
        {
            Release_Style(Buff_Style.Buff);

            if ((buff.Obj_Effect == null) && (isBuffEffect))
            {
                Manager_Effect.Create_Effect_Unit(Effect_Type.Effect_022_치료, this);
            }
        }
    }

    /// <summary>
    /// Runs one periodic tick: it picks a damage-text colour, computes a signed HP change, applies
    /// it through Set_Change_HP, and schedules the next tick. Damage values are expected to be
    /// negative, since Set_Change_HP adds them.
    /// </summary>
    private void Apply_Buff_Interval(PlayData_Buff buff)
    {
        Color color = Color.black;

        switch (buff.Data.Type)
        {
            case Buff_Type.새도트화염:
            case Buff_Type.도트화염:
                color = new Color(1, 0.35f, 0.1f);
                break;

            case Buff_Type.새도트독:
            case Buff_Type.도트독:
                color = new Color(0.7f, 0, 0.94f);
                break;

            case Buff_Type.새도트출혈:
                color = new Color(1, 0.1f, 0.1f);
                break;
        }

        // Heal-over-time uses the same formula as the instant heal, but goes through Set_Change_HP
        // so the sender's Total_Heal is credited.
        if (buff.Data.Type == Buff_Type.도트힐)
        {
            int value = 0;
            if (buff.Data.Operation == Buff_Operation.퍼센트)
            {
                value = (int)((buff.Sender.BattleData.ATK * buff.Data.Buff_Value) * buff.Sender.BattleData.Heal_Factor);
            }
            else if (buff.Data.Operation == Buff_Operation.절대값)
            {
                value = (int)buff.Data.Buff_Value;
            }
            value = (int)(value * BattleData.Heal_Factor);
            Set_Change_HP(buff.Sender, value);

            Manager_Resource.Instance.Set_ResourceDamage(this, Damage_Type.Heal, value, 0.5f);
        }

        else if ((buff.Data.Type == Buff_Type.도트화염) || (buff.Data.Type == Buff_Type.도트독))
        {
            int value = 0;
            if (buff.Data.Operation == Buff_Operation.퍼센트)
            {
                // Example: MaxHP 2000, Buff_Value -0.05, sender Skill_Damage 1.2 and this unit's
                // Regist_Skill_Damage 0.9 give (int)(-100 * 1.2 * 0.9) = -108 per tick.
                value = (int)((BattleData.MaxHP * buff.Data.Buff_Value) * buff.Sender.BattleData.Skill_Damage * BattleData.Regist_Skill_Damage);
            }
            else if (buff.Data.Operation == Buff_Operation.절대값)
            {
                value = (int)((buff.Data.Buff_Value) * buff.Sender.BattleData.Skill_Damage * BattleData.Regist_Skill_Damage);
            }
            Manager_Resource.Instance.Set_ResourceDamage(this, Damage_Type.Enemy_Normal, value, 0.5f, color);
            if (value > 0)
            {
                Debug.LogError("도트데미지가 HP증가로 나옵니다.");
            }
            // The death check follows the HP change directly, so a tick that drops HP to 0 or
            // below reports the death to the stage manager at once.
            Set_Change_HP(buff.Sender, value);
            if (BattleData.HP <= 0)
            {
                Debug.Log(name + " 도트로 사망!", this);
                Manager_Stage.Instance.Set_Dead(this);
            }
        }

        else if ((buff.Data.Type == Buff_Type.새도트독) || (buff.Data.Type == Buff_Type.새도트화염) || (buff.Data.Type == Buff_Type.새도트출혈))
        {
            // Each newer type scales differently: 새도트독 scales with current HP, so ticks shrink as
            // HP falls; 새도트화염 scales with the sender's current ATK; 새도트출혈 uses the flat value. All
            // are scaled by Skill_Damage and Regist_Skill_Damage.
            int value = 0;

            if (buff.Data.Type == Buff_Type.새도트독) // 체력 비례
            {
                value = (int)((BattleData.HP * buff.Data.Buff_Value) * buff.Sender.BattleData.Skill_Damage * BattleData.Regist_Skill_Damage);
            }
            else if (buff.Data.Type == Buff_Type.새도트화염) // 현재 전투력 기준으로 적용
            {
                value = (int)((buff.Sender.BattleData.ATK * buff.Data.Buff_Value) * buff.Sender.BattleData.Skill_Damage * BattleData.Regist_Skill_Damage);
            }
            else if (buff.Data.Type == Buff_Type.새도트출혈) // 버프 수치만 적용
            {
                value = (int)((buff.Data.Buff_Value) * buff.Sender.BattleData.Skill_Damage * BattleData.Regist_Skill_Damage);
            }
            if (value > 0)
            {
                Debug.LogError("도트대미지가 -로 설정 안되어있다.");
            }

            Manager_Resource.Instance.Set_ResourceDamage(this, Damage_Type.Enemy_Normal, value, 0.5f, color);
            Set_Change_HP(buff.Sender, value);
            if (BattleData.HP <= 0)
            {
                Manager_Stage.Instance.Set_Dead(this);
            }
        }

        // Adding the interval instead of assigning it keeps the overshoot. Example: interval 1 and
        // Left_Interval -0.1 leave 0.9 until the next tick.
        buff.Left_Interval += buff.Data.Buff_Interval;
    }

    /// <summary>
    /// Undoes one buff: fades out and destroys its visual, reverses the stat or state change,
    /// decrements the style and debuff counters, and removes it from List_HaveBuffs. Callers
    /// iterating the list must step back an index afterwards.
    /// </summary>
    public void Release_Buff(PlayData_Buff buff)
    {
        if (buff.Obj_Effect != null)
        {
            // The effect and its particle children are unparented first, so they are not carried
            // along with the unit while they fade.
            buff.Obj_Effect.transform.parent = null;

            ParticleSystem[] particles;

            particles = buff.Obj_Effect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].enableEmission = false;
                particles[i].transform.parent = null;
                // Emission stops at once, and the objects are destroyed 0.5 seconds later so
                // existing particles can finish; the root follows after 0.01 seconds.
                Destroy(particles[i].gameObject, 0.5f);
            }

            ParticleEmitter[] emitters;

            emitters = buff.Obj_Effect.GetComponentsInChildren<ParticleEmitter>();
            for (int i = 0; i < emitters.Length; i++)
            {
                emitters[i].emit = false;
                emitters[i].transform.parent = null;
                Destroy(emitters[i].gameObject, 0.5f);
            }

            Destroy(buff.Obj_Effect, 0.01f);
        }

        int buffValue = 0;
        // Each case recomputes the amount Apply_Buff added with the same formula and subtracts it.
        // Types not listed here changed no stored stat.
        switch (buff.Data.Type)
        {
            case Buff_Type.스턴:
            case Buff_Type.프리징:
            case Buff_Type.공포:
                {
                    // When a control effect ends on a living unit, it retargets the nearest
                    // fighting enemy and forces Move_Enemy, or Idle when none is found. The result
                    // is read back from Target_Enemy after Set_TargetEnemy.
                    if (IsDead == false)
                    {
                        Set_TargetEnemy(Manager_Stage.Instance.Find_NearFightingEnemy((Unit)this));
                        if (Target_Enemy != null)
                        {
                            // Clearing Current_State first makes Change_State record None as
                            // Prev_State. The stunned, frozen or feared state's exit still runs
                            // through callExit.
                            Current_State = Unit_State.None;
                            Set_Force_State(Unit_State.Move_Enemy);
                        }
                        else
                        {
                            Current_State = Unit_State.None;
                            Set_Force_State(Unit_State.Idle);
                        }
                    }
                }
                break;

            case Buff_Type.홀딩:
                {
                    Control_Move.CanMove = true;
                }
                break;

            case Buff_Type.공격속도증감:
                {
                    BattleData.Buff_Stat.AttackSpeed -= buff.Data.Buff_Value;
                }
                break;

            case Buff_Type.공격력증감:
                {
                    if (buff.Data.Operation == Buff_Operation.퍼센트)
                    {
                        buffValue = (int)(BattleData.Org_ATK * buff.Data.Buff_Value);
                    }
                    else
                    {
                        buffValue = (int)(buff.Data.Buff_Value);
                    }

                    BattleData.Buff_Stat.ATK -= buffValue;
                }
                break;

            case Buff_Type.디퍼프해제:
                break;

            case Buff_Type.방어력증감:
                {
                    if (buff.Data.Operation == Buff_Operation.퍼센트)
                    {
                        buffValue = (int)(BattleData.Org_DEF * buff.Data.Buff_Value);
                    }
                    else
                    {
                        buffValue = (int)(buff.Data.Buff_Value);
                    }

                    BattleData.Buff_Stat.DEF -= buffValue;
                }
                break;

            case Buff_Type.크리증감:
                {
                    BattleData.Buff_Stat.Critical_Chance -= (int)(buff.Data.Buff_Value * 100000);
                }
                break;

            case Buff_Type.실명:
                {
                    BattleData.Buff_Stat.HITRate = 0;
                }
                break;

            case Buff_Type.회피:
                {
                    BattleData.Buff_Stat.Avoid_Chance -= buff.Data.Buff_Value;
                }
                break;
        }

        // Kept paired with the increments in Set_Buff, so counts follow the buffs that pass
        // through release.
        m_List_Buff_Style_Count[(int)Util.Get_BuffStyle(buff.Data)]--;

        if (buff.Data.Debuff)
        {
            DebuffCount--;
        }

        List_HaveBuffs.Remove(buff);
    }

    public void Release_AllPlusBuff()
    {
        // Release_Buff removes the entry and shifts the rest down, so i steps back to recheck the
        // same index.
        for (int i = 0; i < List_HaveBuffs.Count; i++)
        {
            if (List_HaveBuffs[i].Data.Debuff == false)
            {
                Release_Buff(List_HaveBuffs[i]);
                i--;
            }
        }
    }

    public void Release_AllDebuff()
    {
        for (int i = 0; i < List_HaveBuffs.Count; i++)
        {
            if (List_HaveBuffs[i].Data.Debuff == true)
            {
                Release_Buff(List_HaveBuffs[i]);
                i--;
            }
        }
    }

    public void Release_Style(Buff_Style style)
    {
        for (int i = 0; i < List_HaveBuffs.Count; i++)
        {
            if (Util.Get_BuffStyle(List_HaveBuffs[i].Data) == style)
            {
                Release_Buff(List_HaveBuffs[i]);
                i--;
            }
        }
    }

    public void Release_AllBuff()
    {
        // The "i--, i++" step leaves i at 0, so each pass releases the head entry until the list
        // is empty.
        for (int i = 0; i < List_HaveBuffs.Count; i--, i++)
        {
            Release_Buff(List_HaveBuffs[i]);
        }
    }

    /// <summary>
    /// Advances every stored buff by the stage's delta time, firing interval ticks and releasing
    /// buffs whose time runs out. Release_Buff removes an expired entry, so the loop steps back one
    /// index.
    /// </summary>
    protected void Update_Buff()
    {
        for (int i = 0; i < List_HaveBuffs.Count; i++)
        {
            PlayData_Buff buff = List_HaveBuffs[i];

            if (buff.Data.Buff_Interval > 0)
            {
                buff.Left_Interval -= Manager_Stage.DeltaTime;
                // A tick fires once the interval timer drops below zero. Apply_Buff_Interval adds
                // the interval back, so at most one tick fires per buff per call.
                if (buff.Left_Interval < 0)
                {
                    Apply_Buff_Interval(buff);
                }
            }

            // Only positive timers count down. Refreshing a control buff with a Duration of 0 or
            // less leaves it stored, but it never expires here.
            if (buff.Left_BuffTime > 0)
            {
                buff.Left_BuffTime -= Manager_Stage.DeltaTime;
                if (buff.Left_BuffTime <= 0)
                {
                    Release_Buff(buff);
                    i--;
                }
            }
        }
    }
}

public partial class Unit_Base
{

    protected void Stun_Enter()
    {
        // Stops movement, tilts the avatar -20 degrees on its local z axis, then rocks it to +20
        // and back in a one-second ping-pong tween for as long as the stun lasts.
        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_EFFECT_046_DEBUFFSTUN);
        Control_Move.Stop_Move();

        Avatar.transform.localRotation = Quaternion.Euler(0, 0, -20);
        iTween.RotateTo(Avatar.gameObject, iTween.Hash("rotation", new Vector3(0, 0, 20), "time", 1f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutCubic));
    }

    protected void Stun_Update()
    {
        // Spins the whole unit around the world up axis at 120 degrees per second of stage time.
        transform.Rotate(new Vector3(0, 120, 0) * Manager_Stage.DeltaTime, Space.World);
    }

    protected void Stun_Exit()
    {
        // Stops the rocking tween and restores the avatar's upright local rotation, so the next
        // state starts level.
        iTween.Stop(Avatar.gameObject);
        Avatar.transform.localRotation = Quaternion.identity;
    }

    protected void Freezing_Enter()
    {
        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_EFFECT_046_DEBUFFSTUN);
        Control_Move.Stop_Move();

        Avatar.transform.localRotation = Quaternion.Euler(0, 0, -20);

        // An Animator speed of 0 freezes the current pose; Freezing_Exit restores it to 1.
        Avatar.speed = 0;
    }

    protected void Freezing_Update()
    {
    }

    protected void Freezing_Exit()
    {
        Avatar.speed = 1;

        iTween.Stop(Avatar.gameObject);
        Avatar.transform.localRotation = Quaternion.identity;
    }
    protected void Fear_Enter()
    {
        // Flees backward relative to the unit's facing: x offset between -3 and 3 and z between -5
        // and -8, rotated by the current rotation, then forced as the move target.
        Vector3 escapeTarget = transform.position + (transform.rotation * new Vector3(UnityEngine.Random.Range(-3f, 3f), 0, UnityEngine.Random.Range(-5f, -8f)));

        Set_MoveTargetPosition(escapeTarget, true);

        AI_RefreshTime = UnityEngine.Random.Range(1.5f, 3);
    }

    protected void Fear_Update()
    {
        // A new escape point is chosen when the timer has run out or the navigation path is lost.
        // These offsets of 1 to 5 on world x and z are not rotated by facing.
        if (AI_RefreshTime <= 0 || Control_Move.NavHasPath == false)
        {
            AI_RefreshTime = UnityEngine.Random.Range(1.5f, 3);

            Vector3 escapeTarget = transform.position + (new Vector3(UnityEngine.Random.Range(1f, 5f), 0, UnityEngine.Random.Range(1f, 5f)));
            Set_MoveTargetPosition(escapeTarget, true);
        }
    }

    protected void Fear_Exit()
    {
        Debug.LogWarning("공포 종료");
    }
}
