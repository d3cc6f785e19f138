// Stand-in for the game server: the single-player modes (tower, boss raid, time attack, daily dungeon, colosseum) on SET_START_GAME/SET_END_GAME.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Modes
    {
        /// <summary>Whether the play is one of these modes (its battletype), which SET_START_GAME/SET_END_GAME hand here.</summary>
        internal static bool Handles(JObject play)
        {
            var type = (Battle_Type)(int)play["BattleType"];
            return type == Battle_Type.Tower;
        }

        /// <summary>The mode's entry: what it costs (the account field and the amount), checked before it opens.</summary>
        internal static void Cost(Request r, JObject play, out string payment, out int cost)
        {
            switch ((Battle_Type)(int)play["BattleType"])
            {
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
        /// The mode's result: a cleared tower floor gives the tower list's reward of that floor
        /// and opens the next (Max_Clear_Tower, which the reply returns). Returns the reply's
        /// Max_Clear_Tower (null: not a tower).
        /// </summary>
        internal static JToken End(Request r, JObject play, StagePlay_Status status, JObject refresh)
        {
            Account a = r.Acc;
            play["Clear_Gold"] = 0;
            play["Clear_Exp"] = 0;
            switch ((Battle_Type)(int)play["BattleType"])
            {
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
                var heroes = new JObject();
                JObject team;
                if (friend.Teams.TryGetValue(friend.Int("Current_HeroTeamID"), out team))
                    foreach (JToken heroId in team["heroidlist"])
                    {
                        JObject hero;
                        if (friend.Heroes.TryGetValue((int)heroId, out hero)) heroes[heroId.ToString()] = friend.HeroRecord(hero);
                    }
                rec["friendherolist"] = heroes;
                o[id.ToString()] = rec;
            }
            return o;
        }

        /// <summary>A boss raid takes the friends' teams it names (bossfriend1/2, -1 none) for RentTime.</summary>
        internal static void Enter(Request r, JObject play)
        {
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
                    a.Set("Cash", a.Int("Cash") + count);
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
