/*
 * Sends guild membership, guild raid and battle, and other account requests to Global.BaseApiUrl,
 * each one asynchronously. Every public method builds a Dictionary with a mode string and its
 * parameters, passes it to WriteSession, serializes it with JsonFx and starts HttpRequestData as a
 * coroutine on this MonoBehaviour. It hands that coroutine msg, nMessageID, the error delegate and
 * a lambda that handles the response text. Most lambdas deserialize the response, feed its
 * refreshlist entry to Parser.ParseProcess and then call _success. Some skip parsing, or pass a
 * medal count, a new index or the raw text. Each call returns as soon as the coroutine starts, so
 * results only arrive later through the delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class HttpClientMgr : MonoBehaviour
{
    /// <summary>
    /// Sends SET_GUILD_USER_ACCEPT with the target user index. The method returns once the
    /// coroutine is started; _success fires later from the response lambda, after any refreshlist
    /// has been parsed.
    /// </summary>
    public void SetGuildUserAccept(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int targetuseridx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_ACCEPT");
        dic.Add("targetuseridx", targetuseridx);

        // WriteSession gets the dictionary by reference and has to run before JsonWriter.Serialize
        // below, because the request body is a serialized snapshot; keys added after serialization
        // would not be sent.
        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     // Turns the response text into a string-keyed dictionary. The refreshlist
                     // lookup below uses the indexer, so the key must be present; a null value
                     // just skips the parse.
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         // Only the nested refreshlist sub-dictionary is handed to ParseProcess,
                         // not the whole response.
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     // Runs after the parse, so whatever ParseProcess stored is already in place
                     // when the success handler is called.
                     _success(msg, nMessageID);
                 }
            ));

        // The coroutine already holds the serialized string, so dropping this local reference does
        // not change the pending request.
        dic = null;
    }

    /// <summary>
    /// Same request and response flow as SetGuildUserAccept, with mode SET_GUILD_USER_DISMISS and
    /// the target user index.
    /// </summary>
    public void SetGuildUserDismiss(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int targetuseridx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_DISMISS");
        dic.Add("targetuseridx", targetuseridx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Takes no target or guild parameter: the body holds only the mode plus whatever WriteSession
    /// adds.
    /// </summary>
    public void SetGuildUserJoinCancel(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_JOIN_CANCEL");

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Sends a guild index under guildidx rather than a user index; the response is handled like
    /// the other membership calls.
    /// </summary>
    public void SetGuildUserJoin(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int guildidx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_JOIN");
        dic.Add("guildidx", guildidx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Like the join cancel call, it sends only the mode and session fields and parses refreshlist
    /// from the reply.
    /// </summary>
    public void SetGuildUserLeave(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_LEAVE");

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Unlike the accept and dismiss calls, this response lambda ignores the body entirely. Nothing
    /// is deserialized or passed to ParseProcess, so _success only signals that the request
    /// completed.
    /// </summary>
    public void SetGuildUserMasterTransfer(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int targetuseridx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_MASTER_TRANSFER");
        dic.Add("targetuseridx", targetuseridx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Sends two integers, targetuseridx and grade, as separate keys; no range check is made on
    /// grade before it goes out.
    /// </summary>
    public void SetGuildUserGrade(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int targetuseridx, int grade)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_GRADE");
        dic.Add("targetuseridx", targetuseridx);
        dic.Add("grade", grade);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Handled like the master transfer call: the response text is discarded, and _success fires
    /// without any refreshlist parse.
    /// </summary>
    public void SetGuildUserReject(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int targetuseridx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_USER_REJECT");
        dic.Add("targetuseridx", targetuseridx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Sends the skill index under skillidx and applies the returned refreshlist before reporting
    /// success.
    /// </summary>
    public void SetGuildSkillLevelUp(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int skillidx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_SKILL_LEVELUP");
        dic.Add("skillidx", skillidx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null; 
    }

    /// <summary>
    /// Sends the raid index under guildraididx; the response follows the usual
    /// refreshlist-then-success pattern.
    /// </summary>
    public void SetGuildRaidOpen(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int guildraididx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_RAID_OPEN");
        dic.Add("guildraididx", guildraididx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;      
    }

    /// <summary>
    /// _success receives a third argument, the medal count from the response. That count stays 0
    /// when medalcount is null.
    /// </summary>
    public void SetGuildRaidRecvReward(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_RAID_RECV_REWARD");

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     // Defaults to 0 so _success still gets a number when the response carries a
                     // null medalcount.
                     int medalcount = 0;

                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if(returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     if(returndic["medalcount"] != null)
                     {
                         // Going through ToString and int.Parse accepts whatever numeric type the
                         // deserializer produced: a value of 15 becomes "15" and then 15. Text
                         // that is not an integer makes int.Parse throw inside the lambda, before
                         // _success.
                         medalcount = int.Parse(returndic["medalcount"].ToString());
                     }

                     jsondata = null;

                     _success(msg, nMessageID, medalcount);
                 }
            ));

        dic = null;      
    }

    /// <summary>
    /// The guildshopidx parameter goes out under the key shopid. The index returned by the server
    /// is passed to _success as a third argument.
    /// </summary>
    public void SetGuildRaidBuyShopItem(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int guildshopidx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_RAID_BUY_SHOP_ITEM");
        dic.Add("shopid", guildshopidx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

		             // Unlike refreshlist, newidx has no null check: the response must carry it as
		             // integer text, or int.Parse throws and _success is never reached.
		             int nNewidx = int.Parse(returndic["newidx"].ToString());

                     jsondata = null;

                     _success(msg, nMessageID, nNewidx);
                 }
            ));

        dic = null;      
    }

    /// <summary>
    /// Besides applying refreshlist, this call reports the ticket cost to Manager_Platform, but
    /// only when refreshlist is present.
    /// </summary>
    public void SetGuildBattleBuyTicket(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_BATTLE_BUY_TICKET");

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);

                         // Reads the same refreshlist again to reach its refreshguildbattleinfo
                         // sub-dictionary, which must exist whenever refreshlist is non-null.
                         Dictionary<string, object> refreshlist = (Dictionary<string, object>)returndic["refreshlist"];
                         Dictionary<string, object> refreshguildbattleinfo = (Dictionary<string, object>)refreshlist["refreshguildbattleinfo"];

                         // A direct unboxing cast, so it succeeds only when the deserializer
                         // stored Reset_Cost as an int; the medal counts in this class use
                         // int.Parse instead.
                         int gold = (int)refreshguildbattleinfo["Reset_Cost"];

                         // Document.PlayingData.Gold is read here, after ParseProcess has already
                         // run on the same refreshlist, and is passed along with the cost.
                         Manager_Platform.Instance.Data_eye_coin_consume("Buy_BattleTicket", "Cash", gold, Document.PlayingData.Gold);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;     
    }

    /// <summary>
    /// Same shape as SetGuildRaidRecvReward: refreshlist is parsed, then medalcount is passed to
    /// _success, with 0 when it is null.
    /// </summary>
    public void SetGuildBattleRecvReward(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_GUILD_BATTLE_RECV_REWARD");

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     // Starts at 0, so a null medalcount still yields a value for the third
                     // _success argument.
                     int medalcount = 0;

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     if (returndic["medalcount"] != null)
                     {
                         medalcount = int.Parse(returndic["medalcount"].ToString());
                     }
                     jsondata = null;

                     _success(msg, nMessageID, medalcount);
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// Sends an integer valuetype and a string value. This is the only method here that checks
    /// _success for null, so callers may pass null when they need no completion call.
    /// </summary>
    public void SetSimpleValue(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int valuetype, string value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_SIMPLE_VALUE");
        dic.Add("valuetype", valuetype);
        dic.Add("value", value);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     if (_success != null )
                     {
                         _success(msg, nMessageID);
                     }
                 }
            ));

        dic = null;
    }

    /// <summary>
    /// The two hero numbers go out under _heronum1 and _heronum2, the only keys in this class with
    /// a leading underscore.
    /// </summary>
    public void SetFirstHeroSelect(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heronum1, int heronum2)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_FIRST_HERO_SELECT");
        dic.Add("_heronum1", heronum1);
        dic.Add("_heronum2", heronum2);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;      
    }

    /// <summary>
    /// The parameter is named useteamidx but is sent under the key userteamidx.
    /// </summary>
    public void SetTeamSelect(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int useteamidx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("mode", "SET_TEAM_SELECT");
        dic.Add("userteamidx", useteamidx);

        WriteSession(ref dic);

        // set data
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                     if (returndic["refreshlist"] != null)
                     {
                         Parser.ParseProcess((Dictionary<string, object>)returndic["refreshlist"]);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));

        dic = null;      
    }

    /// <summary>
    /// The response body is ignored, and _success only signals completion. Unlike most methods
    /// here, dic is not cleared at the end.
    /// </summary>
    public void GetScenario(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int scenario)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        Debug.Log("Scenario : " + scenario + "!!!!!!! ");

        dic.Add("mode", "GET_SCENARIO");
        // The key carries three times the caller's value: scenario 4 is sent as 12, and 0 stays 0.
        dic.Add("scenario", scenario * 3);

        WriteSession(ref dic);

        // set data
        
        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));
    }

    /// <summary>
    /// Unlike the other parsing methods, the lambda passes the whole deserialized response to
    /// ParseProcess rather than its refreshlist entry.
    /// </summary>
    public void GetBurnList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        Debug.Log("GET_BURN_LIST !!!!!!! ");

        dic.Add("mode", "GET_BURN_LIST");

        WriteSession(ref dic);

        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                     // Tests the deserialized result itself for null instead of indexing into it.
                     // A null result skips parsing but still reaches _success.
                     if (returndic != null)
                     {
                         Parser.ParseProcess(returndic);
                     }

                     jsondata = null;

                     _success(msg, nMessageID);
                 }
            ));
    }

    /// <summary>
    /// Passes the raw response string to _success without deserializing it, so the caller does its
    /// own parsing.
    /// </summary>
    public void GetfreeGacha(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        Debug.Log("GetfreeGacha !!!!!!! ");

        dic.Add("mode", "GET_FREE_GACHA");

        WriteSession(ref dic);

        // set data

        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     _success(msg, nMessageID, jsondata);
                 }
            ));
    }

    /// <summary>
    /// Checks the raw response text for a marker and sets Manager_Platform.Instance.Scratch_show,
    /// then passes the unparsed text to _success.
    /// </summary>
    public void GetScratch(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        Debug.Log("GetScratch !!!!!!! ");

        dic.Add("mode", "GET_SCRATCH");

        WriteSession(ref dic);

        // set data

        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     // A plain substring test: any 1 character anywhere in the text matches, so
                     // "1", "10" and "01" all set the flag. This method only ever sets it to true,
                     // never back to false.
                     if (jsondata.Contains("1"))
                     {
                         Manager_Platform.Instance.Scratch_show = true;
                     }

                     _success(msg, nMessageID, jsondata);
                 }
            ));
    }

    /// <summary>
    /// Sends the count and returns the raw response text to _success, as GetScratch does.
    /// </summary>
    public void SetScratch(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        Debug.Log("SetScratch !!!!!!! ");

        dic.Add("mode", "SET_SCRATCH");
        // The count is turned into a string before it is added, so itemcnt is serialized as JSON
        // text such as "3" rather than the number 3.
        dic.Add("itemcnt", value.ToString());

        WriteSession(ref dic);

        // set data

        StartCoroutine(
            HttpRequestData(Global.BaseApiUrl,
                 JsonFx.Json.JsonWriter.Serialize(dic),
                 true,
                 msg,
                 nMessageID,
                 _error,
                 (string jsondata) =>
                 {
                     _success(msg, nMessageID, jsondata);
                 }
            ));
    }

    /// <summary>
    /// Deserializes a response string and checks two keys in turn. If bindresult is present, it
    /// calls Session_Binding_Success only when that value's text is 0. Otherwise, if uuid_session
    /// is present, it stores that value as the platform user's account and then calls
    /// Session_Binding_Success.
    /// </summary>
    static void ot(string jsondata)
    {
        Debug.Log("Binding   success");
     
        Dictionary<string, object> returndic = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

        // bindresult is checked first, so a response with both keys never reaches the uuid_session
        // branch; a response with neither key changes nothing.
        if (returndic.ContainsKey("bindresult"))
        {
            Debug.Log("decrypt_str : \t\tbinding ");
            // Compares text forms, so a numeric 0 and a string "0" both count; any other value
            // leaves the success call unmade.
            if (returndic["bindresult"].ToString() == "0")
            {
                Manager_Platform.Instance.Session_Binding_Success();
            }
        }
        else if (returndic.ContainsKey("uuid_session"))
        {
            Debug.Log("decrypt_str :\t\t\tsession ");

            // The account is stored before Session_Binding_Success is called, so the new value is
            // already set when that call runs.
            Manager_Platform.Instance.FenverioUser.account = returndic["uuid_session"].ToString();

            Manager_Platform.Instance.Session_Binding_Success();
        }
    }


}
