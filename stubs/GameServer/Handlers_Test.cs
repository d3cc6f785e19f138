// Stand-in for the game server: the modes the network test screen sends that no other handler file answers (the nickname).
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Test
    {
        /// <summary>Names the account (the network test's OnClick_SetUserName; the nickname popup sends it too).</summary>
        [Mode("SET_NICKNAME")]
        static JToken SetNickname(Request r)
        {
            Account a = r.Acc;
            a.User["UserName"] = r.Str("_nickname");
            a.User["IsNickSetting"] = true;
            // a new account's first name moves its tutorial on to the battle (MainTutorial_Step)
            if (a.Int("Main_TutorialStep") <= (int)MainTutorial_Step.Step_Tutorial_00_Nicname_Setting) a.Set("Main_TutorialStep", (int)MainTutorial_Step.Step_Tutorial_01_BossRaid);
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone() } };
        }
    }
}
