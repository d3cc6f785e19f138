// Stand-in for the game server: the single-player modes (tower, boss raid, time attack, daily dungeon, colosseum) on SET_START_GAME/SET_END_GAME.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Modes
    {
        /// <summary>
        /// Whether the play's cost and result are the mode's own (the tower, the daily dungeon),
        /// which SET_START_GAME/SET_END_GAME hand here. The boss raid, the time attack and the
        /// colosseum are played as the stage of their world (MPData stage rows of worlds 50, 100
        /// and 60) with what Enter, Refresh and Ended add.
        /// </summary>
        internal static bool Handles(JObject play)
        {
            var type = (Battle_Type)(int)play["BattleType"];
            return type == Battle_Type.Tower || type == Battle_Type.Daily_Dungeon;
        }

        /// <summary>The mode's entry: what it costs (the account field and the amount), checked before it opens.</summary>
        internal static void Cost(Request r, JObject play, out string payment, out int cost)
        {
            switch ((Battle_Type)(int)play["BattleType"])
            {
                case Battle_Type.Daily_Dungeon:   // today's dungeon (stage = day of week, leveling = its level) costs one of the day's plays
                    if ((int)play["Stage_Index"] != (int)DateTime.Now.DayOfWeek || DailyReward(r, play) == null)
                        throw new GameError((int)ResultCode.Error_Not_Found_StagePlay, "not today's dungeon");
                    if (r.Acc.LeftDailyDungeonPlay <= 0) throw new GameError((int)ResultCode.Error_Not_Found_StagePlay, "no daily dungeon plays left today");
                    payment = "LeftTicket";
                    cost = 0;
                    break;
                default:   // the tower: the floor's ticket cost (Data_Fantasy_Stage, as the enter popup checks it)
                    Data_Fantasy_Stage floor = Handlers_Item.Tables.Find_FantasyStage((int)play["Stage_Index"]);
                    if (floor == null || (int)play["Stage_Index"] != r.Acc.MaxClearTower)
                        throw new GameError((int)ResultCode.Error_Not_Found_StagePlay, "not the tower's open floor");
                    payment = floor.Payment_Type == Item_Type.Ticket ? "LeftTicket" : "LeftEnergy";
                    cost = floor.Payment_Cost;
                    break;
            }
        }

        /// <summary>
        /// The mode's result: a cleared daily dungeon gives the day's reward of its level; a
        /// cleared tower floor gives the tower list's reward of that floor and opens the next
        /// (Max_Clear_Tower, which the reply returns). Returns the reply's Max_Clear_Tower (null:
        /// not a tower).
        /// </summary>
        internal static JToken End(Request r, JObject play, StagePlay_Status status, JObject refresh)
        {
            Account a = r.Acc;
            play["Clear_Gold"] = 0;
            play["Clear_Exp"] = 0;
            switch ((Battle_Type)(int)play["BattleType"])
            {
                case Battle_Type.Daily_Dungeon:   // the day's reward of the dungeon's level
                    if (status == StagePlay_Status.Clear)
                    {
                        JToken reward = DailyReward(r, play);
                        Give(r, play, (Item_Type)(int)reward["PackageType"], (int)reward["ItemID"], (int)reward["ValueCount"], refresh);
                    }
                    Refresh(r, play, refresh);
                    return null;
                default:   // the tower
                    if (status == StagePlay_Status.Clear)
                    {
                        int floor = (int)play["Stage_Index"];
                        JToken row = r.Store.Seed["tower"]["towerlist"].Values().FirstOrDefault(x => (int)x["Tower_Floor"] == floor + 1);
                        if (row != null) Give(r, play, (Item_Type)(int)row["Reward_Type"], (int)row["Reward_Item_Index"], (int)row["Reward_Count"], refresh);
                        if (floor == a.MaxClearTower) a.MaxClearTower = floor + 1;
                    }
                    return a.MaxClearTower;
            }
        }

        /// <summary>How long a friend's team lent to a boss raid stays with it (the boss screen shows the time left).</summary>
        static readonly TimeSpan RentTime = TimeSpan.FromHours(1);

        /// <summary>The boss raid's friends: each friend with the heroes of their current team and until when a raid has them.</summary>
        [Mode("GET_FRIEND_LIST_WITH_HERO")]
        static JToken GetFriendListWithHero(Request r)
        {
            Account a = r.Acc;
            var o = new JObject();
            foreach (int id in a.FriendIds)
            {
                Account friend = r.Store.ById(id);
                if (friend == null) continue;
                JObject rec = Handlers_Friend.Record(a, friend);
                DateTime until;
                if (a.RentedUntil.TryGetValue(id, out until)) rec["Time_Rent_Team"] = Server.Time(until);
                rec["friendherolist"] = TeamHeroes(friend);
                o[id.ToString()] = rec;
            }
            return o;
        }

        /// <summary>The day's dungeon reward of the play's level (GET_DOW_REWARD_LIST: a day's rewards in level order), or null.</summary>
        static JToken DailyReward(Request r, JObject play)
        {
            JToken day = r.Store.Seed["dow_rewards"]["arrewardlist"][((int)play["Stage_Index"]).ToString()];
            int level = (int)play["Leveling"];
            return day == null || level < 0 || level >= day.Count() ? null : day.Values().ElementAt(level);
        }

        /// <summary>What the mode's start and end refresh besides the play: the daily dungeon's day and plays left, the colosseum's (or a guild battle's) opponent.</summary>
        internal static void Refresh(Request r, JObject play, JObject refresh)
        {
            if ((int)play["BattleType"] == (int)Battle_Type.Daily_Dungeon) refresh["refreshdowinfo"] = DowInfo(r.Acc);
            if (play["MatchUserID"] != null && (int)play["PlayStatus"] == (int)StagePlay_Status.Start)   // the colosseum's or a guild battle's
            {
                // the opponent: their record, the heroes of their team and what those heroes wear
                Account match = r.Store.ById((int)play["MatchUserID"]);
                JObject rec = match.FriendRecord(Friend_Status.Ranker);
                JObject heroes = TeamHeroes(match);
                var items = new JObject();
                foreach (JObject item in match.Items.Values.Where(i => heroes[((int)i["HeroID"]).ToString()] != null))
                    items[item["ID"].ToString()] = match.ItemRecord(item);
                rec["herolist"] = heroes;
                rec["itemlist"] = items.Count > 0 ? items : null;
                refresh["matchuserinfo"] = rec;
            }
        }

        /// <summary>refreshdowinfo: today's dungeon and its plays left.</summary>
        internal static JObject DowInfo(Account a)
        {
            return new JObject { ["dayofweek"] = (int)DateTime.Now.DayOfWeek, ["Left_DailyDungeonPlay"] = a.LeftDailyDungeonPlay };
        }

        /// <summary>A daily dungeon takes one of the day's plays; the colosseum finds the opponent; a boss raid takes the friends' teams it names (bossfriend1/2, -1 none) for RentTime.</summary>
        internal static void Enter(Request r, JObject play)
        {
            if ((int)play["BattleType"] == (int)Battle_Type.Daily_Dungeon) r.Acc.LeftDailyDungeonPlay--;
            if ((int)play["BattleType"] == (int)Battle_Type.Colosseum) play["MatchUserID"] = Match(r).UserIdx;
            if ((int)play["BattleType"] != (int)Battle_Type.Boss_Raid) return;
            var rented = new JArray();
            foreach (string key in new[] { "bossfriend1", "bossfriend2" })
            {
                int id = r.Json[key] == null ? -1 : r.Int(key);
                if (id < 0) continue;
                DateTime until;
                if (!r.Acc.FriendIds.Contains(id) || (r.Acc.RentedUntil.TryGetValue(id, out until) && until > DateTime.Now))
                    throw new GameError((int)ResultCode.Error_Not_Found_Team, "that friend's team cannot be rented");
                r.Acc.RentedUntil[id] = DateTime.Now + RentTime;
                rented.Add(id);
            }
            play["Rent_Friends"] = rented;
        }

        /// <summary>The end of a mode played as a stage: the colosseum moves the points; a time attack records the clear time of a cleared stage when it beats the account's best (the stage's gold and experience as any stage's).</summary>
        internal static void Ended(Request r, JObject play, StagePlay_Status status, JObject refresh)
        {
            if ((int)play["BattleType"] == (int)Battle_Type.Colosseum) Fought(r, status, refresh);
            if ((int)play["BattleType"] != (int)Battle_Type.Time_Attack || status != StagePlay_Status.Clear) return;
            int stage = (int)play["Stage_Index"], time = r.Int("cleartime");
            int best;
            play["Clear_Time"] = time;
            if (!r.Acc.TimeAttackBest.TryGetValue(stage, out best) || time < best) r.Acc.TimeAttackBest[stage] = time;
            // the result shows the rank and the best time after this run, and the stage's gold
            play["TimeAttack_BestTime"] = r.Acc.TimeAttackBest[stage];
            play["TimeAttack_Rank"] = 1 + r.Store.Accounts.Values.Count(x => x != r.Acc && x.TimeAttackBest.TryGetValue(stage, out best) && best < r.Acc.TimeAttackBest[stage]);
            play["TimeAttack_Clear_Gold"] = play["Clear_Gold"];
            play["TimeAttack_Bonus_Gold"] = 0;
        }

        // ---- the colosseum -------------------------------------------------------------------

        /// <summary>Points a colosseum win gives (and a loss takes, down to 0); each win in a row before this one adds ContinueBonus.</summary>
        const int WinPoints = 20, LosePoints = 10, ContinueBonus = 5;

        /// <summary>The colosseum's players by points (most first; the earlier account first on a tie).</summary>
        static List<Account> Ranked(Store store)
        {
            return store.Accounts.Values.OrderByDescending(x => x.Int("PVP_Point")).ThenBy(x => x.UserIdx).ToList();
        }

        /// <summary>The account's rank among all players, as GET_RANK_INFO and refreshrankinfo send it (and the user record keeps it).</summary>
        static JObject RankInfo(Request r)
        {
            Account a = r.Acc;
            List<Account> ranked = Ranked(r.Store);
            a.Set("PVP_Rank", ranked.IndexOf(a) + 1);
            a.Set("PVP_Users", ranked.Count);
            return new JObject { ["cWin"] = a.Int("PVP_Continuos_Win_Count"), ["rank"] = a.Int("PVP_Rank"), ["point"] = a.Int("PVP_Point"),
                ["wWin"] = a.Int("PVP_Win"), ["wLose"] = a.Int("PVP_Lose"), ["rankusercount"] = ranked.Count,
                ["changepoint"] = a.Int("PVP_ChangePoint"), ["cpoint"] = a.Int("PVP_ContinuePoint") };
        }

        /// <summary>A player as the rankings list them: the friend record with their team's heroes.</summary>
        static JObject RankRecord(Account a, Account player)
        {
            JObject rec = a.FriendIds.Contains(player.UserIdx) ? Handlers_Friend.Record(a, player) : player.FriendRecord(Friend_Status.Ranker);
            rec["friendherolist"] = TeamHeroes(player);
            return rec;
        }

        [Mode("GET_RANK_INFO")]
        static JToken GetRankInfo(Request r) { return RankInfo(r); }

        /// <summary>The colosseum's top players (rank_list_size of them).</summary>
        [Mode("GET_RANK_TOP_LIST")]
        static JToken GetRankTopList(Request r)
        {
            var o = new JObject();
            List<Account> ranked = Ranked(r.Store);
            foreach (Account player in ranked.Take((int)r.Store.Seed["time_attack"]["rank_list_size"]))
            {
                player.Set("PVP_Rank", ranked.IndexOf(player) + 1);
                o[player.UserIdx.ToString()] = RankRecord(r.Acc, player);
            }
            return o;
        }

        /// <summary>The friends' colosseum points and ranks.</summary>
        [Mode("GET_RANK_FRIEND_LIST")]
        static JToken GetRankFriendList(Request r)
        {
            var o = new JObject();
            List<Account> ranked = Ranked(r.Store);
            foreach (int id in r.Acc.FriendIds)
            {
                Account friend = r.Store.ById(id);
                if (friend == null) continue;
                friend.Set("PVP_Rank", ranked.IndexOf(friend) + 1);
                o[id.ToString()] = RankRecord(r.Acc, friend);
            }
            return o;
        }

        /// <summary>The colosseum's opponent: the other player nearest in points who has a team.</summary>
        static Account Match(Request r)
        {
            Account a = r.Acc;
            Account match = r.Store.Accounts.Values.Where(x => x != a && TeamHeroes(x).Count > 0)
                .OrderBy(x => Math.Abs(x.Int("PVP_Point") - a.Int("PVP_Point"))).ThenBy(x => x.UserIdx).FirstOrDefault();
            if (match == null) throw new GameError((int)ResultCode.Error_Not_Found_Team, "no opponent in the colosseum");
            return match;
        }

        /// <summary>The colosseum's result: a win (Clear) gives WinPoints and the run's bonus, a loss takes LosePoints.</summary>
        static void Fought(Request r, StagePlay_Status status, JObject refresh)
        {
            Account a = r.Acc;
            bool win = status == StagePlay_Status.Clear;
            int bonus = win ? ContinueBonus * a.Int("PVP_Continuos_Win_Count") : 0;
            int change = win ? WinPoints + bonus : -Math.Min(LosePoints, a.Int("PVP_Point"));
            a.Set("PVP_Point", a.Int("PVP_Point") + change);
            a.Set("PVP_ChangePoint", change);
            a.Set("PVP_ContinuePoint", bonus);
            a.Set(win ? "PVP_Win" : "PVP_Lose", a.Int(win ? "PVP_Win" : "PVP_Lose") + 1);
            a.Set("PVP_Continuos_Win_Count", win ? a.Int("PVP_Continuos_Win_Count") + 1 : 0);
            refresh["refreshrankinfo"] = RankInfo(r);
        }

        /// <summary>The time attack's stages: each with its players, the best time, the account's rank and the top of its ranking (fastest first).</summary>
        [Mode("GET_RANK_TIMEATTACK_TOP_LIST")]
        static JToken GetRankTimeAttackTopList(Request r)
        {
            var o = new JObject();
            int size = (int)r.Store.Seed["time_attack"]["rank_list_size"];
            foreach (JObject row in r.Store.Seed["time_attack"]["stages"])
            {
                int stage = (int)row["Stage_Index"];
                List<Account> ranked = r.Store.Accounts.Values.Where(x => x.TimeAttackBest.ContainsKey(stage))
                    .OrderBy(x => x.TimeAttackBest[stage]).ThenBy(x => x.UserIdx).ToList();
                var list = new JObject();
                for (int i = 0; i < ranked.Count && i < size; i++)
                {
                    JObject ranker = Ranker(ranked[i], stage, i + 1);
                    ranker["friendherolist"] = TeamHeroes(ranked[i]);
                    list[ranked[i].UserIdx.ToString()] = ranker;
                }
                var rec = (JObject)row.DeepClone();
                rec["Play_User_Count"] = ranked.Count;
                rec["Best_ClearTime"] = ranked.Count > 0 ? ranked[0].TimeAttackBest[stage] : NoRecord;
                rec["timeattackrankinfo"] = Ranker(r.Acc, stage, ranked.IndexOf(r.Acc) + 1);
                rec["timeattackranklist"] = list;   // the ranking tab adds its rows whole: {} when none
                o[stage.ToString()] = rec;
            }
            return o;
        }

        /// <summary>The clear time of no clear (UIControl_TimeAttack shows "no record").</summary>
        const int NoRecord = 999999999;

        static JObject Ranker(Account a, int stage, int rank)
        {
            int best;
            return new JObject { ["UserID"] = a.UserIdx, ["NickName"] = a.Name,
                ["ClearTime"] = a.TimeAttackBest.TryGetValue(stage, out best) ? best : NoRecord, ["Ranking"] = rank };
        }

        /// <summary>The heroes of an account's current team, keyed by id, as hero records.</summary>
        static JObject TeamHeroes(Account a)
        {
            var heroes = new JObject();
            JObject team;
            if (a.Teams.TryGetValue(a.Int("Current_HeroTeamID"), out team))
                foreach (JToken heroId in team["heroidlist"])
                {
                    JObject hero;
                    if (a.Heroes.TryGetValue((int)heroId, out hero)) heroes[heroId.ToString()] = a.HeroRecord(hero);
                }
            return heroes;
        }

        /// <summary>A reward into the account: gold and gems at once (gold shown as the play's Clear_Gold), an item into the inventory.</summary>
        static void Give(Request r, JObject play, Item_Type type, int itemIndex, int count, JObject refresh)
        {
            Account a = r.Acc;
            switch (type)
            {
                case Item_Type.Gold:
                    a.Set("Gold", a.Int("Gold") + count);
                    play["Clear_Gold"] = (int)play["Clear_Gold"] + count;
                    break;
                case Item_Type.Cash:
                    a.GiveResource(type, count);
                    break;
                default:
                    JObject item = a.AddItem((int)type, itemIndex, count, 1);
                    var items = refresh["refreshitemlist"] as JObject ?? new JObject();
                    items[item["ID"].ToString()] = a.ItemRecord(item);
                    refresh["refreshitemlist"] = items;
                    break;
            }
        }
    }
}
