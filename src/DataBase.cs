/*
 * Holds one user's game state in memory as dictionaries keyed by row ID, reached through the
 * lazily created DB.Instance. Load copies rows from a File_Database into the dictionaries, and
 * Create_SaveFileData copies them back out into a new File_Database for saving. Both methods share
 * the row objects instead of copying them, and both pass LogAll and Table_Log_Resource across by
 * reference. Table_Rankers, Table_Tour, Table_Shop_Package and List_NewEvent are neither loaded
 * nor saved by these two methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class DB
{
    /// <summary>
    /// Key of the current user in Table_User. Load sets it and MyUser reads it.
    /// </summary>
    public int UserID;
    public Dictionary<int, TableItem_User> Table_User = new Dictionary<int, TableItem_User>();
    public Dictionary<int, TableItem_Team> Table_Team = new Dictionary<int, TableItem_Team>();
    public Dictionary<int, TableItem_Hero> Table_Hero = new Dictionary<int, TableItem_Hero>();
    public Dictionary<int, TableItem_ItemEquip> Table_EquipItem = new Dictionary<int, TableItem_ItemEquip>();
    public Dictionary<int, TableItem_EquipOption> Table_Options = new Dictionary<int, TableItem_EquipOption>();
    public Dictionary<int, TableItem_Quest> Table_Quest = new Dictionary<int, TableItem_Quest>();
    public Dictionary<int, TableItem_QuestInfo> Table_QuestInfo = new Dictionary<int, TableItem_QuestInfo>();
    public Dictionary<long, TableItem_Mail> Table_Mail = new Dictionary<long, TableItem_Mail>();
    public Dictionary<int, TableItem_Friend> Table_Friend = new Dictionary<int, TableItem_Friend>();
    public Dictionary<int, TableItem_Friend> Table_Rankers = new Dictionary<int, TableItem_Friend>();
    public Dictionary<int, TableItem_Reward> Table_Rewards = new Dictionary<int, TableItem_Reward>();
    public Dictionary<int, TableItem_StagePlay> Table_StagePlay = new Dictionary<int, TableItem_StagePlay>();
    public Dictionary<int, TableItem_StagePlay_Log> Table_StageLog = new Dictionary<int, TableItem_StagePlay_Log>();
    public Dictionary<int, TableItem_Tour> Table_Tour = new Dictionary<int, TableItem_Tour>();
    public Dictionary<int, TableItem_Shop_Package> Table_Shop_Package = new Dictionary<int, TableItem_Shop_Package>();
    public List<TableItem_NewEvent> List_NewEvent = new List<TableItem_NewEvent>();


    public TableItem_Log LogAll = new TableItem_Log();
    public List<Log_Resource> Table_Log_Resource = new List<Log_Resource>();

    public DB()
    {
    }

    static DB m_this = null;

    /// <summary>
    /// Indexes Table_User directly, so it throws KeyNotFoundException if no row with that UserID
    /// has been loaded.
    /// </summary>
    public TableItem_User MyUser
    {
        get
        {
            return Table_User[UserID];
        }
    }
    /// <summary>
    /// Uses Dictionary.Add throughout. A repeated ID within one file table, or a second Load on a
    /// DB that already holds rows, throws ArgumentException partway through and leaves the earlier
    /// tables already filled. The dictionaries then hold the file's own row objects.
    /// </summary>
    public void Load(File_Database fileData)
    {
        UserID = fileData.UserID;

        foreach (var item in fileData.Table_User)
        { Table_User.Add(item.ID, item); }

        foreach (var item in fileData.Table_Team)
        { Table_Team.Add(item.ID, item); }
       
        foreach (var item in fileData.Table_Hero)
        { Table_Hero.Add(item.ID, item); }

        foreach (var item in fileData.Table_EquipItem)
        { Table_EquipItem.Add(item.ID, item); }

        foreach (var item in fileData.Table_Options)
        { Table_Options.Add(item.ID, item); }

        foreach (var item in fileData.Table_QuestInfo)
        { Table_QuestInfo.Add(item.ID, item); }

        foreach (var item in fileData.Table_Quest)
        { Table_Quest.Add(item.ID, item); }

        foreach (var item in fileData.Table_Friend)
        { Table_Friend.Add(item.ID, item); }

        foreach (var item in fileData.Table_Mail)
        { Table_Mail.Add(item.ID, item); }

        foreach (var item in fileData.Table_Rewards)
        { Table_Rewards.Add(item.ID, item); }

        foreach (var item in fileData.Table_StagePlay)
        { Table_StagePlay.Add(item.ID, item); }
       
        foreach (var item in fileData.Table_StageLog)
        { Table_StageLog.Add(item.ID, item); }
     
        // Assigned by reference, so later changes made through the DB also appear in the
        // File_Database that was passed in.
        LogAll = fileData.LogAll;
        Table_Log_Resource = fileData.Table_Log_Resource;
    }
    /// <summary>
    /// Builds a fresh File_Database on each call. The order of each list follows the enumeration
    /// order of the matching dictionary.
    /// </summary>
    public File_Database Create_SaveFileData()
    {
        File_Database fileData = new File_Database();
        fileData.UserID = UserID;

        foreach (var item in Table_User)
        { fileData.Table_User.Add(item.Value); }

        foreach (var item in Table_Team)
        { fileData.Table_Team.Add(item.Value); }
      
        foreach (var item in Table_Hero)
        { fileData.Table_Hero.Add(item.Value); }

        foreach (var item in Table_EquipItem)
        { fileData.Table_EquipItem.Add(item.Value); }

        foreach (var item in Table_Options)
        { fileData.Table_Options.Add(item.Value); }

        foreach (var item in Table_Friend)
        { fileData.Table_Friend.Add(item.Value); }

        foreach (var item in Table_QuestInfo)
        { fileData.Table_QuestInfo.Add(item.Value); }

        foreach (var item in Table_Quest)
        { fileData.Table_Quest.Add(item.Value); }

        foreach (var item in Table_Mail)
        { fileData.Table_Mail.Add(item.Value); }

        foreach (var item in Table_Rewards)
        { fileData.Table_Rewards.Add(item.Value); }

        foreach (var item in Table_StagePlay)
        { fileData.Table_StagePlay.Add(item.Value); }

        foreach (var item in Table_StageLog)
        { fileData.Table_StageLog.Add(item.Value); }

        fileData.LogAll = LogAll;
        fileData.Table_Log_Resource = Table_Log_Resource;
        return fileData;
    }

    /// <summary>
    /// Creates the DB on first access and returns that same object on every later access. m_this is
    /// assigned nowhere else in the code shown.
    /// </summary>
    public static DB Instance
    {
        get
        {
            if (m_this == null)
                m_this = new DB();
            return m_this;
        }
    }
    /// <summary>
    /// 게임 테이블. Load_MPData 가 채운다.
    /// </summary>
    public static MPData Data;

    /// <summary>
    /// Counts heroes whose owner matches and whose Status is Default. The parameter hides the
    /// UserID field, so any user can be queried. For example, three heroes of user 5, one of them
    /// not Default, give 2.
    /// </summary>
    public int GetHeroCount(int UserID)
    {
        int c = 0;
        foreach (var hero in Table_Hero.Values)
        {
            if(hero.UserID == UserID && hero.Status == Status_TableItem.Default)
            {
                c++;
            }
        }
        return c;
    }
}
