/*
 * Serializable data classes holding local game settings, cached calendar and VIP tables, guild,
 * raid and battle records, attack bundles, tour and stage log views, and tower stage rewards. Most
 * classes are plain field holders whose numeric fields start at negative values, so an unfilled
 * record can be told apart from real data. SaveData_Calendar and SaveData_Vip add helpers that
 * filter their own lists by an index, and GameSetup turns on/off flags into volumes. PlayData_Tour
 * and PlayData_StageLog wrap a table row held in DBData and read through to it. Those two classes
 * and PlayData_GuildUserInfo also read shared state from Document.ServerData or
 * Document.PlayingData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OnePF;

// 게임 환경 설정 세이브 파일
[System.Serializable]
public class SaveData
{
    public bool IsAgreeYakgwan;
    
	/// <summary>
	/// Starts at a fixed early value rather than being left at DateTime.MinValue; nothing in this
	/// class reads or updates it.
	/// </summary>
	public DateTime Time_DontShowEvent = new DateTime(1980, 1, 1);
	public bool DontShowEventShop;

    public bool IsGuestLogin;

    public bool IsCheckMasterMonsters;


    /// <summary>
    /// Initialised to an empty string, so a SaveData built with new never holds null here.
    /// </summary>
    public string GuestID = string.Empty;

    public int GamePlay_Count;

    /// <summary>
    /// Created inline so a freshly built SaveData carries GameSetup's defaults instead of null.
    /// </summary>
    public GameSetup Setup = new GameSetup();

	/// <summary>
	/// Both lists start empty, so callers can add unit indexes without a null check.
	/// </summary>
	public List<int> List_NewHaveUnits = new List<int>();
	public List<int> List_NewMasterUnits = new List<int>();


    /// <summary>
    /// The purchase is kept both as an object and as the string fields below; nothing in this class
    /// keeps them in step.
    /// </summary>
    public Purchase LastPurchase;

    public string LastPurchaseString = string.Empty;

    public string Last_Purchase_PayLoadHash = string.Empty;

    public string Last_PID = string.Empty;
    
    public SaveData()
    {
    }
}



[System.Serializable]
public class SaveData_Calendar
{
    public bool isShown = false;

    /// <summary>
    /// Default stamp that can never match the current year and month, so a newly built instance
    /// reports IsExpired as true.
    /// </summary>
    public DateTime Calendar_DateTime = new DateTime(2000, 1, 1);

    public List<PlayData_Calendar_Container> List_Calendar_Container = new List<PlayData_Calendar_Container>();
    public List<PlayData_Calendar_Item> List_Calendar_Item = new List<PlayData_Calendar_Item>();
  
    public SaveData_Calendar()
    {
    }

    /// <summary>
    /// Looks only at the container list; a calendar with items but no containers still counts as
    /// null.
    /// </summary>
    public bool IsNull()
    {
        if (List_Calendar_Container.Count < 1)
            return true;
        return false;
    }
    /// <summary>
    /// Compares only the year and month of the local clock, so the day is ignored: data stamped on
    /// the 1st stays valid through the last day of that month and expires on the 1st of the next.
    /// </summary>
    public bool IsExpired()
    {
        if (DateTime.Now.Year != Calendar_DateTime.Year || DateTime.Now.Month != Calendar_DateTime.Month)
            return true;
        return false;
    }

    public int Get_Length()
    {
        return List_Calendar_Container.Count;
    }
    /// <summary>
    /// Only the upper bound is checked, so callers must pass a non-negative index; a negative one
    /// reaches the List indexer and throws.
    /// </summary>
    public PlayData_Calendar_Container Get_Container(int conIdx)
    {
        if (conIdx >= Get_Length())
            return null;

        return List_Calendar_Container[conIdx];
    }

    /// <summary>
    /// Linear scan that keeps items whose Calendar_Container_Index equals the given day, in stored
    /// order; returns a new list, which is empty when nothing matches.
    /// </summary>
    public List<PlayData_Calendar_Item> Get_ListItems(int nCalendarDay)
    {
        List<PlayData_Calendar_Item> resultData = new List<PlayData_Calendar_Item>();

        for (int i = 0; i < List_Calendar_Item.Count; i++)
        {
            if (List_Calendar_Item[i].Calendar_Container_Index == nCalendarDay)
            {
                resultData.Add(List_Calendar_Item[i]);
            }
        }

        return resultData;
    }
}


[System.Serializable]
public class SaveData_Vip
{
    public int Version;

    public List<PlayData_Vip_Exp> List_Vip_Exp = new List<PlayData_Vip_Exp>();
    public List<PlayData_Vip_Info> List_Vip_Info = new List<PlayData_Vip_Info>();
    public List<PlayData_VipReward_Item> List_VipReward_Item = new List<PlayData_VipReward_Item>();
    public List<PlayData_VipReward_Item> List_VipDailyReward_Item = new List<PlayData_VipReward_Item>();
    
    public SaveData_Vip()
	{
	}


	/// <summary>
	/// Treats each List_Vip_Exp entry as the exp needed for that one level. It sums the Exp of
	/// every lower level, subtracts that from the total, and clamps the result to the range from 0
	/// to this level's Exp. With levels 0:100 and 1:200 and vipIndex 1: exp 250 gives 250-100=150;
	/// exp 400 gives 300, capped to 200; exp 50 gives -50, raised to 0. If vipIndex has no entry,
	/// the cap stays 0 and the result is always 0.
	/// </summary>
	public int GetExp(int vipIndex, int exp)
    {
        int allExp = 0;
        int finalExp = 0;

        for (int i = 0; i < List_Vip_Exp.Count; i++)
        {
            if (List_Vip_Exp[i].Vip_Index < vipIndex)
            {
                allExp += List_Vip_Exp[i].Exp;
            }
            if (List_Vip_Exp[i].Vip_Index == vipIndex)
            {
                // When an index appears more than once, the last entry wins here, while every
                // lower entry is still summed above.
                finalExp = List_Vip_Exp[i].Exp;
            }
        }

        int resultExp = exp - allExp;

        if (resultExp < 0)
            return 0;

        if (resultExp > finalExp)
            return finalExp;

        return resultExp;
    }

    /// <summary>
    /// Returns the first matching entry's Exp, or 0 when the level is missing; that is the same
    /// value GetExp uses as its cap.
    /// </summary>
    public int GetTargetExp(int vipIndex)
    {
        for (int i = 0; i < List_Vip_Exp.Count; i++)
        {
            if(List_Vip_Exp[i].Vip_Index == vipIndex)
            {
                return List_Vip_Exp[i].Exp;
            }
        }

        return 0;
    }

    /// <summary>
    /// Same filter as GetDailyRewardItems but over the one-time reward list; both return a new
    /// list, which is empty when nothing matches.
    /// </summary>
    public List<PlayData_VipReward_Item> GetRewardItems(int vipIndex)
    {
        List<PlayData_VipReward_Item> resultData = new List<PlayData_VipReward_Item>();
        for (int i = 0; i < List_VipReward_Item.Count; i++)
        {
            if (List_VipReward_Item[i].Vip_Index == vipIndex)
            {
                resultData.Add(List_VipReward_Item[i]);
            }
        }
        
        return resultData;
    }

    public List<PlayData_VipReward_Item> GetDailyRewardItems(int vipIndex)
    {
        List<PlayData_VipReward_Item> resultData = new List<PlayData_VipReward_Item>();
        for (int i = 0; i < List_VipDailyReward_Item.Count; i++)
        {
            if (List_VipDailyReward_Item[i].Vip_Index == vipIndex)
            {
                resultData.Add(List_VipDailyReward_Item[i]);
            }
        }
        
        return resultData;
    }
}





[Serializable]
public class GameSetup
{
    /// <summary>
    /// Unlike the other flags, camera effects default to off.
    /// </summary>
    public bool OnCamera_Effect;
    public bool OnBattle_Effect = true;
    public bool OnBuff_Effect = true;

    public bool OnAlarm = true;
    public bool On_BGM = true;

    public bool On_Sound = true;

    public bool Show_Profile = true;
    
    public GameSetup()
    {
    }

    /// <summary>
    /// Only an on/off flag is stored, so music is either a fixed 0.7 or silent; effects below use
    /// 1.0 instead.
    /// </summary>
    public float BGM_Volume
    {
        get
        {
            if (On_BGM == true)
                return 0.7f;

            return 0.0f;
        }
    }

    public float Effect_Volume
    {
        get
        {
            if (On_Sound == true)
                return 1.0f;

            return 0.0f;
        }
    }

}

//----------------------------[ 길드 정보 ]
[Serializable]
public class PlayData_GuildInfo
{
    public int ID = -1;// 길드 인덱스

    public string Guild_Name = String.Empty;//길드 명
    public string Master_Name = String.Empty;//길드마스터 
    public string Intro = String.Empty;// 길드 소갯
    public string Announce = String.Empty; //길드 공지

    public int Point = -1;// 길드  포인트
    public int TotalPoint = -1;// 길드  포인트
    public int AP = -1;// 길드
    public int Rank = -1;// 길드 랭킹
    public int Level = 1;// 길드 레벨

    public int User_Count = -1;//현재 가입자수
    public int Max_User = -1;//가입 신청 시점 가입 가능 인원수

    /// <summary>
    /// The field shares its type's name, so global:: is needed to reach the enum rather than the
    /// field itself.
    /// </summary>
    public Guild_Status Guild_Status = global::Guild_Status.None;//길드
    public Guild_Join_Type Join_Type = Guild_Join_Type.None;//가입 타입



    public PlayData_GuildInfo()
    {

    }
}


//----------------------------[ 길드 레이드 정보 ]
[Serializable]
public class PlayData_GuildRaid
{
    public int ID = -1;

    public int RaidInfoID = -1;

    public Guild_Raid_Status Status = Guild_Raid_Status.None;
    
    public DateTime StartTime = new DateTime(1980, 1, 1);
    public DateTime CloseTime = new DateTime(1980, 1, 1);

    /// <summary>
    /// Like the other counters here, -1 marks a value not yet filled in.
    /// </summary>
    public int Left_BossHP = -1;    
    
    public int Left_RaidPlayCount = -1;    

    public int Count_Play_User = -1;

    public int Is_CanGetReward = -1;

    public int AP = -1;




    public PlayData_GuildRaid()
    {

    }
}


//----------------[ 길드 전투 정보 ]
[Serializable]
public class PlayData_GuildBattle
{
    public int ID = -1;
    
    public DateTime StartTime = new DateTime(1980, 1, 1);
    public DateTime EndTime = new DateTime(1980, 1, 1);

    public int Max_Play_Count = -1;
    public int Left_Play_Count = -1;

    public int Is_CanGetReward = -1;

    public int Play_Reset_Count = -1;
    public int Reset_Cost = -1;


    public PlayData_GuildBattle()
    {

    }
}




//----------------[ 길드 전투 공개 정보 ]
[Serializable]
public class PlayData_GuildBattleInfo
{
    public string BattleName = String.Empty;
    public int Battle_ID = -1;

    public int Ranking = -1;
    public int Total_BattlePoint = -1;

    public string OnwerGuildName = String.Empty;

    public PlayData_GuildBattleInfo()
    {

    }
}

//----------------[ 길드 전투, 유저 정보] 
[Serializable]
public class PlayData_GuildBattleUser
{
    public int UserID = -1;
    public int Battle_ID = -1;

    public int Battle_Ranking = -1;
    public int Battle_PlayCount = -1;
    public int Battle_Point = -1;


    public PlayData_GuildBattleUser()
    {

    }
}

//----------------[ 길드 전투, 길드 랭킹 정보]
[Serializable]
public class PlayData_GuildBattle_Guild_Ranking
{
    public int ID = -1;
    public int Battle_ID = -1;
    

    public int Ranking = -1;
    public int Guild_BattlePoint = -1;
    public int Count_Play_User = -1;
    public int Continuos_Win_Count = -1;

    public string GuildName = String.Empty;

    public PlayData_GuildBattle_Guild_Ranking()
    {

    }
}

//----------------[ 길드 레이드 정보 ]
[Serializable]
public class SaveData_GuildRaidInfo
{
    public int ID = -1;

    public string Title = String.Empty;

    public int BossIdx = -1;
    public int StageIndex = -1;
    public int Max_BossHP = -1;
    public int EndTimeMinute = -1;
    public int CostAP = -1;

    public int Default_RewardOrder = -1;

    /// <summary>
    /// Defaults to 120 seconds, unlike the -1 placeholders around it; EndTimeMinute above is in
    /// minutes.
    /// </summary>
    public int PlaySecond = 120;




    public SaveData_GuildRaidInfo()
    {

    }
}




//----------------[ 길드 레이드 랭킹 리워드 정보 ]
[Serializable]
public class SaveData_GuildRaidRewardInfo
{
    public int InfoID = -1;
    public int TargetBattleID = -1;

    public int StartRank = -1;
    public int EndRank = -1;

    public int RewardOrder = -1;

    public SaveData_GuildRaidRewardInfo()
    {

    }
}

//----------------[ 길드 상점 ID 정보 ]
[Serializable]
public class SaveData_GuildShop
{
    public int ID = -1;

    public string Title = String.Empty;

    public int Item_Index = -1;
    public int Icon_Index = -1;
    public int Count = -1;
    public int CostOrder = -1;


    public SaveData_GuildShop()
    {

    }
}


//----------------[ 길드 유저 정보] 
[Serializable]
public class PlayData_GuildUserInfo
{
    public int UserID = -1;

    public int Guild_ID = -1;
    public int Point = -1;
    public int AP = -1;

    public int Leader_Hero_Index = -1;
    public string UserName = String.Empty;

    public Guild_User_Status User_Status = Guild_User_Status.None;
    public Guild_User_Grade User_Grade = Guild_User_Grade.None;

    public int Level = -1;

    public DateTime Last_Connect_Time = new DateTime(1980, 1, 1);

    public int Total_RaidDamage = -1;
    public int RaidRanking = -1;
    public int Raid_PlayCount = -1;

    public PlayData_GuildUserInfo()
    {

    }

    /// <summary>
    /// Hands this user's UserID to Document.PlayingData, so the result depends entirely on that
    /// shared lookup.
    /// </summary>
    public PlayData_GuildBattleUser Get_GuildBattleInfo(int nBattleID)
    {
        return Document.PlayingData.Get_GuildBattleInfo(UserID, nBattleID);
    }

}


// 공격 처리 데이터.
[Serializable]
public class PlayData_Attack
{
    public Data_Attack Attack_Data;
    /// <summary>
    /// The bullet and both buffs are left out when this object is serialized, so after loading only
    /// Attack_Data and Data_Index come back from the saved data.
    /// </summary>
    [NonSerialized]
    public Data_Bullet Bullet_Data;
    
    [NonSerialized]
    public Data_Buff Sender_Buff;
    [NonSerialized]
    public Data_Buff Target_Buff;

    public int Data_Index = -1;
    
    public PlayData_Attack()
    {
    }
}





// 몬스터 원정기능.
[Serializable]
public class PlayData_Tour
{
    /// <summary>
    /// Every property below reads through this row, so it must be assigned first or the reads throw
    /// NullReferenceException.
    /// </summary>
    public TableItem_Tour DBData;

    // 원정 일련번호 .
    public int ID = -1;
    
    public PlayData_Tour()
    {
    }

    // 원정 방법.
    public int Tour_Index
    {
        get { return DBData.Tour_Index; }
    }
    // 유닛 원정 상태.
    public Tour_Status TourStatus
    {
        get { return DBData.TourStatus; }
    }

    public int TourExp
    {
        get { return DBData.Hero_Exp; }
    }
    public int HeroId
    {
        get { return DBData.HeroId; }
    }

    // 원정 시작 시간.
    public DateTime Start_Time 
    { 
        // The stored time is shifted by the server gap in seconds; End_Time applies the same shift
        // so both stay on one clock.
        get { return DBData.Start_Time.AddSeconds(Document.ServerData.Gap_Seconds); }
    } 
    // 원정 종료 시간 or 보상 받은 시간.
    public DateTime End_Time 
	{ 
		get { return DBData.End_Time.AddSeconds(Document.ServerData.Gap_Seconds); }
    } 

    // 원정 보상 아이템(0번 : 돈 , 1번 : 원정 경험치, 2번 : 유닛, 3번 : 아이템_A , 4번 : 아이템_B , 5,6,7,8,9 : 아이템_C , 10,11,12,13,14 : 아이템_D)
    public List<int> List_Rewards { get { return DBData.List_Rewards; } }
}

// 스테이지 로그 정보.
[System.Serializable]
public class PlayData_StageLog
{
    /// <summary>
    /// May be null; IsCleard handles that case, but the stat properties below do not.
    /// </summary>
    private TableItem_StagePlay_Log m_DBData;

    public Data_Stage Data;
    public bool IsCleard_Check;

    public int ID = -1;
    public int Stage_Idx = -1;

    public PlayData_StageLog()
    {
    }



    /// <summary>
    /// Each read also writes the result into IsCleard_Check, so that field reflects the last time
    /// this getter ran.
    /// </summary>
    public bool IsCleard
    {
        get
        {
            // Without a log row, the stage's position is compared with the player's progress in
            // Document.PlayingData, so Data must be set. A lower Leveling counts as cleared. At
            // the same Leveling, a lower world counts, or the same world with a stage at or below
            // the cleared stage. For example, with Max_Clear_World 3 and Max_Clear_Stage 5, world
            // 3 stage 5 and world 2 stage 9 are cleared, but world 3 stage 6 is not. A higher
            // Leveling falls through to false.
            if (DBData == null)
            {
                if ((int)Data.Leveling < Document.PlayingData.Max_Leveling)
                {
                    IsCleard_Check = true;
                    return true;
                }
                else if ((int)Data.Leveling == Document.PlayingData.Max_Leveling)
                {
                    if (Data.World_Index < Document.PlayingData.Max_Clear_World)
                    {
                        IsCleard_Check = true;
                        return true;
                    }
                    else if (Data.World_Index == Document.PlayingData.Max_Clear_World && Data.Stage_Index <= Document.PlayingData.Max_Clear_Stage)
                    {
                        IsCleard_Check = true;
                        return true;
                    }
                }
            }
            else
            {
                // With a log row, one or more recorded clears is enough, whatever the progress
                // maxima say.
                if (DBData.Clear_Count > 0)
                {
                    IsCleard_Check = true;
                    return true;
                }
            }

            IsCleard_Check = false;
            return false;
        }
    }

 

    public TableItem_StagePlay_Log DBData
    {
        get { return m_DBData; }
        set { m_DBData = value; }
    }

    public int Leveling
    {
        get { return (int)Data.Leveling; }
    }
    public int World_Index
    {
        get { return Data.World_Index; }
    }
    public int Stage_Index
    {
        get { return Data.Stage_Index; }
    }

    /// <summary>
    /// From here on each statistic is a plain read of DBData and throws if no row is assigned.
    /// </summary>
    public float Clear_Min_TimeSecond
    {
        get { return DBData.Clear_Min_TimeSecond; }
    }

    public float Clear_Max_TimeSecond
    {
        get { return DBData.Clear_Max_TimeSecond; }
    }

    public float Clear_Average_TimeSecond
    {
        get { return DBData.Clear_Average_TimeSecond; }
    }

    public int Play_Count
    {
        get { return DBData.Play_Count; }
    }

    public int Week_Play_Count
    {
        get { return DBData.Week_Play_Count; }
    }

    public int Clear_Count
    {
        get { return DBData.Clear_Count; }
    }

    public int Week_Clear_Count
    {
        get { return DBData.Week_Clear_Count; }
    }

    public int Kill_Monster_Count
    {
        get { return DBData.Kill_Monster_Count; }
    }

    public int Kill_Boss_Count
    {
        get { return DBData.Kill_Boss_Count; }
    }

    public int Dead_Hero_Count
    {
        get { return DBData.Dead_Hero_Count; }
    }

    public float Average_Level
    {
        get { return DBData.Average_Level; }
    }

    public float Average_Grade
    {
        get { return DBData.Average_Grade; }
    }

    public bool IsGetReward
    {
        get { return DBData.IsGetReward; }
    }
}


// 수정된 세이브 파일 : 타워층 
[System.Serializable]
public class SaveData_TowerStage
{
    /// <summary>
    /// Unset markers here are -99 and -999 rather than the -1 used by the other classes.
    /// </summary>
    public int Tower_Floor = -99;     // 타워층

    public Item_Type Reward_Type = Item_Type.None;  // 아이템 타입
    public int Reward_Item_Index = -99;  // 아이템_인덱스
    public int Reward_Count = -999;    // 아이템_갯수


    public int Ticket_Cost = -999; // 티켓 갯수
}
