// Stand-in for the game server: guilds (recommend, search, create, join, members, ranking, skills, admin, raid, battle).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>
    /// Guilds are kept in Store.Guilds: each holds its PlayData_GuildInfo fields and, for the server only,
    /// "members" (useridx → the member row: User_Status, User_Grade, Point, AP, raid counts; a row keeps
    /// its last status when the player leaves, so the client's merged member list learns it) and
    /// "skill_levels" (a level for each skill of seed.json's guild.skills). A player's guild is the
    /// account's Guild_ID; a join request waiting for approval is a Reserve row. seed.json's "guild"
    /// section holds the limits, the skills, and the other players and guilds made when a guild screen
    /// first asks for guilds.
    /// </summary>
    static class Handlers_Guild
    {
        static readonly ConditionalWeakTable<Store, object> seeded = new ConditionalWeakTable<Store, object>();

        static JObject Setting(Request r) { return (JObject)r.Store.Seed["guild"]; }

        /// <summary>Every guild, after the seed's players and guilds were made (once a store).</summary>
        static Dictionary<int, JObject> Guilds(Request r)
        {
            Store s = r.Store;
            object done;
            if (seeded.TryGetValue(s, out done)) return s.Guilds;
            seeded.Add(s, true);
            foreach (JObject sg in Setting(r)["guilds"])
            {
                JObject g = NewGuild(r, (string)sg["Guild_Name"], (int)sg["Join_Type"]);
                foreach (string f in new[] { "Intro", "Announce", "Point", "TotalPoint", "AP", "Level" }) g[f] = sg[f];
                foreach (JObject m in sg["members"])
                {
                    Account p = s.Create(null);
                    p.User["UserName"] = m["UserName"];
                    p.LastLogin = DateTime.Now.AddHours(-(int)m["hours_ago"]);
                    JObject row = AddRow(g, p, (Guild_User_Status)(int)m["User_Status"], (Guild_User_Grade)(int)m["User_Grade"]);
                    row["Point"] = m["Point"];
                }
            }
            return s.Guilds;
        }

        static JObject NewGuild(Request r, string name, int joinType)
        {
            int id = r.Store.NewId();
            var g = new JObject { ["ID"] = id, ["Guild_Name"] = name, ["Intro"] = "", ["Announce"] = "", ["Point"] = 0, ["TotalPoint"] = 0,
                ["AP"] = 0, ["Level"] = 1, ["Max_User"] = Setting(r)["max_user"], ["Guild_Status"] = (int)Guild_Status.Enable, ["Join_Type"] = joinType,
                ["members"] = new JObject(), ["skill_levels"] = new JArray(Setting(r)["skills"].Select(x => 0)) };
            r.Store.Guilds[id] = g;
            return g;
        }

        /// <summary>p's row in g, made anew; an Enable row makes g p's guild.</summary>
        static JObject AddRow(JObject g, Account p, Guild_User_Status status, Guild_User_Grade grade)
        {
            var row = new JObject { ["User_Status"] = (int)status, ["User_Grade"] = (int)grade, ["Point"] = 0, ["AP"] = 0,
                ["Total_RaidDamage"] = 0, ["RaidRanking"] = 0, ["Raid_PlayCount"] = 0 };
            g["members"][p.UserIdx.ToString()] = row;
            if (status == Guild_User_Status.Enable) p.Set("Guild_ID", (int)g["ID"]);
            return row;
        }

        static JObject Row(JObject g, int useridx) { return (JObject)g["members"][useridx.ToString()]; }

        static Guild_User_Status Status(JObject row) { return row == null ? Guild_User_Status.None : (Guild_User_Status)(int)row["User_Status"]; }

        /// <summary>The rows of g whose player still has an account.</summary>
        static IEnumerable<KeyValuePair<Account, JObject>> Rows(Store s, JObject g)
        {
            foreach (var p in (JObject)g["members"])
            {
                Account a = s.ById(int.Parse(p.Key));
                if (a != null) yield return new KeyValuePair<Account, JObject>(a, (JObject)p.Value);
            }
        }

        static IEnumerable<Account> Members(Store s, JObject g)
        {
            return Rows(s, g).Where(x => Status(x.Value) == Guild_User_Status.Enable).Select(x => x.Key);
        }

        /// <summary>The guild a is a member of, or null.</summary>
        static JObject GuildOf(Store s, Account a)
        {
            JObject g;
            return s.Guilds.TryGetValue(a.User.Value<int>("Guild_ID"), out g) && Status(Row(g, a.UserIdx)) == Guild_User_Status.Enable ? g : null;
        }

        /// <summary>The guild a asked to join and waits for, or null.</summary>
        static JObject Pending(Store s, Account a)
        {
            return s.Guilds.Values.FirstOrDefault(g => Status(Row(g, a.UserIdx)) == Guild_User_Status.Reserve);
        }

        static JObject MyGuild(Request r)
        {
            JObject g = GuildOf(r.Store, r.Acc);
            if (g == null) throw new GameError((int)ResultCode.Error_Null, "you are in no guild");
            return g;
        }

        static Guild_User_Grade Grade(JObject g, Account a) { return (Guild_User_Grade)(int)Row(g, a.UserIdx)["User_Grade"]; }

        static bool IsAdmin(JObject g, Account a) { return Grade(g, a) == Guild_User_Grade.Master || Grade(g, a) == Guild_User_Grade.Sub_Master; }

        /// <summary>The player named by targetuseridx and that player's row in g.</summary>
        static Account Target(Request r, JObject g, out JObject row)
        {
            Account t = r.Store.ById(r.Int("targetuseridx"));
            row = t == null ? null : Row(g, t.UserIdx);
            if (row == null || t == r.Acc) throw new GameError((int)ResultCode.Error_Null, "no such player in the guild");
            return t;
        }

        // ---- records -------------------------------------------------------------------------

        /// <summary>The guild as PlayData_GuildInfo; its rank is by total points among all guilds.</summary>
        static JObject GuildRecord(Store s, JObject g)
        {
            var rec = new JObject();
            foreach (var p in g) if (p.Key != "members" && p.Key != "skill_levels" && p.Key != "raid") rec[p.Key] = p.Value.DeepClone();
            Account master = Rows(s, g).Where(x => Status(x.Value) == Guild_User_Status.Enable && (int)x.Value["User_Grade"] == (int)Guild_User_Grade.Master)
                .Select(x => x.Key).FirstOrDefault();
            rec["Master_Name"] = master != null ? master.Name : "";
            rec["User_Count"] = Members(s, g).Count();
            rec["Rank"] = Ranked(s).IndexOf(g) + 1;
            return rec;
        }

        static List<JObject> Ranked(Store s)
        {
            return s.Guilds.Values.OrderByDescending(g => (int)g["TotalPoint"]).ThenBy(g => (int)g["ID"]).ToList();
        }

        /// <summary>No guild: the client's PlayData_GuildInfo with ID -1.</summary>
        static JObject NoGuild() { return new JObject { ["ID"] = -1 }; }

        /// <summary>The guild a belongs to or waits for, else none.</summary>
        static JObject OwnRecord(Store s, Account a)
        {
            JObject g = GuildOf(s, a) ?? Pending(s, a);
            return g != null ? GuildRecord(s, g) : NoGuild();
        }

        /// <summary>A member row as PlayData_GuildUserInfo.</summary>
        static JObject UserRecord(JObject g, Account a, JObject row)
        {
            var rec = (JObject)row.DeepClone();
            rec["UserID"] = a.UserIdx;
            rec["Guild_ID"] = g["ID"];
            rec["UserName"] = a.Name;
            rec["Leader_Hero_Index"] = a.LeaderHeroIndex;
            rec["Last_Connect_Time"] = Server.Time(a.LastLogin == DateTime.MinValue ? a.Created : a.LastLogin);
            return rec;
        }

        static JObject UserList(Store s, JObject g, IEnumerable<Account> players)
        {
            var o = new JObject();
            foreach (Account p in players) o[p.UserIdx.ToString()] = UserRecord(g, p, Row(g, p.UserIdx));
            return o;
        }

        /// <summary>The guild's skills as PlayData_GuildSkill: the value of its level and the points the next level costs (-1 at the top).</summary>
        static JObject SkillList(Request r, JObject g)
        {
            var o = new JObject();
            JArray skills = (JArray)Setting(r)["skills"];
            for (int i = 0; i < skills.Count; i++)
            {
                int level = (int)g["skill_levels"][i];
                JArray costs = (JArray)skills[i]["CostGuildPoint"];
                o[i.ToString()] = new JObject { ["SkillIndex"] = i, ["SkillLevel"] = level, ["mOption"] = skills[i]["mOption"],
                    ["mOperation"] = skills[i]["mOperation"], ["Value"] = skills[i]["Value"][level], ["CostGuildPoint"] = costs[level] };
            }
            return o;
        }

        static JObject Refreshed(JObject refreshlist) { return new JObject { ["refreshlist"] = refreshlist }; }

        /// <summary>A guild list reply: the guilds, and the player's own or awaited guild (null: MyGuild stays).</summary>
        static JObject GuildList(Store s, IEnumerable<JObject> guilds, JObject mine)
        {
            var list = new JObject();
            foreach (JObject g in guilds) list[g["ID"].ToString()] = GuildRecord(s, g);
            return new JObject { ["refreshguildlist"] = list, ["refreshmyguildinfo"] = mine };
        }

        // ---- the player's guild at login -----------------------------------------------------

        /// <summary>The guild the player is in or has asked to join ({} when none).</summary>
        [Mode("GET_GUILD_INFO_BY_USERIDX")]
        static JToken GetGuildInfoByUserIdx(Request r)
        {
            JObject g = GuildOf(r.Store, r.Acc) ?? Pending(r.Store, r.Acc);
            if (g == null) return new JObject();
            return new JObject { ["guildinfo"] = GuildRecord(r.Store, g), ["guildraidinfo"] = GuildOf(r.Store, r.Acc) == g ? RaidRecord(r, g, r.Acc) : null };
        }

        [Mode("GET_GUILD_SKILL_BY_USERIDX")]
        static JToken GetGuildSkillByUserIdx(Request r)
        {
            JObject g = GuildOf(r.Store, r.Acc);
            return g == null ? new JObject() : SkillList(r, g);
        }

        // ---- job 28: without a guild ---------------------------------------------------------

        /// <summary>Open guilds with room, the most points first; a player waiting for a guild sees that one only.</summary>
        [Mode("GET_GUILD_RECOMMEND_LIST")]
        static JToken GetGuildRecommendList(Request r)
        {
            Store s = r.Store;
            var open = Guilds(r).Values.Where(g => (int)g["Join_Type"] != (int)Guild_Join_Type.Closed && Members(s, g).Count() < (int)g["Max_User"]);
            return GuildList(s, Ranked(s).Where(open.Contains).Take((int)Setting(r)["recommend_count"]), OwnRecord(s, r.Acc));
        }

        /// <summary>Guilds whose name holds the text searched.</summary>
        [Mode("GET_GUILD_FIND_LIST")]
        static JToken GetGuildFindList(Request r)
        {
            string name = (r.Str("guildname") ?? "").Trim();
            Guilds(r);
            return GuildList(r.Store, Ranked(r.Store).Where(g => name.Length > 0
                && ((string)g["Guild_Name"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0), OwnRecord(r.Store, r.Acc));
        }

        [Mode("SET_GUILD_MAKE")]
        static JToken SetGuildMake(Request r)
        {
            Account a = r.Acc;
            string name = (r.Str("guildname") ?? "").Trim();
            int cost = r.Store.ServerInt("Cost_Guild_Create");
            if (GuildOf(r.Store, a) != null || Pending(r.Store, a) != null) throw new GameError((int)ResultCode.Error_DontKnow, "you are in a guild or wait for one");
            if (name.Length == 0) throw new GameError((int)ResultCode.Error_DontKnow, "a guild has a name");
            if (Guilds(r).Values.Any(g => string.Equals((string)g["Guild_Name"], name, StringComparison.OrdinalIgnoreCase)))
                throw new GameError((int)ResultCode.Error_DontKnow, "that guild name is taken");
            if (a.Int("Gold") < cost) throw new GameError((int)ResultCode.Error_Not_Enough_Gold, "not enough gold");
            Guild_Join_Type type = (Guild_Join_Type)r.Int("jointype");
            if (!Enum.IsDefined(typeof(Guild_Join_Type), type) || type == Guild_Join_Type.None) type = Guild_Join_Type.Immediately;
            a.Set("Gold", a.Int("Gold") - cost);
            JObject made = NewGuild(r, name, (int)type);
            AddRow(made, a, Guild_User_Status.Enable, Guild_User_Grade.Master);
            return Refreshed(new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshmyguildinfo"] = GuildRecord(r.Store, made) });
        }

        /// <summary>Joins at once (Immediately) or asks (Approval); a closed guild takes no one.</summary>
        [Mode("SET_GUILD_USER_JOIN")]
        static JToken SetGuildUserJoin(Request r)
        {
            Account a = r.Acc;
            JObject g;
            if (!Guilds(r).TryGetValue(r.Int("guildidx"), out g)) throw new GameError((int)ResultCode.Error_Null, "no such guild");
            if (GuildOf(r.Store, a) != null || Pending(r.Store, a) != null) throw new GameError((int)ResultCode.Error_DontKnow, "you are in a guild or wait for one");
            var type = (Guild_Join_Type)(int)g["Join_Type"];
            if (type == Guild_Join_Type.Closed) throw new GameError((int)ResultCode.Error_DontKnow, "this guild takes no new members");
            if (Members(r.Store, g).Count() >= (int)g["Max_User"]) throw new GameError((int)ResultCode.Error_DontKnow, "this guild is full");
            AddRow(g, a, type == Guild_Join_Type.Immediately ? Guild_User_Status.Enable : Guild_User_Status.Reserve, Guild_User_Grade.Normal);
            return Refreshed(new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshmyguildinfo"] = GuildRecord(r.Store, g) });
        }

        [Mode("SET_GUILD_USER_JOIN_CANCEL")]
        static JToken SetGuildUserJoinCancel(Request r)
        {
            JObject g = Pending(r.Store, r.Acc);
            if (g == null) throw new GameError((int)ResultCode.Error_Null, "no join request to cancel");
            Row(g, r.Acc.UserIdx)["User_Status"] = (int)Guild_User_Status.Cancel;
            return Refreshed(null);
        }

        // ---- job 29: in a guild --------------------------------------------------------------

        [Mode("GET_GUILD_INFO_BY_GUILDIDX")]
        static JToken GetGuildInfoByGuildIdx(Request r)
        {
            JObject g;
            if (!Guilds(r).TryGetValue(r.Int("guildidx"), out g)) return new JObject { ["guildinfo"] = null, ["guildraidinfo"] = null };
            return new JObject { ["guildinfo"] = GuildRecord(r.Store, g), ["guildraidinfo"] = GuildOf(r.Store, r.Acc) == g ? RaidRecord(r, g, r.Acc) : null };
        }

        /// <summary>The guild's member rows: members, join requests, and those gone (the client merges rows by player and filters by status).</summary>
        [Mode("GET_GUILD_USER_LIST")]
        static JToken GetGuildUserList(Request r)
        {
            JObject g;
            if (!Guilds(r).TryGetValue(r.Int("guildidx"), out g)) return new JObject();
            return UserList(r.Store, g, Rows(r.Store, g).Select(x => x.Key));
        }

        /// <summary>Every guild by rank (the player's own guild info stays as it is).</summary>
        [Mode("GET_GUILD_RANK_LIST")]
        static JToken GetGuildRankList(Request r)
        {
            Guilds(r);
            return GuildList(r.Store, Ranked(r.Store), null);
        }

        /// <summary>A master or sub-master spends guild points on the next level of a skill.</summary>
        [Mode("SET_GUILD_SKILL_LEVELUP")]
        static JToken SetGuildSkillLevelUp(Request r)
        {
            JObject g = MyGuild(r);
            if (!IsAdmin(g, r.Acc)) throw new GameError((int)ResultCode.Error_DontKnow, "only the master and sub-masters raise guild skills");
            int i = r.Int("skillidx");
            JArray levels = (JArray)g["skill_levels"];
            if (i < 0 || i >= levels.Count) throw new GameError((int)ResultCode.Error_Null, "no such guild skill");
            int cost = (int)Setting(r)["skills"][i]["CostGuildPoint"][(int)levels[i]];
            if (cost < 0) throw new GameError((int)ResultCode.Error_DontKnow, "this skill is at its top level");
            if ((int)g["Point"] < cost) throw new GameError((int)ResultCode.Error_DontKnow, "not enough guild points");
            g["Point"] = (int)g["Point"] - cost;
            levels[i] = (int)levels[i] + 1;
            return Refreshed(new JObject { ["refreshguildskilllist"] = SkillList(r, g), ["refreshmyguildinfo"] = GuildRecord(r.Store, g) });
        }

        /// <summary>A member leaves; a master leaving hands the guild to a sub-master (else the member longest in), or closes it when alone.</summary>
        [Mode("SET_GUILD_USER_LEAVE")]
        static JToken SetGuildUserLeave(Request r)
        {
            Account a = r.Acc;
            JObject g = MyGuild(r);
            JObject row = Row(g, a.UserIdx);
            if (Grade(g, a) == Guild_User_Grade.Master)
            {
                Account heir = Members(r.Store, g).Where(m => m != a).OrderBy(m => Grade(g, m) == Guild_User_Grade.Sub_Master ? 0 : 1).FirstOrDefault();
                if (heir == null) return Delete(r, g);
                Row(g, heir.UserIdx)["User_Grade"] = (int)Guild_User_Grade.Master;
            }
            row["User_Status"] = (int)Guild_User_Status.Leave;
            row["User_Grade"] = (int)Guild_User_Grade.Normal;
            a.Set("Guild_ID", -1);
            return Refreshed(new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshmyguildinfo"] = NoGuild() });
        }

        // ---- job 30: the master's admin tab --------------------------------------------------

        /// <summary>Intro, notice and join type; an empty text leaves that one as it was (the admin tab sends only what it changes).</summary>
        [Mode("SET_GUILD_CHANGE_SETTING")]
        static JToken SetGuildChangeSetting(Request r)
        {
            JObject g = MyGuild(r);
            if (!IsAdmin(g, r.Acc)) throw new GameError((int)ResultCode.Error_DontKnow, "only the master and sub-masters change the guild");
            string intro = r.Str("intro"), announce = r.Str("announce");
            var type = (Guild_Join_Type)r.Int("guildtype");
            if (!string.IsNullOrEmpty(intro)) g["Intro"] = intro;
            if (!string.IsNullOrEmpty(announce)) g["Announce"] = announce;
            if (type != Guild_Join_Type.None && Enum.IsDefined(typeof(Guild_Join_Type), type)) g["Join_Type"] = (int)type;
            return Refreshed(new JObject { ["refreshmyguildinfo"] = GuildRecord(r.Store, g) });
        }

        /// <summary>The master makes a member a sub-master or a plain member again.</summary>
        [Mode("SET_GUILD_USER_GRADE")]
        static JToken SetGuildUserGrade(Request r)
        {
            JObject g = MyGuild(r), row;
            if (Grade(g, r.Acc) != Guild_User_Grade.Master) throw new GameError((int)ResultCode.Error_DontKnow, "only the master sets grades");
            Account t = Target(r, g, out row);
            var grade = (Guild_User_Grade)r.Int("grade");
            if (Status(row) != Guild_User_Status.Enable) throw new GameError((int)ResultCode.Error_Null, "no such player in the guild");
            if (grade != Guild_User_Grade.Normal && grade != Guild_User_Grade.Sub_Master) throw new GameError((int)ResultCode.Error_DontKnow, "a member is made a sub-master or a member");
            row["User_Grade"] = (int)grade;
            return Refreshed(new JObject { ["refreshguilduserlist"] = UserList(r.Store, g, new[] { t }) });
        }

        [Mode("SET_GUILD_USER_ACCEPT")]
        static JToken SetGuildUserAccept(Request r)
        {
            JObject g = MyGuild(r), row;
            if (!IsAdmin(g, r.Acc)) throw new GameError((int)ResultCode.Error_DontKnow, "only the master and sub-masters accept members");
            Account t = Target(r, g, out row);
            if (Status(row) != Guild_User_Status.Reserve) throw new GameError((int)ResultCode.Error_Null, "no join request from that player");
            if (Members(r.Store, g).Count() >= (int)g["Max_User"]) throw new GameError((int)ResultCode.Error_DontKnow, "the guild is full");
            AddRow(g, t, Guild_User_Status.Enable, Guild_User_Grade.Normal);
            return Refreshed(new JObject { ["refreshguilduserlist"] = UserList(r.Store, g, new[] { t }), ["refreshmyguildinfo"] = GuildRecord(r.Store, g) });
        }

        [Mode("SET_GUILD_USER_REJECT")]
        static JToken SetGuildUserReject(Request r)
        {
            JObject g = MyGuild(r), row;
            if (!IsAdmin(g, r.Acc)) throw new GameError((int)ResultCode.Error_DontKnow, "only the master and sub-masters reject requests");
            Target(r, g, out row);
            if (Status(row) != Guild_User_Status.Reserve) throw new GameError((int)ResultCode.Error_Null, "no join request from that player");
            row["User_Status"] = (int)Guild_User_Status.Reject;
            return Refreshed(null);
        }

        /// <summary>The master dismisses anyone but himself; a sub-master dismisses plain members.</summary>
        [Mode("SET_GUILD_USER_DISMISS")]
        static JToken SetGuildUserDismiss(Request r)
        {
            JObject g = MyGuild(r), row;
            Account t = Target(r, g, out row);
            if (Status(row) != Guild_User_Status.Enable) throw new GameError((int)ResultCode.Error_Null, "no such player in the guild");
            Guild_User_Grade mine = Grade(g, r.Acc), theirs = Grade(g, t);
            if (!(mine == Guild_User_Grade.Master || mine == Guild_User_Grade.Sub_Master && theirs == Guild_User_Grade.Normal))
                throw new GameError((int)ResultCode.Error_DontKnow, "you may not dismiss that member");
            row["User_Status"] = (int)Guild_User_Status.Dismiss;
            row["User_Grade"] = (int)Guild_User_Grade.Normal;
            t.Set("Guild_ID", -1);
            return Refreshed(new JObject { ["refreshguilduserlist"] = UserList(r.Store, g, new[] { t }), ["refreshmyguildinfo"] = GuildRecord(r.Store, g) });
        }

        [Mode("SET_GUILD_DELETE")]
        static JToken SetGuildDelete(Request r)
        {
            JObject g = MyGuild(r);
            if (Grade(g, r.Acc) != Guild_User_Grade.Master) throw new GameError((int)ResultCode.Error_DontKnow, "only the master deletes the guild");
            return Delete(r, g);
        }

        /// <summary>Closes g: its members have no guild and its requests lapse.</summary>
        static JToken Delete(Request r, JObject g)
        {
            foreach (Account m in Members(r.Store, g)) m.Set("Guild_ID", -1);
            r.Store.Guilds.Remove((int)g["ID"]);
            return Refreshed(new JObject { ["refreshuserinfo"] = r.Acc.User.DeepClone(), ["refreshmyguildinfo"] = NoGuild() });
        }

        // ---- job 31: the guild raid ----------------------------------------------------------

        /// <summary>seed.json's guild_raid table row of that raid info ID, or null.</summary>
        static JObject RaidInfo(Request r, int id) { return (JObject)r.Store.Seed["guild_raid"]["guildraidlist"][id.ToString()]; }

        /// <summary>g's raid, its status brought up to now (a raid whose time ran out with the boss alive has failed), or null.</summary>
        static JObject Raid(Request r, JObject g)
        {
            var raid = (JObject)g["raid"];
            if (raid == null) return null;
            JObject info = RaidInfo(r, (int)raid["RaidInfoID"]);
            if ((int)raid["Status"] == (int)Guild_Raid_Status.Play && DateTime.Parse((string)raid["StartTime"]).AddMinutes((int)info["EndTimeMinute"]) < DateTime.Now)
            {
                raid["Status"] = (int)Guild_Raid_Status.Fail;
                raid["CloseTime"] = Server.Time(DateTime.Now);
            }
            return raid;
        }

        /// <summary>g's raid as member a sees it (PlayData_GuildRaid): a's plays left and rewards to take, the guild's AP.</summary>
        static JObject RaidRecord(Request r, JObject g, Account a)
        {
            JObject raid = Raid(r, g);
            if (raid == null) return null;
            JObject row = Row(g, a.UserIdx);
            var rec = new JObject();
            foreach (string f in new[] { "ID", "RaidInfoID", "Status", "StartTime", "CloseTime", "Left_BossHP" }) rec[f] = raid[f];
            rec["Left_RaidPlayCount"] = Math.Max(0, r.Store.ServerInt("Max_RaidPlayCount") - (int)row["Raid_PlayCount"]);
            rec["Count_Play_User"] = Members(r.Store, g).Count(m => (int)Row(g, m.UserIdx)["Raid_PlayCount"] > 0);
            rec["Is_CanGetReward"] = (int)raid["Status"] == (int)Guild_Raid_Status.Closed && (int)row["Raid_PlayCount"] > 0 && row["raid_rewarded"] == null ? 1 : 0;
            rec["AP"] = g["AP"];
            return rec;
        }

        /// <summary>The members by raid damage, RaidRanking set from 1.</summary>
        static List<Account> RaidRanked(Request r, JObject g)
        {
            List<Account> ranked = Members(r.Store, g).OrderByDescending(m => (int)Row(g, m.UserIdx)["Total_RaidDamage"]).ThenBy(m => m.UserIdx).ToList();
            for (int i = 0; i < ranked.Count; i++) Row(g, ranked[i].UserIdx)["RaidRanking"] = i + 1;
            return ranked;
        }

        /// <summary>The raid's state and the members' damage since the client's last refresh.</summary>
        [Mode("GET_GUILD_RAID_INFO")]
        static JToken GetGuildRaidInfo(Request r)
        {
            JObject g = GuildOf(r.Store, r.Acc);
            var d = new JObject { ["refreshlist"] = null, ["lastrefreshtime"] = Server.Time(DateTime.Now) };
            if (g == null || g["raid"] == null) return d;
            d["refreshlist"] = new JObject { ["refreshguildraidinfo"] = RaidRecord(r, g, r.Acc), ["refreshguilduserlist"] = UserList(r.Store, g, RaidRanked(r, g)) };
            return d;
        }

        /// <summary>A member spends the guild's AP on a raid boss; the members' raid counts start again.</summary>
        [Mode("SET_GUILD_RAID_OPEN")]
        static JToken SetGuildRaidOpen(Request r)
        {
            JObject g = MyGuild(r);
            JObject info = RaidInfo(r, r.Int("guildraididx"));
            if (info == null) throw new GameError((int)ResultCode.Error_Null, "no such raid boss");
            JObject raid = Raid(r, g);
            if (raid != null && (int)raid["Status"] == (int)Guild_Raid_Status.Play) throw new GameError((int)ResultCode.Error_DontKnow, "a raid is already on");
            if ((int)g["AP"] < (int)info["CostAP"]) throw new GameError((int)ResultCode.Error_DontKnow, "not enough guild AP");
            g["AP"] = (int)g["AP"] - (int)info["CostAP"];
            g["raid"] = new JObject { ["ID"] = r.Store.NewId(), ["RaidInfoID"] = info["ID"], ["Status"] = (int)Guild_Raid_Status.Play,
                ["StartTime"] = Server.Time(DateTime.Now), ["CloseTime"] = Server.Time(DateTime.Now.AddMinutes((int)info["EndTimeMinute"])), ["Left_BossHP"] = info["Max_BossHP"] };
            foreach (var x in Rows(r.Store, g))
            {
                x.Value["Raid_PlayCount"] = 0;
                x.Value["Total_RaidDamage"] = 0;
                x.Value.Remove("raid_rewarded");
            }
            return Refreshed(new JObject { ["refreshguildraidinfo"] = RaidRecord(r, g, r.Acc), ["refreshmyguildinfo"] = GuildRecord(r.Store, g) });
        }

        /// <summary>SET_END_GAME of a play cleared by a member: the guild earns clear_point Point (and TotalPoint) and clear_ap AP, and the member's row as many.</summary>
        internal static void Cleared(Request r)
        {
            JObject g = GuildOf(r.Store, r.Acc);
            if (g == null) return;
            JObject row = Row(g, r.Acc.UserIdx);
            int point = (int)Setting(r)["clear_point"], ap = (int)Setting(r)["clear_ap"];
            g["Point"] = (int)g["Point"] + point;
            g["TotalPoint"] = (int)g["TotalPoint"] + point;
            g["AP"] = (int)g["AP"] + ap;
            row["Point"] = (int)row["Point"] + point;
            row["AP"] = (int)row["AP"] + ap;
        }

        /// <summary>SET_START_GAME of a guild raid (useitem = the raid's ID): one of the member's plays.</summary>
        internal static void RaidEnter(Request r, JObject play)
        {
            JObject g = MyGuild(r), raid = Raid(r, g);
            if (raid == null || (int)raid["ID"] != r.Int("useitem") || (int)raid["Status"] != (int)Guild_Raid_Status.Play)
                throw new GameError((int)ResultCode.Error_DontKnow, "the raid is not on");
            JObject row = Row(g, r.Acc.UserIdx);
            if ((int)row["Raid_PlayCount"] >= r.Store.ServerInt("Max_RaidPlayCount")) throw new GameError((int)ResultCode.Error_DontKnow, "no raid plays left");
            row["Raid_PlayCount"] = (int)row["Raid_PlayCount"] + 1;
            play["GuildRaidID"] = raid["ID"];
        }

        /// <summary>SET_END_GAME of a guild raid: the damage dealt comes off the boss (at none the raid is won) and counts for the member.</summary>
        internal static void RaidEnd(Request r, JObject play, JObject refresh)
        {
            JObject g = GuildOf(r.Store, r.Acc), raid = g == null ? null : Raid(r, g);
            if (raid == null || (int)raid["ID"] != (int)play["GuildRaidID"]) return;
            int damage = Math.Max(0, r.Int("damage"));
            if ((int)raid["Status"] == (int)Guild_Raid_Status.Play)
            {
                int left = Math.Max(0, (int)raid["Left_BossHP"] - damage);
                raid["Left_BossHP"] = left;
                if (left == 0)
                {
                    raid["Status"] = (int)Guild_Raid_Status.Closed;
                    raid["CloseTime"] = Server.Time(DateTime.Now);
                }
            }
            JObject row = Row(g, r.Acc.UserIdx);
            row["Total_RaidDamage"] = (int)row["Total_RaidDamage"] + damage;
            refresh["refreshguildraidinfo"] = RaidRecord(r, g, r.Acc);
            refresh["refreshguilduserlist"] = UserList(r.Store, g, RaidRanked(r, g));
        }

        /// <summary>The medals (the user's Order) of a won raid, by the member's damage rank (guildraidrewardlist, else Default_RewardOrder).</summary>
        [Mode("SET_GUILD_RAID_RECV_REWARD")]
        static JToken SetGuildRaidRecvReward(Request r)
        {
            Account a = r.Acc;
            JObject g = MyGuild(r);
            JObject rec = RaidRecord(r, g, a);
            if (rec == null || (int)rec["Is_CanGetReward"] <= 0) throw new GameError((int)ResultCode.Error_Not_Found_Reward, "no raid reward to take");
            JObject info = RaidInfo(r, (int)rec["RaidInfoID"]);
            int rank = RaidRanked(r, g).IndexOf(a) + 1;
            JToken reward = ((JObject)r.Store.Seed["guild_raid"]["guildraidrewardlist"]).Properties().Select(p => p.Value)
                .FirstOrDefault(x => (int)x["InfoID"] == (int)info["ID"] && (int)x["StartRank"] <= rank && rank <= (int)x["EndRank"]);
            int medals = reward != null ? (int)reward["RewardOrder"] : (int)info["Default_RewardOrder"];
            Row(g, a.UserIdx)["raid_rewarded"] = true;
            a.Set("Order", a.Int("Order") + medals);
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshguildraidinfo"] = RaidRecord(r, g, a) }, ["medalcount"] = medals };
        }

        /// <summary>A guild shop row bought with medals (the user's Order): a resource that is a user field (Account.GiveResource).</summary>
        [Mode("SET_GUILD_RAID_BUY_SHOP_ITEM")]
        static JToken SetGuildRaidBuyShopItem(Request r)
        {
            Account a = r.Acc;
            var shop = (JObject)r.Store.Seed["guild_raid"]["guildraidshoplist"][r.Int("shopid").ToString()];
            if (shop == null) throw new GameError((int)ResultCode.Error_Null, "no such guild shop item");
            Data_Item item = Handlers_Item.Tables.Find_ItemByIndex((int)shop["Item_Index"]);
            if (a.Int("Order") < (int)shop["CostOrder"]) throw new GameError((int)ResultCode.Error_DontKnow, "not enough medals");
            if (item == null || !a.GiveResource(item.Type, (int)shop["Count"])) throw new GameError((int)ResultCode.Error_Null, "the guild shop does not sell that");
            a.Set("Order", a.Int("Order") - (int)shop["CostOrder"]);
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone() }, ["newidx"] = -1 };
        }

        // ---- job 32: the guild battle --------------------------------------------------------
        // g["battle"] = this season's points of g in each battle (by Battle_ID); a member row's "battle" = the member's plays and
        // ticket resets this season and points and plays in each battle; "battle_rewards"/"battle_medals" = a closed season's
        // rewards not taken yet (battles, medals). The battle screens do not make the seed's guilds (at login, before a guild screen).

        static JObject BattleSetting(Request r) { return (JObject)r.Store.Seed["guild_battle"]; }

        /// <summary>The season now: seasons of season_minutes follow each other from 2000-01-01.</summary>
        static int Season(Request r, out DateTime start, out DateTime end)
        {
            int minutes = (int)BattleSetting(r)["season_minutes"];
            var epoch = new DateTime(2000, 1, 1);
            int n = (int)((DateTime.Now - epoch).TotalMinutes / minutes);
            start = epoch.AddMinutes((double)n * minutes);
            end = start.AddMinutes(minutes);
            return n;
        }

        static int Points(JObject g, string id) { return g["battle"] == null ? 0 : (int?)g["battle"]["points"][id] ?? 0; }

        static JObject BattleRow(JObject row)
        {
            if (row["battle"] == null) row["battle"] = new JObject { ["plays"] = 0, ["resets"] = 0, ["points"] = new JObject(), ["counts"] = new JObject() };
            return (JObject)row["battle"];
        }

        static int PlayUsers(Request r, JObject g, string id) { return Rows(r.Store, g).Count(x => x.Value["battle"] != null && x.Value["battle"]["counts"][id] != null); }

        /// <summary>The guilds with points in a battle: the most points first, then the most members who played, then the older guild.</summary>
        static List<JObject> BattleRanked(Request r, IEnumerable<JObject> guilds, string id)
        {
            return guilds.Where(g => Points(g, id) > 0).OrderByDescending(g => Points(g, id)).ThenByDescending(g => PlayUsers(r, g, id)).ThenBy(g => (int)g["ID"]).ToList();
        }

        /// <summary>Brings the guilds to this season: an ended season's ranks give each member who played a battle the medals
        /// of the guild's rank in it (refreshguildbattlerewardlist rows of TargetBattleID -1), and the points start again.</summary>
        static void BattleSeason(Request r)
        {
            DateTime start, end;
            int season = Season(r, out start, out end);
            List<JObject> old = r.Store.Guilds.Values.Where(g => g["battle"] != null && (int)g["battle"]["season"] < season).ToList();
            foreach (JToken b in BattleSetting(r)["battles"])
            {
                string id = b["Battle_ID"].ToString();
                List<JObject> ranked = BattleRanked(r, old, id);
                for (int i = 0; i < ranked.Count; i++)
                {
                    JToken reward = BattleSetting(r)["refreshlist"]["refreshguildbattlerewardlist"].Values()
                        .FirstOrDefault(x => (int)x["TargetBattleID"] == -1 && (int)x["StartRank"] <= i + 1 && i + 1 <= (int)x["EndRank"]);
                    foreach (var x in Rows(r.Store, ranked[i]).Where(x => x.Value["battle"] != null && x.Value["battle"]["counts"][id] != null))
                    {
                        x.Value["battle_rewards"] = ((int?)x.Value["battle_rewards"] ?? 0) + 1;
                        x.Value["battle_medals"] = ((int?)x.Value["battle_medals"] ?? 0) + (reward != null ? (int)reward["RewardOrder"] : 0);
                    }
                }
            }
            foreach (JObject g in r.Store.Guilds.Values.Where(g => g["battle"] == null || (int)g["battle"]["season"] < season))
            {
                g["battle"] = new JObject { ["season"] = season, ["points"] = new JObject() };
                foreach (var x in Rows(r.Store, g)) x.Value.Remove("battle");
            }
        }

        /// <summary>The season as member a sees it (PlayData_GuildBattle): a's plays left and ticket resets, the rewards to take.</summary>
        static JObject BattleInfo(Request r, Account a)
        {
            DateTime start, end;
            int season = Season(r, out start, out end);
            JObject g = GuildOf(r.Store, a);
            JObject row = g == null ? null : Row(g, a.UserIdx);
            JObject mine = row == null ? null : BattleRow(row);
            int max = (int)BattleSetting(r)["max_play_count"];
            return new JObject { ["ID"] = season, ["StartTime"] = Server.Time(start), ["EndTime"] = Server.Time(end), ["Max_Play_Count"] = max,
                ["Left_Play_Count"] = mine == null ? 0 : Math.Max(0, max - (int)mine["plays"]), ["Is_CanGetReward"] = row == null ? 0 : (int?)row["battle_rewards"] ?? 0,
                ["Play_Reset_Count"] = mine == null ? 0 : (int)mine["resets"], ["Reset_Cost"] = BattleSetting(r)["reset_cost"] };
        }

        /// <summary>The battles, their state, the guilds' ranks and a's guild members' points, as the guild battle screen reads them.</summary>
        static JObject BattleRefresh(Request r, Account a)
        {
            JObject mine = GuildOf(r.Store, a);
            var list = new JObject();
            var ranks = new JObject();
            var users = new JObject();
            foreach (JToken b in BattleSetting(r)["battles"])
            {
                string id = b["Battle_ID"].ToString();
                List<JObject> ranked = BattleRanked(r, r.Store.Guilds.Values, id);
                list[id] = new JObject { ["BattleName"] = b["BattleName"], ["Battle_ID"] = b["Battle_ID"], ["Ranking"] = ranked.IndexOf(mine) + 1,
                    ["Total_BattlePoint"] = mine == null ? 0 : Points(mine, id), ["OnwerGuildName"] = ranked.Count > 0 ? ranked[0]["Guild_Name"] : "" };
                var guilds = new JObject();
                foreach (JObject g in ranked.Concat(mine != null && !ranked.Contains(mine) ? new[] { mine } : new JObject[0]))
                    guilds[g["ID"].ToString()] = new JObject { ["ID"] = g["ID"], ["Ranking"] = ranked.IndexOf(g) + 1, ["Guild_BattlePoint"] = Points(g, id),
                        ["Count_Play_User"] = PlayUsers(r, g, id), ["Continuos_Win_Count"] = 0, ["GuildName"] = g["Guild_Name"] };
                ranks[id] = guilds;
                if (mine == null) continue;
                foreach (var x in Rows(r.Store, mine).Where(x => x.Value["battle"] != null && x.Value["battle"]["counts"][id] != null))
                    users[x.Key.UserIdx + "_" + id] = new JObject { ["UserID"] = x.Key.UserIdx, ["Battle_ID"] = b["Battle_ID"], ["Battle_Ranking"] = 0,
                        ["Battle_PlayCount"] = x.Value["battle"]["counts"][id], ["Battle_Point"] = x.Value["battle"]["points"][id] };
            }
            return new JObject { ["refreshguildbattleinfo"] = BattleInfo(r, a), ["refreshguildbattlelist"] = list,
                ["refreshguildbattleguildranklist"] = ranks, ["refreshguildbattleuserlist"] = users };
        }

        [Mode("GET_GUILD_BATTLE_INFO")]
        static JToken GetGuildBattleInfo(Request r)
        {
            BattleSeason(r);
            return new JObject { ["refreshlist"] = BattleRefresh(r, r.Acc), ["lastrefreshtime"] = Server.Time(DateTime.Now) };
        }

        /// <summary>Gems for another max_play_count plays this season.</summary>
        [Mode("SET_GUILD_BATTLE_BUY_TICKET")]
        static JToken SetGuildBattleBuyTicket(Request r)
        {
            Account a = r.Acc;
            BattleSeason(r);
            JObject mine = BattleRow(Row(MyGuild(r), a.UserIdx));
            int cost = (int)BattleSetting(r)["reset_cost"];
            a.SpendCash(cost);
            mine["plays"] = 0;
            mine["resets"] = (int)mine["resets"] + 1;
            return Refreshed(new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshguildbattleinfo"] = BattleInfo(r, a) });
        }

        /// <summary>The medals (the user's Order) of the ended seasons' battles.</summary>
        [Mode("SET_GUILD_BATTLE_RECV_REWARD")]
        static JToken SetGuildBattleRecvReward(Request r)
        {
            Account a = r.Acc;
            BattleSeason(r);
            JObject row = Row(MyGuild(r), a.UserIdx);
            if (((int?)row["battle_rewards"] ?? 0) <= 0) throw new GameError((int)ResultCode.Error_Not_Found_Reward, "no guild battle reward to take");
            int medals = (int)row["battle_medals"];
            row.Remove("battle_rewards");
            row.Remove("battle_medals");
            a.Set("Order", a.Int("Order") + medals);
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshguildbattleinfo"] = BattleInfo(r, a) }, ["medalcount"] = medals };
        }

        /// <summary>SET_START_GAME of a guild battle (stage = Battle_ID): one of the member's plays, against a member of another
        /// guild (the one leading that battle first) whose team the colosseum's matchuserinfo sends.</summary>
        internal static void BattleEnter(Request r, JObject play)
        {
            Account a = r.Acc;
            BattleSeason(r);
            JObject g = MyGuild(r), mine = BattleRow(Row(g, a.UserIdx));
            string id = play["Stage_Index"].ToString();
            if (!BattleSetting(r)["battles"].Any(b => b["Battle_ID"].ToString() == id)) throw new GameError((int)ResultCode.Error_Null, "no such guild battle");
            if ((int)mine["plays"] >= (int)BattleSetting(r)["max_play_count"]) throw new GameError((int)ResultCode.Error_DontKnow, "no guild battle plays left");
            Account match = r.Store.Guilds.Values.Where(o => o != g).OrderByDescending(o => Points(o, id)).ThenBy(o => (int)o["ID"])
                .SelectMany(o => Members(r.Store, o)).FirstOrDefault(m => m.Teams.Count > 0);
            if (match == null) throw new GameError((int)ResultCode.Error_Not_Found_Team, "no other guild to fight");
            mine["plays"] = (int)mine["plays"] + 1;
            play["GuildBattleID"] = int.Parse(id);
            play["MatchUserID"] = match.UserIdx;
        }

        /// <summary>SET_END_GAME of a guild battle: a win (Clear) gives win_points and continue_bonus for each win in a row
        /// before it, a loss lose_points; they count for the member and the guild in that battle.</summary>
        internal static void BattleEnd(Request r, JObject play, StagePlay_Status status, JObject refresh)
        {
            Account a = r.Acc;
            BattleSeason(r);
            JObject g = GuildOf(r.Store, a);
            if (g == null) return;
            JObject s = BattleSetting(r), mine = BattleRow(Row(g, a.UserIdx));
            string id = play["GuildBattleID"].ToString();
            bool win = status == StagePlay_Status.Clear;
            int bonus = win ? (int)s["continue_bonus"] * a.Int("GB_Continuos_Win_Count") : 0;
            int points = win ? (int)s["win_points"] + bonus : (int)s["lose_points"];
            a.Set("GB_Continuos_Win_Count", win ? a.Int("GB_Continuos_Win_Count") + 1 : 0);
            a.Set("GB_Point", points);
            a.Set("GB_Continuos_Point", bonus);
            mine["points"][id] = ((int?)mine["points"][id] ?? 0) + points;
            mine["counts"][id] = ((int?)mine["counts"][id] ?? 0) + 1;
            g["battle"]["points"][id] = Points(g, id) + points;
            foreach (var p in BattleRefresh(r, a)) refresh[p.Key] = p.Value;
            refresh["refreshgbrankinfo"] = new JObject { ["cWin"] = a.Int("GB_Continuos_Win_Count"), ["changepoint"] = points, ["cpoint"] = bonus };
        }
    }
}
