// Stand-in for the game server: the mailbox (take one attachment, take a category) and the attendance calendar.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Mail
    {
        /// <summary>The mailbox tabs 1..4 as the client sends them (category = tab - 1, UIControl_0200_Mail.Set_MailList).</summary>
        static bool InCategory(int category, Item_Type type, int itemIndex)
        {
            switch (category)
            {
                case 0: return type == Item_Type.Energy || type == Item_Type.Ticket;
                case 1: return type == Item_Type.Gold || type == Item_Type.Cash || type == Item_Type.FreeCash;
                case 2:
                    if (type == Item_Type.Item) { Item_Type into = ItemType(itemIndex); return into == Item_Type.Hero_Gacha || into == Item_Type.EquipItem_Gacha; }
                    return type == Item_Type.Hero || type == Item_Type.EquipItem;
                case 3:
                    switch (type)
                    {
                        case Item_Type.Gold: case Item_Type.Cash: case Item_Type.Energy: case Item_Type.Ticket: case Item_Type.Item:
                        case Item_Type.Hero: case Item_Type.EquipItem: case Item_Type.FreeCash: return false;
                        default: return true;
                    }
                default: return false;
            }
        }

        static Item_Type ItemType(int itemIndex)
        {
            Data_Item d = Handlers_Item.Tables.List_NormalItemData.FirstOrDefault(x => x.Idx == itemIndex);
            return d == null ? Item_Type.None : d.Type;
        }

        /// <summary>
        /// Gives one mail's attachment to the account and adds what changed to the refresh list.
        /// Returns the new hero's or item's ID (the reply's newidx), 0 for resources.
        /// </summary>
        static int Give(Account a, JObject mail, JObject refresh)
        {
            var type = (Item_Type)(int)mail["PacakageType"];
            int index = (int)mail["ItemIndex"], count = (int)mail["Count"];
            // gems from mail are given, not bought
            if (a.GiveResource(type, count)) return 0;
            switch (type)
            {
                case Item_Type.Hero:
                {
                    JObject hero = a.AddHero(index, 1, 0);
                    Refresh(refresh, "refreshherolist")[hero["ID"].ToString()] = a.HeroRecord(hero);
                    return (int)hero["ID"];
                }
                case Item_Type.EquipItem:
                {
                    JObject item = a.AddItem((int)Item_Type.EquipItem, index, count, Handlers_Item.Tables.List_EquipItemData[index].MinGrade);
                    Refresh(refresh, "refreshitemlist")[item["ID"].ToString()] = a.ItemRecord(item);
                    return (int)item["ID"];
                }
                default:
                    throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the stand-in gives no " + type + " by mail");
            }
        }

        static JObject Refresh(JObject refresh, string key)
        {
            if (refresh[key] == null) refresh[key] = new JObject();
            return (JObject)refresh[key];
        }

        /// <summary>Takes the mails: each leaves the mailbox and reaches the client as taken (Net_Add_Mail drops it).</summary>
        static int Take(Account a, IEnumerable<JObject> mails, JObject refresh)
        {
            int newIdx = 0;
            foreach (JObject mail in mails.ToList())
            {
                newIdx = Give(a, mail, refresh);
                a.Mails.Remove((long)mail["ID"]);
                var taken = (JObject)mail.DeepClone();
                taken["Status"] = (int)Status_TableItem.Getted_Deleted;
                Refresh(refresh, "refreshmaillist")[mail["ID"].ToString()] = taken;
            }
            refresh["refreshuserinfo"] = a.User.DeepClone();
            return newIdx;
        }

        [Mode("SET_MAIL_RECV_REWARD")]
        static JToken SetMailRecvReward(Request r)
        {
            Account a = r.Acc;
            JObject mail;
            if (!a.Mails.TryGetValue((long)r.Json["msgidx"], out mail)) throw new GameError((int)ResultCode.Error_Not_Found_Mail, "no such mail");
            var refresh = new JObject();
            int newIdx = Take(a, new[] { mail }, refresh);
            return new JObject { ["refreshlist"] = refresh, ["newidx"] = newIdx };
        }

        [Mode("SET_MAIL_RECV_REWARD_ALL")]
        static JToken SetMailRecvRewardAll(Request r)
        {
            Account a = r.Acc;
            int category = r.Int("category");
            List<JObject> mails = a.Mails.Values.Where(m => InCategory(category, (Item_Type)(int)m["PacakageType"], (int)m["ItemIndex"])).ToList();
            if (mails.Count == 0) return new JObject { ["refreshlist"] = null };
            var refresh = new JObject();
            Take(a, mails, refresh);
            return new JObject { ["refreshlist"] = refresh };
        }

        // ---- attendance ----------------------------------------------------------------------

        /// <summary>seed.json's attendance_rewards, one a day of the month in turn (PlayData_Calendar_Item without its day).</summary>
        static JObject DayReward(Store s, int day)
        {
            var rows = (JArray)s.Seed["attendance_rewards"];
            var item = (JObject)rows[(day - 1) % rows.Count].DeepClone();
            item["Calendar_Container_Index"] = day;
            return item;
        }

        /// <summary>
        /// The first login of a day: one more day attended this month (a new month starts again at 1);
        /// the day's calendar reward and the VIP level's daily rewards come by mail.
        /// </summary>
        internal static void Attend(Account a, DateTime now)
        {
            bool sameMonth = a.LastLogin.Year == now.Year && a.LastLogin.Month == now.Month;
            int day = sameMonth ? a.Int("AttendanceCount") + 1 : 1;
            a.Set("AttendanceCount", day);
            if (day > DateTime.DaysInMonth(now.Year, now.Month)) return;
            JObject reward = DayReward(a.Store, day);
            a.SendMail("GM", "Attendance", "Day " + day, (int)ResourceUse_Type.Login_Attend_Mail,
                (int)reward["Type"], (int)reward["Item_Index"], (int)reward["Item_Count"], 7);
            foreach (var row in ((JObject)a.Store.Seed["vip"]["vipdailyrewardlist"]).Properties().Select(p => p.Value))
                if ((int)row["Vip_Index"] == a.Int("VIP_Level"))
                    a.SendMail("GM", "VIP", "VIP " + a.Int("VIP_Level"), (int)ResourceUse_Type.Login_Attend_Mail,
                        (int)row["Type"], (int)row["Item_Index"], (int)row["Item_Count"], 1);
        }

        /// <summary>This month's calendar: one container a day, each with its reward.</summary>
        [Mode("GET_DAILY_REWARD_LIST")]
        static JToken GetDailyRewardList(Request r)
        {
            DateTime now = DateTime.Now;
            var days = new JObject();
            var rewards = new JObject();
            for (int day = 1; day <= DateTime.DaysInMonth(now.Year, now.Month); day++)
            {
                days[day.ToString()] = new JObject { ["Idx"] = day };
                rewards[day.ToString()] = DayReward(r.Store, day);
            }
            return new JObject { ["arcntlist"] = days, ["arrewardlist"] = rewards };
        }
    }
}
