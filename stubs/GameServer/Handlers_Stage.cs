// Stand-in for the game server: a single-player stage (entry charges the energy, the end grants experience, gold and drops).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Stage
    {
        /// <summary>Gold cost of each battle item by its bit in useitem (UIControl_WorldStage.nCost).</summary>
        static readonly int[] ItemCosts = { 1000, 500, 800 };

        static readonly Random s_Random = new Random();

        /// <summary>The client's Document.Calc_UnitLevel: level L once the total passes the grade's cumulative total for L-1 (at most 30).</summary>
        internal static int LevelOf(Store store, int grade, int totalExp)
        {
            var table = (JArray)store.Seed["dic_data"]["total_exp_grade_" + grade];
            int level = 1;
            for (int i = 1; i < table.Count && level < Global.MAX_Level; i++)
                if (totalExp > (int)table[i]) level = i + 1;
            return level;
        }

        static Data_Stage StageOf(JObject play)
        {
            Data_Stage stage = Handlers_Item.Tables.Find_Stage((int)play["Leveling"], (int)play["World_Index"], (int)play["Stage_Index"]);
            if (stage == null) throw new GameError((int)ResultCode.Error_Not_Found_StagePlay, "no such stage");
            return stage;
        }

        /// <summary>
        /// 게임입장: charges the stage's cost and the gold of the battle items chosen, and opens a
        /// stage play with the current team's heroes and their experience before the battle.
        /// </summary>
        [Mode("SET_START_GAME")]
        static JToken StartGame(Request r)
        {
            Account a = r.Acc;
            a.Charge(DateTime.Now);
            int id = r.Store.NewId();
            var play = new JObject { ["ID"] = id, ["UserID"] = a.UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                ["PlayStatus"] = (int)StagePlay_Status.Start, ["World_Index"] = r.Int("world"), ["Stage_Index"] = r.Int("stage"),
                ["Leveling"] = r.Int("level"), ["BattleType"] = r.Int("battletype") };
            bool mode = Handlers_Modes.Handles(play);   // the other modes' costs and results: Handlers_Modes
            Data_Stage stage = mode ? null : StageOf(play);
            string payment = mode ? null : stage.Payment_Type == Item_Type.Ticket ? "LeftTicket" : "LeftEnergy";
            int cost = mode ? 0 : stage.Payment_Cost;
            if (mode) Handlers_Modes.Cost(r, play, out payment, out cost);
            if (a.Int(payment) < cost) throw new GameError((int)(payment == "LeftTicket" ? ResultCode.Error_Not_Enough_Ticket : ResultCode.Error_Not_Enough_Energy), "not enough " + payment);
            bool guildRaid = r.Int("battletype") == (int)Battle_Type.Guild_Raid;   // a guild raid's useitem is the raid's ID (Handlers_Guild)
            // battle items are bought on the world stage screen only (a guild raid's useitem is its raid ID, the other modes send -1)
            int gold = r.Int("battletype") != (int)Battle_Type.Stage ? 0 : Enumerable.Range(0, ItemCosts.Length).Where(i => (r.Int("useitem") & (1 << i)) != 0).Sum(i => ItemCosts[i]);
            if (a.Int("Gold") < gold) throw new GameError((int)ResultCode.Error_Not_Enough_Gold, "not enough gold");
            Handlers_Modes.Enter(r, play);

            // Energy comes back from the moment it drops below its maximum.
            if (payment == "LeftEnergy" && a.Int("LeftEnergy") >= a.Int("Max_Energy")) a.LastEnergyTime = DateTime.Now;
            if (payment == "LeftTicket" && a.Int("LeftTicket") >= a.Int("Max_Ticket")) a.LastTicketTime = DateTime.Now;
            a.Set(payment, a.Int(payment) - cost);
            a.Set("Gold", a.Int("Gold") - gold);

            var heroIds = new JArray();
            var heroExps = new JArray();
            foreach (JToken heroId in a.Teams[a.Int("Current_HeroTeamID")]["heroidlist"])
            {
                JObject hero;
                bool has = a.Heroes.TryGetValue((int)heroId, out hero);
                heroIds.Add(has ? (int)heroId : -1);
                heroExps.Add(has ? (int)hero["TotalExp"] : 0);
            }
            play["Play_HeroIDs"] = heroIds;
            play["Play_HeroTotalExps"] = heroExps;
            play["Reward_Indexes"] = new JArray(-1, -1, -1, -1);
            play["Reward_Count"] = 0;
            if (guildRaid) Handlers_Guild.RaidEnter(r, play);
            if (r.Int("battletype") == (int)Battle_Type.Guild_Battle) Handlers_Guild.BattleEnter(r, play);   // its opponent as the colosseum's (MatchUserID)
            a.StagePlays[id] = play;

            a.Set("Current_StagePlayID", id);
            a.Set("Last_Play_Leveing", (int)play["Leveling"]);
            a.Set("Last_Play_World", (int)play["World_Index"]);
            a.Set("Last_Play_Stage", (int)play["Stage_Index"]);
            var refresh = new JObject { ["refreshstageplayinfo"] = PlayRecord(play), ["refreshuserinfo"] = a.User.DeepClone() };
            Handlers_Modes.Refresh(r, play, refresh);
            return new JObject { ["refreshlist"] = refresh };
        }

        /// <summary>The play as refreshstageplayinfo sends it: the hero lists under heroidxlist/heroexplist.</summary>
        static JObject PlayRecord(JObject play)
        {
            var r = (JObject)play.DeepClone();
            r["heroidxlist"] = r["Play_HeroIDs"];
            r["heroexplist"] = r["Play_HeroTotalExps"];
            return r;
        }

        /// <summary>
        /// 게임종료: a cleared stage grants its gold (and Tresure_Value for each gold box broken),
        /// its experience to each hero of the play, and up to Max_Tresure equipment drops, each at
        /// ChanceItem in 10000; clearing the frontier stage moves the progress on. A failed stage
        /// grants nothing.
        /// </summary>
        [Mode("SET_END_GAME")]
        static JToken EndGame(Request r)
        {
            Account a = r.Acc;
            JObject play;
            if (!a.StagePlays.TryGetValue(r.Int("stageid"), out play) || (int)play["PlayStatus"] != (int)StagePlay_Status.Start)
                throw new GameError((int)ResultCode.Error_Not_Found_StagePlay, "no stage play open");
            bool mode = Handlers_Modes.Handles(play);
            Data_Stage stage = mode ? null : StageOf(play);
            var status = (StagePlay_Status)r.Int("status");
            play["PlayStatus"] = (int)status;
            var refresh = new JObject();
            var rewards = new JObject();
            JToken maxClearTower = mode ? Handlers_Modes.End(r, play, status, refresh) : null;
            if (!mode && status == StagePlay_Status.Clear)
            {
                int gold = stage.Gold + r.Int("goldbox") * stage.Tresure_Value;
                play["Clear_Gold"] = gold;
                play["Clear_Exp"] = stage.StageExp;
                a.Set("Gold", a.Int("Gold") + gold);

                var heroes = new JObject();
                foreach (JToken heroId in play["Play_HeroIDs"])
                {
                    JObject hero;
                    if (!a.Heroes.TryGetValue((int)heroId, out hero)) continue;
                    int grade = Handlers_Item.Tables.Get_UnitData((int)hero["Hero_Index"]).Grade;
                    hero["TotalExp"] = (int)hero["TotalExp"] + stage.StageExp;
                    hero["Hero_Level"] = LevelOf(r.Store, grade, (int)hero["TotalExp"]);
                    heroes[heroId.ToString()] = a.HeroRecord(hero);
                }
                refresh["refreshherolist"] = heroes;

                var items = new JObject();
                var indexes = new JArray(-1, -1, -1, -1);
                int count = 0;
                for (int i = 0; i < stage.Max_Tresure && count < indexes.Count; i++)
                {
                    if (s_Random.Next(10000) >= stage.ChanceItem) continue;
                    Data_EquipItem data = Handlers_Item.Tables.List_EquipItemData[s_Random.Next(Handlers_Item.Tables.List_EquipItemData.Count)];
                    JObject item = a.AddItem((int)Item_Type.EquipItem, data.Idx, 1, data.MinGrade);
                    items[item["ID"].ToString()] = a.ItemRecord(item);
                    int rewardId = r.Store.NewId();
                    rewards[rewardId.ToString()] = new JObject { ["ID"] = rewardId, ["Status"] = (int)Status_TableItem.Enable,
                        ["Title"] = data.Name, ["PackageType"] = (int)Item_Type.EquipItem, ["PaymentType"] = (int)Reward_Payment_Type.즉시,
                        ["ItemID"] = item["ID"], ["ValueCount"] = 1 };
                    indexes[count++] = rewardId;
                }
                play["Reward_Indexes"] = indexes;
                play["Reward_Count"] = count;
                if (items.Count > 0) refresh["refreshitemlist"] = items;
                int before = Progress(a);
                Advance(a, (int)play["Leveling"], (int)play["World_Index"], (int)play["Stage_Index"]);
                Opened(a, before);
            }
            if (status == StagePlay_Status.Clear) Handlers_Guild.Cleared(r);
            if (play["GuildRaidID"] != null) Handlers_Guild.RaidEnd(r, play, refresh);
            if (play["GuildBattleID"] != null) Handlers_Guild.BattleEnd(r, play, status, refresh);
            Handlers_Modes.Ended(r, play, status, refresh);
            // Current_StagePlayID stays: the login sends the last play (laststageplayinfo), which the guild battle screen reads
            refresh["refreshrewardlist"] = rewards;
            refresh["refreshrewardidx"] = play["Reward_Indexes"].DeepClone();
            refresh["refreshstageplayinfo"] = PlayRecord(play);
            refresh["refreshuserinfo"] = a.User.DeepClone();
            return new JObject { ["rewardcount"] = play["Reward_Count"], ["Max_Clear_Tower"] = maxClearTower, ["refreshlist"] = refresh };
        }

        /// <summary>The battle reports its weakest enemy's HP (scenario = value * 3) while it runs; the client discards the reply.</summary>
        [Mode("GET_SCENARIO")]
        static JToken GetScenario(Request r) { return new JObject(); }

        /// <summary>The client's Get_MaxLevelWorldStage: leveling, world and stage in one number.</summary>
        static int Progress(Account a) { return a.Int("Max_Leveling") * 10000 + a.Int("Max_Clear_World") * 100 + a.Int("Max_Clear_Stage"); }

        /// <summary>
        /// The progress each content opens at, as the client locks it: the promotion hall below 4 and the guild below 104
        /// (UIControl_0000_Main), the tour below 6, the colosseum below 8 and the tower below 101 (UIControl_0700_Game_Single_New),
        /// world k's boss while Max_Clear_World is k or less (from world k+1, stage -1).
        /// </summary>
        static readonly Dictionary<OpenPopup_Type, int> Opens = new Dictionary<OpenPopup_Type, int> {
            [OpenPopup_Type.Upgrade] = 4, [OpenPopup_Type.Tour] = 6, [OpenPopup_Type.Colosseum] = 8,
            [OpenPopup_Type.Boss_1] = 99, [OpenPopup_Type.Tower] = 101, [OpenPopup_Type.Guild] = 104,
            [OpenPopup_Type.Boss_2] = 199, [OpenPopup_Type.Boss_3] = 299, [OpenPopup_Type.Boss_4] = 399 };

        /// <summary>A clear that moves the progress past a content's mark keeps that content for the next refresh (HasOpenPopup).</summary>
        static void Opened(Account a, int before)
        {
            int after = Progress(a);
            foreach (var open in Opens)
                if (before < open.Value && after >= open.Value) a.OpenPopup = (int)open.Key;
        }

        /// <summary>Max_Clear_Stage is the last stage cleared in the frontier world (-1: none); past stage 9 the next world opens, past world 5 the next leveling.</summary>
        static void Advance(Account a, int leveling, int world, int stage)
        {
            if (leveling != a.Int("Max_Leveling") || world != a.Int("Max_Clear_World") || stage <= a.Int("Max_Clear_Stage")) return;
            a.Set("Max_Clear_Stage", stage);
            if (stage < 9) return;
            a.Set("Max_Clear_Stage", -1);
            if (world < 5) a.Set("Max_Clear_World", world + 1);
            else
            {
                a.Set("Max_Clear_World", 0);
                a.Set("Max_Leveling", leveling + 1);
            }
        }
    }
}
