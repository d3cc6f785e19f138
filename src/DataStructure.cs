/*
 * Holds the serializable runtime records for quests, rewards, items, friends, heroes, stage plays,
 * guild skills, shop packages, events and rankings, along with logs, server settings and a
 * message-text lookup. Several PlayData classes wrap a TableItem record in DBData and expose its
 * fields through read-only properties, so DBData has to be assigned before those properties are
 * read. Ownership, team placement, equip counts and team points are not stored here. They are
 * computed on each read by querying the shared Document.PlayingData, Document.Data and
 * Document.UserData state, so the answers follow changes to those collections. TranslateMessage
 * fills its list once through Init, and Write and Format then index that list by the integer value
 * of a Message_Translate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class PlayData_Quest
{
    public PlayData_Quest() { }

    /// <summary>
    /// Every property below reads through DBData, so it must be assigned before any of them is
    /// read, IsClear included.
    /// </summary>
    public TableItem_Quest DBData;
    public int ID = -1;

    public string Title { get { return DBData.Title; } }
    public string Description { get { return DBData.Description; } }
    public Mission_Category Category { get { return DBData.Category; } }
    public int Target_Count { get { return DBData.Target_Count; } }
    public int Progress_Count { get { return DBData.Progress_Count; } }
    public Item_Type Reward_Type { get { return DBData.Reward_Type; } }
    public int Reward_ItemIndex { get { return DBData.Reward_ItemIndex; } }
    public int Reward_Count { get { return DBData.Reward_Count; } }
    public bool IsTimeLimit { get { return DBData.IsTimeLimit; } }
    public DateTime End_Time { get { return DBData.End_Time; } }

    public bool IsClear
    {
        get {

            // True once progress reaches or passes the target. With a target of 5, progress 5
            // gives true and progress 4 gives false, and a target of 0 counts as cleared from the
            // start.
            if (Progress_Count >= Target_Count)
                return true;
            else
                return false;
        }
    }
}

[Serializable]
public class PlayData_RewardItem
{
    public PlayData_RewardItem() { }

    public TableItem_Reward DBData;
    public int ID = -1;

    public string Title { get { return DBData.Title; } }
    public Item_Type PackageType { get { return DBData.PackageType; } }
    public Reward_Payment_Type PaymentType { get { return DBData.PaymentType; } }
    public int ValueCount { get { return DBData.ValueCount; } }
    public int ItemID { get { return DBData.ItemID; } }    
}

[Serializable]
public class PlayData_RaidTime
{
    public PlayData_RaidTime() { }

    public int ID = -1;
    public int Leveling = -1;
    public int Stage_Index = -1;
    public DateTime Raid_Start_Time = new DateTime(1980, 1, 1);
}

[Serializable]
public class PlayData_Item
{
    public PlayData_Item() { }

    private Data_EquipItem m_data;
    public int ID = -1;
    public int Count = 1;
    public int Item_Index = -1;
    public Item_Type Type = Item_Type.None;
}

[Serializable]
public class PlayData_ItemEquip : PlayData_Item
{
    public TableItem_ItemEquip DBData;
    public bool IsNew = true;

    public PlayData_ItemEquip() { }

    /// <summary>
    /// Resolves the owner by passing DBData.HeroID to Get_MYHero, so for an unequipped item, whose
    /// HeroID is -1 (see IsEquiped), the result is whatever that lookup returns for -1.
    /// </summary>
    public PlayData_Hero Onwer { get { return Document.PlayingData.Get_MYHero(DBData.HeroID); } }
    public bool IsEquiped
    {
        get
        {
            // Only -1 means not equipped; any other HeroID, including 0, counts as equipped.
            if (DBData.HeroID == -1)
                return false;
            else
                return true;
        }
    }

    /// <summary>
    /// IndexOf compares references because neither this class nor PlayData_Item overrides Equals,
    /// and it gives -1 when this instance is not in List_Inventory_EquipItems.
    /// </summary>
    public int Inventory_Index { get { return Document.PlayingData.List_Inventory_EquipItems.IndexOf(this); } }
    public int Force_Count { get { return DBData.Force_Count; } }
    public int Grade { get { return DBData.Grade; } }
    public List<int> List_OptionIDs { get { return DBData.List_OptionIDs; } }
    /// <summary>
    /// Indexes List_EquipItemData directly with Item_Index, so Item_Index must be a valid position
    /// in that list; the default -1 is not.
    /// </summary>
    public Data_EquipItem Data { get { return Document.Data.List_EquipItemData[Item_Index]; } }
}

[Serializable]
public class PlayData_EquipOption
{
    public TableItem_EquipOption DBData;
    public Item_Option Option = Item_Option.None;
    public Buff_Operation Operation = Buff_Operation.None;
    public ObscuredFloat Value = 0;
}

[Serializable]
public class PlayData_Friend
{
    public PlayData_Friend() { }

    public TableItem_Friend DBData;

    public int ID = -1;
    public string UUID { get { return DBData.UUID; } }
    
    public bool Is_Invited
    {
        get
        {
            // A friend without DBData counts as not invited, and this is the only property of the
            // class that checks DBData for null.
            if(DBData == null)
                return false;

            if (Document.PlayingData.List_InviteFriendIDs.IndexOf(DBData.UserID) != -1)
                return true;

            return false;
        }
    }
    public int UserID { get { return DBData.UserID; } }
    public PlayData_Hero Hero_Leader
    {
        get
        {
            if (List_TeamHeroIDs.Count > 0)
            {
                // If the listed user is the current player, the leader comes from Get_MYHero,
                // otherwise from Get_Friend_Hero. The first team ID is therefore looked up in
                // different collections depending on whose team this is.
                if (UserID == Document.PlayingData.UserID)
                {
                    return Document.PlayingData.Get_MYHero(List_TeamHeroIDs[0]);
                }
                else
                {
                    return Document.PlayingData.Get_Friend_Hero(List_TeamHeroIDs[0]);
                }
            }
            else
                return null;
        }
    }
    public string UserName { get { return DBData.User_Name; } }
    public string ImageURL { get { return DBData.ImageURL; } }
    public Friend_Status FriendStatus { get { return DBData.FriendStatus; } }
    public int Leader_Hero_Index { get { return DBData.Leader_Hero_Index; } }

    public List<int> List_TeamHeroIDs { get { return DBData.List_TeamHeroIDs; } }

    /// <summary>
    /// Caches the TeamPoint sum, with zero meaning not yet computed. A team whose sum is zero, such
    /// as an empty team, is recounted on every read, and setting this field back to 0 forces a
    /// recount.
    /// </summary>
    public int nTeamPoint = 0;
    public int TeamPoint
    {
        get
        {
            if (nTeamPoint == 0)
            {
                for(int i = 0; i < List_TeamHeroIDs.Count; i++)
                {
                    // Uses Find_AllHero rather than the own or friend lookups, and uses the result
                    // directly, so every listed ID is expected to resolve to a hero.
                    PlayData_Hero hero = Document.PlayingData.Find_AllHero(List_TeamHeroIDs[i]);

                    // Each hero scores (10 + 4 × grade) × level, and that score is scaled by 1 +
                    // 0.1 per force and truncated. For example, grade 3, level 20 and force 2 give
                    // 22 × 20 = 440, then 440 × 1.2 = 528.
                    int nGetPoint = (10 + (hero.Data.Grade * 4)) * hero.Hero_Level;
                    nGetPoint = (int)(nGetPoint * (1 + 0.1f * hero.Force_Count));
                    nTeamPoint += nGetPoint;
                }             
            }

            return nTeamPoint;
        }
    }

    public bool IsSelected;

    public bool Can_SendEnergy
    {
        get 
        {
            // Energy can be sent once the stored send time is strictly earlier than the device's
            // local clock; DateTime.Now is not shifted by Server_Data.Gap_Seconds here.
            if (Time_Send_Energy < DateTime.Now)
                return true;
            else
                return false;
        }
    }

    public int PVP_Rank { get { return DBData.PVP_Rank; } }
    public int PVP_Continuos_Win_Count { get { return DBData.PVP_Continuos_Win_Count; } }
    public int PVP_Point { get { return DBData.PVP_Point; } }

    
    public DateTime Time_Send_Energy { get { return DBData.Time_Send_Energy; } }
    public DateTime Time_Rent_Team { get { return DBData.Time_Rent_Team; } }
    public DateTime Last_LoginTime { get { return DBData.Last_LoginTime; } }
}


[Serializable]
public class PlayData_Hero 
{
    public TableItem_Hero DBData;

    public PlayData_Hero() { }

    public int ReferenceCount = 0;
    public bool IsNew = false;
    public int ID = -1;
    public int UserID { get { return DBData.UserID; } }

    public bool IsMyHero
    { 
        get { 
            // Compares against UserDB.ID, while IsMine below compares against PlayingData.UserID,
            // so the two agree only when those IDs hold the same value.
            if(Document.PlayingData.UserDB.ID == UserID)
                return true;
            else
                return false;
        }
    }
    public int Hero_Index                           { get { return DBData.Hero_Index; } }
    public int Hero_Level                           { get { return DBData.Hero_Level; } }
    public int Force_Count                          { get { return DBData.Force_Count; } }
        
    public int Force_Chance                         { get { return DBData.Force_Chance; } }

    public int Special_Force_Count                  { get { return DBData.Special_Force_Count; } }

    public bool IsMine { get { if (DBData.UserID == Document.PlayingData.UserID) return true; else return false; } }
    public bool IsCurrentTeamSetting
    {
        get
        {
            // Scans only the current team. Team_Index scans every team in List_HeroTeams, and
            // IsTeamSetting reads a stored flag instead of scanning.
            for (int i = 0; i < Document.PlayingData.Current_Team.List_HeroID.Count; i++)
            {
                if (Document.PlayingData.Current_Team.List_HeroID[i] == ID)
                    return true;
            }

            return false;
        }
    }

    public bool IsTeamSetting
    {
        get
        {
            // Any positive IsTeamSettingInt counts as set; zero or a negative value counts as not
            // set.
            if (DBData.IsTeamSettingInt > 0)
                return true;
            else
                return false;
        }
    }

    public int Team_Index
    {
        get
        {
            // Returns the index of the first team whose hero list contains this ID, or -1 if none
            // does. A hero listed in several teams reports only the lowest index.
            for (int i = 0; i < Document.PlayingData.List_HeroTeams.Count; i++)
            {
                if (Document.PlayingData.List_HeroTeams[i].List_HeroID.IndexOf(ID) != -1)
                    return i;
            }

            return -1;
        }
    }

    public bool IsMaster 
    { 
        get
        {
            // Looks up Hero_Index rather than ID, so all hero instances sharing an index report
            // the same value.
            if (Document.UserData.List_NewMasterUnits.IndexOf(Hero_Index) == -1)
                return false;
            else
                return true;
        } 
    }    

    public int TotalExp                             { get { return DBData.TotalExp; } }
    public List<int> List_EquipIDs                  { get { return DBData.List_EquipIDs; } }
    public int Inventory_Index                      { get { return Document.PlayingData.List_Inventory_Hero.IndexOf(this); } }
    public int Current_Team_Position 
    { 
        get 
        {
            // Gives this hero's slot within the current team, or -1 when it is not in that team.
            for (int i = 0; i < Document.PlayingData.Current_Team.List_HeroID.Count; i++)
            {
                if (Document.PlayingData.Current_Team.List_HeroID[i] == ID)
                    return i;
            }

            return -1;
        } 
    }

    /// <summary>
    /// Filled on first read and never refreshed, so a later change to DBData.Hero_Index keeps the
    /// old container; a null lookup result is retried on the next read.
    /// </summary>
    Data_Unit_Container m_base = null;
    public Data_Unit_Container Base
    {
        get
        {
            if (m_base == null)
                m_base = Document.Data.Find_UnitContainer(Hero_Index / 10);

            return m_base;
        }
    }
    /// <summary>
    /// Cached the same way as m_base: looked up on first access, kept afterwards, and retried only
    /// while still null.
    /// </summary>
    private Data_Unit m_data = null;

    public Data_Unit Data
    {
        get
        {
            if (m_data == null)
                m_data = Document.Data.Get_UnitData(Hero_Index);

            return m_data;
        }
    }

    public int Count_EquipedItem
    {
        get
        {
            int Count = 0;
            for (int i = 0; i < List_EquipIDs.Count; i++)
            {
                // -1 marks an empty slot and is skipped before any lookup.
                if (List_EquipIDs[i] == -1)
                    continue;

                PlayData_ItemEquip playData = Document.PlayingData.Get_EquipItem(List_EquipIDs[i]);

                // Items owned by another user are not counted, so the count can be lower than the
                // number of non-empty slots.
                if (playData.DBData.UserID != Document.PlayingData.UserID)
                    continue;

                Count++;
            }
            
            return Count;
        }
    }
    public bool IsTour 
    { 
        get 
        {
            // Only the JobProcessing status counts as on tour; every other status returns false.
            if (DBData.Status == Status_TableItem.JobProcessing)
                return true;

            return false;
        }   
    }

    public bool CanCombine
    {
        get
        {
            // All three conditions must hold: grade below 6, at least grade + 1 forces, and level
            // 30 or more. A grade 3 hero needs Force_Count 4 and Hero_Level 30, and a grade 6 hero
            // never qualifies.
            if (Data.Grade < 6 && Force_Count >= Data.Grade + 1 && Hero_Level >= 30 )
                return true;

            return false;
        }
    }

    /// <summary>
    /// Goes through Data, so the first call also triggers the cached unit lookup.
    /// </summary>
    public List<Data_Attack> Get_SkillList() { return Data.Get_SkillList(); }
}


[Serializable]
public class LogData_Total
{
	public int Continuous_Day = 0;
	public int Continuous_Month = 0;
	public DateTime Last_PlayTime = new DateTime(2014, 1, 1);
	/// <summary>
	/// Both week arrays have a fixed length of seven and are created with the object.
	/// </summary>
	public int[] Week_Attendance = new int[7];
	public bool[] Last_WeekPlay = new bool[7];

	public double Play_Time = 0;
	public int Play_Count = 0;

	public ulong GetExp = 0;
	public int Charge_Count = 0;
	public int Charge_Cash = 0;
	public int Buy_Enegry = 0;
	public int Buy_Gold = 0;
	public int Create_Enegy_Count = 0;
	public int Use_Gold = 0;

	public int Normal_Battle_Count = 0;
	public int Normal_Battle_Win = 0;

	public int User_Battle_Count = 0;
	public int User_Battle_Win = 0;

	public int Boss_Battle_Count = 0;
	public int Boss_Battle_Damage = 0;

	public int Shop_In_Count = 0;
	public int Shop_Buy_Count = 0;

	public int CashGacha_Count = 0;
	public float CashGacha_Result = 0;
	public int Max_CashGacha = 0;
	public int Min_CashGacha = 0;

	public int HonorGacha_Count = 0;
	public float HonorGacha_Result = 0;
	public int Max_HonorGacha = 0;
	public int Min_HonorGacha = 0;
}

[Serializable]
public class LogData_Battle
{
	public int Stage_Index = -1;

	public double Play_Time = 0;

	public int Reward_Gold = 0;
	public int Reward_Exp = 0;
	public int Reward_ItemIndex = 0;

	public List<PlayData_Hero> List_Heroes = new List<PlayData_Hero>();
}

#region 버프

// PlayData
[Serializable]
public class PlayData_Buff
{
    public Unit_Base Sender;
    public Data_Buff Data;
    public float Left_BuffTime;
    public float Left_Interval;
    public GameObject Obj_Effect;
}
#endregion

#region 커스텀에디터 전투테스트 데이터
[System.Serializable]
public class Test_Save_Data
{
    public int[] Hero_Index;
    public int[] Hero_Level;
    public int[] Hero_Force;
    public int[] Hero_SuperForce;

    public int[] Add_ATK;
    public int[] Add_DEF;
    public int[] Add_HP;
}
#endregion



[Serializable]
public class PlayData_StagePlay
{
    public TableItem_StagePlay DBData;

    public PlayData_StagePlay() { }

    public int StagePlayID = -1;

    public Battle_Type BattleType                   { get { return DBData.BattleType; } }
    public StagePlay_Status PlayStatus              { get { return DBData.PlayStatus; } }
    public int World_Index                          { get { return DBData.World_Index; } }
    public int Stage_Index                          { get { return DBData.Stage_Index; } }
    public int Leveling                             { get { return DBData.Leveling; } }

    public int Boss_Damage                          { get { return DBData.Boss_Damage; } }
    public int Clear_Gold                           { get { return DBData.Clear_Gold; } }
    public int Clear_Exp                            { get { return DBData.Clear_Exp; } }

    public int Clear_VIP_Gold                       { get { return DBData.Clear_VIP_Gold; } }
    public int Clear_VIP_Exp                        { get { return DBData.Clear_VIP_Exp; } }
    public int Reward_Count                         { 
        get
        {
            // Returns 0 when DBData is missing; the other properties of this class read DBData
            // without this check.
            if (DBData == null)
                return 0;
            return DBData.Reward_Count; 
        } 
    }
    public bool IsVipReward                         { get { return DBData.IsVipReward; } }

    public int[] Play_HeroIDs                       { get { return DBData.Play_HeroIDs; } }
    public int[] Play_HeroTotalExps                 { get { return DBData.Play_HeroTotalExps; } }
    public int[] Play_HeroForces                    { get { return DBData.Play_HeroForces; } }

    public int[] Reward_Indexes                     { get { return DBData.Reward_Indexes; } }
}


#region 서버 데이터
[Serializable]
public class Server_Data
{
    /// <summary>
    /// PlayData_Shop_Package adds this offset to its start and end times.
    /// </summary>
    public double Gap_Seconds;
    public DateTime ServerTime = new DateTime(1980, 1, 1);
    public int Charge_Energy_Time = 300;
    public int Charge_Ticket_Time = 300;

    public int Version_Application = 1000;
    public int Version_Hero = 1000;
    public int Version_Data = 1000;
    int m_Version_Contents = -1;
    public int Version_Vip = 1000;

    public int Version_Contents
	{
		// The stored value is the set value times 133 and is divided back on read, so setting 7
		// stores 931 and reads back 7. The unset field -1 reads as 0 because integer division
		// truncates toward zero.
		get { return m_Version_Contents / 133; }
		set { m_Version_Contents = value * 133; }
	}

    public int Cost_Guild_Create = 50000;

    public int Cost_PVP = 2;
    public int Cost_BossRaid = 2;
    public int Cost_Tower = 2;

    public string BaseApiUrl = string.Empty;
    public string CDN_ROOT = string.Empty;
    public string IrcServer = string.Empty;

    public int RandomChatting_Min = 3;
    public int RandomChatting_Max = 18;

    public int Dobae_Count = 5;
    public int Dobae_Check_Time = 2;
    public int Dobae_Block_Time = 10;

    public float WWW_TimeOut = 14.0f;
    public int Max_TimeOut_Main = 12;
    public int Max_TimeOut_One = 6;

    
    public int Tour_Minute = 240;
    public int Tour_Grade_Cost = 2000;

    public int Special_Delete_Cost = 50000;
    /// <summary>
    /// Holds five entries, so valid indexes run from 0 to 4.
    /// </summary>
    public int[] Special_Force_Cost = new int[] { 100000, 150000, 200000, 250000, 300000 };

    public int Max_RaidPlayCount = 3;

    public string ID_KakaoMessageTemplate = string.Empty;

    public int OptionMax_ATK = 300;
    public int OptionMax_ATKPercent = 3;

    public int OptionMax_DEF = 200;
    public int OptionMax_DEFPercent = 8;

    public int Max_DailyDungenPlay = 2;

    public int GuildRaid_Refresh_Time = 60;
}
#endregion


/// <summary>
/// Implements ISerializable so that its fields are written and read under fixed names, with each
/// ObscuredInt stored as a plain int instead of being serialized field by field.
/// </summary>
[Serializable]
public class PlayData_GuildSkill : System.Runtime.Serialization.ISerializable
{
    public int SkillIndex = -1;
    public int SkillLevel = -100;

    public ObscuredInt mOption = -1;
    public ObscuredInt mOperation = -1;
    public ObscuredInt Value = -1;
    public ObscuredInt CostGuildPoint = -999;

    public PlayData_GuildSkill() { }
    private PlayData_GuildSkill ( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
    {
        // Entries are matched by name, so any entry absent from the stream leaves its field at the
        // initializer default (SkillLevel stays -100, for example), and unknown names are ignored.
        foreach ( System.Runtime.Serialization.SerializationEntry se in info )
        {
            switch ( se.Name )
            {
                case "SkillIndex": { SkillIndex = (int)info.GetValue("SkillIndex", typeof(int)); } break;
                case "SkillLevel": { SkillLevel = (int)info.GetValue("SkillLevel", typeof(int)); } break;
                // Each obscured value is read as an int and then converted to ObscuredInt,
                // matching the int that GetObjectData writes.
                case "mOption": { mOption = (ObscuredInt)(int)info.GetValue("mOption", typeof(int)); } break;
                case "mOperation": { mOperation = (ObscuredInt)(int)info.GetValue("mOperation", typeof(int)); } break;
                case "Value": { Value = (ObscuredInt)(int)info.GetValue("Value", typeof(int)); } break;
                case "CostGuildPoint": { CostGuildPoint = (ObscuredInt)(int)info.GetValue("CostGuildPoint", typeof(int)); } break;
            }
        }
    }

    /// <summary>
    /// Option and Operation cast the stored ints with no range check, so the default -1 becomes
    /// (Item_Option)-1 and (Buff_Operation)-1.
    /// </summary>
    public Item_Option Option { get { return (Item_Option)(int)mOption; } }
    public Buff_Operation Operation { get { return (Buff_Operation)(int)mOperation; } }

    public void GetObjectData ( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
    {
        // These six names must stay identical to the case labels in the deserialization
        // constructor, or the affected fields fall back to their defaults on load.
        info.AddValue("SkillIndex", SkillIndex);
        info.AddValue("SkillLevel", SkillLevel);
        info.AddValue("mOption", (int)mOption);
        info.AddValue("mOperation", (int)mOperation);
        info.AddValue("Value", (int)Value);
        info.AddValue("CostGuildPoint", (int)CostGuildPoint);
    }

    static Dictionary<string, int> s_SkillIdxToNameNoHash = null;
}
[Serializable]
public class PlayData_Shop_Package
{
	public TableItem_Shop_Package DBData;

	public PlayData_Shop_Package() { }
	public int ID = -1;

	public Shop_Category Category                   { get { return DBData.Category; } }
	public int Shop_Position                        { get { return DBData.Shop_Position; } }
	public Shop_Package_Condition PackageCondition  { get { return DBData.PackageCondition; } }
	public int Sort_Order                           { get { return DBData.Sort_Order; } }
	public int Shop_Icon_Index                      { get { return DBData.Shop_Icon_Index; } }
    
	public Item_Type PayType                        { get { return DBData.PayType; } }
	public string PID                               { get { return DBData.PID; } }
	public int Cost                                 { get { return DBData.Cost; } }

	/// <summary>
	/// Both times are shifted by Server_Data.Gap_Seconds. A gap of 3600 moves start and end one
	/// hour later, and a negative gap moves them earlier.
	/// </summary>
	public DateTime Start_Time                      { get { return DBData.Start_Time.AddSeconds(Document.ServerData.Gap_Seconds); } }
    public DateTime End_Time                        { get { return DBData.End_Time.AddSeconds(Document.ServerData.Gap_Seconds); } }

    public string Title                             { get { return DBData.Title; } }
}

[Serializable]
public class SaveData_DailyDungeon
{
	public int DayOfWeek = -1;
    
	public List<PlayData_RewardItem> List_RewardItems = new List<PlayData_RewardItem>();
}


[Serializable]
public class PlayData_InvitationEvent
{
    public string id = string.Empty;
    public int max_sender_rewards_count = -1;

    public DateTime starts_at = new DateTime(1980, 1, 1);
    public DateTime ends_at = new DateTime(1980, 1, 1);

    public string sender_reward = string.Empty;
    public string receiver_reward = string.Empty;
}

[Serializable]
public class PlayData_InvitationSender
{
    public string invitation_url = string.Empty;
    public int total_receivers_count = -1;
}

[Serializable]
public class PlayData_NewEventList 
{
    public int ID = -1;
    public List<TableItem_NewEvent> Event = new List<TableItem_NewEvent>();
}

[Serializable]
public class TableItem_NewEventGroup
{
    public int Key = -1;
    public string EventTitle = string.Empty;
    public List<PlayData_NewEventList> EventList = new List<PlayData_NewEventList>();
}

[Serializable]
public class PlayData_WorldRankingUser
{
    public int userIdx = -1;
    public string nickName = string.Empty;
    public int heroIdx = -1;
    public int totalPoint = -1;
    public int rank = -1;
}

[Serializable]
public class PlayData_WorldRankingMyInfo
{
    public int myrank = -1;
    public int mytotalPoint = -1;
}

[Serializable]
public class PlayData_WorldRankingReward
{
    public int startRange = -1;
    public int endRange = -1;

    public int rewardCount = -1;
}

[Serializable]
public class PlayData_EventSaleInfo
{
    public int tbltimesaleIdx		= -1;
    public string title				= string.Empty;
    public int packageType			= -1;
    public int itemIdx				= -1;
    public int cnt					= -1;
    public int price				= -1;
    public int deal					= -1;
    public int maxbuyCnt			= -1;
    public int remain_mi			= -1;
    public int buyCnt				= -1;
    public int isBuy				= -1;
}

public static class TranslateMessage
{
    /// <summary>
    /// Messages are indexed by the integer value of Message_Translate, so the enum order has to
    /// match the line order of the loaded asset.
    /// </summary>
    public static List<string> List_Messages = new List<string>();

    static bool IsInit = false;
    public static void Init()
    {
        // 이미 했으면 그만 한다.
        if (IsInit)
            return;

        // 한번도 안했으면 한다
        TextAsset asset = null;

        // Index 0 selects data_trans_message_kor; every other index selects data_trans_message_TW.
        if (Manager_Game.Instance.LanguageIndex == 0)
        {
            asset = Resources.Load("data_trans_message_kor", typeof(TextAsset)) as TextAsset;
        }
        else
        {
            asset = Resources.Load("data_trans_message_TW", typeof(TextAsset)) as TextAsset;
        }

        // Each line of the asset becomes one message. Because the split is only on '\n', each
        // entry keeps a trailing '\r' if the asset uses CRLF line endings.
        string[] map = asset.text.Split('\n');

        List_Messages.AddRange(map);

        // Replaces the two-character sequence backslash-n written in the asset with a real
        // platform newline, so a message can hold line breaks within one asset line.
        for (int i = 0; i < List_Messages.Count; i++)
            List_Messages[i] = List_Messages[i].Replace("\\n", System.Environment.NewLine);


        // The flag is set only after the list is filled, and a later Init call returns early, so
        // messages are never appended twice.
        IsInit = true;

        // 한번만 읽고 쓰니까 이제 메모리에서 지운다
        Resources.UnloadAsset(asset);
    }

    public static string Write(Message_Translate msg)
    {
        // Also turns raw '\n' into Environment.NewLine. An index past the loaded lines, including
        // any call made before Init, throws ArgumentOutOfRangeException.
        return List_Messages[(int)msg].Replace("\n", System.Environment.NewLine);
    }

    public static string Format(Message_Translate msg, params object[] args)
    {
        // Unlike Write, no newline replacement happens here. Placeholders such as {0} are filled
        // from args, and string.Format throws FormatException when a placeholder refers past the
        // end of args.
        return string.Format(List_Messages[(int)msg], args);
    }
}

/// <summary>
/// Can be applied only to fields and carries no data, so any effect comes from code that looks for
/// it.
/// </summary>
[System.AttributeUsage(AttributeTargets.Field)]
public class ExposePropertyAttribute : System.Attribute
{
    public ExposePropertyAttribute()
    {
    }
}
