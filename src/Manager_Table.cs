/*
 * Defines the serializable table records loaded as game data: map objects, units, attacks,
 * bullets, buffs, passives, worlds, stages, drops, quests, items, set options, shop packages, PVP
 * rewards and bundle versions. Most derive from Data_Object, which supplies Idx, Name and display
 * text, plus an ordering by Idx and then Name so lists can be sorted. Tables refer to one another
 * through integer indexes, many of which default to -1 until data sets them. Data_Unit stores its
 * stats as paired encoded fields that are checked on every read, and it resolves its skills
 * through Document.Data lookups keyed by Container_Index.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;

using System.Collections.Generic;

#region Data_Object
[Serializable]
public class Data_MapObject : Data_Object
{
    public MapObject_Type Type = MapObject_Type.None;                       // 스폰 될 프리팹 종류 상자+몬스터
    public MapObject_Style Style = MapObject_Style.None;                    // 프리팹에서 사용할 종류 상자 00,몬스터 11,이펙트 22 
    public MapObject_TargetType TargetType = MapObject_TargetType.None;
    public int Max_HP = 100;
    public int Max_ATK;
    public int Max_DEF = 100;
    public float NavHeight = 1.0f;
    public float NavRadus = 0.5f;
    public float ExplosionRadius = 2.0f;
    public int Data_Buff_Index = -1;
    public bool Effect_Only;
    /// <summary>
    /// Derived from the enum value of Type, so the prefab order must follow MapObject_Type's
    /// declaration order. For example, a Type whose underlying value is 3 selects prefab 3.
    /// </summary>
    public int Prefab_Index
    {
        get
        {
            return (int)Type;
        }
    }
    public int DropGold;
}


[Serializable]
public class Data_Unit : Data_Object
{
    public int UseVersion = 1000;

    public string Script = string.Empty;
    public int Hero_Index = -1;    
   
    public int Container_Index = -1;
    public int Prefab_Index = -1;
    public int Grade = 1;
    public int Combine_IDs = -1;
    
    /// <summary>
    /// These private pairs hold encoded stat copies. XmlSerializer writes only public members, so
    /// the stats are saved and loaded through the public Max_HP, Max_ATK and Max_DEF properties,
    /// whose setters rebuild both copies.
    /// </summary>
    private int m_Max_DEF_01;
    private int m_Max_HP_01;

    public float ResTime = 1.0f;

    public int Critical_Chance = 10000;
    public int Gacha_Chance = 100;

    public List<int> List_SkillIndexes = new List<int>();        
    
    private int m_Max_ATK_00;
    private int m_Max_HP_00;
    private int m_Max_ATK_01;
    private int m_Max_DEF_00;

    /// <summary>
    /// The setter stores the value twice, through Global.Set_Nansu with 17 and with 15. The getter
    /// decodes each copy with the same argument and returns the value only if the two agree. On a
    /// mismatch it opens an alert whose callback is Manager_Game.Instance.Application_Exit and
    /// returns -1, so callers can receive -1 instead of a stat.
    /// </summary>
    public int Max_HP
    {
        get
        {
            if(Global.Get_Nansu(m_Max_HP_00,17) != Global.Get_Nansu(m_Max_HP_01,15))
            {
                Manager_Popup.Create_Alert(new Delegate_Popup(Manager_Game.Instance.Application_Exit), TranslateMessage.Write(Message_Translate.알림_메모리변조));
                return -1;
            }
            return Global.Get_Nansu(m_Max_HP_00,17);
        }
        set
        {
            m_Max_HP_00 = Global.Set_Nansu(value,17);
            m_Max_HP_01 = Global.Set_Nansu(value,15);
        }
    }
    public int Max_ATK
    {
        get
        {
            // Uses the same check as Max_HP but with the argument pair 10 and 11. The getter and
            // setter must keep identical pairs, or every read would report a mismatch.
            if(Global.Get_Nansu(m_Max_ATK_00,10) != Global.Get_Nansu(m_Max_ATK_01,11))
            {
                Manager_Popup.Create_Alert(new Delegate_Popup(Manager_Game.Instance.Application_Exit), TranslateMessage.Write(Message_Translate.알림_메모리변조));
                return -1;
            }
            return Global.Get_Nansu(m_Max_ATK_00,10);
        }
        set
        {
            m_Max_ATK_00 = Global.Set_Nansu(value,10);
            m_Max_ATK_01 = Global.Set_Nansu(value,11);
        }
    }
    public int Max_DEF
    {
            get
            {
                // Uses the pair 19 and 11. The 11 matches the second copy of Max_ATK, but each
                // property decodes only its own fields.
                if(Global.Get_Nansu(m_Max_DEF_00,19) != Global.Get_Nansu(m_Max_DEF_01,11))
                {
                    Manager_Popup.Create_Alert(new Delegate_Popup(Manager_Game.Instance.Application_Exit), TranslateMessage.Write(Message_Translate.알림_메모리변조));
                    return -1;
                }
                return Global.Get_Nansu(m_Max_DEF_00,19);
            }
            set
            {
                m_Max_DEF_00 = Global.Set_Nansu(value,19);
                m_Max_DEF_01 = Global.Set_Nansu(value,11);
            }
    }

    public Data_PassiveSkill Get_PassveSkill()
    {
        // Passive_Skill is used as a direct position in List_DataPassive, not searched for by Idx.
        // A value outside the list throws ArgumentOutOfRangeException.
        return Document.Data.List_DataPassive[Document.Data.Find_UnitContainer(Container_Index).Passive_Skill];
    }

    /// <summary>
    /// Each entry in List_SkillIndexes is a position in the container's List_AttackIndex, and the
    /// value found there is then resolved by Find_AttackByIndex. For example, skills [0,2] with
    /// List_AttackIndex [11,12,13] give attacks 11 and 13. An empty skill list returns an empty
    /// list.
    /// </summary>
    public List<Data_Attack> Get_SkillList()
    {
        List<Data_Attack> retval = new List<Data_Attack>();

        for (int i = 0; i < List_SkillIndexes.Count; i++)
        {
            Data_Unit_Container temp = Document.Data.Find_UnitContainer(Container_Index);
            Data_Attack temp1 = Document.Data.Find_AttackByIndex(temp.List_AttackIndex[List_SkillIndexes[i]]);
            retval.Add(temp1);
        }
        return retval;
    }
}

[Serializable]
public class Data_Attack : Data_Object
{
    public int Container_Index = -1;
    public int Attack_Index;
    public bool IsSkill;
    public Attack_Type AttackType;
    public Attack_Style AttackStyle = Attack_Style.None;

    // Combo
    public float Cooltime = 0.5f;
    public int Combo_Count = 1;
    
    // Attack Range
    public int Hit_Count = 1;
    public float AttackRange = 1.8f;
    public float Aggro = 10.0f;
    public int UseWeaponPosition = -1;                     
    /// <summary>
    /// Both vectors default to zero: no collision offset and no physics push unless the table sets
    /// them.
    /// </summary>
    public Vector3 CollisionPosition = new Vector3(0,0,0);
    public float CollisionRadius = 1.0f;
    public Vector3 PhysicForce = new Vector3(0,0,0);
    public Attack_Hit_Type HitType;
    
    // Effects
    public int Icon_Index;
    public int Fire_Effect = -1;
    public int Damage_Effect = -1;
    public int Sound_Damage = -1;

    // Buff
    public float Damage_Factor = 1.0f;
    public int Sender_Buff_Index = -1;
    public int Target_Buff_Index = -1;
    public int Bullet_Data_Index = -1;

    // Animation
    public int Animation_Index;
    public float MultipleGapTime;
    public float PhysicTime;
    public float Level_Factor;                          // Party Lv에 따른 데미지 적용 값

    // AI
    public float Warning_Attack_Radius = 1.0f;
}

[Serializable]
public class Data_Bullet : Data_Object
{
    public int UnitContainer_Index = -1;
    public int Attack_Index = -1;
    
    public float StartSpeed = 10.0f;
    public float MaxSpeed = 20.0f;
    public float AccelSpeed = 5.0f;
    public float GuideTime;
    public float MoveDistance;
    
    public int Explosion_Effect = -1;
    public bool IsTargetting;
    public bool IsGuide;
    public bool IsBalistic;
    public bool IsExplosion;
    public bool IsPeacing;      // 충돌 판정시 트리거 발동없이 충돌한 놈에게 소멸 (ex.탄창 소회수 보너스)
    public bool IsBomber;
    /// <summary>
    /// Defaults to one hit; this limit sits alongside the hit-behaviour flags above.
    /// </summary>
    public int MaxHitCount = 1;

    public int Sound_Fire = -1;

    public float Multiple_Interval;
    public float Hold_Time;
    public float Delay_Time;
    public float Fire_Gap;
    public float Destroy_Time = 2.0f;
    public int Fire_Count = 1;
    public Vector3 Fire_Angle = Vector3.zero;
    public float CollisionRadius = 1.0f;

}

[Serializable]
public class Data_Buff : Data_Object
{
    public Buff_Type Type = Buff_Type.None;
    public Owner_Data_Type OwnerType;
    public Buff_Target Target = Buff_Target.None;
    /// <summary>
    /// New buffs default to Debuff true and a Chance_Factor of 100.
    /// </summary>
    public bool Debuff = true;
    public float Chance_Factor = 100;
    
    public float Buff_Value;
    
    public float Duration = 10.0f;
    public float Buff_Interval;
    public float Buff_Radius;

    public int UnitContainer_Index = -1;
    public int Attack_Index = -1;

    public Buff_SubType SubType = Buff_SubType.None;
    public Buff_Operation Operation = Buff_Operation.None;
}

[Serializable]
public class Data_PassiveSkill : Data_Object
{
    public Passive_Condition_Type ConditionType = Passive_Condition_Type.None;
    public Passive_Type Type = Passive_Type.None;
    public Passive_Target Target = Passive_Target.None;

    public float ConditionValue = 0.5f;
    public float Increase_Factor;
    public float Value;
    /// <summary>
    /// Chance defaults to 100000, a different scale from Data_Unit's Critical_Chance default of
    /// 10000.
    /// </summary>
    public int Chance = 100000;
    
    public int Container_Index = -1;
    public int Icon_Index = -1;

    public Buff_Type TargetBuffType = Buff_Type.None;
}

[Serializable]
public class Data_World : Data_Object
{
    public Stage_World World = Stage_World.None;
    public List<int> List_StageContainerIndexes = new List<int>();
}

[Serializable]
public class Data_Stage_Container : Data_Object
{
    public int World_Idx = -1;
    public int World_Index = -1;
    public int Stage_Index = -1;
    /// <summary>
    /// Stages without their own scene fall back to this battle scene name.
    /// </summary>
    public string SceneName = "Scene_Battle_00_00";

    public List<int> List_StageMonsters = new List<int>();
    public List<int> List_StageIndexes = new List<int>();
}

[Serializable]
public class Data_Fantasy_Stage : Data_Object
{
    public int Stage_Index;
    public int Reward_Count;
    public Item_Type Payment_Type = Item_Type.Ticket;
    public int Payment_Cost = 5;
    public int Monster_Level = 1;

    public float Power_Factor = 1.0f;
    public float CoolTime_Factor = 1.0f;

    public Item_Type PackageType = Item_Type.Item;
    public Reward_Payment_Type Reward_Payment_Type = Reward_Payment_Type.None;
    public int Reward_ItemIndex = -1;
    public List<int> List_FantasyStage_Monsters = new List<int>();
}

/// <summary>
/// This class does not derive from Data_Object, so it declares its own Idx and is not ordered by
/// Data_Object's comparison.
/// </summary>
[Serializable]
public class Data_Stage
{
    public int Idx = -1;
    public Stage_Level Leveling = Stage_Level.None;
    public int Stage_Index;
    public int World_Index = -1;
    public int StageContainer_Idx = -1;
    public int ChanceHero;
    public int ChanceItem;
    
    public int Max_Tresure;
    /// <summary>
    /// Created with exactly three slots.
    /// </summary>
    public int[] ChanceCount = new int[3];

    public int StageExp;
    public int Gold;

    public float LevelFactor = 1.0f;
    public float StatFactor = 1.0f;

    public int Tresure_Value = 30;
    public Item_Type Payment_Type = Item_Type.Energy;
    public int Payment_Cost = 5;
}

[Serializable]
public class Data_DropItem
{
    public int Idx = -1;
    public int Stage_Idx = -1;
    public Item_Type Type = Item_Type.None;
    public int ItemIndex = -1;
    /// <summary>
    /// Chance defaults to 10000, and MinValue and MaxValue default to 0.
    /// </summary>
    public int Chance = 10000;
    public int MinValue;
    public int MaxValue;
}

[Serializable]
public class Data_Quest_Category_Container
{
    public List<Data_Quest_Container> List_QuestContainers = new List<Data_Quest_Container>();
}

[Serializable]
public class Data_Quest_Container : Data_Object
{
    public Mission_Category Category = Mission_Category.None;
    public Mission_Type Type = Mission_Type.None;
    public int Target_Index_00;
    public int Target_Index_01;
    public List<int> List_SubQuests = new List<int>();
}

[Serializable]
public class Data_Quest : Data_Object
{
    public int Container_Index = -1;
    
    public int Target_Count;    

    public Item_Type Reward_Type = Item_Type.None;
    public Reward_Payment_Type Reward_Payment_Type = Reward_Payment_Type.None;
    public int Reward_ItemIndex = -1;
    public int Reward_Count = 1;

    /// <summary>
    /// Start and end default to the same instant, which gives a zero-length window until the table
    /// supplies real times.
    /// </summary>
    public DateTime Start_Time = new DateTime(2014, 1, 1);
    public DateTime End_Time = new DateTime(2014, 1, 1);
}

#region Values
[Serializable]
public class Data_Object : System.IComparable
{
    public string Name = string.Empty;

    public int Idx = -1;
    public int Text_Line = -1;
    public string Hash = string.Empty;
    public string Title = string.Empty;
    public string Description = string.Empty;


    /// <summary>
    /// Orders by Idx ascending and then by culture-sensitive string.Compare on Name. For example,
    /// Idx 2 against 5 gives -1, and two records with Idx 3 named "B" and "A" give a positive
    /// result. Because the method is explicit, it is reached only through IComparable, for example
    /// by List.Sort. obj must be a non-null Data_Object.
    /// </summary>
    int System.IComparable.CompareTo(object obj)
    {
        Data_Object t = (Data_Object)obj;
        if (this.Idx == t.Idx)
        {
            return string.Compare(this.Name, t.Name);
        }
        else if (this.Idx < t.Idx)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    public object SallowCopy()
    {
        // MemberwiseClone keeps the runtime subclass type and copies value fields. Reference
        // fields such as lists and arrays stay shared with the original, so changing a copied list
        // changes both.
        return (Data_Object)base.MemberwiseClone();
    }
}


[Serializable]
public class Data_SetItem : Data_Object
{
    /// <summary>
    /// Has no initializer, so it stays null until data assigns it.
    /// </summary>
    public int[] EquipItemIDs;
}

[Serializable]
public class Data_SetOption 
{
    public int Idx = -1;
    public int SetItem_ID = -1;
    public int ItemOptionCount;
    public Item_Option Option = Item_Option.None;
    /// <summary>
    /// Set options default to the 퍼센트 operation, unlike Data_Buff, whose default operation is None.
    /// </summary>
    public Buff_Operation Operation = Buff_Operation.퍼센트;
    public float Value;
  
}



[Serializable]
public class Data_Item : Data_Object
{
    public int Gacha_ChanceTable_Index;
    public int Icon_Index = -1;
    public Item_Type Type = Item_Type.None;
    public int MinValue = 1;
    public int MaxValue = 6;
}

[Serializable]
public class Data_EquipItem : Data_Item
{
    public bool IsSetItem;
    public int MinGrade = 1;
    public int MaxGrade = 6;

    public Equip_Type EquipType = Equip_Type.None;

    /// <summary>
    /// Each equip item gets its own default option object, so instances never share one.
    /// </summary>
    public Create_Item_OptionData Default_Option = new Create_Item_OptionData();       
}

[Serializable]
public class Create_Item_OptionData
{
    public int Idx = -1;
    public int Container_Idx = -1;
    public Item_Option Type = Item_Option.None;
    public Buff_Operation Operiation = Buff_Operation.None;
    public int Chance = 100;
    public float MinValue = 0.1f;
    public float MaxValue = 10;
}

[Serializable]
public class Data_Shop_Package : Data_Object
{
    public Shop_Category Category = Shop_Category.None;
    public int Shop_Position = 0;
    public int Shop_Icon_Index = -1;
    public Shop_Package_Condition PackageCondition;
    public Item_Type PayType = Item_Type.None;
    public string PID = "com.garvara.bm.pid";
    /// <summary>
    /// Start_Time is evaluated at construction, so a record keeps its creation time unless data
    /// overrides it. End_Time defaults to the last second of year 9999.
    /// </summary>
    public DateTime Start_Time = System.DateTime.Now;
    public DateTime End_Time   =  new System.DateTime(9999, 12, 31, 23, 59, 59);
    public int Sort_Order;
    public int Cost = 0;
    public float Cost_Per_Value = 0;

}

[Serializable]
public class Data_Shop_Pacakage_Item : Data_Object
{
    /// <summary>
    /// Links the item to its package through the package's index.
    /// </summary>
    public int Shop_Pacakage_Index = -1;
    public Item_Type Type = Item_Type.None;
    public Reward_Payment_Type Payment_Type = Reward_Payment_Type.None;
    public int Item_Index = -1;
    public int Item_Count = 1;
}

[Serializable]
public class Data_PVP_Reward_Container : Data_Object
{
    public Mode_Reward Mode;
    public PVP_Reward_Type Type = PVP_Reward_Type.None;
    public PVP_Reward_Ranking_Range Range = PVP_Reward_Ranking_Range.None;
    public int Rank_Min;
    public int Rank_Max;
    public float Min_Percent;
    public float Max_Percent;
    /// <summary>
    /// A reward tier is bounded either by rank (Rank_Min, Rank_Max) or by percent (Min_Percent,
    /// Max_Percent), as chosen by Range. TargetIndex defaults to -1.
    /// </summary>
    public int TargetIndex = -1;
}

[Serializable]
public class Data_PVP_Reward_Item
{
    public Item_Type PacakageType = Item_Type.None;
    public int ItemIndex = -1;
    public int Reward_Count = 0;
    public int Idx = -1;
    /// <summary>
    /// Links the item to its reward container through that container's index.
    /// </summary>
    public int Containder_Index = -1;
}


#endregion

#region Bundle Pacakge
[Serializable]
public class Bundle_Packer
{
    /// <summary>
    /// Holds one version record per bundle, along with the packer's own Version.
    /// </summary>
    public List<Data_Bundle_Version> List_DataBundle = new List<Data_Bundle_Version>();
    public int Version = 1000;
}

[Serializable]
public class Data_Bundle_Version
{
    public string BundleName = string.Empty;
    public int Version = 1000;
    public string CRC_Check = string.Empty;    // 번들파일 예전에 사용하던 방법
    public Bundle_Type Type = Bundle_Type.None;
    /// <summary>
    /// Size defaults to 0 until data assigns it.
    /// </summary>
    public int Size = 0;
}

#endregion
#endregion
