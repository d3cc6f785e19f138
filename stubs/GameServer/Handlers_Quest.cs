// Stand-in for the game server: quests (progress from the account, claiming, the Facebook-share claim), payment events and the time sale.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>
    /// Quests come from the game tables (MPData List_QuestCategory / List_QuestData): each container of a
    /// category shows its first sub-quest not yet claimed (a daily one again each day, a weekly one each week),
    /// with the progress its Mission_Type reads from the stored account. A quest's row ID (queststatusidx) is
    /// the account's row in Account.Quests. Payment events (seed pay_events) and the time sale (seed time_sales)
    /// are computed from the gems the account spent (Account.CashSpent) and what it bought.
    /// </summary>
    public static class Handlers_Quest
    {
        /// <summary>Per account: which quest each row shows, the claims, the payment-event terms claimed, the sales bought.</summary>
        class State
        {
            public Dictionary<int, int> RowQuest = new Dictionary<int, int>();
            public List<KeyValuePair<int, DateTime>> Claims = new List<KeyValuePair<int, DateTime>>();
            public HashSet<int> PayEventsClaimed = new HashSet<int>();
            public Dictionary<int, int> SaleBought = new Dictionary<int, int>();
        }

        static readonly ConditionalWeakTable<Account, State> states = new ConditionalWeakTable<Account, State>();

        static State Of(Account a) { return states.GetValue(a, x => new State()); }

        static MPData Tables { get { return Handlers_Item.Tables; } }

        static readonly Dictionary<string, Dictionary<int, string>> texts = new Dictionary<string, Dictionary<int, string>>();

        /// <summary>A line "NNNNN text" of textdata/file (the names and descriptions the CDN hands out) by its Hash.</summary>
        static string Text(Request r, string file, string hash)
        {
            Dictionary<int, string> lines;
            string path = Path.Combine(r.Server.DataDir, "textdata", file);
            lock (texts)
                if (!texts.TryGetValue(path, out lines))
                {
                    lines = new Dictionary<int, string>();
                    foreach (string line in File.ReadAllLines(path))
                        if (line.Length > 6) lines[int.Parse(line.Substring(0, 5))] = line.Substring(6);
                    texts[path] = lines;
                }
            string text;
            return lines.TryGetValue(int.Parse(hash), out text) ? text : "";
        }

        // ---- quests ----------------------------------------------------------------------------

        static DateTime WeekStart(DateTime now) { return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7)); }

        /// <summary>Claims that still count for a quest of this category: today's (daily), this week's (weekly), all (others).</summary>
        static IEnumerable<KeyValuePair<int, DateTime>> Claims(State s, Mission_Category category, DateTime now)
        {
            DateTime since = category == Mission_Category.Daily ? now.Date : category == Mission_Category.Week ? WeekStart(now) : DateTime.MinValue;
            return s.Claims.Where(c => c.Value >= since);
        }

        static Data_Quest_Container Container(Data_Quest q)
        {
            return Tables.List_QuestCategory.SelectMany(c => c.List_QuestContainers).First(c => c.Idx == q.Container_Index);
        }

        /// <summary>What the container's Mission_Type counts, read from the stored account (0 for what the stand-in does not keep).</summary>
        static int Progress(Request r, Account a, Data_Quest_Container c, DateTime now)
        {
            switch (c.Type)
            {
                case Mission_Type.에너지_보내기시도: return a.EnergySent.Values.Count(t => t.Date == now.Date);
                case Mission_Type.퀘스트클리어: return Claims(Of(a), c.Category, now).Count();
                case Mission_Type.용병획득수: return a.Heroes.Count;
                case Mission_Type.클리어_타워: return a.MaxClearTower;
                case Mission_Type.가입유저수: return r.Store.Accounts.Count;
                case Mission_Type.VIP레벨당성: return a.Int("VIP_Level");
                default: return 0;
            }
        }

        static bool IsTimeLimit(Data_Quest q) { return q.End_Time > q.Start_Time; }

        /// <summary>The container's quest shown now: its first sub-quest not claimed (and inside its time, if limited).</summary>
        static Data_Quest Current(State s, Data_Quest_Container c, DateTime now)
        {
            var claimed = new HashSet<int>(Claims(s, c.Category, now).Select(x => x.Key));
            foreach (int idx in c.List_SubQuests)
            {
                Data_Quest q = Tables.Get_QuestData(idx);
                if (q == null || claimed.Contains(idx)) continue;
                if (IsTimeLimit(q) && (now < q.Start_Time || now > q.End_Time)) continue;
                return q;
            }
            return null;
        }

        /// <summary>A quest row as GET_QUEST_STATUS_LIST / refreshquestlist send it (TableItem_Quest).</summary>
        static JObject Record(Request r, Account a, int id, Data_Quest q, DateTime now)
        {
            Data_Quest_Container c = Container(q);
            int progress = Progress(r, a, c, now);
            return new JObject { ["ID"] = id, ["UserID"] = a.UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                ["Title"] = Text(r, "TextData_Name.txt", q.Hash), ["Description"] = Text(r, "TextData_Description.txt", q.Hash),
                ["Category"] = (int)c.Category, ["QuestStatus"] = (int)(progress >= q.Target_Count ? Quest_Status.Complete : Quest_Status.Process),
                ["Target_Count"] = q.Target_Count, ["Progress_Count"] = progress, ["Reward_Type"] = (int)q.Reward_Type,
                ["Reward_Payment_Type"] = (int)q.Reward_Payment_Type, ["Reward_ItemIndex"] = q.Reward_ItemIndex, ["Reward_Count"] = q.Reward_Count,
                ["IsTimeLimit"] = IsTimeLimit(q), ["End_Time"] = Server.Time(q.End_Time) };
        }

        /// <summary>Brings Account.Quests up to date (a row keeps its ID while it shows the same quest); returns the rows that left.</summary>
        static List<JObject> Update(Request r, Account a)
        {
            State s = Of(a);
            DateTime now = DateTime.Now;
            var rows = new SortedDictionary<int, JObject>();
            foreach (Data_Quest_Container c in Tables.List_QuestCategory.SelectMany(x => x.List_QuestContainers))
            {
                Data_Quest q = Current(s, c, now);
                if (q == null) continue;
                int id = a.Quests.Keys.FirstOrDefault(k => s.RowQuest.ContainsKey(k) && s.RowQuest[k] == q.Idx);
                if (id == 0) id = r.Store.NewId();
                s.RowQuest[id] = q.Idx;
                rows[id] = Record(r, a, id, q, now);
            }
            var gone = new List<JObject>();
            foreach (var old in a.Quests.Where(x => !rows.ContainsKey(x.Key)))
            {
                var row = (JObject)old.Value.DeepClone();
                row["Status"] = (int)Status_TableItem.Getted_Deleted;
                gone.Add(row);
                s.RowQuest.Remove(old.Key);
            }
            a.Quests.Clear();
            foreach (var row in rows) a.Quests[row.Key] = row.Value;
            return gone;
        }

        [Mode("GET_QUEST_STATUS_LIST")]
        static JToken GetQuestStatusList(Request r)
        {
            Update(r, r.Acc);
            return Handlers_Start.Keyed(r.Acc.Quests);
        }

        static readonly Dictionary<Mission_Category, ResourceUse_Type> QuestMail = new Dictionary<Mission_Category, ResourceUse_Type>
        {
            { Mission_Category.Event, ResourceUse_Type.Event_Quest_Mail }, { Mission_Category.Daily, ResourceUse_Type.Daily_Quest_Mail },
            { Mission_Category.Week, ResourceUse_Type.Week_Quest_Mail }, { Mission_Category.Total, ResourceUse_Type.Continuos_Quest_Mail },
            { Mission_Category.Server, ResourceUse_Type.Server_Quest_Mail },
        };

        /// <summary>
        /// Claims a finished quest: its reward (twice over when shared on Facebook) goes to the account at once or
        /// by mail as the quest's Reward_Payment_Type says; the claimed row leaves the list and the next one shows.
        /// </summary>
        static JToken Claim(Request r, bool facebook)
        {
            Account a = r.Acc;
            State s = Of(a);
            int id = r.Int("queststatusidx");
            Update(r, a);
            JObject row;
            if (!a.Quests.TryGetValue(id, out row)) throw new GameError((int)ResultCode.Error_Not_Found_Reward, "There is no such quest.");
            if ((int)row["Progress_Count"] < (int)row["Target_Count"]) throw new GameError((int)ResultCode.Error_Not_Found_Reward, "The quest is not finished.");
            Data_Quest q = Tables.Get_QuestData(s.RowQuest[id]);
            s.Claims.Add(new KeyValuePair<int, DateTime>(q.Idx, DateTime.Now));

            var refresh = new JObject();
            int count = facebook ? q.Reward_Count * 2 : q.Reward_Count;
            if (q.Reward_Payment_Type == Reward_Payment_Type.즉시)
                Give(a, q.Reward_Type, q.Reward_ItemIndex, count, refresh);
            else
            {
                JObject mail = a.SendMail("GM", (string)row["Title"], (string)row["Description"], (int)QuestMail[Container(q).Category],
                    (int)q.Reward_Type, q.Reward_ItemIndex, count, q.Reward_Payment_Type == Reward_Payment_Type.일일우편함 ? 1 : 7);
                refresh["refreshmaillist"] = new JObject { [mail["ID"].ToString()] = mail.DeepClone() };
            }
            var quests = new JObject();
            foreach (JObject gone in Update(r, a)) quests[gone["ID"].ToString()] = gone;
            foreach (var kv in a.Quests) quests[kv.Key.ToString()] = kv.Value.DeepClone();
            refresh["refreshquestlist"] = quests;
            refresh["refreshuserinfo"] = a.User.DeepClone();
            return new JObject { ["refreshlist"] = refresh };
        }

        [Mode("SET_QUEST_RECV_REWARD")]
        static JToken QuestRecvReward(Request r) { return Claim(r, false); }

        /// <summary>The claim after a Facebook share (tab 3): only sent once the platform reported the share done.</summary>
        [Mode("SET_QUEST_RECV_REWARD_FACEBOOK")]
        static JToken QuestRecvRewardFacebook(Request r) { return Claim(r, true); }

        /// <summary>Goods given at once (quest rewards paid at once, time-sale goods), with the hero or item for the refresh list.</summary>
        static void Give(Account a, Item_Type type, int index, int count, JObject refresh)
        {
            if (type == Item_Type.Hero)
            {
                for (int i = 0; i < count; i++)
                {
                    JObject hero = a.AddHero(index, 1, 0);
                    List(refresh, "refreshherolist")[hero["ID"].ToString()] = a.HeroRecord(hero);
                }
            }
            else if (!a.GiveResource(type, count))    // given, not bought: free gems
                throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "The stand-in cannot give " + type + ".");
            refresh["refreshuserinfo"] = a.User.DeepClone();
        }

        static JObject List(JObject refresh, string key)
        {
            if (refresh[key] == null) refresh[key] = new JObject();
            return (JObject)refresh[key];
        }

        // ---- payment events ----------------------------------------------------------------------

        /// <summary>The rows of a seed section (its "_about" aside) whose dates hold now.</summary>
        static IEnumerable<KeyValuePair<string, JToken>> Rows(Request r, string section, string start, string end, DateTime now)
        {
            foreach (var p in (JObject)r.Store.Seed[section])
                if (p.Key != "_about" && DateTime.Parse((string)p.Value[start]) <= now && now <= DateTime.Parse((string)p.Value[end]))
                    yield return new KeyValuePair<string, JToken>(p.Key, p.Value);
        }

        static IEnumerable<KeyValuePair<string, JToken>> PayEventRows(Request r, DateTime now) { return Rows(r, "pay_events", "startDate", "endDate", now); }

        /// <summary>The spends a term counts (gems inside its dates; real-money payments are not kept) and whether they meet it.</summary>
        static int Cost(Account a, JToken row, out bool met)
        {
            DateTime from = DateTime.Parse((string)row["startDate"]), to = DateTime.Parse((string)row["endDate"]);
            List<int> spends = (int)row["payEventItem"] == (int)Item_Type.Cash
                ? a.CashSpent.Where(x => x.Key >= from && x.Key <= to).Select(x => x.Value).ToList() : new List<int>();
            int min = (int)row["minCost"], max = (int)row["maxCost"];
            if ((int)row["payEventType"] == 1)
            {
                met = spends.Any(x => x >= min && x <= max);
                return spends.Count == 0 ? 0 : spends.Max();
            }
            met = spends.Sum() >= min;
            return spends.Sum();
        }

        [Mode("GET_PAYEVENT_LIST")]
        static JToken GetPayEventList(Request r)
        {
            Account a = r.Acc;
            var list = new JObject();
            foreach (var p in PayEventRows(r, DateTime.Now))
            {
                bool met;
                var row = (JObject)p.Value.DeepClone();
                row["cost"] = Cost(a, p.Value, out met);
                row["isobtainable"] = Of(a).PayEventsClaimed.Contains((int)row["payEventID"]) ? 2 : met ? 1 : 0;
                list[p.Key] = row;
            }
            return list;
        }

        /// <summary>A term's rewards by mail; refused (retCode -1 no such term, -2 not met yet, -3 already taken) with the code the client shows.</summary>
        [Mode("SET_PAYEVENT_REWARD")]
        static JToken SetPayEventReward(Request r)
        {
            Account a = r.Acc;
            int id = r.Int("payeventid");
            List<JToken> rows = PayEventRows(r, DateTime.Now).Select(p => p.Value).Where(x => (int)x["payEventID"] == id).ToList();
            bool met = false;
            int code = rows.Count == 0 ? -1 : Of(a).PayEventsClaimed.Contains(id) ? -3 : 1;
            if (code > 0) Cost(a, rows[0], out met);
            if (code > 0 && !met) code = -2;
            if (code < 0) return new JObject { ["retCode"] = code, ["payEventID"] = id, ["data"] = null };

            Of(a).PayEventsClaimed.Add(id);
            var mails = new JObject();
            foreach (JToken row in rows.Where(x => (int)x["itemCount"] > 0))
            {
                JObject mail = a.SendMail("GM", (string)row["title"], (string)row["desc1"], (int)ResourceUse_Type.Other_Event_Mail,
                    (int)row["itemType"], (int)row["itemIndex"], (int)row["itemCount"], 7);
                mails[mail["ID"].ToString()] = mail.DeepClone();
            }
            return new JObject { ["retCode"] = 1, ["payEventID"] = id, ["data"] = new JObject { ["refreshlist"] = new JObject { ["refreshmaillist"] = mails } } };
        }

        // ---- the time sale -------------------------------------------------------------------------

        [Mode("GET_SALE_EVENT_LIST")]
        static JToken GetSaleEventList(Request r)
        {
            Account a = r.Acc;
            DateTime now = DateTime.Now;
            var list = new JObject();
            foreach (var p in Rows(r, "time_sales", "StartTime", "EndTime", now))
            {
                var row = (JObject)p.Value.DeepClone();
                row.Remove("StartTime");
                row.Remove("EndTime");
                int bought;
                Of(a).SaleBought.TryGetValue((int)row["tbltimesaleIdx"], out bought);
                row["remain_mi"] = (int)(DateTime.Parse((string)p.Value["EndTime"]) - now).TotalMinutes;
                row["buyCnt"] = bought;
                row["isBuy"] = bought > 0 ? 1 : 0;
                list[p.Key] = row;
            }
            return new JObject { ["saleItemList"] = list };
        }

        /// <summary>Buys a sale's goods for its deal price in gems (free ones first), up to maxbuyCnt times.</summary>
        [Mode("SET_BUY_SALE_EVENT_ITEM")]
        static JToken BuySaleEventItem(Request r)
        {
            Account a = r.Acc;
            int idx = r.Int("timesaleidx");
            JToken sale = Rows(r, "time_sales", "StartTime", "EndTime", DateTime.Now).Select(p => p.Value).FirstOrDefault(x => (int)x["tbltimesaleIdx"] == idx);
            if (sale == null) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "This sale is over.");
            int bought;
            Of(a).SaleBought.TryGetValue(idx, out bought);
            if (bought >= (int)sale["maxbuyCnt"]) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "This sale is sold out.");
            int deal = (int)sale["deal"];
            a.SpendCash(deal);
            Of(a).SaleBought[idx] = bought + 1;
            var refresh = new JObject();
            Give(a, (Item_Type)(int)sale["packageType"], (int)sale["itemIdx"], (int)sale["cnt"], refresh);
            return new JObject { ["refreshlist"] = refresh };
        }
    }
}
