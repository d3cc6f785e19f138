/*
 * Sends list and refresh requests to the game server and copies the replies into shared client
 * state. Each public method builds a dictionary whose "mode" entry names the server operation and
 * adds its own parameters. WriteSession then adds session fields, JsonWriter serializes the map,
 * and the HttpRequestData coroutine is started on Global.BaseApiUrl with _error passed through.
 * The reply arrives later in an anonymous OnRequestData delegate. That delegate deserializes it,
 * feeds it to a Parser method or writes Document fields directly, and in most methods then calls
 * _success with the same msg and nMessageID so the caller can match reply to request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using JsonFx.Json;

public partial class HttpClientMgr : MonoBehaviour
{
    //메일함 리스트 불러오기
    public void GetUserMailList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        // The body is a flat map; the "mode" value selects the server operation, and every method
        // here adds its own fields before calling WriteSession.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_MAIL_LIST");
        // Passed by ref so WriteSession can add its session entries to this same map before it is
        // serialized below.
        WriteSession(ref dic);
        // Both the in-memory mail list and the stored mail copy are emptied here, before the
        // request is even started rather than in the callback; until a reply is parsed, and
        // whenever none is, the client holds no mail.
        Document.PlayingData.List_Mails.Clear();
        DB.Instance.Clear_All_Mail();

        // Starts the request as a coroutine, so this method returns at once; the delegate below
        // runs only when HttpRequestData delivers a reply body.
        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                // A reply of two characters or fewer, such as an empty JSON object {}, is treated
                // as carrying no list and skips parsing, yet _success is still called below.
                if (jsondata.Length > 2)
                {
                    // The whole reply map, not a sub-key, is handed to the parser.
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    Parser.ParseMailList(dicRes);
                }
                // Drops this delegate's reference to the reply text before the success callback
                // runs.
                jsondata = null;
                // Success is reported whether or not the reply was long enough to parse; msg and
                // nMessageID come back unchanged so the caller can tell which request finished.
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //친구목록 리프레쉬
    public void GetUserFriendList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_FRIEND_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                // Unlike GetUserMailList, no list is cleared in this method, so a short reply
                // leaves the current friend data as it was.
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    Parser.ParseFriendList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }


    //친구목록 리프레쉬
    public void GetUserFriendListWithHero(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Differs from GetUserFriendList only in this mode value and in the parser that reads the
        // reply.
        dic.Add("mode", "GET_FRIEND_LIST_WITH_HERO");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    Parser.ParseFriendListWithHero(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //이벤트 목록 리프레쉬
    public void GetNewEventInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_PAYEVENT_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                    // A reply that contains a retCode key is treated as a failure: nothing is
                    // parsed and the quest window is not touched, but _success is still called.
                    if (!dicRes.ContainsKey("retCode"))
                    {
                        Parser.ParseNewEventInfo(dicRes);

                        /// UIControl_0600_Quest이다!
                        UIControl_0600_Quest QuestPopup = (UIControl_0600_Quest)Manager_MainMenu.Instance.List_MenuControls[(int)MainMenu_Menu.Quest];
                        // The quest window is fetched from its MainMenu_Menu.Quest slot and
                        // redrawn only when it exists and shows tab 0, the tab Set_Category_Event
                        // fills; the cast requires that slot to hold a UIControl_0600_Quest.
                        if (QuestPopup != null && QuestPopup.Current_Tap == 0)
                            QuestPopup.Set_Category_Event();
                    }
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }

        )));
    }

    //이벤트 보상 받기
    public void GetNewEventReward(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int eventid)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "SET_PAYEVENT_REWARD");
        // The event to claim is sent as payeventid alongside the mode.
        dic.Add("payeventid", eventid);
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // retCode must be present in this reply; zero or below is a refusal. For a
                    // retCode of -2, the translated failure text gets -2 in its placeholder,
                    // _error receives code -9999 and the method returns, so _success never runs
                    // and no state changes.
                    if (int.Parse(dicRes["retCode"].ToString()) <= 0)
                    {
                        string message = string.Format(TranslateMessage.Write(Message_Translate.알림_뉴이벤트_보상실패), int.Parse(dicRes["retCode"].ToString()));
                        // -9999 is the code passed for this refusal path, separate from whatever
                        // codes HttpRequestData itself reports.
                        _error(msg, -9999, message, nMessageID);
                        return;
                    }

                    // The payEventID and data keys must exist in the reply, since the indexer is
                    // used; only their null values are skipped.
                    if (dicRes["payEventID"] != null)
                    {
                        // The event id echoed by the server, not the eventid argument, is what
                        // gets marked as rewarded.
                        Parser.ParserNewEvent_Reward(int.Parse(dicRes["payEventID"].ToString()));
                    }

                    if (dicRes["data"] != null)
                    {
                        Dictionary<string, object> data = (Dictionary<string, object>)dicRes["data"];
                        // Changed resources arrive nested as data.refreshlist and take the same
                        // ParseProcess path used by the refresh and sale requests.
                        Dictionary<string, object> refresh = (Dictionary<string, object>)data["refreshlist"];

                        if (refresh != null)
                        {
                            Parser.ParseProcess(refresh);
                        }
                    }

                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }

        )));
    }

    //타임세일 이벤트 정보하기
    public void GetEventSaleInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_SALE_EVENT_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                // There is no length check here, and the whole reply map goes to ParseProcess, not
                // a refreshlist sub-key as in the other callers of ParseProcess.
                Dictionary<string, object> refresh = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                if (refresh != null)
                {
                    Parser.ParseProcess(refresh);
                }

                /// UIControl_0600_Quest이다!
                UIControl_0600_Quest QuestPopup = (UIControl_0600_Quest)Manager_MainMenu.Instance.List_MenuControls[(int)MainMenu_Menu.Quest];
                // Tab 5 is the one Set_Category_EventSale fills; it is redrawn even when the reply
                // carried nothing.
                if (QuestPopup != null && QuestPopup.Current_Tap == 5)
                    QuestPopup.Set_Category_EventSale();


                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }

        )));
    }

    //타임세일이벤크 크력템구매
    public void BuyEventSale(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error,int saleID)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "SET_BUY_SALE_EVENT_ITEM");
        // saleID is sent as timesaleidx and reused below to find the local sale entry through
        // tbltimesaleIdx.
        dic.Add("timesaleidx", saleID);
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                // refreshlist must be a key of the reply. When its value is null nothing is
                // updated and neither _success nor _error is called from here, so the caller gets
                // no completion for that reply.
                if (dicRes["refreshlist"] != null)
                {
                    Parser.ParseProcess((Dictionary<string, object>)dicRes["refreshlist"]);

                    // After the server refresh is applied, the first local sale entry with a
                    // matching index has its purchase count raised by one. A sale at buyCnt 2 is
                    // left at 3. If no entry matches, only the refresh takes effect.
                    PlayData_EventSaleInfo info = Document.AppData.List_EventSaleInfo.Find(item => item.tbltimesaleIdx == saleID);
                    if (info != null)
                    {
                        info.buyCnt++;
                    }


                    /// UIControl_0600_Quest이다!
                    UIControl_0600_Quest QuestPopup = (UIControl_0600_Quest)Manager_MainMenu.Instance.List_MenuControls[(int)MainMenu_Menu.Quest];
                    if (QuestPopup != null && QuestPopup.Current_Tap == 5)
                        QuestPopup.Set_Category_EventSale();

                    jsondata = null;
                    if (_success != null)
                        _success(msg, nMessageID);

                }
                return;
            }
        )));
    }

    //퀘스트 상태 리프레쉬
    public void GetUserQuestStatusList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_QUEST_STATUS_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                // The quest list is emptied before the reply is even deserialized, with no length
                // check, so it is rebuilt entirely from this reply.
                Document.PlayingData.List_Quests.Clear();
                Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                Parser.ParseQuestStatusList(dicRes);

                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //친구 검색
    public void GetUserFriendFindList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string nickname)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_FRIEND_FIND_LIST");
        // The nickname is sent exactly as given.
        dic.Add("nickname", nickname);
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    Parser.ParseFriendFindList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //친구 추천
    public void GetUserFriendRecommendList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_FRIEND_RECOMMEND_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // Recommended friends are cleared only once a usable reply is in hand, so a
                    // short reply keeps the previous recommendations.
                    Document.PlayingData.List_RecommendFriends.Clear();
                    Parser.ParseFriendRecommendList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }


    //친구요청 리프레쉬
    public void GetUserFriendRequestArr(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_FRIEND_REQUEST_ARR");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // The whole reply goes to ParseFriendRequestArr here, while
                    // GetUserFriendRequestList passes this parser only a sub-map of its reply.
                    Parser.ParseFriendRequestArr(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //친구요청 목록 조회
    public void GetUserFriendRequestList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_FRIEND_REQUEST_LIST");
        // isrequest is sent as the string "1", not as a number.
        dic.Add("isrequest", "1");

        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                    // The reply holds two sub-maps and both keys must exist. Each is parsed only
                    // when its value is non-null, the request list first and then the request
                    // array.
                    if (dicRes["refreshfriendrequestlist"] != null)
                    {
                        Parser.ParseFriendRequestList((Dictionary<string, object>)dicRes["refreshfriendrequestlist"]);
                    }

                    if (dicRes["refreshfriendrequestarr"] != null)
                        Parser.ParseFriendRequestArr((Dictionary<string, object>)dicRes["refreshfriendrequestarr"]);
                }

                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    // 일러스트레이션 목록
    public void GetIllusteList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_ILLUSTRATE_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                // Stays empty when the reply is too short, and that empty string is what _success
                // then receives.
                string Result = string.Empty;

                if (jsondata.Length > 2)
                {
                    // Both unit collections are rebuilt from scratch on every usable reply.
                    Document.UserData.List_NewHaveUnits.Clear();
                    Document.UserData.List_NewMasterUnits.Clear();

                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

                    // heroidxlist is text with two comma-separated id lists joined by a slash:
                    // owned units before it, master units after it. For example, "101,102,101/205"
                    // gives owned [101,102] and master [205].
                    Result = dicRes["heroidxlist"].ToString();

                    Debug.Log("도감목록 : " + Result);

                    // The text must contain a slash, since value[1] is read below. The part before
                    // it is parsed without an emptiness check, so it must hold at least one
                    // integer.
                    string[] value = Result.Split('/');
                    string[] unitlist = value[0].Split(',');

                    Debug.Log(unitlist.Length);

                    for (int j = 0; j < unitlist.Length; j++)
                    {
                        int unitIdx = int.Parse(unitlist[j]); 


                        // IndexOf keeps each id once, so repeats in the reply are dropped and
                        // first-seen order is kept.
                        if(Document.UserData.List_NewHaveUnits.IndexOf(unitIdx) == -1)
                            Document.UserData.List_NewHaveUnits.Add(int.Parse(unitlist[j]));
                    }

                    unitlist = value[1].Split(',');

                    Debug.Log(value[1].Length);

                    // An empty master part is skipped, because splitting an empty string yields
                    // one empty element that int.Parse would reject.
                    if (!string.IsNullOrEmpty( value[1] ) )
                    {
                        Debug.Log(unitlist.Length);

                        for (int j = 0; j < unitlist.Length; j++)
                        {
                            Debug.Log(unitlist[j].Length);

                            int unitIdx = int.Parse(unitlist[j]);

                            Debug.Log("Master! : " + unitIdx);

                            if (Document.UserData.List_NewMasterUnits.IndexOf(unitIdx) == -1)
                                Document.UserData.List_NewMasterUnits.Add(int.Parse(unitlist[j]));
                        }
                    }

                }


                // Runs even when the reply was too short, so the flag is set and user data is
                // saved with whatever the lists held.
                Document.UserData.IsCheckMasterMonsters = true;
                Document.Save_UserData();

                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID, Result);
                return;
            }
        )));
    }

    //랭킹 정보
    public void GetRankInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_RANK_INFO");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // A short reply leaves the rank data untouched, yet success is still reported.
                    Parser.ParseRankInfo(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //TOP 랭킹 정보
    public void GetRankTopList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_RANK_TOP_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    // The ranker list is emptied only for a usable reply and before parsing, so
                    // the parser fills a fresh list.
                    Document.PlayingData.List_Rankers.Clear();
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    Parser.ParseTopRankList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //프렌드 랭킹 정보
    public void GetRankFriendList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_RANK_FRIEND_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // Friend ranks go to their own parser; no list is cleared first in this
                    // method.
                    Parser.ParseFriendRankList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //지역목록 리프레쉬
    public void GetExploreList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_EXPLORE_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // Same request pattern with only the session fields; a short reply leaves
                    // explore data as it was.
                    Parser.ParseExploreList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //공지사항
    public void GetNoticeList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_NOTICE_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    Parser.ParseNoticeList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //뉴 공지사항
    public void GetNewNoticeList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_NEW_NOTICE_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // Separate from GetNoticeList only by mode value and parser.
                    Parser.ParseNewNoticeList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //레이드 목록 불러오기
    public void GetRaidTimeList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_RAIDTIME_LIST");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // Raid times are parsed from the whole reply map when it is longer than two
                    // characters.
                    Parser.ParseRaidTimeList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //갱신 리스트   
    public void GetRefreshList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_REFRESH_LIST");
        // strdate sends the time saved from the previous refresh reply, and this reply's
        // lastrefreshtime replaces it below, so each call sends the value the previous call
        // received.
        dic.Add("strdate", Document.PlayingData.Last_RefreshList_Time);
        WriteSession(ref dic);
        

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                // There is no length check, and refreshlist must be a key of the reply. When it is
                // non-null, the three flags below must also be present as boxed ints, since the
                // direct (int) casts do no conversion.
                if (dicRes["refreshlist"] != null)
                {
                    Parser.ParseProcess((Dictionary<string, object>)dicRes["refreshlist"]);

                    // isdayfirst counts as true only when it is exactly 1. HasCompletedTour counts
                    // as true for any value of 1 or more, so 2 also gives true. HasOpenPopup is
                    // kept as the raw number.
                    Document.PlayingData.IsDayFirst = (int)dicRes["isdayfirst"] == 1 ? true : false;
                    Document.PlayingData.HasOpenPopup = (int)dicRes["HasOpenPopup"];
                    Document.PlayingData.HasCompletedTour = (int)dicRes["HasCompletedTour"] >= 1 ? true : false;
                }

                // Uses ContainsKey, so a reply without lastrefreshtime keeps the old value and the
                // next call sends the same strdate again.
                if (dicRes.ContainsKey("lastrefreshtime"))
                {
                    Document.PlayingData.Last_RefreshList_Time = dicRes["lastrefreshtime"].ToString();
                }

                jsondata = null;
                
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //길드명으로 검색
    public void GetGuildFindList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string guildname)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_GUILD_FIND_LIST");
        // The guild name is sent exactly as given.
        dic.Add("guildname", guildname);
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // The guild list is cleared only after a usable reply is deserialized, so a
                    // short reply keeps the previous search results.
                    Document.PlayingData.List_GuildInfo.Clear();
                    Parser.ParseGuildList(dicRes);
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //길드정보
    public void GetGuildInfoByGuildIdx(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int guildidx)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("mode", "GET_GUILD_INFO_BY_GUILDIDX");
        dic.Add("guildidx", guildidx);
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    // Both the key check and the null check guard guildinfo; a reply lacking it
                    // still ends in _success with no state changed.
                    if (dicRes.ContainsKey("guildinfo") && dicRes["guildinfo"] != null)
                    {
                        PlayData_GuildInfo guildinfo = null;
                        // The loose map is written back to JSON text and read again as
                        // PlayData_GuildInfo, turning it into a typed object through a round trip.
                        guildinfo = JsonReader.Deserialize<PlayData_GuildInfo>(JsonWriter.Serialize(dicRes["guildinfo"]));

                        // Once guildinfo converts, guildraidinfo must be a key of the reply. Its
                        // raid data is parsed before MyGuild is replaced, and a failed conversion
                        // leaves MyGuild as it was.
                        if (guildinfo != null)
                        {
                            // 길드 레이드 정보 갱신
                            if (dicRes["guildraidinfo"] != null)
                                Parser.ParseGuildRaidInfo((Dictionary<string, object>)dicRes["guildraidinfo"]);

                            // Whatever guild guildidx names, its info is stored in MyGuild, the
                            // same field ModeGetGuildInfoByUserIdx writes.
                            Document.PlayingData.MyGuild = guildinfo;
                        }
                    }
                }
                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

    //내 길드정보
    public void ModeGetGuildInfoByUserIdx(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // No guild index is sent, only the session fields; the reply goes through the same steps
        // as GetGuildInfoByGuildIdx.
        dic.Add("mode", "GET_GUILD_INFO_BY_USERIDX");
        WriteSession(ref dic);

        StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(dic), true, msg, nMessageID, _error,
            new OnRequestData(
            delegate(string jsondata)
            {
                if (jsondata.Length > 2)
                {
                    Dictionary<string, object> dicRes = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
                    if (dicRes.ContainsKey("guildinfo") && dicRes["guildinfo"] != null)
                    {
                        PlayData_GuildInfo guildinfo = null;
                        guildinfo = JsonReader.Deserialize<PlayData_GuildInfo>(JsonWriter.Serialize(dicRes["guildinfo"]));

                        if (guildinfo != null)
                        {
                            
                            // 길드 레이드 정보 갱신
                            if (dicRes["guildraidinfo"] != null)
                                Parser.ParseGuildRaidInfo((Dictionary<string, object>)dicRes["guildraidinfo"]);

                            // MyGuild is replaced only when guildinfo converts to a non-null
                            // object.
                            Document.PlayingData.MyGuild = guildinfo;
                        }
                    }
                }

                jsondata = null;
                if (_success != null)
                    _success(msg, nMessageID);
                return;
            }
        )));
    }

}
