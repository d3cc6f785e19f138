// Stand-in for the game server: the tutorial's choice of two starting heroes.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Tutorial
    {
        static readonly int[] Offered = { 480, 150, 40, 0 };   // ContorlUI_Tutorial_Unit_Select.BottomHeroIndexes: the heroes offered, by place

        /// <summary>The two heroes picked (_heronum1/2 = their places among those offered) join the account and its
        /// current team in places 1 and 2, where the choice showed them; the tutorial moves past its battle.</summary>
        [Mode("SET_FIRST_HERO_SELECT")]
        static JToken SetFirstHeroSelect(Request r)
        {
            Account a = r.Acc;
            int[] picks = { r.Int("_heronum1"), r.Int("_heronum2") };
            if (a.Int("Main_TutorialStep") > (int)MainTutorial_Step.Step_Tutorial_01_BossRaid) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "the starting heroes were chosen already");
            if (picks.Any(p => p < 0 || p >= Offered.Length) || picks[0] == picks[1]) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "no such hero offered");

            var heroes = new JObject();
            var refresh = new JObject { ["refreshherolist"] = heroes };
            JObject team;
            var list = a.Teams.TryGetValue(a.Int("Current_HeroTeamID"), out team) ? ((JArray)team["heroidlist"]).Select(x => (int)x).ToList() : null;
            var changed = new System.Collections.Generic.List<int>();
            for (int i = 0; i < picks.Length; i++)
            {
                JObject hero = a.AddHero(Offered[picks[i]], 1, 0);
                changed.Add((int)hero["ID"]);
                if (list == null) continue;
                changed.Add(list[i + 1]);
                list[i + 1] = (int)hero["ID"];
            }
            if (list != null)
            {
                team["heroidlist"] = new JArray(list);
                refresh["refreshteamlist"] = new JObject { [team["ID"].ToString()] = team.DeepClone() };
            }
            // the new heroes and the ones they replaced in the team (its flag changed)
            foreach (int id in changed) if (a.Heroes.ContainsKey(id)) heroes[id.ToString()] = a.HeroRecord(a.Heroes[id]);
            a.Set("Main_TutorialStep", (int)MainTutorial_Step.Step_Tutorial_02);
            refresh["refreshuserinfo"] = a.User.DeepClone();
            return new JObject { ["refreshlist"] = refresh };
        }
    }
}
