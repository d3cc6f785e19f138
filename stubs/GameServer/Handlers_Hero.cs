// Stand-in for the game server: heroes – recruit (gacha, free, ten at once), force, special force, decompose, combine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Hero
    {
        // The prices and chances the client shows, applied again here.
        const int Gacha10Cost = 1250;                                         // UIPopup_Contents_Shop.Shop_Buy_Unit10
        const float ContinuousDiscount = 0.85f;                               // UIPopup_Contents_Shop.Gacha_Hero: repeat premium draws
        static readonly int[] FreeMinutes = { 0, 2880, 720 };                 // by gachatype 1 (premium), 2 (honour): Hero_timer1/2
        static readonly int[] GapChance = { 100, 50, 25, 10, 1, 0, 0 };       // UIPopup_Contents_Unit_Force.nGapChance
        static readonly int[] FailChanceAdd = { 0, 25, 12, 5, 0, 0, 0 };      // UIPopup_Contents_Unit_Force.nChanceAdd
        static readonly int[] CombineGold = { 0, 1500, 3000, 6000, 12000, 30000 };  // UIPopup_Contents_Unit_Upgrade.ListCost
        static readonly int[] CombineCash = { 0, 0, 0, 0, 50, 100 };                // UIPopup_Contents_Unit_Upgrade.ListCostCash
        const int MaxSpecialForce = 5;                                        // UIPopup_Contents_Unit_Special_Force.Update_UI

        static readonly Random Rng = new Random();

        /// <summary>When each free draw (gachatype 1, 2) was last used, per account.</summary>
        static readonly ConditionalWeakTable<Account, DateTime?[]> FreeUsed = new ConditionalWeakTable<Account, DateTime?[]>();

        // ---- helpers -------------------------------------------------------------------------

        static Data_Unit Unit(int heroIndex) { return Handlers_Item.Tables.List_DataUnits.FirstOrDefault(u => u.Hero_Index == heroIndex); }

        static Unit_Type UnitType(Data_Unit u) { return Handlers_Item.Tables.List_Unit_Container.First(c => c.Idx == u.Container_Index).UnitType; }

        /// <summary>One unit drawn from the rows that pass the filter, weighted by their Gacha_Chance.</summary>
        static Data_Unit Draw(Func<Data_Unit, bool> filter)
        {
            List<Data_Unit> pool = Handlers_Item.Tables.List_DataUnits.Where(u => u.Gacha_Chance > 0 && filter(u)).ToList();
            if (pool.Count == 0) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "no hero to draw");
            int roll = Rng.Next(pool.Sum(u => u.Gacha_Chance));
            foreach (Data_Unit u in pool)
            {
                if (roll < u.Gacha_Chance) return u;
                roll -= u.Gacha_Chance;
            }
            return pool[pool.Count - 1];
        }

        /// <summary>A recruit's pool as its preview shows it (UIControl_0300_Collection.SetCallTypeMenu): premium grades 2-6, honour grades 1-5.</summary>
        static Func<Data_Unit, bool> Pool(bool premium) { return u => premium ? u.Grade >= 2 : u.Grade <= 5; }

        static JObject MyHero(Account a, int id)
        {
            JObject h;
            if (!a.Heroes.TryGetValue(id, out h)) throw new GameError((int)ResultCode.Error_Not_Found_Hero, "no such hero");
            return h;
        }

        static int Grade(JObject hero) { return Unit((int)hero["Hero_Index"]).Grade; }

        static bool InTeam(Account a, JObject hero) { return (int)a.HeroRecord(hero)["IsTeamSettingInt"] > 0; }

        /// <summary>A hero used up as material: not in a team nor on a tour.</summary>
        static JObject Material(Account a, int id, int targetId)
        {
            JObject h = MyHero(a, id);
            if (id == targetId) throw new GameError((int)ResultCode.Error_Not_Found_Hero, "a hero is not its own material");
            if (InTeam(a, h)) throw new GameError((int)ResultCode.Error_IsSettingTeamHero, "the hero is in a team");
            if ((int)h["Status"] == (int)Status_TableItem.JobProcessing) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the hero is on a tour");
            return h;
        }

        static void Spend(Account a, string field, int cost, ResultCode shortage)
        {
            if (a.Int(field) < cost) throw new GameError((int)shortage, "not enough " + field);
            a.Set(field, a.Int(field) - cost);
        }

        static void CheckRoom(Account a, int count)
        {
            int max = a.Int("Default_HeroInventorySize") + a.Int("VIP_HeroInventorySize") + a.Int("Cash_HeroInventorySize");
            if (a.Heroes.Count + count > max) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "the hero inventory is full");
        }

        /// <summary>Takes a hero out (status = how), its equipment back to the inventory; records for the refresh lists.</summary>
        static void Remove(Account a, JObject hero, Status_TableItem how, JObject heroes, JObject items)
        {
            int id = (int)hero["ID"];
            JObject gone = a.HeroRecord(hero);
            gone["Status"] = (int)how;
            heroes[id.ToString()] = gone;
            a.Heroes.Remove(id);
            foreach (JObject item in a.Items.Values.Where(i => (int)i["HeroID"] == id))
            {
                item["HeroID"] = -1;
                item["Equiped_Index"] = -1;
                items[item["ID"].ToString()] = a.ItemRecord(item);
            }
        }

        static JObject Refresh(Account a, JObject heroes, JObject items = null)
        {
            var r = new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshherolist"] = heroes };
            if (items != null && items.Count > 0) r["refreshitemlist"] = items;
            return r;
        }

        static JObject Add(Account a, Data_Unit u, JObject heroes)
        {
            JObject h = a.AddHero(u.Hero_Index, 1, 0);
            heroes[h["ID"].ToString()] = a.HeroRecord(h);
            return h;
        }

        // ---- job 6: recruit ------------------------------------------------------------------

        /// <summary>One draw for gems (pay 1, the hero shop's package at position 0) or honour (pay 4, position 1).</summary>
        [Mode("SET_GACHA_HERO")]
        static JToken SetGachaHero(Request r)
        {
            Account a = r.Acc;
            Item_Type pay = (Item_Type)r.Int("pay");
            JToken package = ((JObject)r.Store.Seed["shop_packages"]).Properties().Select(p => p.Value)
                .FirstOrDefault(p => (int)p["Category"] == (int)Shop_Category.Hero && (int)p["PayType"] == (int)pay);
            if (package == null || (pay != Item_Type.Cash && pay != Item_Type.Honor)) throw new GameError((int)ResultCode.Error_Null, "no such hero package");
            CheckRoom(a, 1);
            int cost = (int)package["Cost"];
            if (pay == Item_Type.Cash && r.Int("continuecount") > 0) cost = (int)(cost * ContinuousDiscount);
            if (pay == Item_Type.Cash) a.SpendCash(cost);
            else Spend(a, "HonorPoint", cost, ResultCode.Error_Not_Enough_Honor);
            var heroes = new JObject();
            JObject h = Add(a, Draw(Pool(pay == Item_Type.Cash)), heroes);
            return new JObject { ["refreshlist"] = Refresh(a, heroes), ["refreshhero"] = h["ID"] };
        }

        /// <summary>Ten draws for gems; the client reads this reply unencrypted.</summary>
        [Mode("SET_GACHA_HERO_MULTI", Plain = true)]
        static JToken SetGachaHeroMulti(Request r)
        {
            Account a = r.Acc;
            CheckRoom(a, 10);
            a.SpendCash(Gacha10Cost);
            var heroes = new JObject();
            var drawn = new JObject();
            for (int i = 0; i < 10; i++)
            {
                JObject h = Add(a, Draw(Pool(true)), heroes);
                drawn[h["ID"].ToString()] = new JObject { ["userHeroIdx"] = h["ID"], ["heroNo"] = h["Hero_Index"] };
            }
            return new JObject { ["refreshlist"] = Refresh(a, heroes), ["refreshherolist"] = drawn };
        }

        /// <summary>The free draws' timers: minutes since each was last used, negative ({} when never used).</summary>
        [Mode("GET_FREE_GACHA")]
        static JToken GetFreeGacha(Request r)
        {
            DateTime?[] used = FreeUsed.GetValue(r.Acc, x => new DateTime?[3]);
            if (used.All(t => t == null)) return new JObject();
            var info = new JObject();
            for (int type = 1; type <= 2; type++)
            {
                DateTime? t = used[type];
                int minutes = t == null ? FreeMinutes[type] : (int)(DateTime.Now - t.Value).TotalMinutes;
                info[type.ToString()] = new JObject { ["gachaType"] = type, ["remain_mi"] = -minutes };
            }
            return new JObject { ["freegachaInfo"] = info };
        }

        /// <summary>The free draw of gachatype 1 (premium, every 48 h) or 2 (honour, every 12 h).</summary>
        [Mode("SET_FREE_GACHA")]
        static JToken SetFreeGacha(Request r)
        {
            Account a = r.Acc;
            int type = r.Int("gachatype");
            if (type != 1 && type != 2) throw new GameError((int)ResultCode.Error_Null, "no such free draw");
            DateTime?[] used = FreeUsed.GetValue(a, x => new DateTime?[3]);
            if (used[type] != null && (DateTime.Now - used[type].Value).TotalMinutes < FreeMinutes[type])
                throw new GameError((int)ResultCode.Error_DontKnow, "the free draw is not ready");
            CheckRoom(a, 1);
            used[type] = DateTime.Now;
            JObject h = a.AddHero(Draw(Pool(type == 1)).Hero_Index, 1, 0);
            return new JObject { ["userHeroIdx"] = h["ID"], ["UserID"] = a.UserIdx, ["Status"] = h["Status"], ["CreateType"] = type,
                ["heroNo"] = h["Hero_Index"], ["forceCount"] = h["Force_Count"], ["forceChance"] = h["Force_Chance"], ["isTeamSetting"] = 0 };
        }

        // ---- job 7: force --------------------------------------------------------------------

        /// <summary>
        /// Forces heroid1 with heroid2 as material for the dic-data gold: succeeds with the grade gap's
        /// chance plus the hero's Force_Chance; a failure adds the gap's bonus to Force_Chance.
        /// </summary>
        [Mode("SET_FORCE_HERO")]
        static JToken SetForceHero(Request r)
        {
            Account a = r.Acc;
            JObject target = MyHero(a, r.Int("heroid1"));
            JObject material = Material(a, r.Int("heroid2"), (int)target["ID"]);
            int grade = Grade(target), force = (int)target["Force_Count"];
            if (force >= grade + 1) throw new GameError((int)ResultCode.Error_Max_ForceCount_Over, "the hero is forced to its limit");
            int gap = Math.Max(0, grade - Grade(material));
            Spend(a, "Gold", (int)r.Store.Seed["dic_data"]["cost_unit_upgrade_grade_" + grade][force + 1], ResultCode.Error_Not_Enough_Gold);
            bool success = Rng.Next(100) < GapChance[gap] + (int)target["Force_Chance"];
            if (success)
            {
                target["Force_Count"] = force + 1;
                target["Force_Chance"] = 0;
            }
            else target["Force_Chance"] = (int)target["Force_Chance"] + FailChanceAdd[gap];
            var heroes = new JObject();
            var items = new JObject();
            Remove(a, material, Status_TableItem.Force_Deleted, heroes, items);
            heroes[target["ID"].ToString()] = a.HeroRecord(target);
            return new JObject { ["refreshlist"] = Refresh(a, heroes, items),
                ["forceresult"] = (int)(success ? ResultCode.Result_Force_Success : ResultCode.Result_Force_Fail) };
        }

        // ---- job 8: special force, decompose --------------------------------------------------

        /// <summary>A grade-6 hero forced to its limit gets one more special force for Special_Force_Cost gold.</summary>
        [Mode("SET_FORCE_OVER_HERO")]
        static JToken SetForceOverHero(Request r)
        {
            Account a = r.Acc;
            JObject target = MyHero(a, r.Int("heroid1"));
            JObject material = Material(a, r.Int("heroid2"), (int)target["ID"]);
            int grade = Grade(target), special = (int)target["Special_Force_Count"];
            if (grade != 6 || (int)target["Force_Count"] < grade + 1 || special >= MaxSpecialForce)
                throw new GameError((int)ResultCode.Error_Max_ForceCount_Over, "no special force for this hero");
            Spend(a, "Gold", (int)r.Store.Seed["server_value"]["Special_Force_Cost"][special], ResultCode.Error_Not_Enough_Gold);
            target["Special_Force_Count"] = special + 1;
            var heroes = new JObject();
            var items = new JObject();
            Remove(a, material, Status_TableItem.Force_Deleted, heroes, items);
            heroes[target["ID"].ToString()] = a.HeroRecord(target);
            return new JObject { ["refreshlist"] = Refresh(a, heroes, items) };
        }

        /// <summary>A grade-6 hero outside teams and tours, for Special_Delete_Cost gold, becomes two heroes of the grade below.</summary>
        [Mode("SET_DECOMPOSITION_HERO")]
        static JToken SetDecompositionHero(Request r)
        {
            Account a = r.Acc;
            JObject target = Material(a, r.Int("heroid"), -1);
            int grade = Grade(target);
            if (grade != 6) throw new GameError((int)ResultCode.Error_Cannot_Combine_NotMatch_Grade, "only grade 6 heroes are decomposed");
            CheckRoom(a, 1);
            Spend(a, "Gold", r.Store.ServerInt("Special_Delete_Cost"), ResultCode.Error_Not_Enough_Gold);
            var heroes = new JObject();
            var items = new JObject();
            Remove(a, target, Status_TableItem.Combine_Deleted, heroes, items);
            JObject h1 = Add(a, Draw(u => u.Grade == grade - 1), heroes), h2 = Add(a, Draw(u => u.Grade == grade - 1), heroes);
            return new JObject { ["refreshlist"] = Refresh(a, heroes, items), ["newheroidx1"] = h1["ID"], ["newheroidx2"] = h2["ID"] };
        }

        // ---- job 9: combine ------------------------------------------------------------------

        [Mode("SET_COMBINE_HERO")]
        static JToken SetCombineHero(Request r) { return Combine(r); }

        [Mode("SET_COMBINE_HERO_MOD")]
        static JToken SetCombineHeroMod(Request r) { return Combine(r); }

        /// <summary>
        /// Two heroes of one grade (each forced grade+1 times, level 30 or more) become one of the next
        /// grade: for gold (pay 0), or for gems (pay 1, grade 4 and up), then of their unit type.
        /// </summary>
        static JToken Combine(Request r)
        {
            Account a = r.Acc;
            JObject h1 = Material(a, r.Int("heroid1"), -1), h2 = Material(a, r.Int("heroid2"), r.Int("heroid1"));
            int grade = Grade(h1);
            bool premium = r.Int("pay") != 0;
            if (Grade(h2) != grade) throw new GameError((int)ResultCode.Error_Cannot_Combine_NotMatch_Grade, "the grades differ");
            if (grade >= 6) throw new GameError((int)ResultCode.Error_Cannot_Combine_MaxGrade, "the heroes have the highest grade");
            if ((int)h1["Force_Count"] < grade + 1 || (int)h1["Hero_Level"] < 30)
                throw new GameError((int)ResultCode.Error_Cannot_Combine_Not_Enough_TargetHero_Force, "the first hero cannot combine yet");
            if ((int)h2["Force_Count"] < grade + 1 || (int)h2["Hero_Level"] < 30)
                throw new GameError((int)ResultCode.Error_Cannot_Combine_Not_Enough_MaterialHero_Force, "the second hero cannot combine yet");
            Unit_Type type = UnitType(Unit((int)h1["Hero_Index"]));
            if (premium && (grade < 4 || UnitType(Unit((int)h2["Hero_Index"])) != type))
                throw new GameError((int)ResultCode.Error_Cannot_Combine_NotMatch_Grade, "no premium combine for these heroes");
            if (premium) a.SpendCash(CombineCash[grade]);
            else Spend(a, "Gold", CombineGold[grade], ResultCode.Error_Not_Enough_Gold);
            var heroes = new JObject();
            var items = new JObject();
            Remove(a, h1, Status_TableItem.Combine_Deleted, heroes, items);
            Remove(a, h2, Status_TableItem.Combine_Deleted, heroes, items);
            JObject made = Add(a, Draw(u => u.Grade == grade + 1 && (!premium || UnitType(u) == type)), heroes);
            return new JObject { ["refreshlist"] = Refresh(a, heroes, items), ["newheroidx"] = made["ID"] };
        }
    }
}
