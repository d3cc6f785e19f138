/*
 * Keeps one persistent effect spawner that instantiates Control_Effect prefabs, picked by the
 * integer value of an Effect_Type or Effect_UI_Type used as an index into List_Effects or
 * List_UI_Effects. The static Create_ methods all read the instance stored by Awake, so a
 * Manager_Effect must have woken before any of them runs. Three hit types are rate-limited: each
 * spawn adds to its own counter, no more spawn once the counter reaches its cap, and LateUpdate
 * drains the counters by Manager_Stage.DeltaTime each frame. The unit overloads then scale,
 * follow, attach or lift the new effect according to flags on the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Effect : MonoBehaviour
{
    static Manager_Effect m_this = null;
    public static Manager_Effect Instance { get { return m_this; } }

    /// <summary>
    /// Budget counters for the three throttled hit types; they rise on each spawn and fall in
    /// LateUpdate.
    /// </summary>
    public float Time_BulletEffect = 0.0f;
    public float Time_DamageEffect = 0.0f;
    public float Time_CriticalEffect = 0.0f;

    public List<Control_Effect> List_Animation_Effects = new List<Control_Effect>();
    public List<Control_Effect> List_Effects = new List<Control_Effect>();
    public List<Control_Effect> List_UI_Effects = new List<Control_Effect>();

    /// <summary>
    /// Caps for those counters; Max_DamageEffect serves both the basic and the ranged hit counters.
    /// </summary>
    public float Max_DamageEffect = 7.5f;
    public float Max_CriticalEffect = 10.0f;

    void Awake()
    {
        // The first manager to wake stays for the whole session and any later copy destroys
        // itself.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_this = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public static Control_Effect Create_Effect_Position(Effect_Type type, Vector3 pos)
    {
        // An enum value past the end of the prefab list yields null instead of throwing, so
        // callers must handle null.
        if (m_this.List_Effects.Count <= (int)type)
        {
            return null;
        }

        if (type == Effect_Type.Effect_000_평타히트)
        {
            // Each spawn costs 0.5 against a cap of 7.5, so from zero fifteen spawns fit in one
            // burst and the sixteenth returns null until LateUpdate drains the counter below the
            // cap.
            if (m_this.Time_DamageEffect >= m_this.Max_DamageEffect)
            {
                return null;
            }

            m_this.Time_DamageEffect += 0.5f;
        }

        if (type == Effect_Type.Effect_001_크리티컬히트)
        {
            if (m_this.Time_CriticalEffect >= m_this.Max_CriticalEffect)
            {
                return null;
            }

            // Critical hits cost 1.0 against a cap of 10, allowing ten in a burst.
            m_this.Time_CriticalEffect += 1.0f;
        }

        if (type == Effect_Type.Effect_002_원거리히트)
        {
            // Ranged hits keep their own counter but share the basic hit cap.
            if (m_this.Time_BulletEffect >= m_this.Max_DamageEffect)
            {
                Debug.Log("더이상 원거리 히트 생성 불가");
                return null;
            }
            
            m_this.Time_BulletEffect += 0.5f;
        }

        // Types other than the three throttled ones spawn whenever the index is in range.
        Control_Effect effect = Instantiate(m_this.List_Effects[(int)type], pos, Quaternion.identity) as Control_Effect;
        return effect;
    }

    public static Control_Effect Create_Effect_Transform(Effect_Type type, Transform target, Vector3 scale)
    {
        if (m_this.List_Effects.Count <= (int)type)
        {
            return null;
        }

        // Position and rotation are copied once and the effect is not parented, so it does not
        // move with the target afterwards.
        Control_Effect effect = Instantiate(m_this.List_Effects[(int)type], target.position, target.rotation) as Control_Effect;
        effect.transform.localScale = scale;
        return effect;
    }

    public static Control_Effect Create_Effect_Unit(Effect_Type type, Unit_Base unit)
    {
        if (m_this.List_Effects.Count <= (int)type)
        {
            return null;
        }

        Control_Effect effect;

        // Body_Collision gives the spawn position; the flag steps below run in order, so later
        // ones override earlier placement.
        effect = Instantiate(m_this.List_Effects[(int)type], unit.Body_Collision, Quaternion.identity) as Control_Effect;
        if (effect.IsScale)
        {
            effect.transform.localScale = unit.transform.localScale;
        }

        if (effect.IsFollow)
        {
            // Following moves the effect to the unit's pivot, replacing the Body_Collision
            // position.
            effect.Follow_Target = unit.transform;
            effect.transform.position = unit.transform.position;
        }
        if (effect.IsAttach)
        {
            // Parenting and then zeroing the local position puts the effect on the unit's pivot
            // and carries it along as the unit moves.
            effect.transform.parent = unit.transform;
            effect.transform.localPosition = Vector3.zero;
            // The attached effect takes the identity rotation relative to the unit.
            effect.transform.localRotation = Quaternion.identity;
        }
        // Height runs last, so it sets the world height after any attach; NavHeight 2, Height 0.5
        // and UnitScale 1 give y = 1 while x and z stay.
        if (effect.Height >= 0)
        {
            effect.transform.position = new Vector3(effect.transform.position.x, unit.Control_Move.NavHeight * effect.Height * unit.BattleData.UnitScale, effect.transform.position.z);
        }
        return effect;
    }

    public static Control_Effect Create_Effect_Unit(Effect_Type type, Unit_Base unit, Vector3 pos)
    {
        if (m_this.List_Effects.Count <= (int)type)
        {
            return null;
        }

        Control_Effect effect = Instantiate(m_this.List_Effects[(int)type], pos, Quaternion.identity) as Control_Effect;
        // Attach and follow exclude each other here; parenting to the Avatar keeps the spawn world
        // position, and local scale is reset to one.
        if (effect.IsAttach)
        {
            effect.transform.parent = unit.Avatar.transform;
            effect.transform.localScale = Vector3.one;
        }
        else if (effect.IsFollow)
        {
            effect.Follow_Target = unit.transform;
            effect.TargetUnit = unit;
        }
        // Unlike the other overload, any height except -1 is applied and NavHeight is doubled:
        // NavHeight 2, Height 0.5, UnitScale 1 give y = 2.
        if (effect.Height != -1)
        {
            Debug.Log(unit.Control_Move.NavHeight);
            Debug.Log(effect.Height);
            Debug.Log(unit.BattleData.UnitScale);

            Debug.LogWarning("effect.Height is not 0 : " + unit.Control_Move.NavHeight * 2 * effect.Height * unit.BattleData.UnitScale);
            effect.transform.position = new Vector3(effect.transform.position.x, unit.Control_Move.NavHeight * 2 * effect.Height * unit.BattleData.UnitScale, effect.transform.position.z);
        }
        return effect;
    }

    void LateUpdate()
    {
        // Each counter drains only while positive, so it can end up to one frame's delta below
        // zero.
        if (Time_DamageEffect > 0.0f)
        {
            Time_DamageEffect -= Manager_Stage.DeltaTime;
        }

        if (Time_CriticalEffect > 0.0f)
        {
            Time_CriticalEffect -= Manager_Stage.DeltaTime;
        }

        if (Time_BulletEffect > 0.0f)
        {
            Time_BulletEffect -= Manager_Stage.DeltaTime;
        }
    }

    public static Control_Effect Create_Effect_UI(Effect_UI_Type type, GameObject parents, Vector3 pos)
    {
        if (m_this.List_UI_Effects.Count <= (int)type)
        {
            return null;
        }

        Debug.Log("Create_Effect_UI : " + type);
        // UI effects come from their own prefab list and are parented to the given object with
        // unit local scale.
        Control_Effect effect = Instantiate(m_this.List_UI_Effects[(int)type], pos, Quaternion.identity) as Control_Effect;
        effect.transform.parent = parents.transform;
        effect.transform.localScale = Vector3.one;
        return effect;
    }
}
