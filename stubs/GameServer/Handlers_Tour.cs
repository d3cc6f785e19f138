// Stand-in for the game server: the tour (a hero sent exploring in a slot, its reward collected when the time is over).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Tour
    {
        /// <summary>Slots there are (UIItem_Tour: four, each with its own land).</summary>
        const int Slots = 4;

        /// <summary>The value of the account's VIP level's benefit of that type (vip.vipinfolist), else 0.</summary>
        static int VipBenefit(Account a, Item_Type type)
        {
            foreach (var p in (JObject)a.Store.Seed["vip"]["vipinfolist"])
                if ((int)p.Value["Vip_Index"] == a.Int("VIP_Level") && (int)p.Value["Type"] == (int)type) return (int)p.Value["Item_Count"];
            return 0;
        }

        /// <summary>Slots open: the account's Max_Tour and its VIP level's VIP_SearchCapAdd.</summary>
        static int Open(Account a) { return Math.Min(Slots, a.Int("Max_Tour") + VipBenefit(a, Item_Type.VIP_SearchCapAdd)); }

        /// <summary>The account's tour records, an idle one made for each open slot (ID = slot); a tour past its end is Ready_Reward.</summary>
        static IEnumerable<JObject> Tours(Account a, DateTime now)
        {
            for (int slot = 0; slot < Open(a); slot++)
            {
                JObject t;
                if (!a.Tours.TryGetValue(slot, out t))
                    a.Tours[slot] = t = new JObject { ["ID"] = slot, ["UserID"] = a.UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                        ["Tour_Index"] = slot, ["TourStatus"] = (int)Tour_Status.None, ["HeroId"] = -1, ["Tour_HeroID"] = -1,
                        ["Start_Time"] = Server.Time(new DateTime(1980, 1, 1)), ["End_Time"] = Server.Time(new DateTime(1980, 1, 1)),
                        ["List_Rewards"] = new JArray(), ["Hero_Exp"] = 0 };
                if ((int)t["TourStatus"] == (int)Tour_Status.Process && DateTime.Parse((string)t["End_Time"]) <= now)
                    t["TourStatus"] = (int)Tour_Status.Ready_Reward;
                yield return t;
            }
        }

        static JObject Keyed(IEnumerable<JObject> tours)
        {
            var o = new JObject();
            foreach (JObject t in tours) o[t["ID"].ToString()] = t.DeepClone();
            return o;
        }

        /// <summary>A tour whose reward waits (login and refresh send it as HasCompletedTour).</summary>
        internal static bool HasCompleted(Account a, DateTime now) { return Tours(a, now).ToList().Any(t => (int)t["TourStatus"] == (int)Tour_Status.Ready_Reward); }

        static JObject Slot(Account a, int slot, DateTime now)
        {
            JObject t = Tours(a, now).ToList().FirstOrDefault(x => (int)x["ID"] == slot);
            if (t == null) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "tour slot not open");
            return t;
        }

        /// <summary>탐험목록: the open slots with their tours.</summary>
        [Mode("GET_EXPLORE_LIST")]
        static JToken GetExploreList(Request r) { return Keyed(Tours(r.Acc, r.Server.Now).ToList()); }

        /// <summary>
        /// 탐험시작: the hero leaves for the slot's land for Tour_Minute less the VIP level's
        /// VIP_SearchTimeDis minutes, for its grade times Tour_Grade_Cost gold (UIItem_Tour shows both).
        /// </summary>
        [Mode("SET_START_EXPLORE")]
        static JToken StartExplore(Request r)
        {
            Account a = r.Acc;
            DateTime now = r.Server.Now;
            JObject tour = Slot(a, r.Int("slot"), now);
            if ((int)tour["TourStatus"] != (int)Tour_Status.None && (int)tour["TourStatus"] != (int)Tour_Status.Getted_Reward)
                throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the tour slot is busy");
            JObject hero;
            if (!a.Heroes.TryGetValue(r.Int("heroidx"), out hero)) throw new GameError((int)ResultCode.Error_Not_Found_Hero, "no such hero");
            if ((int)hero["Status"] == (int)Status_TableItem.JobProcessing) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the hero is on a tour");
            int cost = Handlers_Item.Tables.Get_UnitData((int)hero["Hero_Index"]).Grade * r.Store.ServerInt("Tour_Grade_Cost");
            if (a.Int("Gold") < cost) throw new GameError((int)ResultCode.Error_Not_Enough_Gold, "not enough gold");

            a.Set("Gold", a.Int("Gold") - cost);
            hero["Status"] = (int)Status_TableItem.JobProcessing;
            int minutes = r.Store.ServerInt("Tour_Minute") - VipBenefit(a, Item_Type.VIP_SearchTimeDis);
            tour["TourStatus"] = (int)Tour_Status.Process;
            tour["HeroId"] = hero["ID"];
            tour["Tour_HeroID"] = hero["Hero_Index"];
            tour["Start_Time"] = Server.Time(now);
            tour["End_Time"] = Server.Time(now.AddMinutes(minutes));
            tour["List_Rewards"] = new JArray();
            tour["Hero_Exp"] = 0;
            return new JObject { ["refreshlist"] = new JObject { ["refreshexplorelist"] = Keyed(new[] { tour }),
                ["refreshherolist"] = new JObject { [hero["ID"].ToString()] = a.HeroRecord(hero) }, ["refreshuserinfo"] = a.User.DeepClone() } };
        }

        /// <summary>
        /// 탐험종료: once the time is over the slot's rewards (seed.json tour_rewards) are granted,
        /// experience to the hero that went, and the hero is free again.
        /// </summary>
        [Mode("SET_END_EXPLORE")]
        static JToken EndExplore(Request r)
        {
            Account a = r.Acc;
            JObject tour = Slot(a, r.Int("slot"), r.Server.Now);
            if ((int)tour["TourStatus"] != (int)Tour_Status.Ready_Reward)
                throw new GameError((int)ResultCode.Error_Not_Found_Reward, "the tour is not over");
            JObject hero;
            a.Heroes.TryGetValue((int)tour["HeroId"], out hero);

            var heroes = new JObject();
            var items = new JObject();
            var rewards = new JObject();
            var ids = new JArray();
            foreach (JObject row in (JArray)r.Store.Seed["tour_rewards"][tour["ID"].ToString()])
            {
                var type = (Item_Type)(int)row["Type"];
                int index = (int)row["Item_Index"], count = (int)row["Count"];
                string title = type.ToString();
                if (type == Item_Type.Hero_Exp && hero != null)
                {
                    hero["TotalExp"] = (int)hero["TotalExp"] + count;
                    hero["Hero_Level"] = Handlers_Stage.LevelOf(r.Store, Handlers_Item.Tables.Get_UnitData((int)hero["Hero_Index"]).Grade, (int)hero["TotalExp"]);
                    tour["Hero_Exp"] = count;
                }
                else if (type == Item_Type.Hero)
                {
                    JObject got = a.AddHero(index, 1, 0);
                    heroes[got["ID"].ToString()] = a.HeroRecord(got);
                }
                else if (type == Item_Type.EquipItem)
                {
                    Data_EquipItem data = Handlers_Item.Tables.List_EquipItemData[index];
                    JObject got = a.AddItem((int)Item_Type.EquipItem, index, 1, data.MinGrade);
                    items[got["ID"].ToString()] = a.ItemRecord(got);
                    title = data.Name;
                }
                else if (type == Item_Type.Gold) a.Set("Gold", a.Int("Gold") + count);
                int id = r.Store.NewId();
                rewards[id.ToString()] = new JObject { ["ID"] = id, ["Status"] = (int)Status_TableItem.Enable, ["Title"] = title,
                    ["PackageType"] = (int)type, ["PaymentType"] = (int)Reward_Payment_Type.즉시, ["ItemID"] = index, ["ValueCount"] = count };
                ids.Add(id);
            }
            if (hero != null)
            {
                hero["Status"] = (int)Status_TableItem.Enable;
                heroes[hero["ID"].ToString()] = a.HeroRecord(hero);
            }
            tour["TourStatus"] = (int)Tour_Status.Getted_Reward;
            tour["List_Rewards"] = ids;
            tour["End_Time"] = Server.Time(r.Server.Now);   // 보상 받은 시간 (PlayData_Tour.End_Time)

            var refresh = new JObject { ["refreshrewardlist"] = rewards, ["refreshexplorelist"] = Keyed(new[] { tour }),
                ["refreshherolist"] = heroes, ["refreshuserinfo"] = a.User.DeepClone() };
            if (items.Count > 0) refresh["refreshitemlist"] = items;
            return new JObject { ["refreshlist"] = refresh };
        }
    }
}
