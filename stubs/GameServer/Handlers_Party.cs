// Stand-in for the game server: the party – a hero into a team slot, the active team, dismissing (selling) a hero.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Party
    {
        public const int TeamSize = 4;   // UIPopup_Contents_Party: four slots a team

        static JObject MyTeam(Account a, int id)
        {
            JObject t;
            if (!a.Teams.TryGetValue(id, out t)) throw new GameError((int)ResultCode.Error_Not_Found_Team, "no such team");
            return t;
        }

        static JObject MyHero(Account a, int id)
        {
            JObject h;
            if (!a.Heroes.TryGetValue(id, out h)) throw new GameError((int)ResultCode.Error_Not_Found_Hero, "no such hero");
            return h;
        }

        static void AddHero(Account a, JObject heroes, int id)
        {
            JObject h;
            if (a.Heroes.TryGetValue(id, out h)) heroes[id.ToString()] = a.HeroRecord(h);
        }

        /// <summary>Puts the hero into the slot of the team. A hero already in that team moves there and the
        /// slot's hero takes its old place; otherwise the slot's hero leaves the team.</summary>
        [Mode("SET_TEAM_HERO")]
        static JToken SetTeamHero(Request r)
        {
            Account a = r.Acc;
            JObject team = MyTeam(a, r.Int("userteamidx"));
            int heroId = r.Int("userheroidx"), position = r.Int("position");
            JObject hero = MyHero(a, heroId);
            if (position < 0 || position >= TeamSize) throw new GameError((int)ResultCode.Error_Not_Found_Team, "no such team slot");
            if ((int)hero["Status"] == (int)Status_TableItem.JobProcessing) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the hero is on a tour");

            var list = ((JArray)team["heroidlist"]).Select(x => (int)x).ToList();
            while (list.Count < TeamSize) list.Add(-1);
            int old = list[position], from = list.IndexOf(heroId);
            if (from == position) throw new GameError((int)ResultCode.Error_IsSettingTeamHero, "the hero is in that slot already");
            if (from >= 0) list[from] = old;
            list[position] = heroId;
            team["heroidlist"] = new JArray(list);

            var heroes = new JObject();
            AddHero(a, heroes, heroId);
            if (old > 0) AddHero(a, heroes, old);
            return new JObject { ["refreshlist"] = new JObject {
                ["refreshteamlist"] = new JObject { [team["ID"].ToString()] = team.DeepClone() },
                ["refreshherolist"] = heroes } };
        }

        /// <summary>Makes the team the active one (User.Current_HeroTeamID).</summary>
        [Mode("SET_TEAM_SELECT")]
        static JToken SetTeamSelect(Request r)
        {
            Account a = r.Acc;
            JObject team = MyTeam(a, r.Int("userteamidx"));
            a.Set("Current_HeroTeamID", (int)team["ID"]);
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone() } };
        }

        /// <summary>Dismisses a hero that is in no team and on no tour: gold by its grade (dic_data
        /// cost_sell_unitN, as the client's confirmation shows), its equipment back to the inventory.</summary>
        [Mode("SET_SELLHERO_ONE")]
        static JToken SetSellHeroOne(Request r)
        {
            Account a = r.Acc;
            JObject hero = MyHero(a, r.Int("heroidx"));
            int id = (int)hero["ID"];
            JObject record = a.HeroRecord(hero);
            if ((int)record["IsTeamSettingInt"] > 0) throw new GameError((int)ResultCode.Error_IsSettingTeamHero, "the hero is in a team");
            if ((int)hero["Status"] == (int)Status_TableItem.JobProcessing) throw new GameError((int)ResultCode.Error_Not_Enabled_Item, "the hero is on a tour");

            int grade = Handlers_Item.Tables.List_DataUnits.First(u => u.Hero_Index == (int)hero["Hero_Index"]).Grade;
            a.Set("Gold", a.Int("Gold") + (int)r.Store.Seed["dic_data"]["cost_sell_unit" + grade][0]);

            var items = new JObject();
            foreach (JObject item in a.Items.Values.Where(i => (int)i["HeroID"] == id))
            {
                item["HeroID"] = -1;
                item["Equiped_Index"] = -1;
                items[item["ID"].ToString()] = a.ItemRecord(item);
            }
            a.Heroes.Remove(id);
            record["Status"] = (int)Status_TableItem.Sell;

            var refresh = new JObject { ["refreshuserinfo"] = a.User.DeepClone(), ["refreshherolist"] = new JObject { [id.ToString()] = record } };
            if (items.Count > 0) refresh["refreshitemlist"] = items;
            return new JObject { ["refreshlist"] = refresh };
        }
    }
}
