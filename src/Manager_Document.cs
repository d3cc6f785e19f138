/*
 * Declares the serializable containers for locally saved app state and for time-attack play data.
 * SaveAppData groups version markers, calendar and VIP records, tower, dungeon and guild lists,
 * world ranking, event sale and invitation rewards. Its two methods change that state and then
 * call Document.Save_AppData to persist it. The time-attack classes pair a stage summary with the
 * player's own entry and a list of rankers, and each user carries the IDs of the heroes in their
 * team.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;

using System.Collections.Generic;
using System.Linq;


#region Save data class
[System.Serializable]
public class SaveAppData
{     
    #region Optimize
    public int Table_Data_Version;
    /// <summary>
    /// Resource_Version starts at a positive 999. The other version fields start negative, at -999.
    /// </summary>
    public int Resource_Version = 999;

    #endregion

    #region Calender
    public SaveData_Calendar SaveCalendar = new SaveData_Calendar();
    #endregion

    #region Vip
    public SaveData_Vip SaveVip = new SaveData_Vip();
    #endregion

    #region Tower

    public int Version_TowerStage = -999;
    /// <summary>
    /// The tower reset time has its own negative default, -99, which is separate from
    /// Version_TowerStage.
    /// </summary>
    public int Reset_Time_Tower = -99;

    #endregion

    #region Dungeon

    public int Version_DailyDungeon = -999;

    #endregion

    #region DailyDungeon
    public List<SaveData_DailyDungeon> List_DailyDungeons = new List<SaveData_DailyDungeon>();
    #endregion
    #region Tower

    public List<SaveData_TowerStage> List_TowerStages = new List<SaveData_TowerStage>();
    #endregion

    #region Guild Raid
    public int Version_GuildRaidInfo = -999;
    public List<SaveData_GuildRaidInfo> List_GuildRaidInfo = new List<SaveData_GuildRaidInfo>();
    public List<SaveData_GuildRaidRewardInfo> List_GuildRaidRewardInfo = new List<SaveData_GuildRaidRewardInfo>();
    public List<SaveData_GuildShop> List_GuildShopItems = new List<SaveData_GuildShop>();
    #endregion

    #region Guild Battle
    public int Version_GuildBattleInfo = -999;
    /// <summary>
    /// Battle rewards reuse the raid reward record type, so both reward lists share one shape.
    /// </summary>
    public List<SaveData_GuildRaidRewardInfo> List_GuildBattleRewardInfo = new List<SaveData_GuildRaidRewardInfo>();
    #endregion

    #region World Mission Rank
    public List<PlayData_WorldRankingUser> List_WorldRanking = new List<PlayData_WorldRankingUser>();
    public PlayData_WorldRankingMyInfo WorldRanking_Myinfo = new PlayData_WorldRankingMyInfo();
    public List<PlayData_WorldRankingReward> List_WorldRankingReward = new List<PlayData_WorldRankingReward>();
    #endregion

    #region Event Sale
    public List<PlayData_EventSaleInfo> List_EventSaleInfo = new List<PlayData_EventSaleInfo>();
    #endregion

    #region Invitation 
    public List<PlayData_Invitation_Reward> List_Invitation_Reward = new List<PlayData_Invitation_Reward>();
    
    /// <summary>
    /// Marks the calendar as shown and stamps it with the local time. It then assigns the
    /// PlayingData calendar lists by reference, so the saved record and the play data share the
    /// same List objects until either one is reassigned. Saving comes last so that the written
    /// state includes all three changes.
    /// </summary>
    public void Set_Calendar()
    {
        SaveCalendar.isShown = true;
        SaveCalendar.Calendar_DateTime = DateTime.Now;
        SaveCalendar.List_Calendar_Container = Document.PlayingData.List_Calendar_Container;
        SaveCalendar.List_Calendar_Item = Document.PlayingData.List_Calendar_Item;
        Document.Save_AppData();
    }

    /// <summary>
    /// Seeds five default reward tiers, at 10, 20, 30, 40 and 70 invitations, only when the list is
    /// empty. A list that already holds even one entry, for example after loading, is left as it
    /// is. Currency tiers (Gold, Cash) use Item_Index -1, and Item tiers name an item index.
    /// </summary>
    public void Set_InvitationRewardList() 
    {
        if (List_Invitation_Reward.Count < 1) 
        {
            PlayData_Invitation_Reward temp = new PlayData_Invitation_Reward();
            temp.Index = 0;
            temp.Invitation_Count = 10;
            temp.Type = Item_Type.Gold;
            temp.Item_Index = -1;
            temp.Item_Count = 10000;
            List_Invitation_Reward.Add(temp);

            temp = new PlayData_Invitation_Reward();
            temp.Index = 1;
            temp.Invitation_Count = 20;
            temp.Type = Item_Type.Cash;
            temp.Item_Index = -1;
            temp.Item_Count = 100;
            List_Invitation_Reward.Add(temp);

            temp = new PlayData_Invitation_Reward();
            temp.Index = 2;
            temp.Invitation_Count = 30;
            temp.Type = Item_Type.Item;
            temp.Item_Index = 202;
            temp.Item_Count = 1;
            List_Invitation_Reward.Add(temp);

            temp = new PlayData_Invitation_Reward();
            temp.Index = 3;
            temp.Invitation_Count = 40;
            temp.Type = Item_Type.Item;
            temp.Item_Index = 103;
            temp.Item_Count = 1;
            List_Invitation_Reward.Add(temp);


            temp = new PlayData_Invitation_Reward();
            temp.Index = 4;
            temp.Invitation_Count = 70;
            temp.Type = Item_Type.Item;
            temp.Item_Index = 205;
            temp.Item_Count = 1;
            List_Invitation_Reward.Add(temp);

            // The save sits inside the branch, so a call on an already populated list writes
            // nothing.
            Document.Save_AppData();
        }
    }
    #endregion
}
#endregion

#region Play data class
/// <summary>
/// Every numeric field defaults to -1, and Title defaults to empty, until the stage data is filled
/// in.
/// </summary>
[System.Serializable]
public class PlayData_TimeAttack_Stage
{
    public int Stage_Index = -1;
    public int Play_User_Count = -1;
    public int Best_ClearTime = -1;
    public int Cost_Ticket = -1;
    public int Limit = -1;
    public string Title = string.Empty;

    /// <summary>
    /// The player's own result is kept apart from List_Rankers, so it is available even when the
    /// player is not in the ranked list.
    /// </summary>
    public PlayData_TimeAttack_User My_TimeAttack_Info = new PlayData_TimeAttack_User();
    public List<PlayData_TimeAttack_User> List_Rankers = new List<PlayData_TimeAttack_User>();
}

[System.Serializable]
public class PlayData_TimeAttack_User
{
    public int UserID = -1;
    public string NickName = string.Empty;
    public int ClearTime = -1;
    public int Ranking = -1;

    /// <summary>
    /// The team is stored as hero IDs only, one int per hero.
    /// </summary>
    public List<int> List_TeamHeroIDs = new List<int>();
}

#endregion
