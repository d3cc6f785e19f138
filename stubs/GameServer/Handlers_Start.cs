// Stand-in for the game server: the start-up modes (version check, login, the login batch, main-menu entry).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Start
    {
        // ---- helpers -------------------------------------------------------------------------

        /// <summary>Records keyed by their ID, as every list reply is (never a JSON array).</summary>
        internal static JObject Keyed<K>(IEnumerable<KeyValuePair<K, JObject>> rows, Func<JObject, JObject> shape = null)
        {
            var o = new JObject();
            foreach (var kv in rows) o[kv.Key.ToString()] = shape != null ? shape(kv.Value) : kv.Value.DeepClone();
            return o;
        }

        /// <summary>A cached table: {} when the client already holds this version, else the whole table.</summary>
        internal static JToken Versioned(Request r, string requestKey, string table, string versionKey = "version")
        {
            JObject t = (JObject)r.Store.Seed[table];
            JToken sent = r.Json[requestKey];
            return sent != null && sent.Type == JTokenType.Integer && (int)sent == (int)t[versionKey] ? new JObject() : t.DeepClone();
        }

        /// <summary>The rows of a seed section whose StartTime..EndTime (if given) holds now.</summary>
        internal static JObject Current(Request r, string section)
        {
            var o = new JObject();
            DateTime now = DateTime.Now;
            foreach (var p in (JObject)r.Store.Seed[section])
            {
                JToken s = p.Value["StartTime"] ?? p.Value["Start_Time"], e = p.Value["EndTime"] ?? p.Value["End_Time"];
                if (s != null && DateTime.Parse((string)s) > now) continue;
                if (e != null && DateTime.Parse((string)e) < now) continue;
                o[p.Key] = p.Value.DeepClone();
            }
            return o;
        }

        static JToken IntsOrNull(IEnumerable<int> ids) { return ids.Any() ? new JArray(ids) : null; }   // [] would reach the client as object[]

        static DateTime NextMonday(DateTime now)
        {
            int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
            return now.Date.AddDays(days == 0 ? 7 : days);
        }

        // ---- S1 / S2 -------------------------------------------------------------------------

        [Mode("GET_VERSION")]
        static JToken GetVersion(Request r)
        {
            return new JObject { ["version"] = r.Server.Version, ["url"] = r.Server.CdnRoot + "/new.apk",
                ["BaseApiUrl"] = r.Server.ApiPath, ["CDN_ROOT"] = r.Server.CdnRoot, ["CDN_IMAGE_ROOT"] = "/images",
                ["IrcServer"] = "127.0.0.1" };
        }

        [Mode("GET_LOGIN_INFO")]
        static JToken GetLoginInfo(Request r)
        {
            string uuid = r.Str("uuid");
            if (string.IsNullOrEmpty(uuid)) throw new GameError(3, "no uuid");
            Account a = r.Store.ByUuid(uuid) ?? r.Store.Create(uuid);
            DateTime now = DateTime.Now;
            bool dayFirst = a.LastLogin.Date != now.Date;
            if (dayFirst)
            {
                a.LoginsToday = 0;
                a.LeftDailyDungeonPlay = r.Store.ServerInt("Max_DailyDungenPlay");
                Handlers_Mail.Attend(a, now);
            }
            a.LoginsToday++;
            a.LastLogin = now;
            a.PKey = Guid.NewGuid().ToString("N");
            a.Charge(now);
            return new JObject { ["useridx"] = a.UserIdx, ["pKey"] = a.PKey, ["nickname"] = a.Name,
                ["dailycount"] = a.LoginsToday, ["isdayfirst"] = dayFirst ? 1 : 0, ["HasOpenPopup"] = -1,
                ["HasCompletedTour"] = Handlers_Tour.HasCompleted(a, r.Server.Now) ? 1 : 0, ["LastRefreshTime"] = Server.Time(now),
                ["Left_DailyDungeonPlay"] = a.LeftDailyDungeonPlay, ["Today_DailyDungeonIndex"] = (int)now.DayOfWeek };
        }

        // ---- S3: the login batch -------------------------------------------------------------

        [Mode("GET_USER_INFO")]
        static JToken GetUserInfo(Request r)
        {
            Account a = r.Acc;
            a.Charge(DateTime.Now);
            var d = new JObject { ["userinfo"] = JsonConvert.SerializeObject(a.User),   // a JSON string, HttpClientMgr.Login.cs:376
                ["Max_Clear_Tower"] = a.MaxClearTower, ["Rank_End_Time"] = Server.Time(NextMonday(DateTime.Now)) };
            JObject play;
            if (a.Int("Current_StagePlayID") > 0 && a.StagePlays.TryGetValue(a.Int("Current_StagePlayID"), out play))
                d["laststageplayinfo"] = play.DeepClone();
            return d;
        }

        [Mode("GET_HERO_LIST")]
        static JToken GetHeroList(Request r) { return Keyed(r.Acc.Heroes, r.Acc.HeroRecord); }

        [Mode("GET_TEAM_LIST")]
        static JToken GetTeamList(Request r) { return Keyed(r.Acc.Teams); }

        [Mode("GET_ITEM_LIST")]
        static JToken GetItemList(Request r) { return Keyed(r.Acc.Items, r.Acc.ItemRecord); }

        [Mode("GET_MAIL_LIST")]
        static JToken GetMailList(Request r)
        {
            DateTime now = DateTime.Now;
            foreach (var m in r.Acc.Mails.Where(m => (int)m.Value["SaveDays"] != -1 &&
                         DateTime.Parse((string)m.Value["CreateTime"]).AddDays((int)m.Value["SaveDays"]) < now).ToList())
                r.Acc.Mails.Remove(m.Key);
            return Keyed(r.Acc.Mails);
        }

        [Mode("GET_FRIEND_LIST")]
        static JToken GetFriendList(Request r)
        {
            var o = new JObject();
            foreach (int id in r.Acc.FriendIds)
                o[id.ToString()] = Handlers_Friend.Record(r.Acc, r.Store.ById(id));
            return o;
        }

        [Mode("GET_RAIDTIME_LIST")]
        static JToken GetRaidTimeList(Request r) { return r.Store.Seed["raid_times"].DeepClone(); }

        [Mode("GET_SERVER_VALUE")]
        static JToken GetServerValue(Request r)
        {
            var d = (JObject)r.Store.Seed["server_value"].DeepClone();
            d["ServerTime"] = Server.Time(DateTime.Now);
            d["Version_Application"] = r.Server.Version;
            return d;
        }

        [Mode("GET_FRIEND_REQUEST_ARR")]
        static JToken GetFriendRequestArr(Request r)
        {
            return new JObject { ["invitelist"] = IntsOrNull(r.Acc.InviteIds), ["requestlist"] = IntsOrNull(r.Acc.RequestIds) };
        }

        [Mode("GET_DIC_DATA")]
        static JToken GetDicData(Request r) { return Versioned(r, "version", "dic_data"); }

        [Mode("GET_SHOPPACKAGE_LIST")]
        static JToken GetShopPackageList(Request r) { return Current(r, "shop_packages"); }

        [Mode("GET_TOWER_LIST")]
        static JToken GetTowerList(Request r) { return Versioned(r, "version", "tower"); }

        [Mode("GET_DOW_REWARD_LIST")]
        static JToken GetDowRewardList(Request r) { return Versioned(r, "version", "dow_rewards"); }

        [Mode("GET_VIP_REWARD_LIST")]
        static JToken GetVipRewardList(Request r) { return Versioned(r, "viprewardversion", "vip", "vipversion"); }

        [Mode("GET_EVENT_LIST")]
        static JToken GetEventList(Request r) { return Current(r, "daily_events"); }

        [Mode("GET_GUILD_RAID_LIST")]
        static JToken GetGuildRaidList(Request r) { return Versioned(r, "version", "guild_raid"); }

        [Mode("GET_GUILD_BATTLE_LIST")]
        static JToken GetGuildBattleList(Request r) { return Versioned(r, "version", "guild_battle"); }

        [Mode("GET_CROSSPROMOTION")]
        static JToken GetCrossPromotion(Request r) { return new JObject(); }

        [Mode("GET_SCRATCH")]
        static JToken GetScratch(Request r) { return new JObject(); }   // no scratch card held (any "1" in the reply would show one)

        [Mode("GET_ILLUSTRATE_LIST")]
        static JToken GetIllustrateList(Request r)
        {
            Account a = r.Acc;
            IEnumerable<int> mastered = a.Heroes.Values.Where(h => (int)h["Hero_Level"] >= Global.MAX_Level).Select(h => (int)h["Hero_Index"]).Distinct();
            return new JObject { ["heroidxlist"] = string.Join(",", a.OwnedHeroIndexes) + "/" + string.Join(",", mastered) };
        }

        // ---- M: main-menu entry --------------------------------------------------------------

        [Mode("GET_NOTICE_LIST")]
        static JToken GetNoticeList(Request r) { return Current(r, "notices"); }

        [Mode("GET_NEW_NOTICE_LIST")]
        static JToken GetNewNoticeList(Request r) { return Current(r, "new_notices"); }

        [Mode("GET_ENERGY_INFO")]
        static JToken GetEnergyInfo(Request r)
        {
            Account a = r.Acc;
            a.Charge(DateTime.Now);
            return new JObject { ["userinfo"] = new JObject { ["LeftEnergy"] = a.Int("LeftEnergy"), ["LeftTicket"] = a.Int("LeftTicket"),
                    ["Max_Energy"] = a.Int("Max_Energy"), ["Max_Ticket"] = a.Int("Max_Ticket") },
                // the client counts down to these: the moment the next point comes back
                ["Last_EnergyTime"] = Server.Time(a.LastEnergyTime.AddSeconds(r.Store.ServerInt("Charge_Energy_Time"))),
                ["Last_TicketTime"] = Server.Time(a.LastTicketTime.AddSeconds(r.Store.ServerInt("Charge_Ticket_Time"))) };
        }

        /// <summary>The world ranking: every stored account by its points.</summary>
        [Mode("GET_BURN_LIST")]
        static JToken GetBurnList(Request r)
        {
            List<Account> ranked = r.Store.Accounts.Values.OrderByDescending(x => x.BurnPoint).ThenBy(x => x.UserIdx).ToList();
            var list = new JObject();
            int size = (int)r.Store.Seed["burn_list_size"];
            for (int i = 0; i < ranked.Count && i < size; i++)
                list[ranked[i].UserIdx.ToString()] = new JObject { ["userIdx"] = ranked[i].UserIdx, ["nickName"] = ranked[i].Name,
                    ["heroIdx"] = ranked[i].LeaderHeroIndex, ["totalPoint"] = ranked[i].BurnPoint, ["rank"] = i + 1 };
            return new JObject { ["userRankList"] = list,
                ["myrank"] = new JObject { ["myrank"] = ranked.IndexOf(r.Acc) + 1, ["mytotalPoint"] = r.Acc.BurnPoint },
                ["burnrankreward"] = r.Store.Seed["burn_rank_reward"].DeepClone() };
        }

        /// <summary>What changed since the client's last refresh (strdate): new mail, a new day.</summary>
        [Mode("GET_REFRESH_LIST")]
        static JToken GetRefreshList(Request r)
        {
            Account a = r.Acc;
            DateTime now = DateTime.Now, since;
            if (!DateTime.TryParse(r.Str("strdate"), out since)) since = DateTime.MinValue;
            bool dayFirst = a.LastLogin.Date != now.Date;
            if (dayFirst)
            {
                Handlers_Mail.Attend(a, now);
                a.LastLogin = now;
                a.LoginsToday = 1;
                a.LeftDailyDungeonPlay = r.Store.ServerInt("Max_DailyDungenPlay");
            }
            var mails = a.Mails.Where(m => DateTime.Parse((string)m.Value["CreateTime"]) > since).ToList();
            var d = new JObject { ["refreshlist"] = null, ["lastrefreshtime"] = Server.Time(now) };
            if (dayFirst || mails.Count > 0 || a.OpenPopup != -1)
            {
                a.Charge(now);
                var refresh = new JObject { ["refreshuserinfo"] = a.User.DeepClone() };
                if (mails.Count > 0) refresh["refreshmaillist"] = Keyed(mails);
                if (dayFirst) refresh["refreshdowinfo"] = Handlers_Modes.DowInfo(a);   // the new day's dungeon and its plays
                d["refreshlist"] = refresh;
                d["isdayfirst"] = dayFirst ? 1 : 0;
                d["HasOpenPopup"] = Math.Max(a.OpenPopup, -1);   // a content a clear opened, once (Handlers_Stage.Opened); the next refresh clears the client's copy
                d["HasCompletedTour"] = Handlers_Tour.HasCompleted(a, r.Server.Now) ? 1 : 0;
            }
            if (!dayFirst) a.OpenPopup = a.OpenPopup >= 0 ? -2 : -1;   // a first entry of the day shows the calendar instead
            return d;
        }
    }
}
