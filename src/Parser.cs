/*
 * Turns server response data, held as nested string-keyed dictionaries, into the game's local
 * state. ParseProcess walks the top-level keys and hands each non-null value to a handler chosen
 * by key name. Each handler turns its dictionary back into JSON text with JsonFx's JsonWriter,
 * then reads it into a typed record with either Newtonsoft's JsonConvert or JsonFx's JsonReader.
 * Results are stored either through DB.Instance's Net_ methods or directly in lists and fields on
 * Document.PlayingData and Document.AppData. Some handlers clear their list and refill it, some
 * merge entries by ID, and Update_Object merges field by field while keeping fields the response
 * left at their defaults. Hero handlers call the item handler, so one response can store items
 * from several places.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

using Newtonsoft.Json;

using CodeStage.AntiCheat.ObscuredTypes;

using JsonReader = JsonFx.Json.JsonReader;
using JsonWriter = JsonFx.Json.JsonWriter;

/// <summary>
/// Every method is static and works on the shared Document and DB.Instance state, so callers never
/// need a Parser instance.
/// </summary>
public class Parser
{
    #region Variables
    public static Parser m_this = null;
    #endregion

    #region Methods
    /// <summary>
    /// Sends each top-level entry of a response to the handler named by its key, in the order the
    /// dictionary enumerates. When two keys in one response touch the same state, the later one
    /// overwrites the earlier. A key with no matching case is logged and then ignored. Each value
    /// is cast straight to Dictionary&lt;string, object&gt;, so a value of any other shape throws
    /// InvalidCastException and the remaining keys are not processed.
    /// </summary>
    public static void ParseProcess(Dictionary<string, object> jsondata)
    {
        foreach (KeyValuePair<string, object> Prop in jsondata)
        {
            // The log runs before the null check, so skipped and unknown keys are logged as well.
            Debug.LogWarning("ParseProcess : " + Prop.Key);

            // A null section is skipped, so its handler never runs and state from earlier
            // responses stays as it was, even for handlers that would clear a list.
            if (Prop.Value == null)
                continue;

            switch (Prop.Key)
            {
                case "refreshuserinfo":
                    ParseUserInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshherolist":
                    ParseHeroList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshitemlist":
                    ParseItemList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshmaillist":
                    ParseMailList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshteamlist":
                    ParseTeamList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshstageplayinfo":
                    ParseStagePlayInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshtowerclearinfo":
                    ParseTowerClearInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshfriendlist":
                    ParseFriendList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshfriendlistwithhero":
                    ParseFriendListWithHero((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshquestlist":
                    ParseQuestStatusList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshteamherolist":
                    ParseTeamHeroList((Dictionary<string, object>)Prop.Value);
                    break;

                case "matchuserinfo":
                    ParseMatchUser((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshrankinfo":
                    ParseRankInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshgbrankinfo":
                    ParseGBRankInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshraidtimelist":
                    ParseRaidTimeList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshnoticelist":
                    ParseNoticeList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshexplorelist":
                    ParseExploreList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshmyguildinfo":
                    ParseMyGuildInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildlist":
                    ParseGuildList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildskilllist":
                    ParseGuildSkillList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguilduserlist":
                    ParseGuildUserList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshfriendrequestarr":
                    ParseFriendRequestArr((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshdicdata":
                    ParseDicData((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshrewardlist":
                    ParseRewardList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshshoppackagelist":
                    ParseShopPackageList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshdowinfo":
                    ParseDailyDungeonInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshdailyeventlist":
                    ParseDailyEventList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildraidinfo":
                    ParseGuildRaidInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildbattleinfo":
                    ParseGuildBattleInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildbattlelist":
                    ParseGuildBattleList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildbattleguildranklist":
                    ParseGuildBattleGuildRank((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildbattlerewardlist":
                    ParseGuildBattleRewardList((Dictionary<string, object>)Prop.Value);
                    break;

                case "refreshguildbattleuserlist":
                    ParseGuildBattleUserList((Dictionary<string, object>)Prop.Value);
                    break;

                // These last four keys do not use the refresh prefix and use mixed case. String
                // switch matching is case-sensitive, so the spelling has to match exactly.
                case "userRankList":
                    ParseWorldRankingList((Dictionary<string, object>)Prop.Value);
                    break;

                case "myrank":
                    ParseWorldRankingMyInfo((Dictionary<string, object>)Prop.Value);
                    break;

                case "burnrankreward":
                    ParseWorldRankingReward((Dictionary<string, object>)Prop.Value);
                    break;

                case "saleItemList":
                    ParseEventSaleInfo((Dictionary<string, object>)Prop.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// Merges comparerObj into originObj with reflection. A public field is copied only when
    /// comparerObj's value differs from the same field on defaulObj, so fields the incoming record
    /// left at their defaults keep their existing values. Example: default Level 0, existing Level
    /// 5, incoming Level 0 leaves Level at 5, while incoming 7 sets it to 7. As a result, an update
    /// whose value equals the default is never applied. Only fields are handled, not properties.
    /// Returns originObj.
    /// </summary>
    public static T Update_Object<T>(ref T originObj, T comparerObj, T defaulObj)
    {
        FieldInfo[] fieldInfos2 = defaulObj.GetType().GetFields();

        Type type = defaulObj.GetType();
        // Static is in the flags, so public static fields are compared and copied too. For static
        // fields, reflection ignores the object argument passed to GetValue and SetValue.
        FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Default | BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);

        for (int i = 0; i < fieldInfos.Length; i++)
        {
            // Equals is called on the value from the default object, so every field of defaulObj
            // must be non-null. A reference-type field counts as unchanged only when its type's
            // Equals reports a match.
            if (fieldInfos[i].GetValue(defaulObj).Equals(fieldInfos[i].GetValue(comparerObj)))
                continue;

            // SetValue writes into the object that originObj refers to. When T is a class, this
            // changes the shared instance, so a caller holding a local copy of a list element
            // still updates the element in the list.
            fieldInfos[i].SetValue(originObj, fieldInfos[i].GetValue(comparerObj));
        }

        return originObj;
    }


    /// <summary>
    /// Reads a complete user record and merges it into Document.PlayingData.UserDB with
    /// Update_Object, so user fields missing from this response keep their previous values. The two
    /// timestamps are parsed separately and written to PlayingData outside the merge.
    /// </summary>
    public static void ParseUserInfo(Dictionary<string, object> datadic)
    {
        // The dictionary goes through JSON text so that Newtonsoft can map its keys onto the
        // record's members. The same pattern is used in every handler below.
        TableItem_User _user = JsonConvert.DeserializeObject<TableItem_User>(JsonWriter.Serialize(datadic));

        Dictionary<string, object> datadics = datadic;

        if (datadics.ContainsKey("Last_EnergyTime") == true)
        {
            // DateTime.Parse follows the current culture and throws FormatException on text it
            // can't read. If the key is missing, the previous time is kept.
            Document.PlayingData.Last_EnergyTime = DateTime.Parse(datadics["Last_EnergyTime"].ToString());
        }

        if (datadics.ContainsKey("Last_TicketTime") == true)
        {
            Document.PlayingData.Last_TicketTime = DateTime.Parse(datadics["Last_TicketTime"].ToString());
        }

        // A freshly built default instance serves as the baseline that decides which incoming
        // fields count as sent.
        TableItem_User defaulObj = new TableItem_User();

        Update_Object<TableItem_User>(ref Document.PlayingData.UserDB, _user, defaulObj);
    }

    /// <summary>
    /// Works like ParseHeroList, but also sets IsTeamSetting on each hero before storing it. The
    /// ranking parsers call it for each ranked entry's friendherolist. Returns the hero IDs in
    /// enumeration order, or an empty list when datadic is null.
    /// </summary>
    public static List<int> ParseRankingHeroList(Dictionary<string, object> datadic)
    {
        List<int> Ids = new List<int>();

        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Hero _hero = JsonConvert.DeserializeObject<TableItem_Hero>(JsonWriter.Serialize(Prop.Value));

                // The entry is also read in raw form, because the array fields below need their
                // original int[] values rather than the deserialized record.
                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;

                _hero.List_EquipIDs = new List<int>();

                // itemidxlist must be present and hold an int[]. A missing key throws
                // KeyNotFoundException, and any other array type gives null here, which the loop
                // below cannot use.
                int[] list_hero_skils = datadics["itemidxlist"] as int[];

                for (int i = 0; i < list_hero_skils.Length; i++)
                {
                    _hero.List_EquipIDs.Add(int.Parse(list_hero_skils[i].ToString()));
                }

                // The hero's carried items are stored through the same item handler as the
                // top-level item list, before the hero itself is stored. The itemlist key must
                // exist even when its value is null.
                if (datadics["itemlist"] != null)
                {
                    ParseItemList((Dictionary<string, object>)datadics["itemlist"]);
                }

                Ids.Add(_hero.ID);
                // Only this path sets IsTeamSetting. ParseHeroList leaves the flag as it was
                // deserialized.
                _hero.IsTeamSetting = true;
                DB.Instance.Net_Add_Hero(_hero);
            }
        }

        return Ids;
    }

    /// <summary>
    /// Reads each entry as a hero, rebuilds its equipment ID list from itemidxlist, stores its
    /// nested items, then passes the hero to DB.Instance.Net_Add_Hero. Nothing is cleared first.
    /// The returned IDs let the friend and match parsers record which heroes belong to that user.
    /// Returns an empty list for a null input.
    /// </summary>
    public static List<int> ParseHeroList(Dictionary<string, object> datadic)
    {
        List<int> Ids = new List<int>();

        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Hero _hero = JsonConvert.DeserializeObject<TableItem_Hero>(JsonWriter.Serialize(Prop.Value));

                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;

                // The list is replaced, not appended to, so any List_EquipIDs the deserializer
                // filled in is discarded and rebuilt from the raw array.
                _hero.List_EquipIDs = new List<int>();

                // Same rule as the ranking variant: the key must exist and hold an int[].
                // Equipment order is kept, so slot positions match the server's array.
                int[] list_hero_skils = datadics["itemidxlist"] as int[];

                for (int i = 0; i < list_hero_skils.Length; i++)
                {
                    _hero.List_EquipIDs.Add(int.Parse(list_hero_skils[i].ToString()));
                }

                if (datadics["itemlist"] != null)
                {
                    ParseItemList((Dictionary<string, object>)datadics["itemlist"]);
                }

                Ids.Add(_hero.ID);
                DB.Instance.Net_Add_Hero(_hero);
            }
        }

        return Ids;
    }

    /// <summary>
    /// Stores each equipment item through DB.Instance.Net_Update_EquipItem after handling its
    /// options. When optioninfolist is a dictionary, each option is stored with
    /// Net_Update_EquipItemOption and its ID is added to the item's option list. When
    /// optioninfolist arrives as an object[], the item is treated as having no options: it is
    /// disabled, its slot on the owning hero is emptied, and its HeroID is set to -1. A null
    /// optioninfolist skips both branches.
    /// </summary>
    public static void ParseItemList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_ItemEquip _item = JsonConvert.DeserializeObject<TableItem_ItemEquip>(JsonWriter.Serialize(Prop.Value));

                // The entry is read raw so that optioninfolist can be checked by its runtime type
                // rather than through the typed record. The key must be present.
                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;
                if (datadics["optioninfolist"] != null)
                {
                    if (datadics["optioninfolist"] is object[])
                    {
                        Debug.LogWarning("옵션없는 아이템 : " + _item.Item_Index);
                        Debug.Break();
                        _item.Status = Status_TableItem.Disable;

                        // The owning hero is looked up by the HeroID the item arrived with. If no
                        // hero is found, only the item itself is changed.
                        PlayData_Hero _hero = Document.PlayingData.Get_MYHero(_item.HeroID);

                        if (_hero != null)
                        {
                            // The slot is set to -1 rather than removed, so the positions of the
                            // other equipment slots in List_EquipIDs stay the same.
                            int it_idx = _hero.List_EquipIDs.IndexOf(_item.ID);
                            if (it_idx != -1)
                                _hero.List_EquipIDs[it_idx] = -1;
                        }

                        // Must come after the hero lookup above, which needs the original HeroID.
                        // Here -1 means the item is not equipped by any hero.
                        _item.HeroID = -1;
                    }
                    else
                    {
                        Dictionary<string, object> optioninfodics = (Dictionary<string, object>)datadics["optioninfolist"];
                        foreach (KeyValuePair<string, object> Prop2 in optioninfodics)
                        {
                            TableItem_EquipOption _option = JsonConvert.DeserializeObject<TableItem_EquipOption>(JsonWriter.Serialize(Prop2.Value));
                            DB.Instance.Net_Update_EquipItemOption(_option);
                            // Adds to the List_OptionIDs the deserializer produced, so that list
                            // must be non-null on a freshly read item.
                            _item.List_OptionIDs.Add(_option.ID);
                        }
                    }
                }
                // Every entry reaches the DB, including items disabled above, so a disabled state
                // is stored rather than the item being dropped.
                DB.Instance.Net_Update_EquipItem(_item);
            }
        }
    }

    /// <summary>
    /// Adds each mail through DB.Instance.Net_Add_Mail without clearing anything first. The typed
    /// read here uses JsonFx's JsonReader instead of Newtonsoft.
    /// </summary>
    public static void ParseMailList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Mail _mail = JsonReader.Deserialize<TableItem_Mail>(JsonWriter.Serialize(Prop.Value));

                DB.Instance.Net_Add_Mail(_mail);
            }
        }
    }

    /// <summary>
    /// Copies PVP ranking numbers from fixed short keys into UserDB. Every key must be present and
    /// its value must parse as an int. If one fails partway, the fields before it have already been
    /// written.
    /// </summary>
    public static void ParseRankInfo(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.UserDB.PVP_Continuos_Win_Count = int.Parse(datadic["cWin"].ToString());
            Document.PlayingData.UserDB.PVP_Rank = int.Parse(datadic["rank"].ToString());
            Document.PlayingData.UserDB.PVP_Point = int.Parse(datadic["point"].ToString());
            Document.PlayingData.UserDB.PVP_Win = int.Parse(datadic["wWin"].ToString());
            Document.PlayingData.UserDB.PVP_Lose = int.Parse(datadic["wLose"].ToString());
            Document.PlayingData.UserDB.PVP_Users = int.Parse(datadic["rankusercount"].ToString());
            Document.PlayingData.UserDB.PVP_ChangePoint = int.Parse(datadic["changepoint"].ToString());
            Document.PlayingData.UserDB.PVP_ContinuePoint = int.Parse(datadic["cpoint"].ToString());
        }
    }


    /// <summary>
    /// Writes the GB counters into UserDB. GB_Point is taken from changepoint, while ParseRankInfo
    /// reads point for PVP_Point and puts changepoint in a separate field.
    /// </summary>
    public static void ParseGBRankInfo(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.UserDB.GB_Continuos_Win_Count = int.Parse(datadic["cWin"].ToString());
            Document.PlayingData.UserDB.GB_Point = int.Parse(datadic["changepoint"].ToString());

            Document.PlayingData.UserDB.GB_Continuos_Point = int.Parse(datadic["cpoint"].ToString());


        }
    }

    /// <summary>
    /// Adds each team through Net_Add_Team. Its List_HeroIDs is rebuilt from heroidlist, which must
    /// exist and hold an int[]. Hero order is kept.
    /// </summary>
    public static void ParseTeamList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Team _team = JsonReader.Deserialize<TableItem_Team>(JsonWriter.Serialize(Prop.Value));

                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;

                _team.List_HeroIDs = new List<int>();

                int[] list_heroids = datadics["heroidlist"] as int[];

                for (int i = 0; i < list_heroids.Length; i++)
                {
                    _team.List_HeroIDs.Add(int.Parse(list_heroids[i].ToString()));
                }

                DB.Instance.Net_Add_Team(_team);
            }
        }
    }

    /// <summary>
    /// Adds each friend as deserialized. No hero data is read, unlike ParseFriendListWithHero.
    /// </summary>
    public static void ParseFriendList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));

                DB.Instance.Net_Add_Friend(_item);
            }
        }
    }

    /// <summary>
    /// Replaces the whole guild skill list: it is cleared, then refilled in enumeration order. A
    /// null input leaves the old list untouched.
    /// </summary>
    public static void ParseGuildSkillList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_GuildSkills.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_GuildSkill _skill = JsonConvert.DeserializeObject<PlayData_GuildSkill>(JsonWriter.Serialize(Prop.Value));
                Document.PlayingData.List_GuildSkills.Add(_skill);
            }
        }
    }

    /// <summary>
    /// Replaces AppData's guild raid info list. ParseProcess has no case for this method, so it
    /// runs only when called directly.
    /// </summary>
    public static void ParseGuildRaidList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_GuildRaidInfo.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                SaveData_GuildRaidInfo _item = JsonReader.Deserialize<SaveData_GuildRaidInfo>(JsonWriter.Serialize(Prop.Value));

                Document.AppData.List_GuildRaidInfo.Add(_item);
            }
        }
    }

    /// <summary>
    /// Replaces AppData's guild raid reward list in the same clear-and-refill way. ParseProcess
    /// does not dispatch to it.
    /// </summary>
    public static void ParseGuildRaidRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_GuildRaidRewardInfo.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                SaveData_GuildRaidRewardInfo _item = JsonReader.Deserialize<SaveData_GuildRaidRewardInfo>(JsonWriter.Serialize(Prop.Value));

                Document.AppData.List_GuildRaidRewardInfo.Add(_item);
            }
        }
    }

    /// <summary>
    /// Replaces AppData's guild shop item list. Like the two raid methods above, it has no
    /// ParseProcess case.
    /// </summary>
    public static void ParseGuildRaidShopList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_GuildShopItems.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                SaveData_GuildShop _item = JsonReader.Deserialize<SaveData_GuildShop>(JsonWriter.Serialize(Prop.Value));

                Document.AppData.List_GuildShopItems.Add(_item);
            }
        }
    }

    /// <summary>
    /// Like ParseFriendList, but each friend's friendherolist is first passed to ParseHeroList.
    /// That stores the heroes in the DB and returns their IDs, which become List_TeamHeroIDs. The
    /// key must exist, and a null value gives an empty ID list.
    /// </summary>
    public static void ParseFriendListWithHero(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));
                Dictionary<string, object> toObj = (Dictionary<string, object>)Prop.Value;
                _item.List_TeamHeroIDs = ParseHeroList((Dictionary<string, object>)toObj["friendherolist"]);

                DB.Instance.Net_Add_Friend(_item);
            }
        }
    }

    /// <summary>
    /// Drops all stored new-event entries through ReleaseNewEventList before adding the incoming
    /// ones, so the stored set reflects this response only. A null input skips the release as well.
    /// </summary>
    public static void ParseNewEventInfo(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            DB.Instance.ReleaseNewEventList();

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_NewEvent _item = JsonReader.Deserialize<TableItem_NewEvent>(JsonWriter.Serialize(Prop.Value));
                DB.Instance.Net_Add_NewEvent(_item);
            }
        }
    }

    /// <summary>
    /// Only passes the event ID on to the DB and parses nothing.
    /// </summary>
    public static void ParserNewEvent_Reward(int eventid)
    {
        DB.Instance.Net_Get_NewEvent_Reward(eventid);
    }

    /// <summary>
    /// Updates only friends the DB already knows. Entries whose ID Get_Friend cannot find are
    /// skipped instead of added.
    /// </summary>
    public static void ParseFriendRankList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));
                if (DB.Instance.Get_Friend(_item.ID) != null)
                    DB.Instance.Net_Add_Friend(_item);
            }
        }
    }

    /// <summary>
    /// Adds each tour entry. When rewardidxlist is present, its value is read as a single number
    /// and appended to List_Rewards, so the deserialized list must already exist.
    /// </summary>
    public static void ParseExploreList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Tour _item = JsonReader.Deserialize<TableItem_Tour>(JsonWriter.Serialize(Prop.Value));

                Dictionary<string, object> toObj = (Dictionary<string, object>)Prop.Value;

                if (toObj.ContainsKey("rewardidxlist") == true)
                {
                    _item.List_Rewards.Add(Int32.Parse(toObj["rewardidxlist"].ToString()));
                }

                DB.Instance.Net_Add_Tour(_item);
            }
        }
    }

    /// <summary>
    /// Replaces the notice list: it is cleared, then refilled in enumeration order.
    /// </summary>
    public static void ParseNoticeList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_Notice.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_Notice _notice = JsonReader.Deserialize<PlayData_Notice>(JsonWriter.Serialize(Prop.Value));
                Document.PlayingData.List_Notice.Add(_notice);
            }
        }
    }

    /// <summary>
    /// Replaces the new-notice list in the same way. ParseProcess has no key for it.
    /// </summary>
    public static void ParseNewNoticeList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_NewNotice.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_NewNotice _newnotice = JsonReader.Deserialize<PlayData_NewNotice>(JsonWriter.Serialize(Prop.Value));
                Document.PlayingData.List_NewNotice.Add(_newnotice);
            }
        }
    }

    /// <summary>
    /// Replaces the daily event list: it is cleared, then refilled.
    /// </summary>
    public static void ParseDailyEventList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_DailyEvent.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_DailyEvent _event = JsonReader.Deserialize<PlayData_DailyEvent>(JsonWriter.Serialize(Prop.Value));
                Document.PlayingData.List_DailyEvent.Add(_event);
            }
        }
    }

    /// <summary>
    /// Merges raid times by ID. An entry whose ID is already in List_RaidTime replaces that element
    /// whole, so no fields are kept from the old record. Any other entry is appended. Example:
    /// existing IDs [3, 7]; incoming 7 replaces index 1, and incoming 9 is appended, giving [3, 7,
    /// 9]. IDs not in the response stay in the list.
    /// </summary>
    public static void ParseRaidTimeList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                // Reset for every entry. -1 means no matching ID was found.
                int oldvalueindex = -1;
                PlayData_RaidTime _raidtime = JsonReader.Deserialize<PlayData_RaidTime>(JsonWriter.Serialize(Prop.Value));

                for (int i = 0; i < Document.PlayingData.List_RaidTime.Count; i++)
                {
                    if (Document.PlayingData.List_RaidTime[i].ID == _raidtime.ID)
                    {
                        oldvalueindex = i;
                        break;
                    }
                }

                if (oldvalueindex != -1)
                {
                    Document.PlayingData.List_RaidTime[oldvalueindex] = _raidtime;
                }
                else
                {
                    Document.PlayingData.List_RaidTime.Add(_raidtime);

                }
            }
        }
    }

    /// <summary>
    /// Stores each ranked user through Net_Add_Rankers. Its team heroes are first parsed by
    /// ParseRankingHeroList, so they are stored with IsTeamSetting set and their IDs become
    /// List_TeamHeroIDs.
    /// </summary>
    public static void ParseTopRankList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));
                Dictionary<string, object> fheros = (Dictionary<string, object>)Prop.Value;
                _item.List_TeamHeroIDs = ParseRankingHeroList((Dictionary<string, object>)fheros["friendherolist"]);

                DB.Instance.Net_Add_Rankers(_item);
            }
        }
    }

    /// <summary>
    /// Rebuilds the time-attack stage list from scratch. Stage fields are read one by one by exact
    /// key; every key is required, and all values except Title must parse as ints. The player's own
    /// record and the ranker list come from nested dictionaries.
    /// </summary>
    public static void ParseTimeAttackRankInfoList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_TimeAttackStages.Clear();

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_TimeAttack_Stage _item = new PlayData_TimeAttack_Stage();

                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;

                _item.Stage_Index = int.Parse(datadics["Stage_Index"].ToString());
                _item.Play_User_Count = int.Parse(datadics["Play_User_Count"].ToString());
                _item.Best_ClearTime = int.Parse(datadics["Best_ClearTime"].ToString());
                _item.Limit = int.Parse(datadics["Limit"].ToString());
                _item.Title = datadics["Title"].ToString();
                _item.Cost_Ticket = int.Parse(datadics["Cost_Ticket"].ToString());
                // The player's own record is read directly, and its team heroes are not parsed,
                // unlike the rankers below.
                _item.My_TimeAttack_Info = JsonReader.Deserialize<PlayData_TimeAttack_User>(JsonWriter.Serialize(datadics["timeattackrankinfo"]));
                // ParseTimeAttackRankList returns null for a null value, so List_Rankers can be
                // null rather than empty.
                _item.List_Rankers = ParseTimeAttackRankList((Dictionary<string, object>)datadics["timeattackranklist"]);

                Document.PlayingData.List_TimeAttackStages.Add(_item);
            }
        }
    }

    /// <summary>
    /// Rebuilds AppData.List_DailyDungeons with one entry per top-level key. Each entry holds that
    /// key's rewards, each wrapped as a PlayData_RewardItem whose ID is copied from the reward
    /// record.
    /// </summary>
    public static void ParseDayOfWeekRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_DailyDungeons.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                SaveData_DailyDungeon _item = new SaveData_DailyDungeon();

                // Only the key's first character is read as the day number. Example: key "3" or
                // "3a" gives DayOfWeek 3, and key "12" gives 1. A key starting with a non-digit
                // throws FormatException.
                _item.DayOfWeek = int.Parse(Prop.Key.ToString().Substring(0, 1));

                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;

                foreach (KeyValuePair<string, object> Prop2 in datadics)
                {
                    PlayData_RewardItem _reward = new PlayData_RewardItem();
                    TableItem_Reward _dbitem = JsonReader.Deserialize<TableItem_Reward>(JsonWriter.Serialize(Prop2.Value));

                    _reward.ID = _dbitem.ID;
                    _reward.DBData = _dbitem;

                    // List_RewardItems must already be non-null on a new SaveData_DailyDungeon,
                    // since nothing here creates it.
                    _item.List_RewardItems.Add(_reward);
                }

                Document.AppData.List_DailyDungeons.Add(_item);
            }
        }
    }

    /// <summary>
    /// Builds and returns a new ranker list. Each ranker's friendherolist is parsed by
    /// ParseRankingHeroList, which also stores those heroes in the DB. Returns null, not an empty
    /// list, for a null input.
    /// </summary>
    public static List<PlayData_TimeAttack_User> ParseTimeAttackRankList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            List<PlayData_TimeAttack_User> rankers = new List<PlayData_TimeAttack_User>();

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_TimeAttack_User _item = JsonReader.Deserialize<PlayData_TimeAttack_User>(JsonWriter.Serialize(Prop.Value));

                Dictionary<string, object> datadics = (Dictionary<string, object>)Prop.Value;

                _item.List_TeamHeroIDs = ParseRankingHeroList((Dictionary<string, object>)datadics["friendherolist"]);

                rankers.Add(_item);
            }

            return rankers;
        }
        return null;
    }

    public static void ParseTowerClearInfo(Dictionary<string, object> datadic)
    {
        TableItem_StagePlay_Log _info = JsonReader.Deserialize<TableItem_StagePlay_Log>(JsonWriter.Serialize(datadic));
    }

    /// <summary>
    /// Adds each quest through Net_Add_Quest without clearing anything first.
    /// </summary>
    public static void ParseQuestStatusList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Quest _item = JsonReader.Deserialize<TableItem_Quest>(JsonWriter.Serialize(Prop.Value));
                DB.Instance.Net_Add_Quest(_item);
            }
        }
    }

    /// <summary>
    /// Each value is itself a full hero list and is passed whole to ParseHeroList. The IDs it
    /// returns are discarded.
    /// </summary>
    public static void ParseTeamHeroList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                ParseHeroList((Dictionary<string, object>)Prop.Value);
            }
        }
    }

    /// <summary>
    /// Replaces the friend search results. Each record is wrapped as a PlayData_Friend whose ID
    /// matches the record's ID.
    /// </summary>
    public static void ParseFriendFindList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_FindFriends.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));
                PlayData_Friend _pitem = new PlayData_Friend();
                _pitem.ID = _item.ID;
                _pitem.DBData = _item;
                Document.PlayingData.List_FindFriends.Add(_pitem);
            }
        }
    }

    /// <summary>
    /// Adds to List_RecommendFriends without clearing it, so repeated calls keep building the list,
    /// including repeated IDs.
    /// </summary>
    public static void ParseFriendRecommendList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));
                PlayData_Friend _pitem = new PlayData_Friend();
                _pitem.ID = _item.ID;
                _pitem.DBData = _item;
                Document.PlayingData.List_RecommendFriends.Add(_pitem);
            }
        }
    }

    /// <summary>
    /// Replaces the invite and request ID lists with the int arrays under invitelist and
    /// requestlist. Each list is cleared only when its key holds a non-null value, so a null value
    /// keeps the previous IDs. Both keys must exist, and the direct cast needs exactly an int[].
    /// The same local variable holds each array in turn.
    /// </summary>
    public static void ParseFriendRequestArr(Dictionary<string, object> datadic)
    {
        int[] acceptfriendIDs = null;

        if (datadic["invitelist"] != null)
        {
            acceptfriendIDs = (int[])datadic["invitelist"];

            Document.PlayingData.List_InviteFriendIDs.Clear();

            for (int i = 0; i < acceptfriendIDs.Length; i++)
            {
                Document.PlayingData.List_InviteFriendIDs.Add(acceptfriendIDs[i]);
            }
        }

        if (datadic["requestlist"] != null)
        {
            acceptfriendIDs = (int[])datadic["requestlist"];

            Document.PlayingData.List_RequestFriendIDs.Clear();

            for (int i = 0; i < acceptfriendIDs.Length; i++)
            {
                Document.PlayingData.List_RequestFriendIDs.Add(acceptfriendIDs[i]);
            }
        }
    }

    /// <summary>
    /// The list is cleared before uuidlist is checked, so a null uuidlist leaves it empty rather
    /// than unchanged. The key must exist, and its value must be exactly a string[].
    /// </summary>
    public static void ParsePlatformFriendInviteList(Dictionary<string, object> datadic)
    {
        string[] idarr = null;

        Document.PlayingData.List_Platform_Invited_Friends.Clear();

        if (datadic["uuidlist"] != null)
        {
            idarr = (string[])datadic["uuidlist"];

            Document.PlayingData.List_Platform_Invited_Friends.Clear();

            for (int i = 0; i < idarr.Length; i++)
            {
                Document.PlayingData.List_Platform_Invited_Friends.Add(idarr[i]);
            }
        }
    }

    /// <summary>
    /// The version key updates the stored table version and saves AppData only when the value has
    /// changed. Every other key is added as a header name plus a list copied from its int[] values.
    /// Nothing is cleared first, so a key already in Dictionary_Datas makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public static void ParseDicData(Dictionary<string, object> datadic)
    {
        foreach (KeyValuePair<string, object> Prop in datadic)
        {
            if (Prop.Key == "version")
            {
                // This is an unboxing cast, so the value must be a boxed int. A long or a string
                // throws InvalidCastException.
                if (Document.AppData.Table_Data_Version != (int)Prop.Value)
                {
                    Document.AppData.Table_Data_Version = (int)Prop.Value;
                    Document.Save_AppData();

                }
            }
            else
            {
                Document.PlayingData.List_Dictinary_Headers.Add(Prop.Key);
                List<int> der = new List<int>((int[])Prop.Value);
                Document.PlayingData.Dictionary_Datas.Add(Prop.Key, der);
            }
        }
    }

    /// <summary>
    /// Rebuilds List_RequestFriends. Every entry has FriendStatus forced to YourInvite, whatever
    /// the deserialized value was.
    /// </summary>
    public static void ParseFriendRequestList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_RequestFriends.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(Prop.Value));
                _item.FriendStatus = Friend_Status.YourInvite;
                PlayData_Friend _pitem = new PlayData_Friend();
                _pitem.ID = _item.ID;
                _pitem.DBData = _item;
                Document.PlayingData.List_RequestFriends.Add(_pitem);
            }
        }
    }

    /// <summary>
    /// Reads the stage play record, replaces its hero ID and hero EXP arrays with the raw int[]
    /// values when they are present, then sets the same ID on both Last_StagePlay and
    /// PlayingData.StagePlayID. The heroidxlist and heroexplist keys must exist.
    /// </summary>
    public static void ParseStagePlayInfo(Dictionary<string, object> datadic)
    {
        TableItem_StagePlay _item = JsonReader.Deserialize<TableItem_StagePlay>(JsonWriter.Serialize(datadic));

        Dictionary<string, object> toObj = datadic;

        if (toObj["heroidxlist"] != null)
        {
            _item.Play_HeroIDs = toObj["heroidxlist"] as int[];
        }

        if (toObj["heroexplist"] != null)
        {
            _item.Play_HeroTotalExps = toObj["heroexplist"] as int[];
        }

        Document.PlayingData.Last_StagePlay.StagePlayID = _item.ID;
        Document.PlayingData.Last_StagePlay.DBData = (TableItem_StagePlay)_item;
        Document.PlayingData.StagePlayID = _item.ID;
    }

    /// <summary>
    /// Builds the PVP opponent. Heroes under herolist are stored through ParseHeroList and their
    /// IDs kept, the opponent's items are stored, and the result replaces PlayingData.PVP_Friend
    /// entirely. The herolist and itemlist keys must exist.
    /// </summary>
    public static void ParseMatchUser(Dictionary<string, object> datadic)
    {
        TableItem_Friend _item = JsonReader.Deserialize<TableItem_Friend>(JsonWriter.Serialize(datadic));

        Dictionary<string, object> heros = datadic;
        _item.List_TeamHeroIDs = ParseHeroList((Dictionary<string, object>)heros["herolist"]);

        if (heros["itemlist"] != null)
        {
            ParseItemList((Dictionary<string, object>)heros["itemlist"]);
        }

        PlayData_Friend _pitem = new PlayData_Friend();
        _pitem.ID = _item.ID;
        _pitem.DBData = _item;

        Document.PlayingData.PVP_Friend = _pitem;
    }

    /// <summary>
    /// Replaces MyGuild entirely, with no field-level merge, and empties List_GuildInfo.
    /// ParseGuildList likewise fills that list only when the guild's ID is -1.
    /// </summary>
    public static void ParseMyGuildInfo(Dictionary<string, object> datadic)
    {
        PlayData_GuildInfo _item = JsonReader.Deserialize<PlayData_GuildInfo>(JsonWriter.Serialize(datadic));
        Document.PlayingData.List_GuildInfo.Clear();
        Document.PlayingData.MyGuild = _item;
    }

    /// <summary>
    /// The dayofweek value goes to Today_DailyDungeonIndex. Both keys are required and must parse
    /// as ints.
    /// </summary>
    public static void ParseDailyDungeonInfo(Dictionary<string, object> datadic)
    {
        Dictionary<string, object> toObj = datadic;
        Document.PlayingData.Today_DailyDungeonIndex = int.Parse(toObj["dayofweek"].ToString());
        Document.PlayingData.Left_DailyDungeonPlay = int.Parse(toObj["Left_DailyDungeonPlay"].ToString());
    }

    /// <summary>
    /// Expects both refreshguildlist and refreshmyguildinfo nested inside its own payload. When the
    /// my-guild record is present, it replaces MyGuild, and the guild list is filled only if its ID
    /// is -1. For example, ID 42 leaves the list empty after the clear, while ID -1 fills it. When
    /// the my-guild record is absent, MyGuild is left unchanged and the list is filled from listObj
    /// if present.
    /// </summary>
    public static void ParseGuildList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_GuildInfo.Clear();

            Dictionary<string, object> listObj = (Dictionary<string, object>)datadic["refreshguildlist"];
            Dictionary<string, object> myObj = (Dictionary<string, object>)datadic["refreshmyguildinfo"];

            if (myObj != null)
            {
                PlayData_GuildInfo _info = JsonReader.Deserialize<PlayData_GuildInfo>(JsonWriter.Serialize(myObj));

                Document.PlayingData.MyGuild = _info;

                if (_info.ID == -1)
                {
                    foreach (KeyValuePair<string, object> Prop in listObj)
                    {
                        PlayData_GuildInfo _pinfo = JsonReader.Deserialize<PlayData_GuildInfo>(JsonWriter.Serialize(Prop.Value));
                        Document.PlayingData.List_GuildInfo.Add(_pinfo);
                    }
                }
            }
            else
            {
                if (listObj != null)
                {
                    foreach (KeyValuePair<string, object> Prop in listObj)
                    {
                        PlayData_GuildInfo _info = JsonReader.Deserialize<PlayData_GuildInfo>(JsonWriter.Serialize(Prop.Value));

                        Document.PlayingData.List_GuildInfo.Add(_info);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Merges guild members by UserID. A member already known to Get_Guild_User is updated through
    /// Update_Object, which keeps fields the response left at defaults. A new UserID is appended.
    /// Members missing from the response stay in the list.
    /// </summary>
    public static void ParseGuildUserList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_GuildUserInfo _info = JsonReader.Deserialize<PlayData_GuildUserInfo>(JsonWriter.Serialize(Prop.Value));

                Dictionary<string, object> heros = (Dictionary<string, object>)Prop.Value;

                PlayData_GuildUserInfo _pinfo = Document.PlayingData.Get_Guild_User(_info.UserID);

                if (_pinfo != null)
                {
                    // Passing the local by ref can only reassign the local. The list member
                    // changes because Update_Object writes into the object both of them refer to,
                    // which holds when the type is a class.
                    Update_Object<PlayData_GuildUserInfo>(ref _pinfo, _info, new PlayData_GuildUserInfo());
                }
                else
                {
                    Document.PlayingData.List_GuildUserInfo.Add(_info);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the calendar container list: it is cleared, then refilled.
    /// </summary>
    public static void ParseCalendarCntList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_Calendar_Container.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_Calendar_Container _item = JsonReader.Deserialize<PlayData_Calendar_Container>(JsonWriter.Serialize(Prop.Value));
                Document.PlayingData.List_Calendar_Container.Add(_item);
            }
        }
    }

    /// <summary>
    /// Replaces the calendar item list in the same way.
    /// </summary>
    public static void ParseCalendarRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_Calendar_Item.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_Calendar_Item _item = JsonReader.Deserialize<PlayData_Calendar_Item>(JsonWriter.Serialize(Prop.Value));
                Document.PlayingData.List_Calendar_Item.Add(_item);
            }
        }
    }

    /// <summary>
    /// Replaces PlayingData.List_RewardItems. Each reward is wrapped in a PlayData_RewardItem with
    /// its ID copied.
    /// </summary>
    public static void ParseRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_RewardItems.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Reward _item = JsonReader.Deserialize<TableItem_Reward>(JsonWriter.Serialize(Prop.Value));
                PlayData_RewardItem _pitem = new PlayData_RewardItem();
                _pitem.ID = _item.ID;
                _pitem.DBData = _item;
                Document.PlayingData.List_RewardItems.Add(_pitem);
            }
        }
    }

    /// <summary>
    /// Replaces the VIP EXP table held in AppData.SaveVip.
    /// </summary>
    public static void ParseVipExpList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.SaveVip.List_Vip_Exp.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_Vip_Exp _item = JsonReader.Deserialize<PlayData_Vip_Exp>(JsonWriter.Serialize(Prop.Value));
                Document.AppData.SaveVip.List_Vip_Exp.Add(_item);
            }
        }
    }

    /// <summary>
    /// Replaces the VIP info table in AppData.SaveVip.
    /// </summary>
    public static void ParseVipInfoList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.SaveVip.List_Vip_Info.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_Vip_Info _item = JsonReader.Deserialize<PlayData_Vip_Info>(JsonWriter.Serialize(Prop.Value));
                Document.AppData.SaveVip.List_Vip_Info.Add(_item);
            }
        }
    }

    /// <summary>
    /// Replaces the VIP reward list in AppData.SaveVip.
    /// </summary>
    public static void ParseVipRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.SaveVip.List_VipReward_Item.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_VipReward_Item _item = JsonReader.Deserialize<PlayData_VipReward_Item>(JsonWriter.Serialize(Prop.Value));
                Document.AppData.SaveVip.List_VipReward_Item.Add(_item);
            }
        }
    }

    /// <summary>
    /// Daily rewards use the same PlayData_VipReward_Item type as the list above but are kept in
    /// their own list.
    /// </summary>
    public static void ParseVipDailyRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.SaveVip.List_VipDailyReward_Item.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_VipReward_Item _item = JsonReader.Deserialize<PlayData_VipReward_Item>(JsonWriter.Serialize(Prop.Value));
                Document.AppData.SaveVip.List_VipDailyReward_Item.Add(_item);
            }
        }
    }

    /// <summary>
    /// Adds each shop package through Net_Add_Shop_Package without clearing anything first.
    /// </summary>
    public static void ParseShopPackageList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                TableItem_Shop_Package _item = JsonReader.Deserialize<TableItem_Shop_Package>(JsonWriter.Serialize(Prop.Value));
                DB.Instance.Net_Add_Shop_Package(_item);
            }
        }
    }

    /// <summary>
    /// Rebuilds the tower stage list field by field from exact keys. Every value must parse as an
    /// int. Reward_Type is cast from its int, so any number is accepted, including one that matches
    /// no named Item_Type value.
    /// </summary>
    public static void ParseTowerList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_TowerStages.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                SaveData_TowerStage _item = new SaveData_TowerStage();
                Dictionary<string, object> toObj = (Dictionary<string, object>)Prop.Value;

                _item.Tower_Floor = int.Parse(toObj["Tower_Floor"].ToString());
                _item.Reward_Type = (Item_Type)int.Parse(toObj["Reward_Type"].ToString());
                _item.Reward_Item_Index = int.Parse(toObj["Reward_Item_Index"].ToString());
                _item.Reward_Count = int.Parse(toObj["Reward_Count"].ToString());
                _item.Ticket_Cost = int.Parse(toObj["Ticket_Cost"].ToString());

                Document.AppData.List_TowerStages.Add(_item);
            }

            // AppData is saved once, after every floor has been added. If a parse fails partway,
            // the save is skipped and the cleared, partly rebuilt list stays in memory only.
            Document.Save_AppData();
        }
    }

    /// <summary>
    /// Merges raid state into PlayingData.GuildRaid with Update_Object, then copies AP into
    /// MyGuild. The check reads the incoming record, while the copied value is GuildRaid.AP after
    /// the merge. Example: incoming AP 30 sets both to 30, and an incoming AP of -1 leaves
    /// MyGuild.AP unchanged. MyGuild must be non-null whenever AP is copied.
    /// </summary>
    public static void ParseGuildRaidInfo(Dictionary<string, object> datadic)
    {
        PlayData_GuildRaid _item = JsonReader.Deserialize<PlayData_GuildRaid>(JsonWriter.Serialize(datadic));
        PlayData_GuildRaid _pitem = new PlayData_GuildRaid();

        Update_Object<PlayData_GuildRaid>(ref Document.PlayingData.GuildRaid, _item, _pitem);

        if (_item.AP != -1)
        {
            Document.PlayingData.MyGuild.AP = Document.PlayingData.GuildRaid.AP;
        }
    }

    /// <summary>
    /// Merges guild battle state into MyGuild_Battle, keeping fields this response left at
    /// defaults.
    /// </summary>
    public static void ParseGuildBattleInfo(Dictionary<string, object> datadic)
    {
        PlayData_GuildBattle _info = JsonReader.Deserialize<PlayData_GuildBattle>(JsonWriter.Serialize(datadic));
        Update_Object<PlayData_GuildBattle>(ref Document.PlayingData.MyGuild_Battle, _info, new PlayData_GuildBattle());
    }

    /// <summary>
    /// Merges battles by Battle_ID like ParseRaidTimeList, but a matching battle is updated field
    /// by field through Update_Object instead of being replaced whole. Unmatched battles are
    /// appended, and battles missing from the response stay.
    /// </summary>
    public static void ParseGuildBattleList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_GuildBattleInfo _info = JsonReader.Deserialize<PlayData_GuildBattleInfo>(JsonWriter.Serialize(Prop.Value));

                PlayData_GuildBattleInfo _pinfo = null;

                for (int i = 0; i < Document.PlayingData.List_GuildBattle.Count; i++)
                {
                    if (Document.PlayingData.List_GuildBattle[i].Battle_ID == _info.Battle_ID)
                    {
                        _pinfo = Document.PlayingData.List_GuildBattle[i];
                        break;
                    }

                }

                if (_pinfo != null)
                {
                    Update_Object<PlayData_GuildBattleInfo>(ref _pinfo, _info, new PlayData_GuildBattleInfo()); ;
                }
                else
                {
                    Document.PlayingData.List_GuildBattle.Add(_info);
                }
            }
        }
    }

    /// <summary>
    /// The payload is keyed by battle ID, and each value holds that battle's guild rankings. The
    /// outer key is parsed as Battle_ID and set on every ranking under it, giving one flat list.
    /// Example: {"5": {a, b}, "6": {c}} gives a and b with Battle_ID 5, and c with 6. Null inner
    /// values are skipped.
    /// </summary>
    public static void ParseGuildBattleGuildRank(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.PlayingData.List_Guild_Battle_Rankings.Clear();

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                if (Prop.Value != null)
                {
                    foreach (KeyValuePair<string, object> Prop2 in (Dictionary<string, object>)Prop.Value)
                    {
                        PlayData_GuildBattle_Guild_Ranking _guild_battle_info = JsonReader.Deserialize<PlayData_GuildBattle_Guild_Ranking>(JsonWriter.Serialize(Prop2.Value));
                        _guild_battle_info.Battle_ID = int.Parse(Prop.Key.ToString());
                        Document.PlayingData.List_Guild_Battle_Rankings.Add(_guild_battle_info);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reuses the SaveData_GuildRaidRewardInfo record type, but stores the results in the separate
    /// battle reward list, which is cleared first.
    /// </summary>
    public static void ParseGuildBattleRewardList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_GuildBattleRewardInfo.Clear();
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                SaveData_GuildRaidRewardInfo _item = JsonReader.Deserialize<SaveData_GuildRaidRewardInfo>(JsonWriter.Serialize(Prop.Value));

                Document.AppData.List_GuildBattleRewardInfo.Add(_item);
            }
        }
    }

    /// <summary>
    /// Members are matched on both UserID and Battle_ID, so one user can have a record for each
    /// battle. A matched record is merged with Update_Object, and a new pair is appended.
    /// </summary>
    public static void ParseGuildBattleUserList(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_GuildBattleUser _info = JsonReader.Deserialize<PlayData_GuildBattleUser>(JsonWriter.Serialize(Prop.Value));

                PlayData_GuildBattleUser _pinfo = Document.PlayingData.Get_GuildBattleInfo(_info.UserID, _info.Battle_ID);

                if (_pinfo != null)
                {
                    Update_Object<PlayData_GuildBattleUser>(ref _pinfo, _info, new PlayData_GuildBattleUser());
                }
                else
                {
                    Document.PlayingData.List_GuildBattleUser.Add(_info);
                }
            }
        }
    }


    /// <summary>
    /// 월드랭킹파싱함수
    /// </summary>
    /// <param name="datadic">datadic。</param>
    public static void ParseWorldRankingList(Dictionary<string, object> datadic)
    {
        // RemoveRange over the whole count empties the list, which is then rebuilt in enumeration
        // order. A null payload keeps the previous ranking.
        if (datadic != null)
        {
            Document.AppData.List_WorldRanking.RemoveRange(0, Document.AppData.List_WorldRanking.Count);

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_WorldRankingUser _info = JsonReader.Deserialize<PlayData_WorldRankingUser>(JsonWriter.Serialize(Prop.Value));

                Document.AppData.List_WorldRanking.Add(_info);
            }
        }
    }

    public static void ParseWorldRankingMyInfo(Dictionary<string, object> datadic)
    {
        // Replaces the whole record with no field merge, so anything the response omits goes back
        // to the type's defaults.
        Document.AppData.WorldRanking_Myinfo = JsonReader.Deserialize<PlayData_WorldRankingMyInfo>(JsonWriter.Serialize(datadic));

        Debug.Log("Save World Ranking MyInfo !!!");
    }

    public static void ParseWorldRankingReward(Dictionary<string, object> datadic)
    {
        // Clears and rebuilds the reward list. The log below runs even for a null payload and then
        // reports the count of the list that was kept.
        if (datadic != null)
        {
            Document.AppData.List_WorldRankingReward.RemoveRange(0, Document.AppData.List_WorldRankingReward.Count);

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_WorldRankingReward _info = JsonReader.Deserialize<PlayData_WorldRankingReward>(JsonWriter.Serialize(Prop.Value));

                Document.AppData.List_WorldRankingReward.Add(_info);
            }
        }

        Debug.Log("Save World Ranking Reward : " + Document.AppData.List_WorldRankingReward.Count);
    }


    /// <summary>
    /// Clears and rebuilds the event sale list when a payload is present.
    /// </summary>
    public static void ParseEventSaleInfo(Dictionary<string, object> datadic)
    {
        if (datadic != null)
        {
            Document.AppData.List_EventSaleInfo.RemoveRange(0, Document.AppData.List_EventSaleInfo.Count);

            foreach (KeyValuePair<string, object> Prop in datadic)
            {
                PlayData_EventSaleInfo _info = JsonReader.Deserialize<PlayData_EventSaleInfo>(JsonWriter.Serialize(Prop.Value));

                // Entries with a null title are dropped and never reach the list.
                if (_info.title == null)
                    continue;

                Document.AppData.List_EventSaleInfo.Add(_info);
            }
        }
    }
    #endregion
}
