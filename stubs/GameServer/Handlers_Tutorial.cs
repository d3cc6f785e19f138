// Stand-in for the game server: the tutorial's choice of two starting heroes.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Tutorial
    {
        /// <summary>The team the choice screen shows joins the account as its current team: the fixed heroes of
        /// ContorlUI_Tutorial_Unit_Select.TopHeroIndexes, the two picks (_heronum1/2 = their places in its
        /// BottomHeroIndexes) in its empty places, in turn; the tutorial moves past its battle.</summary>
        [Mode("SET_FIRST_HERO_SELECT")]
        static JToken SetFirstHeroSelect(Request r)
        {
            Account a = r.Acc;
            var screen = new ContorlUI_Tutorial_Unit_Select();
            int[] picks = { r.Int("_heronum1"), r.Int("_heronum2") };
            if (a.Int("Main_TutorialStep") > (int)MainTutorial_Step.Step_Tutorial_01_BossRaid) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "the starting heroes were chosen already");
            if (picks.Any(p => p < 0 || p >= screen.BottomHeroIndexes.Length) || picks[0] == picks[1]) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "no such hero offered");

            JObject team = a.Teams[a.Int("Current_HeroTeamID")];
            var changed = team["heroidlist"].Select(x => (int)x).ToList();
            var list = new JArray();
            int pick = 0;
            foreach (int index in screen.TopHeroIndexes)
                list.Add(a.AddHero(index == -1 ? screen.BottomHeroIndexes[picks[pick++]] : index, 1, 0)["ID"]);
            team["heroidlist"] = list;
            changed.AddRange(list.Select(x => (int)x));

            // the new heroes and the ones they replaced in the team (its flag changed)
            var heroes = new JObject();
            foreach (int id in changed) if (a.Heroes.ContainsKey(id)) heroes[id.ToString()] = a.HeroRecord(a.Heroes[id]);
            a.Set("Main_TutorialStep", (int)MainTutorial_Step.Step_Tutorial_02);
            return new JObject { ["refreshlist"] = new JObject { ["refreshherolist"] = heroes,
                ["refreshteamlist"] = new JObject { [team["ID"].ToString()] = team.DeepClone() },
                ["refreshuserinfo"] = a.User.DeepClone() } };
        }
    }
}
