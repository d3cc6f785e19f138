/*
 * Holds the player's in-memory game state: the server row in UserDB, lists of heroes, teams,
 * items, friends, quests, mails, guild and stage records, and the selection fields for the current
 * battle. Most members are lookups that scan one list and return the first match or null, or
 * read-only properties that pass through a UserDB column. Several members read the shared
 * Document.PlayingData, Document.AppData or Document.ServerData instead of this instance, so their
 * results depend on those being filled. UserDB must be assigned before any pass-through property,
 * team accessor, stage-range accessor or VIP accessor is read. Three selection values are each
 * stored as two encoded copies, and every read checks the copies against each other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 구조체나 Class를 정의합니다.

[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Game
{
    /// <summary>
    /// Each hero's UserID is compared with this value to split the player's own heroes from
    /// friends' heroes in List_Inventory_Hero and List_Friend_Hero. It stays -1 until set.
    /// </summary>
    public int UserID = -1;
    public string PrivateKey = string.Empty;
    public int HasOpenPopup = -1;

    public bool IsDayFirst = false;

    public bool HasCompletedTour = false; // 투어 완료여부.

    public int Bit_UseItem;

    public int StagePlayID = -1;

    #region 유저
    /// <summary>
    /// Has no initializer, so it is null until assigned. Every pass-through property below reads
    /// it, as do Current_Team_Index and the stage-range properties.
    /// </summary>
    public TableItem_User UserDB;
    #endregion

    #region 퀘스트 
    // 퀘스트가 가지고 있는 최종정보.
    public List<PlayData_Quest> List_Quests = new List<PlayData_Quest>();

    #endregion

    #region 팀배치 
    // 이 유저 아이디가 들고 있는 팀의 리스트. 0~2까지 총 3개가 들어있어서 인덱스로 팀을 짜면 된다.
    public List<PlayData_Team> List_HeroTeams = new List<PlayData_Team>();
    #endregion

    #region 인벤토리 
    /// <summary>
    /// Holds both the player's own heroes and friends' heroes. The UserID on each entry tells them
    /// apart.
    /// </summary>
    public List<PlayData_Hero> List_HeroDatas = new List<PlayData_Hero>();

    public List<PlayData_ItemEquip> List_Inventory_EquipItems = new List<PlayData_ItemEquip>();

    /// <summary>
    /// Get_EquipItem searches this list only after List_Inventory_EquipItems has no match.
    /// </summary>
    public List<PlayData_ItemEquip> List_Inventory_Friend_EquipItems = new List<PlayData_ItemEquip>();

    public List<TableItem_NewEventGroup> NewEventGroups = new List<TableItem_NewEventGroup>();

    public List<PlayData_Friend> List_Friends = new List<PlayData_Friend>();
    #endregion




    #region 초대
    public List<PlayData_Friend> List_Rankers = new List<PlayData_Friend>();

    //이 유저가 초대한 횟수. 단, 숫자에는 제한이 있어서 인원에 제한을 둬야함.
    public List<PlayData_Friend> List_InviteFriends = new List<PlayData_Friend>();
    public List<PlayData_Friend> List_RecommendFriends = new List<PlayData_Friend>();
    public List<PlayData_Friend> List_RequestFriends = new List<PlayData_Friend>();
    public List<PlayData_Friend> List_FindFriends = new List<PlayData_Friend>();

    public PlayData_InvitationEvent PlayData_Invitation = new PlayData_InvitationEvent();
    public PlayData_InvitationSender PlayData_InvitationSender = new PlayData_InvitationSender();
    #endregion

    #region 달력
    // 이벤트 달력 보상들.
    public List<PlayData_Calendar_Container> List_Calendar_Container = new List<PlayData_Calendar_Container>();
    public List<PlayData_Calendar_Item> List_Calendar_Item = new List<PlayData_Calendar_Item>();
    #endregion

    #region 초대 보상 아이템
    // 초대 친구 보상 아이템.
    public List<PlayData_Invitation_Reward> List_Invitation_Reward = new List<PlayData_Invitation_Reward>();
    public List<int> List_InviteFriendIDs = new List<int>(); // 친구를 초대해서 확인된 내 친구 리스트 ID

    public List<int> List_RequestFriendIDs = new List<int>(); // 내가 요청한 친구 리스트 ID

    // 플랫폼에서 내가 초대해서 수락된 친구 리스트들.
    public List<string> List_Platform_Invited_Friends = new List<string>();

    #endregion

    #region VIP 관련 아이템
    


    /// <summary>
    /// Returns the first package with a matching ID, or null. Get_Shop_Package runs the same
    /// search.
    /// </summary>
    public PlayData_Shop_Package Find_ShopPacakage_ByID(int nID)
    {
        for (int i = 0; i < List_ShopPackage.Count; i++)
        {
            if (List_ShopPackage[i].ID == nID)
            {
                return List_ShopPackage[i];
            }
        }

        return null;
    }
    #endregion

    #region 공지사항
    // 공지사항 리스트
    public List<PlayData_Notice> List_Notice = new List<PlayData_Notice>();

    // 우편수신 리스
    public List<PlayData_Mail> List_Mails = new List<PlayData_Mail>();


    #endregion

    #region 스테이지

    // 플레이한 마지막 스테이지
    public PlayData_StagePlay Last_StagePlay = new PlayData_StagePlay();

    // 스테이지 지금 올라온 월드와 스테이지별 깬기록의 평점등을 저장해두기
    public List<PlayData_StageLog> List_PlayStage = new List<PlayData_StageLog>();

    public List<PlayData_RewardItem> List_RewardItems = new List<PlayData_RewardItem>();

    #endregion

    #region 실시간매칭
    public PlayData_Friend PVP_Friend;
    #endregion

    #region 투어시스템
    public List<PlayData_Tour> List_Tours = new List<PlayData_Tour>();


    #endregion

    #region 레이드
    public List<PlayData_RaidTime> List_RaidTime = new List<PlayData_RaidTime>();

    #endregion

    #region 타임어택
    public List<PlayData_TimeAttack_Stage> List_TimeAttackStages = new List<PlayData_TimeAttack_Stage>();


    #endregion

    #region 도감
    public List<string> List_Dictinary_Headers = new List<string>();
    public Dictionary<string, List<int>> Dictionary_Datas = new Dictionary<string, List<int>>();
    #endregion

    #region 길드

    public PlayData_GuildInfo MyGuild = new PlayData_GuildInfo();
    public PlayData_GuildRaid GuildRaid = new PlayData_GuildRaid();

    public PlayData_GuildBattle MyGuild_Battle = new PlayData_GuildBattle();

    public List<PlayData_GuildBattleInfo> List_GuildBattle = new List<PlayData_GuildBattleInfo>();

    public List<PlayData_GuildBattle_Guild_Ranking> List_Guild_Battle_Rankings = new List<PlayData_GuildBattle_Guild_Ranking>();

    public GuildBattle_State GuildBattleState = GuildBattle_State.None;
    public List<PlayData_GuildSkill> List_GuildSkills = new List<PlayData_GuildSkill>();

    public List<PlayData_GuildInfo> List_GuildInfo = new List<PlayData_GuildInfo>();
    public List<PlayData_GuildUserInfo> List_GuildUserInfo = new List<PlayData_GuildUserInfo>();

    /// <summary>
    /// Looks up Document.PlayingData.UserDB.UserID, not this instance's UserID, in this instance's
    /// List_GuildUserInfo. Returns null when that user is not listed.
    /// </summary>
    public PlayData_GuildUserInfo MyGuild_User
    {
        get
        {
            return Get_Guild_User(Document.PlayingData.UserDB.UserID);
        }
    }
    #endregion

    #region 샵 패키지

    public List<PlayData_Shop_Package> List_ShopPackage = new List<PlayData_Shop_Package>();

    #endregion

    public string Last_RefreshList_Time = string.Empty;
    public string Last_RefreshGuildRaid_Time = string.Empty;
    public string Last_RefreshGuildBattle_Time = string.Empty;

    /// <summary>
    /// Starts at an early fixed default until a refresh time is stored.
    /// </summary>
    public DateTime Last_Time_GuildBattle_Refresh = new DateTime(1980, 1, 1);

    public List<PlayData_DailyEvent> List_DailyEvent = new List<PlayData_DailyEvent>();
    public List<PlayData_NewNotice> List_NewNotice = new List<PlayData_NewNotice>();

    public List<PlayData_GuildBattleUser> List_GuildBattleUser = new List<PlayData_GuildBattleUser>();

    /// <summary>
    /// Two slots, each -1 until filled.
    /// </summary>
    public int[] Raid_Rent_Friends = new int[2] { -1, -1 };



    #region 일반 프로퍼티
    /// <summary>
    /// Maps the team ID in UserDB.Current_HeroTeamID to its position in List_HeroTeams. For
    /// example, teams with IDs 7, 8 and 9 and a current ID of 8 give 1. When no team matches, it
    /// logs an error and returns -1.
    /// </summary>
    public int Current_Team_Index
    {
        get
        {
            for (int i = 0; i < List_HeroTeams.Count; i++)
            {
                if (List_HeroTeams[i].ID == UserDB.Current_HeroTeamID)
                {
                    return i;
                }
            }

            Debug.LogError("팀인덱스가 잘못되엇음");
            return -1;
        }
    }

    /// <summary>
    /// Written only through Last_EnergyTime and read only through Get_LastEnergyTime. Starts at an
    /// early fixed default.
    /// </summary>
    DateTime m_Last_EnergyTime = new DateTime(1980, 1, 1);

    public DateTime Last_EnergyTime 
    {
        set
        {
            m_Last_EnergyTime = value;
        }
    }

    // 에너지 회복시간은 현재시간과 로그인 받아온 게임 시간과의 차이를 더해서 계산해줌.
    public DateTime Get_LastEnergyTime()
    {
        // Shifts the stored time by the server gap. A stored 12:00:00 with Gap_Seconds of 30 gives
        // 12:00:30, and a negative gap moves it earlier.
        return m_Last_EnergyTime.AddSeconds((double)Document.ServerData.Gap_Seconds);
    }






    /// <summary>
    /// Scans the shared VIP table for the entry whose Vip_Index equals the VIP level and whose Type
    /// is VIP_ForceHeroAdd, then returns its Item_Count. Returns 0 when nothing matches or the list
    /// is empty. The level comes from Document.PlayingData.UserDB, not from this instance. The next
    /// three getters follow the same pattern with a different Type.
    /// </summary>
    public int Get_VIP_Force_Bonus
    {
        get
        {
            for (int i = 0; i < Document.AppData.SaveVip.List_Vip_Info.Count; i++)
            {
                if (Document.AppData.SaveVip.List_Vip_Info[i].Vip_Index == Document.PlayingData.UserDB.VIP_Level)
                {
                    if (Document.AppData.SaveVip.List_Vip_Info[i].Type == Item_Type.VIP_ForceHeroAdd)
                    {
                        return Document.AppData.SaveVip.List_Vip_Info[i].Item_Count;
                    }
                }
            }

            return 0;
        }
    }


    /// <summary>
    /// Same scan as Get_VIP_Force_Bonus, matching Item_Type.VIP_ExpAdd.
    /// </summary>
    public int Get_VIP_Exp_Bonus
    {
        get
        {
            for (int i = 0; i < Document.AppData.SaveVip.List_Vip_Info.Count; i++)
            {
                if (Document.AppData.SaveVip.List_Vip_Info[i].Vip_Index == Document.PlayingData.UserDB.VIP_Level)
                {
                    if(Document.AppData.SaveVip.List_Vip_Info[i].Type == Item_Type.VIP_ExpAdd)
                    {
                        return Document.AppData.SaveVip.List_Vip_Info[i].Item_Count;
                    }
                    
                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Same scan as Get_VIP_Force_Bonus, matching Item_Type.VIP_GoldAdd.
    /// </summary>
    public int Get_VIP_Gold_Bonus
    {
        get
        {
            for (int i = 0; i < Document.AppData.SaveVip.List_Vip_Info.Count; i++)
            {
                if (Document.AppData.SaveVip.List_Vip_Info[i].Vip_Index == Document.PlayingData.UserDB.VIP_Level)
                {
                    if (Document.AppData.SaveVip.List_Vip_Info[i].Type == Item_Type.VIP_GoldAdd)
                    {
                        return Document.AppData.SaveVip.List_Vip_Info[i].Item_Count;
                    }

                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Same scan as Get_VIP_Force_Bonus, matching Item_Type.VIP_SearchTimeDis.
    /// </summary>
    public int Get_VIP_Tour_Bonus
    {
        get
        {
            for (int i = 0; i < Document.AppData.SaveVip.List_Vip_Info.Count; i++)
            {
                if (Document.AppData.SaveVip.List_Vip_Info[i].Vip_Index == Document.PlayingData.UserDB.VIP_Level)
                {
                    if (Document.AppData.SaveVip.List_Vip_Info[i].Type == Item_Type.VIP_SearchTimeDis)
                    {
                        return Document.AppData.SaveVip.List_Vip_Info[i].Item_Count;
                    }

                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Returns the first package whose Category and Shop_Position both match, or null.
    /// </summary>
    public PlayData_Shop_Package Find_ShopPacakage(Shop_Category category, int nPosition)
    {
        for (int i = 0; i < List_ShopPackage.Count; i++)
        {
            if (List_ShopPackage[i].Category == category && List_ShopPackage[i].Shop_Position == nPosition)
            {
                return List_ShopPackage[i];
            }
        }

        return null;
    }

    DateTime m_Last_TicketTime = new DateTime(1980, 1, 1);

    public DateTime Last_TicketTime
    {
        set
        {
            m_Last_TicketTime = value;
        }
    }

    /// <summary>
    /// Applies the same server-gap shift as Get_LastEnergyTime, but to the ticket time.
    /// </summary>
    public DateTime Get_LastTicketTime()
    {
        return m_Last_TicketTime.AddSeconds((double)Document.ServerData.Gap_Seconds);
    }


    /// <summary>
    /// Selected_Leveling, Selected_World and Selected_Stage together form the key that
    /// Get_Selected_Stage and Get_Next_Stage pass to Document.Data.Find_Stage. Current_Max_World
    /// and Current_Max_Stage compare the first two against the player's progress.
    /// </summary>
    public int Selected_Leveling = -1;
    public int Selected_World = -1;
    public int Selected_Stage;

    /// <summary>
    /// Kept as a pair of copies. Each copy is written through Global.Set_Nansu with a different
    /// second argument, and the getter decodes both and compares them.
    /// </summary>
    int m_Selected_Tower_Floor_Variation_00 = -1; // 타워오브가디안에서 고른 층
    int m_Selected_Tower_Floor_Variation_01 = -1;

    int m_Selected_Boss_00 = -1; // 보스종류
    int m_Selected_Boss_01 = -1;

    /// <summary>
    /// 타워오브가디언에서 선택한 층 수
    /// </summary>
    public int Selected_Tower_Floor_Variation
    {
        get
        {
            // Decodes both copies with the same second arguments used on write (2 and 1). If the
            // results differ, it shows the 알림_메모리변조 alert, whose callback is
            // Manager_Game.Instance.Application_Exit, and returns -1 instead of either value.
            if (Global.Get_Nansu(m_Selected_Tower_Floor_Variation_00,2) !=
                Global.Get_Nansu(m_Selected_Tower_Floor_Variation_01, 1) )
            {
               
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write( Message_Translate.알림_메모리변조));
                return -1;
            }

            // The copies agree at this point, so decoding the first one gives the stored value.
            return Global.Get_Nansu(m_Selected_Tower_Floor_Variation_00, 2);
        }
        set
        {
            // Both copies must be written together; writing only one would make the next read fail
            // the comparison.
            m_Selected_Tower_Floor_Variation_00 = Global.Set_Nansu(value, 2);
            m_Selected_Tower_Floor_Variation_01 = Global.Set_Nansu(value, 1);
        }
    }

    /// <summary>
    /// Uses the same two-copy check as Selected_Tower_Floor_Variation, with 18 and 8 as the second
    /// arguments. Each argument must be the same on write and on read.
    /// </summary>
    public int Selected_Boss
    {
        get
        {
            if (Global.Get_Nansu(m_Selected_Boss_00, 18) !=
                Global.Get_Nansu(m_Selected_Boss_01, 8))
            {

                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조));
                return -1;
            }

            return Global.Get_Nansu(m_Selected_Boss_00, 18);
        }
        set
        {
            m_Selected_Boss_00 = Global.Set_Nansu(value, 18);
            m_Selected_Boss_01 = Global.Set_Nansu(value, 8);
        }
    }

    /// <summary>
    /// The pair Max_Clear_Tower decodes, with 3 for this copy and 17 for the next.
    /// </summary>
    int m_Max_Clear_Tower_00 = 1000;
    int m_Max_Clear_Tower_01 = 1000;
    /// <summary>
    /// 타워오브 가디언에서 최대로 달성한 층
    /// </summary>
    public int Max_Clear_Tower
    {
        get
        {
            // A mismatch between the decoded copies shows the alert and returns -1, as in the
            // other two checked properties.
            if (Global.Get_Nansu(m_Max_Clear_Tower_00, 3) !=
                Global.Get_Nansu(m_Max_Clear_Tower_01, 17))
            {
              
                Manager_Popup.Create_Alert(Manager_Game.Instance.Application_Exit, TranslateMessage.Write(Message_Translate.알림_메모리변조));
                return -1;
            }
            return Global.Get_Nansu(m_Max_Clear_Tower_00, 3);
        }
        set
        {
            m_Max_Clear_Tower_00 = Global.Set_Nansu(value, 3);
            m_Max_Clear_Tower_01 = Global.Set_Nansu(value, 17);
        }
    }

    /// <summary>
    /// Packs progress into one number: Max_Leveling*10000 + Max_Clear_World*100 + Max_Clear_Stage.
    /// Leveling 2, world 3 and stage 4 give 20304. Sorting by this number matches sorting by the
    /// three fields while world and stage stay below 100.
    /// </summary>
    public int Get_MaxLevelWorldStage
    {
        get
        {
            return (Max_Leveling*10000) + (Max_Clear_World*100)+ (Max_Clear_Stage*1);
        }
    }




    /// <summary>
    /// True once any quest's Progress_Count reaches or passes its Target_Count; for example, 5 of 5
    /// counts. False when the list is empty.
    /// </summary>
    public bool Have_ClearQuest()
    {
        for (int i = 0; i < List_Quests.Count; i++)
        {
            if (List_Quests[i].Progress_Count >= List_Quests[i].Target_Count)
            {
                return true;
            }
        }

        return false;
    }


    // 인벤토리에 존재하는 영웅
    public List<PlayData_Hero> List_Inventory_Hero
    {
        get
        {
            // Builds a new list on every read, so a caller who adds or removes entries does not
            // change List_HeroDatas.
            List<PlayData_Hero> list_Return = new List<PlayData_Hero>();

            for (int i = 0; i < List_HeroDatas.Count; i++)
            {
                // Entries with null DBData or a negative Status are only logged. The UserID check
                // below still decides whether they are returned.
                if (List_HeroDatas[i].DBData == null || List_HeroDatas[i].DBData.Status < 0)
                {
                    Debug.LogError("지워진 영웅이 들어있습니다.");
                }

                if (List_HeroDatas[i].UserID == this.UserID)
                {
                    list_Return.Add(List_HeroDatas[i]);
                }
            }
            return list_Return;
        }
    }

    /// <summary>
    /// Returns the heroes List_Inventory_Hero leaves out, split by UserID, and is also rebuilt on
    /// every read.
    /// </summary>
    public List<PlayData_Hero> List_Friend_Hero
    {
        get
        {
            List<PlayData_Hero> list_Return = new List<PlayData_Hero>();

            for (int i = 0; i < List_HeroDatas.Count; i++)
            {
                if (List_HeroDatas[i].UserID != UserID)
                {
                    list_Return.Add(List_HeroDatas[i]);
                }
            }

            return list_Return;
        }
    }

    // 인벤토리에 zz해있는 아이템의 숫자 장착중인 아이템 제외.
    public int Count_Inventory_Items
    {
        get
        {
            int n_Count = 0;

            // Counts only items whose IsEquiped is false, and gives zero for an empty list.
            for (int i = 0; i < List_Inventory_EquipItems.Count; i++)
            {
                if (List_Inventory_EquipItems[i].IsEquiped == false)
                {
                    n_Count++;
                }
            }

            return n_Count;
        }
    }

    public SaveData_GuildRaidInfo GuildRaidInfo
    {
        get
        {
            // -1 means no raid info. Any other RaidInfoID is used directly as a position in
            // Document.AppData.List_GuildRaidInfo, not searched for, so it must lie within that
            // list's range.
            if (GuildRaid.RaidInfoID == -1)
            {
                return null;
            }

            return Document.AppData.List_GuildRaidInfo[GuildRaid.RaidInfoID];
        }
    }



    #endregion

    #region 프로퍼티

    /// <summary>
    /// 선택한 스테이지
    /// </summary>
    /// <returns></returns>
    public Data_Stage Get_Selected_Stage()
    {
        // Looks up the stage for the current selection; the result when no stage matches depends
        // on Find_Stage.
        return Document.Data.Find_Stage(Selected_Leveling, Selected_World, Selected_Stage);
    }

   
    /// <summary>
    /// Matches on both the user ID and the battle ID, and returns null when no entry has that pair.
    /// </summary>
    public PlayData_GuildBattleUser Get_GuildBattleInfo(int nUserID, int nBattleID)
    {
        for (int i = 0; i < List_GuildBattleUser.Count; i++)
        {
            if (List_GuildBattleUser[i].UserID == nUserID && List_GuildBattleUser[i].Battle_ID == nBattleID)
            {
                return List_GuildBattleUser[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 다음 스테이지 데이터
    /// </summary>
    /// <returns></returns>
    public Data_Stage Get_Next_Stage()
    {
        // Adds 1 to the stage index only, without moving to the next world. A selected stage of 9
        // asks Find_Stage for stage 10.
        return Document.Data.Find_Stage(Selected_Leveling, Selected_World, Selected_Stage + 1);
    }
    #endregion

    #region 일반 프로퍼티
    public Battle_Type Selected_BattleType = Battle_Type.None;
    public bool IsAuto = true;
    public int Today_DailyDungeonIndex = -1;
    public int Left_DailyDungeonPlay = -1;

    /// <summary>
    /// Levelings below the player's Max_Leveling show all 5 worlds, and the player's current
    /// leveling shows up to Max_Clear_World. A selection above Max_Leveling logs an error and gives
    /// 0.
    /// </summary>
    public int Current_Max_World
    {
        get
        {
            if (Selected_Leveling < Max_Leveling)
            {
                return 5;
            }
            else if (Selected_Leveling == Max_Leveling)
            {
                return Max_Clear_World;
            }
            else
            {
                Debug.LogError("안되");
            }

            return 0;
        }
    }

    /// <summary>
    /// Gives the highest selectable stage in the selected world. Earlier levelings, and earlier
    /// worlds of the current leveling, allow 9. In the furthest cleared world the next stage opens:
    /// Max_Clear_Stage 4 gives 5, while 9 stays 9. A world or leveling above the player's progress
    /// logs an error and returns 0.
    /// </summary>
    public int Current_Max_Stage
    {
        get
        {
            if (Selected_Leveling < Max_Leveling)
            {
                return 9;
            }
            else if (Selected_Leveling == Max_Leveling)
            {
                if (Selected_World < Max_Clear_World)
                {
                    return 9;
                }
                else if (Selected_World > Max_Clear_World)
                {
                    Debug.LogError("안돼");
                }
                else if (Selected_World == Max_Clear_World)
                {
                    if (Max_Clear_Stage < 9)
                    {
                        return Max_Clear_Stage + 1;
                    }
                    else
                    {
                        return Max_Clear_Stage;
                    }
                }
            }
            else
            {
                Debug.LogError("안돼");
            }

            return 0;
        }
    }

    /// <summary>
    /// True when any tour entry holds this hero ID; false when the list is empty.
    /// </summary>
    public bool IsTour_Hero(int nHeroId)
    {
        for (int i = 0; i < List_Tours.Count; i++)
        {
            if (List_Tours[i].HeroId == nHeroId)
            {
                return true;
            }
        }

        return false;
    }

    public int PVP_Rank
    {
        get
        {
            return UserDB.PVP_Rank;
        }
    }

    public int PVP_Users
    {
        get
        {
            return UserDB.PVP_Users;
        }
    }

    public int PVP_Point
    {
        get
        {
            return UserDB.PVP_Point;
        }
    }

    public int PVP_Win
    {
        get
        {
            return UserDB.PVP_Win;
        }
    }

    public int PVP_Lose
    {
        get
        {
            return UserDB.PVP_Lose;
        }
    }

    public int PVP_Continuos_Win_Count
    {
        get
        {
            return UserDB.PVP_Continuos_Win_Count;
        }
    }

    public int Max_Clear_World
    {
        get
        {
            return UserDB.Max_Clear_World;
        }
    }

    public int Max_Clear_Stage
    {
        get
        {
            return UserDB.Max_Clear_Stage;
        }
    }

    public int Max_Leveling
    {
        get
        {
            return UserDB.Max_Leveling;
        }
    }

    public int Max_Tour
    {
        get
        {
            return UserDB.Max_Tour;
        }
    }

    public int AttendanceCount
    {
        get
        {
            return UserDB.AttendanceCount;
        }
    }

    
    
 

    /// <summary>
    /// Returns the log that matches all three of leveling, world and stage, or null.
    /// </summary>
    public PlayData_StageLog Find_StageLog(int nLeveling,int nWorldIndex, int nStageIndex)
    {
        // Leveling 50 only adds a warning to the log; the search then runs as usual.
        if (nLeveling == 50)
        {
            Debug.LogWarning("여기");
        }

        for (int i = 0; i < List_PlayStage.Count; i++)
        {
            if (List_PlayStage[i].Leveling == nLeveling && List_PlayStage[i].World_Index == nWorldIndex && List_PlayStage[i].Stage_Index == nStageIndex)
            {
                return List_PlayStage[i];
            }
        }

        return null;
    }

    // 초대 가능 횟수
    public int Invitation_Count
    {
        get
        {
            return UserDB.Friend_Invite_Count;
        }
    } 
    #endregion

    #region DB컬럼
    /// <summary>
    /// Returns the team ID itself, not a list position. Current_Team_Index turns this ID into a
    /// position.
    /// </summary>
    public int Current_HeroTeamIndex
    {
        get
        {
            return UserDB.Current_HeroTeamID;
        }
    }

    public int Gold
    {
        get
        {
            return UserDB.Gold;
        }
    }

    public int Max_Energy
    {
        get
        {
            return UserDB.Max_Energy;
        }
    }

    public int Max_Ticket
    {
        get
        {
            return UserDB.Max_Ticket;
        }
    }

    public int LeftEnergy
    {
        get
        {
            return UserDB.LeftEnergy;
        }
    }

    public int LeftTicket
    {
        get
        {
            return UserDB.LeftTicket;
        }
    }

    public int FreeCash
    {
        get
        {
            return UserDB.FreeCash;
        }
    }

    public int ChargedCash
    {
        get
        {
            return UserDB.ChargedCash;
        }
    }

    public int Cash
    {
        get
        {
            return UserDB.Cash;
        }
    }

    public int VIP_Level
    {
        get
        {
            return UserDB.VIP_Level;
        }
    }

    public int Vip_Exp
    {
        get
        {
            return UserDB.VIP_Exp;
        }
    }

    public int VIP_MaxExp
    {
        get
        {
            return UserDB.VIP_MaxExp;
        }
    }

    public int VIP_TotalExp
    {
        get
        {
            return UserDB.VIP_TotalEXP;
        }
    }

    public int HonorPoint
    {
        get
        {
            return UserDB.HonorPoint;
        }
    }




    public int Default_HeroInventorySize
    {
        get
        {
            return UserDB.Default_HeroInventorySize;
        }
    }

    public int VIP_HeroInventorySize
    {
        get
        {
            return UserDB.VIP_HeroInventorySize;
        }
    }

    public int Cash_HeroInventorySize
    {
        get
        {
            return UserDB.Cash_HeroInventorySize;
        }
    }

    /// <summary>
    /// Adds the three size columns; for example, 50 default, 10 VIP and 20 bought give 80.
    /// </summary>
    public int Max_HeroInventoryCount
    {
        get
        {
            return Default_HeroInventorySize + VIP_HeroInventorySize + Cash_HeroInventorySize;
        }
    }




    public int Default_InventorySize
    {
        get
        {
            return UserDB.Default_InventorySize;
        }
    }

    public int VIP_InventorySize
    {
        get
        {
            return UserDB.VIP_InventorySize;
        }
    }

    public int Cash_InventorySize
    {
        get
        {
            return UserDB.Cash_InventorySize;
        }
    }

    /// <summary>
    /// Adds the three item inventory sizes in the same way as Max_HeroInventoryCount.
    /// </summary>
    public int Max_Inventory
    {
        get
        {
            return Default_InventorySize + VIP_InventorySize + Cash_InventorySize;
        }
    }






    public int Last_Play_Leveling
    {
        get
        {
            // Reads the UserDB column named Last_Play_Leveing.
            return UserDB.Last_Play_Leveing;
        }
    }



    public int Last_Play_World
    {
        get
        {
            return UserDB.Last_Play_World;
        }
    }

    public int Last_Play_Stage
    {
        get
        {
            return UserDB.Last_Play_Stage;
        }
    }

    #endregion

    #region Public Methods

    public PlayData_Team Get_Team(int nID)
    {
        for (int i = 0; i < List_HeroTeams.Count; i++)
        {
            if (List_HeroTeams[i].ID == nID)
            {
                return List_HeroTeams[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Walks Current_Team's hero IDs in order and resolves each one with Get_MYHero. An ID with no
    /// match adds null, so the result always has as many entries as the team has IDs.
    /// </summary>
    public List<PlayData_Hero> Get_CurrentTeam_Heroes()
    {
        List<PlayData_Hero> list_Return = new List<PlayData_Hero>();

        for (int i = 0; i < this.Current_Team.List_HeroID.Count; i++)
        {
            list_Return.Add(Get_MYHero(Current_Team.List_HeroID[i]));
        }
        return list_Return;
    }



    public PlayData_RewardItem Get_Reward(int nID)
    {
        for (int i = 0; i < List_RewardItems.Count; i++)
        {
            if (List_RewardItems[i].ID == nID)
            {
                return List_RewardItems[i];
            }
        }

        return null;
    }






    /// <summary>
    /// Reads List_Friend_Hero in both the loop condition and the body, so every access builds a
    /// fresh filtered list. Matches on ID and returns null when none is found.
    /// </summary>
    public PlayData_Hero Get_Friend_Hero(int nID)
    {
        for (int i = 0; i < List_Friend_Hero.Count; i++)
        {
            if (List_Friend_Hero[i].ID == nID)
            {
                return List_Friend_Hero[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Tries Get_MYHero first, and calls Get_Friend_Hero only when that returns null.
    /// </summary>
    public PlayData_Hero Find_AllHero(int nID)
    {
        PlayData_Hero hero = Get_MYHero(nID);

        if (hero == null)
        {
            hero = Get_Friend_Hero(nID);
        }

        return hero;
    }

    /// <summary>
    /// Matches by ID across all of List_HeroDatas, whatever each entry's UserID, so it can also
    /// return a friend's hero.
    /// </summary>
    public PlayData_Hero Get_MYHero(int nID)
    {
        for (int i = 0; i < List_HeroDatas.Count; i++)
        {
            if (List_HeroDatas[i].ID == nID)
            {
                return List_HeroDatas[i];
            }
        }
        return null;
    }

    public PlayData_Shop_Package Get_Shop_Package(int nShopID)
    {
        for (int i = 0; i < List_ShopPackage.Count; i++)
        {
            if (List_ShopPackage[i].ID == nShopID)
            {
                return List_ShopPackage[i];
            }
        }

        return null;
    }




    /// <summary>
    /// Takes a long so that it can compare directly with PlayData_Mail.ID.
    /// </summary>
    public PlayData_Mail Get_Mail(long nMailID)
    {
        for (int i = 0; i < List_Mails.Count; i++)
        {
            if (List_Mails[i].ID == nMailID)
            {
                return List_Mails[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches the friend entry's ID field. FindFriend_UserID matches the UserID field instead.
    /// </summary>
    public PlayData_Friend Get_Friend(int nID)
    {
        for (int i = 0; i < List_Friends.Count; i++)
        {
            if (List_Friends[i].ID == nID)
            {
                return List_Friends[i];
            }
        }
        return null;
    }

    public PlayData_Tour Get_Tour(int nID)
    {
        for (int i = 0; i < List_Tours.Count; i++)
        {
            if (List_Tours[i].ID == nID)
            {
                return List_Tours[i];
            }
        }
        return null;
    }

    public PlayData_GuildInfo Get_Guild(int nID)
    {
        for (int i = 0; i < List_GuildInfo.Count; i++)
        {
            if (List_GuildInfo[i].ID == nID)
            {
                return List_GuildInfo[i];
            }
        }
        return null;
    }

    public PlayData_GuildUserInfo Get_Guild_User(int nUserID)
    {
        for (int i = 0; i < List_GuildUserInfo.Count; i++)
        {
            if (List_GuildUserInfo[i].UserID == nUserID)
            {
                return List_GuildUserInfo[i];
            }
        }
        return null;
    }

    public PlayData_Friend FindFriend_UserID(int nUserID)
    {
        for (int i = 0; i < List_Friends.Count; i++)
        {
            if (List_Friends[i].UserID == nUserID)
            {
                return List_Friends[i];
            }
        }
        return null;
    }

    public PlayData_Friend Get_Rankers(int nID)
    {
        for (int i = 0; i < List_Rankers.Count; i++)
        {
            if (List_Rankers[i].ID == nID)
            {
                return List_Rankers[i];
            }
        }
        return null;
    }

    public PlayData_Quest Get_Quest(int nID)
    {
        for (int i = 0; i < List_Quests.Count; i++)
		{
            if(List_Quests[i].ID == nID)
            {
                return List_Quests[i];
            }
		}

        return null;
    }

    public TableItem_NewEventGroup Get_NewEventGroup(int nKey)
    {
        for (int i = 0; i < NewEventGroups.Count; i++)
        {
            if (NewEventGroups[i].Key == nKey)
            {
                return NewEventGroups[i];
            }
        }

        return null;
    }

    /// <summary>
    /// -1 marks an empty slot and returns null without searching. The player's own inventory is
    /// searched before the friends' list, so an own item wins when both lists hold the same ID.
    /// </summary>
    public PlayData_ItemEquip Get_EquipItem(int nID)
    {
        if (nID == -1)
        {
            return null;
        }

		for (int i = 0; i < List_Inventory_EquipItems.Count; i++)
		{
            if(List_Inventory_EquipItems[i].ID == nID)
            {
                return List_Inventory_EquipItems[i];
            }
		}

        for (int i = 0; i < List_Inventory_Friend_EquipItems.Count; i++)
        {
            if (List_Inventory_Friend_EquipItems[i].ID == nID)
            {
                return List_Inventory_Friend_EquipItems[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Reads Document.PlayingData's item list, not this instance's, and returns a new list of the
    /// items that are not equipped.
    /// </summary>
    public List<PlayData_ItemEquip> Get_EquipItem_InventoryList()
    {
        List<PlayData_ItemEquip> list_Equip = new List<PlayData_ItemEquip>();

        // 내 아이템중 장착되지 않는 아이템만 불러오기.
        for (int i = 0; i < Document.PlayingData.List_Inventory_EquipItems.Count; i++)
        {
            if (Document.PlayingData.List_Inventory_EquipItems[i].IsEquiped == false)
            {
                PlayData_ItemEquip item = Document.PlayingData.List_Inventory_EquipItems[i];
                list_Equip.Add(item);
            }
        }

        return list_Equip;
    }

    /// <summary>
    /// nHeroID must be in List_HeroDatas: when Get_MYHero returns null, reading List_EquipIDs
    /// throws. Slots holding -1 are skipped, and IDs found in neither item list add null.
    /// </summary>
    public List<PlayData_ItemEquip> Get_EquipItem_HeroItemList(int nHeroID)
    {
        List<PlayData_ItemEquip> list_Equip = new List<PlayData_ItemEquip>();
        PlayData_Hero hero = Get_MYHero(nHeroID);

        // 특정한 영웅이 가지고 있는 아이템 불러오기
        for (int i = 0; i < hero.List_EquipIDs.Count; i++)
        {
            if (hero.List_EquipIDs[i] != -1)
            {
                PlayData_ItemEquip item = Document.PlayingData.Get_EquipItem(hero.List_EquipIDs[i]);
                list_Equip.Add(item);
            }
        }

        return list_Equip;
    }
    #endregion

    /// <summary>
    /// Indexes Document.PlayingData.List_HeroTeams with Current_Team_Index. When that index is -1,
    /// List's indexer throws ArgumentOutOfRangeException, so UserDB.Current_HeroTeamID must match a
    /// team in the list.
    /// </summary>
    public PlayData_Team Current_Team
    {
        get
        {
            return Document.PlayingData.List_HeroTeams[Current_Team_Index];
        }
    }
}
