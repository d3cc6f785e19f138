// Stand-in for the game server: the in-memory account store, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    /// <summary>Every account, and the server-wide data of seed.json (tables, notices, rewards).</summary>
    public class Store
    {
        public JObject Seed;
        public Dictionary<int, Account> Accounts = new Dictionary<int, Account>();
        public Dictionary<int, JObject> Guilds = new Dictionary<int, JObject>();   // PlayData_GuildInfo by ID, with the rows Handlers_Guild keeps
        Dictionary<string, Account> byUuid = new Dictionary<string, Account>();
        int nextUserIdx = 1;
        int nextRowId = 1001;

        public Store(JObject seed) { Seed = seed; }

        /// <summary>A new row id (hero, team, item, mail, stage play...), unique as in one database.</summary>
        public int NewId() { return nextRowId++; }

        public Account ById(int useridx) { Account a; return Accounts.TryGetValue(useridx, out a) ? a : null; }
        public Account ByUuid(string uuid) { Account a; return uuid != null && byUuid.TryGetValue(uuid, out a) ? a : null; }

        /// <summary>Forgets the account (SET_UNREG_USER): its device's next login makes a new one.</summary>
        public void Remove(Account a)
        {
            Accounts.Remove(a.UserIdx);
            if (a.Uuid != null) byUuid.Remove(a.Uuid);
            // its friendships and friend requests end with it
            foreach (Account o in Accounts.Values) { o.FriendIds.Remove(a.UserIdx); o.InviteIds.Remove(a.UserIdx); o.RequestIds.Remove(a.UserIdx); }
        }

        /// <summary>seed.json's server_value section: the Server_Data fields.</summary>
        public int ServerInt(string field) { return (int)Seed["server_value"][field]; }

        /// <summary>A new account from seed.json's "account" section.</summary>
        public Account Create(string uuid)
        {
            JObject s = (JObject)Seed["account"];
            var a = new Account { Store = this, UserIdx = nextUserIdx++, Uuid = uuid, Created = DateTime.Now };
            a.User = (JObject)s["user"].DeepClone();
            a.User["ID"] = a.UserIdx;
            a.User["UserID"] = a.UserIdx;
            a.User["Status"] = (int)Status_TableItem.Enable;
            a.User["IsNickSetting"] = ((string)a.User["UserName"]).Length > 0;

            var heroIds = new List<int>();
            foreach (JObject h in s["heroes"])
            {
                JObject hero = a.AddHero((int)h["Hero_Index"], (int)h["Hero_Level"], (int)h["TotalExp"]);
                foreach (string f in new[] { "Force_Count", "Special_Force_Count", "Force_Chance" })
                    if (h[f] != null) hero[f] = h[f];   // a forced hero (optional in the seed)
                heroIds.Add((int)hero["ID"]);
            }

            var teamIds = new List<int>();
            foreach (JObject t in s["teams"])
            {
                int id = NewId();
                // heroidlist in the seed counts positions in "heroes"; -1 = empty slot
                var list = new JArray(((JArray)t["heroidlist"]).Select(p => (int)p < 0 ? -1 : heroIds[(int)p]));
                a.Teams[id] = new JObject { ["ID"] = id, ["UserID"] = a.UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                    ["TeamName"] = t["TeamName"], ["heroidlist"] = list };
                teamIds.Add(id);
            }
            a.User["Current_HeroTeamID"] = teamIds[(int)s["current_team"]];

            foreach (JObject i in s["items"])
            {
                JObject item = a.AddItem((int)i["Type"], (int)i["Item_Index"], (int)i["Count"], (int)i["Grade"]);
                int hero = (int)i["hero"];   // position in "heroes", -1 = not equipped
                if (hero >= 0)
                {
                    item["HeroID"] = heroIds[hero];
                    item["Equiped_Index"] = i["Equiped_Index"];
                }
            }

            foreach (JObject m in s["mails"])
                a.SendMail((string)m["Send_UserName"], (string)m["Title"], (string)m["Description"], (int)m["UseType"],
                    (int)m["PacakageType"], (int)m["ItemIndex"], (int)m["Count"], (int)m["SaveDays"]);

            a.MaxClearTower = (int)s["Max_Clear_Tower"];
            a.BurnPoint = (int)s["burn_point"];
            a.LeftDailyDungeonPlay = ServerInt("Max_DailyDungenPlay");
            a.LastEnergyTime = a.LastTicketTime = DateTime.Now;

            Accounts[a.UserIdx] = a;
            if (uuid != null) byUuid[uuid] = a;
            return a;
        }
    }

    /// <summary>One player's stored state. Records are kept in the JSON shape the client parses
    /// (reference/protocol_records.md), keyed by their ID.</summary>
    public class Account
    {
        public Store Store;
        public int UserIdx;
        public string Uuid;
        public string PKey;                  // session key handed out at GET_LOGIN_INFO
        public DateTime Created, LastLogin = DateTime.MinValue;
        public int LoginsToday;
        public DateTime LastEnergyTime, LastTicketTime;
        public int MaxClearTower;
        public int BurnPoint;                // world-ranking points (GET_BURN_LIST totalPoint)
        public int LeftDailyDungeonPlay;
        public int OpenPopup = -1;           // OpenPopup_Type a clear opened, for the next GET_REFRESH_LIST (-2: reported, the next one clears it)

        public JObject User;                 // TableItem_User fields
        public SortedDictionary<int, JObject> Heroes = new SortedDictionary<int, JObject>();
        public SortedDictionary<int, JObject> Teams = new SortedDictionary<int, JObject>();
        public SortedDictionary<int, JObject> Items = new SortedDictionary<int, JObject>();
        public SortedDictionary<long, JObject> Mails = new SortedDictionary<long, JObject>();
        public SortedDictionary<int, JObject> Quests = new SortedDictionary<int, JObject>();
        public SortedDictionary<int, JObject> StagePlays = new SortedDictionary<int, JObject>();
        public SortedDictionary<int, JObject> Tours = new SortedDictionary<int, JObject>();        // TableItem_Tour by slot (Handlers_Tour)
        public SortedSet<int> FriendIds = new SortedSet<int>();
        public SortedSet<int> InviteIds = new SortedSet<int>();    // GET_FRIEND_REQUEST_ARR invitelist
        public SortedSet<int> RequestIds = new SortedSet<int>();   // GET_FRIEND_REQUEST_ARR requestlist
        public Dictionary<int, DateTime> EnergySent = new Dictionary<int, DateTime>();   // friend's useridx → when energy was last sent (SET_ENERGY_SEND)
        public Dictionary<int, int> TimeAttackBest = new Dictionary<int, int>();   // time-attack stage → best clear time in ms (Handlers_Modes)
        public Dictionary<int, DateTime> RentedUntil = new Dictionary<int, DateTime>();   // friend's useridx → until when the boss raid has their team (Handlers_Modes)
        public SortedSet<int> OwnedHeroIndexes = new SortedSet<int>();   // every Hero_Index ever owned (illustrated book)
        public List<KeyValuePair<DateTime, int>> CashSpent = new List<KeyValuePair<DateTime, int>>();   // gems spent: when, how many (payment events)

        public int Int(string field) { return (int)User[field]; }
        public void Set(string field, int value) { User[field] = value; }

        /// <summary>Gives a resource that is a user field (gems given are free gems); false for any other type.</summary>
        public bool GiveResource(Item_Type type, int count)
        {
            switch (type)
            {
                case Item_Type.Gold: Set("Gold", Int("Gold") + count); return true;
                case Item_Type.Cash:
                case Item_Type.FreeCash:
                    Set("Cash", Int("Cash") + count);
                    Set("FreeCash", Int("FreeCash") + count);
                    return true;
                case Item_Type.Energy: Set("LeftEnergy", Int("LeftEnergy") + count); return true;
                case Item_Type.Ticket: Set("LeftTicket", Int("LeftTicket") + count); return true;
                case Item_Type.Honor: Set("HonorPoint", Int("HonorPoint") + count); return true;
                default: return false;
            }
        }

        /// <summary>Spends gems, free ones first, and logs the spending (payment events count it).</summary>
        public void SpendCash(int cost)
        {
            if (Int("Cash") < cost) throw new GameError((int)ResultCode.Error_Not_Enough_Cash, "Not enough gems.");
            int free = Math.Min(cost, Int("FreeCash"));
            Set("FreeCash", Int("FreeCash") - free);
            Set("ChargedCash", Int("ChargedCash") - (cost - free));
            Set("Cash", Int("Cash") - cost);
            CashSpent.Add(new KeyValuePair<DateTime, int>(DateTime.Now, cost));
        }
        public string Name { get { return (string)User["UserName"]; } }

        public JObject AddHero(int heroIndex, int level, int totalExp)
        {
            int id = Store.NewId();
            var h = new JObject { ["ID"] = id, ["UserID"] = UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                ["Hero_Index"] = heroIndex, ["Inventory_Index"] = Heroes.Count, ["Hero_Level"] = level,
                ["Force_Count"] = 0, ["Special_Force_Count"] = 0, ["Force_Chance"] = 0, ["TotalExp"] = totalExp };
            Heroes[id] = h;
            OwnedHeroIndexes.Add(heroIndex);
            return h;
        }

        public JObject AddItem(int type, int itemIndex, int count, int grade)
        {
            int id = Store.NewId();
            var i = new JObject { ["ID"] = id, ["Status"] = (int)Status_TableItem.Enable, ["Type"] = type,
                ["Inventory_Index"] = Items.Count, ["Item_Index"] = itemIndex, ["Count"] = count, ["UserID"] = UserIdx,
                ["HeroID"] = -1, ["Equiped_Index"] = -1, ["Force_Count"] = 0, ["Grade"] = grade };
            if (type == (int)Item_Type.EquipItem) i["optioninfolist"] = Handlers_Item.NewOptions(this, i);
            Items[id] = i;
            return i;
        }

        public JObject SendMail(string from, string title, string text, int useType, int packageType, int itemIndex, int count, int saveDays)
        {
            long id = Store.NewId();
            var m = new JObject { ["ID"] = id, ["Send_UserID"] = 0, ["UserID"] = UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                ["CreateTime"] = Server.Time(DateTime.Now), ["Send_UserName"] = from, ["Title"] = title, ["Description"] = text,
                ["UseType"] = useType, ["PacakageType"] = packageType, ["ItemIndex"] = itemIndex, ["Count"] = count, ["SaveDays"] = saveDays };
            Mails[id] = m;
            return m;
        }

        /// <summary>A hero as GET_HERO_LIST / refreshherolist send it: equipped item ids by slot, team flag.</summary>
        public JObject HeroRecord(JObject hero)
        {
            var r = (JObject)hero.DeepClone();
            int id = (int)hero["ID"];
            var slots = new int[] { -1, -1, -1, -1 };
            foreach (JObject i in Items.Values)
                if ((int)i["HeroID"] == id && (int)i["Equiped_Index"] >= 0 && (int)i["Equiped_Index"] < slots.Length)
                    slots[(int)i["Equiped_Index"]] = (int)i["ID"];
            r["IsTeamSettingInt"] = Teams.Values.Any(t => t["heroidlist"].Any(x => (int)x == id)) ? 1 : 0;
            r["itemidxlist"] = new JArray(slots);
            r["itemlist"] = null;
            return r;
        }

        /// <summary>An item as GET_ITEM_LIST / refreshitemlist send it, with its options (equipment) or null.</summary>
        public JObject ItemRecord(JObject item)
        {
            var r = (JObject)item.DeepClone();
            r["optioninfolist"] = item["optioninfolist"]?.DeepClone();
            return r;
        }

        /// <summary>This account as another player sees it in a friend list (TableItem_Friend).</summary>
        public JObject FriendRecord(Friend_Status status)
        {
            return new JObject { ["ID"] = UserIdx, ["UserID"] = UserIdx, ["Status"] = (int)Status_TableItem.Enable, ["UUID"] = Uuid,
                ["User_Name"] = Name, ["ImageURL"] = User["ImageURL"], ["Tower_Floor"] = MaxClearTower, ["Guild_Name"] = "",
                ["Leader_Hero_Index"] = LeaderHeroIndex, ["PVP_Continuos_Win_Count"] = User["PVP_Continuos_Win_Count"],
                ["PVP_Rank"] = User["PVP_Rank"], ["PVP_Point"] = User["PVP_Point"], ["FriendStatus"] = (int)status,
                ["Last_LoginTime"] = Server.Time(LastLogin == DateTime.MinValue ? Created : LastLogin) };
        }

        /// <summary>The first hero of the current team (the leader shown in rankings), or -1.</summary>
        public int LeaderHeroIndex
        {
            get
            {
                JObject team;
                if (!Teams.TryGetValue(Int("Current_HeroTeamID"), out team)) return -1;
                foreach (JToken id in team["heroidlist"])
                    if ((int)id > 0 && Heroes.ContainsKey((int)id)) return (int)Heroes[(int)id]["Hero_Index"];
                return -1;
            }
        }

        /// <summary>Energy and tickets come back one per Charge_*_Time seconds up to their maximum.</summary>
        public void Charge(DateTime now)
        {
            LastEnergyTime = Charge("LeftEnergy", "Max_Energy", LastEnergyTime, Store.ServerInt("Charge_Energy_Time"), now);
            LastTicketTime = Charge("LeftTicket", "Max_Ticket", LastTicketTime, Store.ServerInt("Charge_Ticket_Time"), now);
        }

        DateTime Charge(string left, string max, DateTime last, int seconds, DateTime now)
        {
            if (Int(left) >= Int(max)) return now;
            int n = (int)((now - last).TotalSeconds / seconds);
            if (n <= 0) return last;
            Set(left, Math.Min(Int(max), Int(left) + n));
            return Int(left) >= Int(max) ? now : last.AddSeconds(n * (double)seconds);
        }
    }
}
