/*
 * Defines the serializable row types that hold one user's saved game state: heroes, teams,
 * equipment and their options, mail, quests, shop packages, events, rewards and stage play
 * records. Most rows derive from TableItem and share its ID, UserID and Status fields. The hero,
 * equipment and equipment-option rows instead implement ISerializable by hand: GetObjectData
 * writes every field by name, and a constructor reads the fields back by matching those names.
 * Hero and equipment rows also look up their static definitions in the static DB.Data tables, so
 * those tables must be loaded before Data or Parts_Index is read.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Common row shape shared by most tables: ID and UserID both start at -1 until set, and Status
/// starts at Default, the only status DB.GetHeroCount counts.
/// </summary>
[System.Serializable]
public class TableItem
{
    public int ID = -1; // 키값
    public int UserID = -1; // 유저 ID
    public Status_TableItem Status = Status_TableItem.Default;
    public TableItem()
    { }
}

/// <summary>
/// Mail row that does not derive from TableItem. Its ID is a long, matching the long key of
/// DB.Table_Mail. Count starts at 1 and SaveDays at 3.
/// </summary>
[System.Serializable]
public class TableItem_Mail
{
    public long ID = -1; // 키값
    public int Send_UserID = 0;
    public int UserID = -1; // 유저 ID
    public Status_TableItem Status = Status_TableItem.Default;
    public System.DateTime CreateTime = new System.DateTime(1980, 1, 1);
    public string Send_UserName = string.Empty;
    public string Title = string.Empty;
    public string Description = string.Empty;
    public ResourceUse_Type UseType = ResourceUse_Type.None;
    public Item_Type PacakageType = Item_Type.None;
    public int ItemIndex = -1;
    public int Count = 1;
    public int SaveDays = 3;

    public TableItem_Mail()
    { }
}

/// <summary>
/// Team row in DB.Table_Team. List_HeroIDs starts as an empty list, so a freshly constructed team
/// can be added to without a null check.
/// </summary>
[System.Serializable]
public class TableItem_Team : TableItem
{
    public string TeamName = "팀이름";
    public List<int> List_HeroIDs = new List<int>();
    public TableItem_Team()
    { }
}

/// <summary>
/// Plain inventory row. Count starts at 1, while Inventory_Index and Item_Index start at -1 until
/// set.
/// </summary>
[System.Serializable]
public class TableItem_Item : TableItem
{
    public int Inventory_Index = -1;
    public Item_Type Type = Item_Type.None;
    public int Item_Index = -1;// 아이템 인덱스
    public int Count = 1; // 장비 개수
    public TableItem_Item()
    { }
}

/// <summary>
/// Equipment row whose numeric fields are ObscuredInt, which converts implicitly to and from int.
/// That conversion lets the -1 defaults and the int values read during deserialization be assigned
/// directly. It implements ISerializable so each field is written and read by an explicit name
/// rather than by automatic field serialization.
/// </summary>
[System.Serializable]
public class TableItem_ItemEquip : ISerializable
{
    public ObscuredInt ID = -1;// 키값
    public Status_TableItem Status = Status_TableItem.Default;
    public Item_Type Type = Item_Type.None;
    public ObscuredInt Inventory_Index = -1;
    public ObscuredInt Item_Index = -1; // 아이템 인덱스
    public ObscuredInt Count = 1; // 장비 개수
    public ObscuredInt UserID = -1;
    public ObscuredInt HeroID = -1;
    public ObscuredInt Equiped_Index = -1;
    public ObscuredInt Force_Count = -1; // 해당 장비의 강화 횟수
    public ObscuredInt Grade = 1; //장비 등급
    public List<int> List_OptionIDs = new List<int>();

    /// <summary>
    /// Computed on every read from the equipment definition returned by Data, so it needs the same
    /// valid Item_Index that Data does. Nothing is stored or serialized for it.
    /// </summary>
    public int Parts_Index
    {
        get
        {
            return Util.Get_EquipParts_Index(Data);
        }
    }

    public TableItem_ItemEquip() { }
    /// <summary>
    /// Called during deserialization. It walks only the entries present in the stream and copies
    /// each one it recognises. A field missing from the stream keeps its initializer default, for
    /// example Grade stays 1 and Force_Count stays -1. An entry with an unknown name is skipped
    /// without error.
    /// </summary>
    TableItem_ItemEquip(SerializationInfo info, StreamingContext context)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "ID":
                    ID = (int)info.GetValue("ID", typeof(int));
                    break;
                case "Status":
                    // The value is fetched as Status_TableItem, unboxed as int and cast back. This
                    // relies on Status_TableItem having int as its underlying type.
                    Status = (Status_TableItem)(int)info.GetValue("Status", typeof(Status_TableItem));
                    break;
                case "Type":
                    Type = (Item_Type)(int)info.GetValue("Type", typeof(Item_Type));
                    break;
                case "Inventory_Index":
                    Inventory_Index = (int)info.GetValue("Inventory_Index", typeof(int));
                    break;
                case "Item_Index":
                    Item_Index = (int)info.GetValue("Item_Index", typeof(int));
                    break;
                case "Count":
                    Count = (int)info.GetValue("Count", typeof(int));
                    break;
                case "UserID":
                    UserID = (int)info.GetValue("UserID", typeof(int));
                    break;
                case "HeroID":
                    HeroID = (int)info.GetValue("HeroID", typeof(int));
                    break;
                case "Equiped_Index":
                    Equiped_Index = (int)info.GetValue("Equiped_Index", typeof(int));
                    break;
                case "Force_Count":
                    Force_Count = (int)info.GetValue("Force_Count", typeof(int));
                    break;
                case "Grade":
                    Grade = (int)info.GetValue("Grade", typeof(int));
                    break;
                case "List_OptionIDs":
                    // Takes the stored list as it is, replacing the empty list created by the
                    // field initializer.
                    List_OptionIDs = (List<int>)info.GetValue("List_OptionIDs", typeof(List<int>));
                    break;
            }
        }
    }

    /// <summary>
    /// Looks up the static definition by Item_Index on every read, with no caching. DB.Data must be
    /// loaded, and Item_Index must name an existing entry in List_EquipItemData, before this is
    /// read.
    /// </summary>
    public Data_EquipItem Data
    {
        get
        {
            return DB.Data.List_EquipItemData[Item_Index];
        }
    }
    #region ISerializable Members
    /// <summary>
    /// Writes every field under the same names the deserialization constructor switches on.
    /// Renaming a key here without renaming the matching case makes that field fall back to its
    /// default on load. Write order does not matter, because reading matches by name.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("ID", ID);
        info.AddValue("Status", Status);
        info.AddValue("Type", Type);
        info.AddValue("Inventory_Index", Inventory_Index);
        info.AddValue("Item_Index", Item_Index);
        info.AddValue("Count", Count);
        info.AddValue("UserID", UserID);
        info.AddValue("HeroID", HeroID);
        info.AddValue("Equiped_Index", Equiped_Index);
        info.AddValue("Force_Count", Force_Count);
        info.AddValue("Grade", Grade);
        info.AddValue("List_OptionIDs", List_OptionIDs);
    }
    #endregion
}

/// <summary>
/// Equipment option row. The option kind and the operation are stored as the ObscuredInt fields
/// mOption and mOperation and exposed as enums through read-only properties; Value is an
/// ObscuredFloat.
/// </summary>
[System.Serializable]
public class TableItem_EquipOption : ISerializable
{
    public int ID = -1; // 키값
    public int UserID = -1; // 유저 아이디
    public Status_TableItem Status = Status_TableItem.Default;
    public int ItemID = -1; // 유저 아이템의 UID
    public ObscuredInt mOption = -1;
    /// <summary>
    /// Casts the stored int straight to Item_Option. The default -1 yields an undefined enum value
    /// rather than an error, because C# enum casts do not check the range.
    /// </summary>
    public Item_Option Option // 적용 옵션
    {
        get
        {
            return (Item_Option)(int)mOption;
        }
    }
    public ObscuredInt mOperation = -1;

    public Buff_Operation Operation // 더하기 곱하기 공식
    {
        get
        {
            return (Buff_Operation)(int)mOperation;
        }
    }
    public ObscuredFloat Value = 0;


    public TableItem_EquipOption()
    { }

    /// <summary>
    /// Uses the same name-matched loading as the equipment row. Value is read as a float and stored
    /// through ObscuredFloat's implicit conversion, and absent entries keep their defaults (mOption
    /// and mOperation stay -1, Value stays 0).
    /// </summary>
    TableItem_EquipOption(SerializationInfo info, StreamingContext context)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "ID":
                    ID = (int)info.GetValue("ID", typeof(int));
                    break;
                case "UserID":
                    UserID = (int)info.GetValue("UserID", typeof(int));
                    break;
                case "Status":
                    Status = (Status_TableItem)(int)info.GetValue("Status", typeof(Status_TableItem));
                    break;
                case "ItemID":
                    ItemID = (int)info.GetValue("ItemID", typeof(int));
                    break;
                case "mOption":
                    mOption = (int)info.GetValue("mOption", typeof(int));
                    break;
                case "mOperation":
                    mOperation = (int)info.GetValue("mOperation", typeof(int));
                    break;
                case "Value":
                    Value = (float)info.GetValue("Value", typeof(float));
                    break;
            }
        }
    }

    #region ISerializable Members
    /// <summary>
    /// Writes the raw mOption and mOperation fields, not the Option and Operation properties. The
    /// stored ints are what round-trip, and the properties are derived from them again after
    /// loading.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("ID", ID);
        info.AddValue("UserID", UserID);
        info.AddValue("Status", Status);
        info.AddValue("ItemID", ItemID);
        info.AddValue("mOption", mOption);
        info.AddValue("mOperation", mOperation);
        info.AddValue("Value", Value);
    }
    #endregion
}

/// <summary>
/// Hero row owned by a user. Team membership is held twice, as the bool IsTeamSetting and the
/// ObscuredInt IsTeamSettingInt. Both are serialized independently, and nothing in this class keeps
/// them in step.
/// </summary>
[System.Serializable]
public class TableItem_Hero : ISerializable
{
    public ObscuredInt ID = -1; // 키값
    public ObscuredInt UserID = -1; // 유저 아이디
    public Status_TableItem Status = Status_TableItem.Default;
    public ObscuredInt Hero_Index = -1; // Hero 인덱스
    public bool IsTeamSetting;
    public ObscuredInt Inventory_Index = -1;// 유저 인벤토리 인덱스
    public ObscuredInt Hero_Level = -1;
    public ObscuredInt Force_Count = -1;// 캐릭터 강화 횟수
    public ObscuredInt Special_Force_Count = -1;
    public ObscuredInt Force_Chance = -1;
    public List<int> List_EquipIDs = new List<int>();
    public ObscuredInt IsTeamSettingInt = -1;
    public ObscuredInt TotalExp = 0;

    public TableItem_Hero()
    { }

    /// <summary>
    /// Loads only the entries present. If an entry is absent, List_EquipIDs keeps its empty list,
    /// TotalExp stays 0 and the other counters stay -1.
    /// </summary>
    TableItem_Hero(SerializationInfo info, StreamingContext context)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "ID":
                    ID = (int)info.GetValue("ID", typeof(int));
                    break;
                case "UserID":
                    UserID = (int)info.GetValue("UserID", typeof(int));
                    break;
                case "Status":
                    Status = (Status_TableItem)(int)info.GetValue("Status", typeof(Status_TableItem));
                    break;
                case "Hero_Index":
                    Hero_Index = (int)info.GetValue("Hero_Index", typeof(int));
                    break;
                case "Inventory_Index":
                    Inventory_Index = (int)info.GetValue("Inventory_Index", typeof(int));
                    break;
                case "Hero_Level":
                    Hero_Level = (int)info.GetValue("Hero_Level", typeof(int));
                    break;
                case "Force_Count":
                    Force_Count = (int)info.GetValue("Force_Count", typeof(int));
                    break;
                case "Special_Force_Count":
                    Special_Force_Count = (int)info.GetValue("Special_Force_Count", typeof(int));
                    break;
                case "Force_Chance":
                    Force_Chance = (int)info.GetValue("Force_Chance", typeof(int));
                    break;
                case "IsTeamSetting":
                    IsTeamSetting = (bool)info.GetValue("IsTeamSetting", typeof(bool));
                    break;
                case "IsTeamSettingInt":
                    IsTeamSettingInt = (int)info.GetValue("IsTeamSettingInt", typeof(int));
                    break;
                case "TotalExp":
                    TotalExp = (int)info.GetValue("TotalExp", typeof(int));
                    break;
                case "List_EquipIDs":
                    List_EquipIDs = (List<int>)info.GetValue("List_EquipIDs", typeof(List<int>));
                    break;
            }
        }
    }

    /// <summary>
    /// Resolved through DB.Data.Get_UnitData on every read, not cached, so it always reflects the
    /// currently loaded tables. It requires Hero_Index to be set and DB.Data to be filled.
    /// </summary>
    public Data_Unit Data
    {
        get
        {
            return DB.Data.Get_UnitData(Hero_Index);
        }
    }

    #region ISerializable Members
    /// <summary>
    /// Key names must match the constructor's cases. IsTeamSetting is written as a plain bool, and
    /// every other scalar as its ObscuredInt field.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("ID", ID);
        info.AddValue("UserID", UserID);
        info.AddValue("Status", Status);
        info.AddValue("Hero_Index", Hero_Index);
        info.AddValue("Inventory_Index", Inventory_Index);
        info.AddValue("Hero_Level", Hero_Level);
        info.AddValue("Force_Count", Force_Count);
        info.AddValue("Special_Force_Count", Special_Force_Count);
        info.AddValue("Force_Chance", Force_Chance);
        info.AddValue("IsTeamSetting", IsTeamSetting);
        info.AddValue("IsTeamSettingInt", IsTeamSettingInt);
        info.AddValue("TotalExp", TotalExp);
        info.AddValue("List_EquipIDs", List_EquipIDs);
    }
    #endregion
}

/// <summary>
/// Quest progress row kept in DB.Table_Quest. Load and Create_SaveFileData carry it together with
/// the Table_QuestInfo rows.
/// </summary>
[System.Serializable]
public class TableItem_Quest : TableItem
{
    public string Title = string.Empty;
    public string Description = string.Empty;
    public Mission_Category Category = Mission_Category.None;
    public Quest_Status QuestStatus = Quest_Status.None;
    public int Target_Count = 0;
    public int Progress_Count = 0;
    public Item_Type Reward_Type = Item_Type.None;
    public Reward_Payment_Type Reward_Payment_Type = Reward_Payment_Type.None;

    public int Reward_ItemIndex = -1;
    public int Reward_Count = -1;
    public bool IsTimeLimit = false;
    public System.DateTime End_Time = new System.DateTime(1980, 1, 1);

    public TableItem_Quest()
    { }
}

/// <summary>
/// Event entry kept in DB.List_NewEvent. The four reward arrays each have four slots, starting as
/// None or -1 until filled.
/// </summary>
[System.Serializable]
public class TableItem_NewEvent : TableItem
{
    TableItem_NewEvent child = null;

    public int payEventType = -1;
    public int payEventID = -1;
    public string title = string.Empty;
    public int orderNum = -1;
    public int payEventItem = -1;
    public int minCost = -1;
    public int maxCost = -1;
    public string imageurl = string.Empty;
    public string desc1 = string.Empty;
    public string desc2 = string.Empty;
    public System.DateTime startDate = new System.DateTime(1980, 1, 1);
    public System.DateTime endDate = new System.DateTime(1980, 1, 1);
    public int cost = -1;
    public int itemType = -1;
    public int itemIndex = -1;
    public int itemCount = -1;
    public int isobtainable = -1;
    public string TermsStart = string.Empty;
    public string TermsEnd = string.Empty;

    public Item_Type[] RewardType = new Item_Type[4] { Item_Type.None, Item_Type.None, Item_Type.None, Item_Type.None };
    public Reward_Payment_Type[] RewardPaymentType = new Reward_Payment_Type[4] { Reward_Payment_Type.None, Reward_Payment_Type.None, Reward_Payment_Type.None, Reward_Payment_Type.None };
    public int[] RewardItemIndex = new int[4] { -1, -1, -1, -1 };
    public int[] RewardCount = new int[4] { -1, -1, -1, -1 };

    public TableItem_NewEvent()
    { }
}

/// <summary>
/// Quest definition row kept in DB.Table_QuestInfo. Data_Index and Prev_Data_Index start at -1 and
/// Reward_Count at 1.
/// </summary>
[System.Serializable]
public class TableItem_QuestInfo : TableItem
{
    public string Title = string.Empty;
    public string Description = string.Empty;
    public Mission_Category Category = Mission_Category.None;
    public Mission_Type MissionType = Mission_Type.None;
    public int Target_Count = 0;
    public int Data_Index = -1;
    public int Prev_Data_Index = -1;
    public System.DateTime Start_Time = new System.DateTime(1980, 1, 1);
    public System.DateTime End_Time = new System.DateTime(1980, 1, 1);

    public Item_Type PackageType = Item_Type.None;
    public Reward_Payment_Type Reward_Payment_Type = Reward_Payment_Type.None;
    public int Reward_ItemIndex = -1;
    public int Reward_Count = 1;

    public TableItem_QuestInfo()
    { }
}

/// <summary>
/// Shop package row kept in DB.Table_Shop_Package. Cost has no initializer, so it starts at 0;
/// PackageCondition likewise starts at its enum's zero value.
/// </summary>
[System.Serializable]
public class TableItem_Shop_Package : TableItem
{
    public string Title = string.Empty;
    public Shop_Category Category = Shop_Category.None;
    public int Shop_Icon_Index = -1;
    public int Shop_Position = 0;

    public Item_Type PayType = Item_Type.None;
    public int Cost;
    public string PID = "pid";

    public Shop_Package_Condition PackageCondition;
    public System.DateTime Start_Time = new System.DateTime(1980, 1, 1);
    public System.DateTime End_Time = new System.DateTime(1980, 1, 1);
    public int Sort_Order = 0;

    public TableItem_Shop_Package()
    { }
}

/// <summary>
/// Stage play record kept in DB.Table_StagePlay. Reward_Grades, the three Play_Hero arrays and
/// Reward_Indexes each have four slots, all 0 by default. BattleType has no initializer and starts
/// at its enum's zero value.
/// </summary>
[System.Serializable]
public class TableItem_StagePlay : TableItem
{
    public StagePlay_Status PlayStatus = StagePlay_Status.None;
    public int World_Index = -1;
    public int Stage_Index = -1;
    public int Leveling = 0;
    public Battle_Type BattleType;
    public int Revive_Count = 0;
    public int Boss_Damage = 0;
    public int TimeAttack_Rank = -1;
    public int TimeAttack_BestTime = -1;
    public int TimeAttack_Clear_Gold = -1;
    public int TimeAttack_Bonus_Gold = -1;
    public int Clear_Gold = 0;
    public int Clear_Exp = 0;
    public int Clear_VIP_Gold = 0;
    public int Clear_VIP_Exp = 0;
    public bool IsVipReward = false;
    public int[] Reward_Grades = new int[4] { 0, 0, 0, 0 };
    public int[] Play_HeroIDs = new int[4] { 0, 0, 0, 0 };
    public int[] Play_HeroTotalExps = new int[4] { 0, 0, 0, 0 };
    public int[] Play_HeroForces = new int[4] { 0, 0, 0, 0 };
    public int Reward_Count = 0;
    public int[] Reward_Indexes = new int[4] { 0, 0, 0, 0 };

    public TableItem_StagePlay()
    { }

}

[System.Serializable]
public class TableItem_Reward : TableItem
{
    public string Title = string.Empty;
    public Item_Type PackageType = Item_Type.None;
    public Reward_Payment_Type PaymentType = Reward_Payment_Type.None;

    public int ItemID = -1;
    public int ValueCount = 0;

    public TableItem_Reward()
    { }
}

[System.Serializable]
public class TableItem_StagePlay_Log : TableItem
{
    public int Leveling = -1;
    public int World_Index = -1;
    public int Stage_Index = -1;
    public int StageIdx = -1;
    public Battle_Type BattleType = Battle_Type.None;
    public float Clear_Max_TimeSecond = 0;
    /// <summary>
    /// Starts at 99999 instead of 0, so a minimum taken against it keeps any real clear time under
    /// 99999 seconds.
    /// </summary>
    public float Clear_Min_TimeSecond = 99999f;
    public float Clear_Average_TimeSecond = 0;
    public int Play_Count = 0;
    public int Week_Play_Count = 0;
    public int Clear_Count = 0;
    public int Week_Clear_Count = 0;
    public int Kill_Monster_Count = 0;
    public int Kill_Boss_Count = 0;
    public int Dead_Hero_Count = 0;
    public float Average_Level = 0;
    public float Average_Grade = 0;
    public bool IsGetReward = false;

    public TableItem_StagePlay_Log()
    { }

}
