// Stand-in for the game server: the settings modes (a simple user value, deleting the account).
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    static class Handlers_Setting
    {
        /// <summary>One value of the user record by Simple_Value_Type (valuetype), sent as text (value).</summary>
        [Mode("SET_SIMPLE_VALUE")]
        static JToken SetSimpleValue(Request r)
        {
            Account a = r.Acc;
            int value;
            if (!int.TryParse(r.Str("value"), out value)) throw new GameError(3, "bad value");
            switch ((Simple_Value_Type)r.Int("valuetype"))
            {
                case Simple_Value_Type.ScriptStep: a.Set("Script_Step", value); break;
                case Simple_Value_Type.Push_Enable: a.Set("Enable_Push", value); break;
                default: throw new GameError(3, "bad valuetype");
            }
            return new JObject { ["refreshlist"] = new JObject { ["refreshuserinfo"] = a.User.DeepClone() } };
        }

        /// <summary>Deletes the account; the reply is not read.</summary>
        [Mode("SET_UNREG_USER")]
        static JToken SetUnregUser(Request r)
        {
            r.Store.Remove(r.Acc);
            return new JObject();
        }
    }
}
