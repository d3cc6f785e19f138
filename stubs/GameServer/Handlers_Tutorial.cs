// Stand-in for the game server: the tutorial's choice of two starting heroes.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Tutorial
    {
        /// <summary>The two picks (_heronum1/2 = their places in ContorlUI_Tutorial_Unit_Select.BottomHeroIndexes) join
        /// the account's current team in the places its TopHeroIndexes leaves empty, in turn, beside the fixed heroes
        /// the new account holds there (seed.json); the tutorial moves past its battle.</summary>
        [Mode("SET_FIRST_HERO_SELECT")]
        static JToken SetFirstHeroSelect(Request r)
        {
            Account a = r.Acc;
            var screen = new ContorlUI_Tutorial_Unit_Select();
            int[] picks = { r.Int("_heronum1"), r.Int("_heronum2") };
            if (a.Int("Main_TutorialStep") > (int)MainTutorial_Step.Step_Tutorial_01_BossRaid) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "the starting heroes were chosen already");
            if (picks.Any(p => p < 0 || p >= screen.BottomHeroIndexes.Length) || picks[0] == picks[1]) throw new GameError((int)ResultCode.Error_Cannot_Create_Hero, "no such hero offered");

            JObject team = a.Teams[a.Int("Current_HeroTeamID")];
            int pick = 0;
            for (int i = 0; i < screen.TopHeroIndexes.Length; i++)
                if (screen.TopHeroIndexes[i] == -1) team["heroidlist"][i] = a.AddHero(screen.BottomHeroIndexes[picks[pick++]], 1, 0)["ID"];

            // the team's heroes, the new ones among them
            var heroes = new JObject();
            foreach (int id in team["heroidlist"].Select(x => (int)x)) if (a.Heroes.ContainsKey(id)) heroes[id.ToString()] = a.HeroRecord(a.Heroes[id]);
            a.Set("Main_TutorialStep", (int)MainTutorial_Step.Step_Tutorial_02);
            return new JObject { ["refreshlist"] = new JObject { ["refreshherolist"] = heroes,
                ["refreshteamlist"] = new JObject { [team["ID"].ToString()] = team.DeepClone() },
                ["refreshuserinfo"] = a.User.DeepClone() } };
        }
    }
}
