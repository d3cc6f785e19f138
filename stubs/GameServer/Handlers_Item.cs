// Stand-in for the game server: equipment items (options from the game tables, equip/release, sell, upgrade).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Item
    {
        public const int MaxForce = 10;   // UIControl_Item_UpgradeView: upgrades only below 10

        static MPData s_Tables;

        /// <summary>The game tables the client ships (src/Resources/MPData.json, copied beside the server).</summary>
        internal static MPData Tables
        {
            get
            {
                if (s_Tables == null)
                    s_Tables = JsonConvert.DeserializeObject<MPData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "MPData.json")));
                return s_Tables;
            }
        }

        // ---- options -------------------------------------------------------------------------

        /// <summary>
        /// A new equipment item's options (TableItem_EquipOption records keyed by their ID): first the
        /// main option of its Data_EquipItem.Default_Option, then grade-1 more of its
        /// List_EquipCreateOptions rows in table order; each value is its Min..Max range at the
        /// item's place in MinGrade..MaxGrade.
        /// </summary>
        internal static JObject NewOptions(Account a, JObject item)
        {
            Data_EquipItem data = Tables.List_EquipItemData[(int)item["Item_Index"]];
            int grade = (int)item["Grade"];
            float place = data.MaxGrade > data.MinGrade ? (float)(grade - data.MinGrade) / (data.MaxGrade - data.MinGrade) : 1f;
            var rows = new List<Create_Item_OptionData> { data.Default_Option };
            rows.AddRange(Tables.Get_ListEquipCreateOptions(data.Idx).Take(Math.Max(0, grade - 1)));
            var options = new JObject();
            foreach (Create_Item_OptionData row in rows)
            {
                int id = a.Store.NewId();
                options[id.ToString()] = new JObject { ["ID"] = id, ["UserID"] = a.UserIdx, ["Status"] = (int)Status_TableItem.Enable,
                    ["ItemID"] = item["ID"], ["mOption"] = (int)row.Type, ["mOperation"] = (int)row.Operiation,
                    ["Value"] = (float)Math.Round(row.MinValue + (row.MaxValue - row.MinValue) * place, 4) };
            }
            return options;
        }

        // ---- helpers -------------------------------------------------------------------------

        static JObject MyItem(Account a, int id)
        {
            JObject item;
            if (!a.Items.TryGetValue(id, out item)) throw new GameError((int)ResultCode.Error_Not_My_DBItem, "no such item");
            return item;
        }

        static JObject MyHero(Account a, int id)
        {
            JObject hero;
            if (!a.Heroes.TryGetValue(id, out hero)) throw new GameError((int)ResultCode.Error_Not_Found_Hero, "no such hero");
            return hero;
        }

        /// <summary>The hero slot (Equip_Parts) an item goes to, as the client's Util.Get_EquipParts_Index.</summary>
        static int Slot(JObject item) { return Util.Get_Int_EquipType(Tables.List_EquipItemData[(int)item["Item_Index"]].EquipType); }

        /// <summary>Takes items away from the account; the refreshitemlist entries carry the record with its new status.</summary>
        static JObject Remove(Account a, IEnumerable<JObject> items, Status_TableItem status)
        {
            var list = new JObject();
            foreach (JObject item in items.ToList())
            {
                a.Items.Remove((int)item["ID"]);
                JObject r = a.ItemRecord(item);
                r["Status"] = (int)status;
                list[item["ID"].ToString()] = r;
            }
            return list;
        }

        static JObject Refresh(params KeyValuePair<string, JToken>[] parts)
        {
            var refresh = new JObject();
            foreach (var p in parts) refresh[p.Key] = p.Value;
            return new JObject { ["refreshlist"] = refresh };
        }

        static KeyValuePair<string, JToken> Part(string key, JToken value) { return new KeyValuePair<string, JToken>(key, value); }

        static JObject Records(Account a, IEnumerable<JObject> items)
        {
            var o = new JObject();
            foreach (JObject i in items) o[i["ID"].ToString()] = a.ItemRecord(i);
            return o;
        }

        // ---- job 10: equip / release ---------------------------------------------------------

        /// <summary>Puts the item in its slot on the hero; an item already there (or the item on another hero) comes off.</summary>
        [Mode("SET_HERO_EQUIP_ITEM")]
        static JToken EquipItem(Request r)
        {
            Account a = r.Acc;
            JObject hero = MyHero(a, r.Int("heroid")), item = MyItem(a, r.Int("itemid"));
            int slot = Slot(item);
            if (slot < 0) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "not an equipment item");
            var changedItems = new List<JObject> { item };
            var changedHeroes = new List<JObject> { hero };
            int heroId = (int)hero["ID"], before = (int)item["HeroID"];
            if (before != -1 && before != heroId && a.Heroes.ContainsKey(before)) changedHeroes.Add(a.Heroes[before]);
            foreach (JObject worn in a.Items.Values.Where(i => (int)i["HeroID"] == heroId && (int)i["Equiped_Index"] == slot && i != item).ToList())
            {
                worn["HeroID"] = -1;
                worn["Equiped_Index"] = -1;
                changedItems.Add(worn);
            }
            item["HeroID"] = heroId;
            item["Equiped_Index"] = slot;
            return Refresh(Part("refreshherolist", Handlers_Start.Keyed(changedHeroes.Select(h => new KeyValuePair<int, JObject>((int)h["ID"], h)), a.HeroRecord)),
                Part("refreshitemlist", Records(a, changedItems)));
        }

        [Mode("SET_HERO_RELEASE_ITEM")]
        static JToken ReleaseItem(Request r)
        {
            Account a = r.Acc;
            JObject hero = MyHero(a, r.Int("heroid")), item = MyItem(a, r.Int("itemid"));
            if ((int)item["HeroID"] != (int)hero["ID"]) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the hero does not wear that item");
            item["HeroID"] = -1;
            item["Equiped_Index"] = -1;
            return Refresh(Part("refreshherolist", new JObject { [hero["ID"].ToString()] = a.HeroRecord(hero) }),
                Part("refreshitemlist", Records(a, new[] { item })));
        }

        // ---- job 11: sell --------------------------------------------------------------------

        /// <summary>The price of one item of that grade: dic_data cost_sell_equip_item{grade}[0], as the client shows it.</summary>
        static int Price(Request r, int grade) { return (int)r.Store.Seed["dic_data"]["cost_sell_equip_item" + grade][0]; }

        static JToken Sell(Request r, List<JObject> items)
        {
            Account a = r.Acc;
            a.Set("Gold", a.Int("Gold") + items.Sum(i => Price(r, (int)i["Grade"])));
            return Refresh(Part("refreshuserinfo", a.User.DeepClone()), Part("refreshitemlist", Remove(a, items, Status_TableItem.Sell)));
        }

        [Mode("SET_SELLITEM_ONE")]
        static JToken SellItemOne(Request r)
        {
            JObject item = MyItem(r.Acc, r.Int("itemidx"));
            if ((int)item["HeroID"] != -1) throw new GameError((int)ResultCode.Error_Cannot_Sell_EquipItem_HaveHero, "an equipped item cannot be sold");
            return Sell(r, new List<JObject> { item });
        }

        /// <summary>Every item of the given item's grade that no hero wears.</summary>
        [Mode("SET_SELLITEM_GRADE")]
        static JToken SellItemGrade(Request r)
        {
            Account a = r.Acc;
            int grade = (int)MyItem(a, r.Int("itemidx"))["Grade"];
            List<JObject> items = a.Items.Values.Where(i => (int)i["Type"] == (int)Item_Type.EquipItem && (int)i["Grade"] == grade && (int)i["HeroID"] == -1).ToList();
            if (items.Count == 0) throw new GameError((int)ResultCode.Error_Null, "no unequipped item of that grade to sell");
            return Sell(r, items);
        }

        // ---- job 12: upgrade -----------------------------------------------------------------

        /// <summary>
        /// Feeds useritemid2 to useritemid1: same grade, not worn, below the upgrade cap; costs
        /// dic_data cost_item_upgrade_grade_{grade}[Force_Count+1] honor points (as the client shows and logs it).
        /// </summary>
        [Mode("SET_FORCE_ITEM")]
        static JToken ForceItem(Request r)
        {
            Account a = r.Acc;
            JObject target = MyItem(a, r.Int("useritemid1")), material = MyItem(a, r.Int("useritemid2"));
            int force = (int)target["Force_Count"], grade = (int)target["Grade"];
            if (target == material) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "an item cannot be its own material");
            if ((int)material["Grade"] != grade) throw new GameError((int)ResultCode.Error_Cannot_Combine_NotMatch_Grade, "the material must be of the same grade");
            if ((int)material["HeroID"] != -1) throw new GameError((int)ResultCode.Error_WasEquiped_OtherHero, "an equipped item cannot be material");
            if (force >= MaxForce) throw new GameError((int)ResultCode.Error_Max_ForceCount_Over, "the item is fully upgraded");
            int cost = (int)r.Store.Seed["dic_data"]["cost_item_upgrade_grade_" + grade][force + 1];
            if (a.Int("HonorPoint") < cost) throw new GameError((int)ResultCode.Error_Not_Enough_Honor, "not enough honor points");
            a.Set("HonorPoint", a.Int("HonorPoint") - cost);
            target["Force_Count"] = force + 1;
            JObject list = Remove(a, new[] { material }, Status_TableItem.Force_Deleted);
            list[target["ID"].ToString()] = a.ItemRecord(target);
            return Refresh(Part("refreshuserinfo", a.User.DeepClone()), Part("refreshitemlist", list));
        }
    }
}
