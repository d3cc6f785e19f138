/*
 * Sends encrypted POST requests to a game server from Unity coroutines and passes the server's
 * JSON "data" back through callbacks. Awake keeps one persistent instance, which holds the user
 * session whose key encrypts each request. Shared error counters decide whether a failed or
 * timed-out request is retried in a fresh coroutine or ends in an alert. HttpRequestData decrypts
 * the reply, while HttpRequestDataNew parses it as plain text; both send the reply's resultcode
 * through CheckErrorMessage, which can set IsStop so that later requests are skipped. A table of
 * pending jobs lets WaitForHttpJobEnd hold back a callback until no job is marked unfinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using JsonFx.Json;

public partial class HttpClientMgr : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves. OnApplicationQuit clears it, so
    /// Instance can be null before Awake runs and after quit.
    /// </summary>
    static HttpClientMgr m_this = null;
    public static HttpClientMgr Instance { get { return m_this; } }

    /// <summary>
    /// While true, both request coroutines do nothing. This also applies to retries already queued
    /// with StartCoroutine, because each retry re-enters the same check.
    /// </summary>
    public bool IsStop;

    /// <summary>
    /// Rises by one per request sent and falls by one when a reply is parsed; here it is only
    /// printed in the send log.
    /// </summary>
    private int m_referenceCount = 0;

    public Data_NetUser m_dataUser;
    //data object

    Dictionary<int, bool> HttpJobQueue = new Dictionary<int, bool>();

    /// <summary>
    /// Counts failures since the last reply that passed CheckErrorMessage, where it is reset to 0.
    /// It is compared with Max_TimeOut_One to stop retrying.
    /// </summary>
    public int CurrentErrorCount;
    /// <summary>
    /// Counts failures in total and is not reset anywhere in this class. The network-error branch
    /// compares it with Max_TimeOut_Main.
    /// </summary>
    public int All_ErrorCount;

    public bool IsDebugLog = true;
    public int stagePlayID = 0;

    public bool INAPP_ING = false;
    static OnRequestData oq;
    Dictionary<string, object> shop_datadic = new Dictionary<string, object>();

    public IEnumerator WaitForHttpJobEnd(Network_Msg msg, Delegate_JobEnd _jobend, params object[] args)
    {
        // Starts as true, so the first pass scans the queue without waiting. With an empty queue,
        // _jobend runs in the same frame.
        bool IsJobEnd = true;
        do
        {
            if (!IsJobEnd)
            {
                // Reached only after a scan found an unfinished job. It waits half a second and
                // then assumes completion until the next scan proves otherwise.
                yield return new WaitForSeconds(0.5f);
                IsJobEnd = true;
            }
            foreach (KeyValuePair<int, bool> v in HttpJobQueue)
            {
                if (!v.Value)
                {
                    IsJobEnd = false;
                }
            }
        } while (!IsJobEnd);
        // Receives the same msg and args that the caller passed in.
        _jobend(msg, args);
    }

    public void AddHttpJob(Network_Msg msg)
    {
        // Keys on the numeric value of msg, so each message can be queued only once. Adding the
        // same msg again before RemoveHttpJob throws ArgumentException.
        HttpJobQueue.Add((int)msg, false);
    }

    public void RemoveHttpJob(Network_Msg msg)
    {
        // A message that is not queued is ignored, so removing twice is harmless.
        if (HttpJobQueue.ContainsKey((int)msg))
        {
            HttpJobQueue.Remove((int)msg);
        }
    }
    void Awake()
    {
        if (HttpClientMgr.Instance != null)
        {
            // A second manager, for example one in a reloaded scene, removes its whole GameObject
            // and keeps the existing instance.
            Destroy(gameObject);
        }
        else
        {
            m_this = this;
            DontDestroyOnLoad(gameObject);

            // Starts a blank user whose sessionKey is the same fixed key used for requests made
            // without a user index.
            m_dataUser = new Data_NetUser();
            m_dataUser.sessionKey = "SESSION_KEY_PLACEHOLDER";
        }
    }

    public void LogOut()
    {
        // Replaces the whole user object, so userIdx and uuid return to their defaults along with
        // the key.
        m_dataUser = new Data_NetUser();

        m_dataUser.sessionKey = "SESSION_KEY_PLACEHOLDER";
    }

    public void OnApplicationQuit()
    {
        Destroy(m_this);
        m_this = null;
    }

    /// <summary>
    /// Adds four session keys to a caller's parameter dictionary. Dictionary.Add throws if param
    /// already holds any of them.
    /// </summary>
    void WriteSession(ref Dictionary<string, object> param)
    {
        param.Add("useridx", m_dataUser.userIdx);
        param.Add("platform", Util.Get_Platform_Index());
        param.Add("market", (int)Manager_Game.Instance.MarketPlatform);
        param.Add("uuid", m_dataUser.uuid);
    }

    /// <summary>
    /// Encrypts postData with AES and posts it as the form field cryptData, adding useridx when
    /// IsAttatchUserIdx is set. It waits for the reply or a timeout, then decrypts the reply with
    /// the same key. A JSON "data" value goes to _req and a server error code goes to _error; a
    /// failure restarts this coroutine with the same arguments.
    /// </summary>
    IEnumerator HttpRequestData(string url, string postData, bool IsAttatchUserIdx, Network_Msg msg, int nMessageID, Delegate_ErrorResult _error, OnRequestData _req)
    {
        if (IsStop == false)
        {
            string strEncrytData = string.Empty;
            // The session key is used only for requests that carry the user index; the reply is
            // decrypted with the same choice of key further down.
            if (IsAttatchUserIdx)
            {
                strEncrytData = CryptClass.Crypto.AES_encrypt(postData, m_dataUser.sessionKey);
            }
            else
            {
                strEncrytData = CryptClass.Crypto.AES_encrypt(postData, "SESSION_KEY_PLACEHOLDER");
            }

            if (IsDebugLog)
            {
                Debug.Log("strEncrytData : " + strEncrytData);
                Debug.Log("Net Send>>>>>>>>>>>>>>>>>>>>>>>");
                Debug.Log("Net Send>>>>>>>>>>>>>>>>>>>>>>>");
                Debug.Log("httpRequestData Msg  : " + msg);
                Debug.Log(postData);
                Debug.Log("m_referenceCount : " + m_referenceCount);
            }

            m_referenceCount++;

            string encodeStr = WWW.EscapeURL(strEncrytData);

            WWWForm form = new WWWForm();
            form.AddField("cryptData", strEncrytData);
            if (IsAttatchUserIdx)
            {
                form.AddField("useridx", m_dataUser.userIdx);
            }

            float sum = 0f;

            WWW www = new WWW(url, form);

            // Waits one frame before the polling loop begins.
            yield return null;

            // Runs after the first yield, so it only counts frames while the
            // request is still unfinished without an error; sum collects deltaTime seconds until
            // it reaches WWW_TimeOut.
            while (!www.isDone && string.IsNullOrEmpty(www.error) && sum < Document.ServerData.WWW_TimeOut)
            {
                sum += Time.deltaTime;
                yield return 0;
            }

            // The timeout is tested before the error, so a request that both timed out and failed
            // is counted as a timeout.
            if (sum >= Document.ServerData.WWW_TimeOut)
            {
                CurrentErrorCount++;
                All_ErrorCount++;
                if (IsDebugLog)
                    Debug.LogWarning("Http WWW Timeout!!");
                // With Max_TimeOut_One at 3, the first three consecutive timeouts each retry and
                // the fourth shows an alert and reports code -9999 to _error. No _error call is
                // made while retries are still allowed.
                if (CurrentErrorCount > Document.ServerData.Max_TimeOut_One)
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_네트워크타임아웃));
                    _error(msg, -9999, "Network Timeout", nMessageID);
                }
                else
                {
                    StartCoroutine(HttpRequestData(url, postData, IsAttatchUserIdx, msg, nMessageID, _error, _req));
                }
            }

            else if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                CurrentErrorCount++;
                All_ErrorCount++;
                // Unlike a timeout, reaching either limit only shows an alert whose confirm quits
                // the application; _error is not called.
                if (CurrentErrorCount > Document.ServerData.Max_TimeOut_One)
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제2));
                }
                else if (All_ErrorCount > Document.ServerData.Max_TimeOut_Main)
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제2));

                }
                else
                {
                    StartCoroutine(HttpRequestData(url, postData, IsAttatchUserIdx, msg, nMessageID, _error, _req));
                }
            }
            else if (www.text.Trim().Equals("adlfw0e9kaeae98ha9e8f"))
            {
                Debug.Log(www.text);
                if (string.IsNullOrEmpty(www.text))
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제3));
                }
                else
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제4));
                }
            }
            else
            {
                string decrypt_str = string.Empty;

                if (IsAttatchUserIdx)
                {
                    decrypt_str = CryptClass.Crypto.AES_decrypt(www.text, m_dataUser.sessionKey);

                }
                else
                {
                    decrypt_str = CryptClass.Crypto.AES_decrypt(www.text, "SESSION_KEY_PLACEHOLDER");
                }

                // When the text contains that hero-list opening, only its first character is
                // dropped; for example, a 10-character string becomes its last 9 characters.
                if (decrypt_str.Contains(@"[{""userHeroIdx"":"))
                {
                    string _str = decrypt_str;
                    decrypt_str = string.Empty;
                    decrypt_str = _str.Substring(1, _str.Length - 1);
                }

                if (IsDebugLog)
                {
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    Debug.Log("httpRequestData Msg  : " + msg);
                    Debug.Log("decrypt_str : " + decrypt_str);
                }


                Dictionary<string, object> jsondata = (Dictionary<string, object>)JsonReader.Deserialize(decrypt_str, typeof(Dictionary<string, object>));

                m_referenceCount--;
                // A reply without resultcode skips CheckErrorMessage: the whole JSON is serialized
                // back to _req and counts as a success.
                if (decrypt_str.Contains("resultcode"))
                {
                    if (!CheckErrorMessage(msg, jsondata, _error, nMessageID))
                    {
                        // This is a text search over the whole reply, not a key lookup, so any
                        // occurrence of "data" leads to the jsondata["data"] path.
                        if (decrypt_str.Contains("data"))
                        {
                            CurrentErrorCount = 0;
                            string sb = JsonWriter.Serialize(jsondata["data"]);

                            _req(JsonWriter.Serialize(jsondata["data"]));

                            // An empty array is passed to _req but is not parsed further, because
                            // it cannot be read as a dictionary.
                            if (sb != "[]")
                            {
                                Dictionary<string, object> datadic = (Dictionary<string, object>)JsonReader.Deserialize(sb, typeof(Dictionary<string, object>));
                                if (datadic.ContainsKey("show_popup"))
                                {
                                    Debug.Log("여기있넹");
                                }
                                // When the reply carries World_Index "110", Selected_Leveling
                                // takes Max_Leveling. For example, Max_Leveling 2 with
                                // Version_Contents 1006 becomes 1; with 1007 or higher it stays 2.
                                if (decrypt_str.Contains("\"World_Index\":\"110\""))
                                {
                                    Debug.Log("PlayingData  reset  ");
                                    Document.PlayingData.Selected_Leveling = Document.PlayingData.Max_Leveling;
                                    
                                    if (Document.PlayingData.Selected_Leveling == 2 && Document.ServerData.Version_Contents < 1007)
                                    {
                                        Document.PlayingData.Selected_Leveling = 1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            _req(decrypt_str);
                        }
                    }
                }
                else
                {
                    CurrentErrorCount = 0;
                    string sb = JsonWriter.Serialize(jsondata);
                    _req(JsonWriter.Serialize(jsondata));
                }
                // Checked for every reply that was decrypted, whether or not it passed the error
                // check. It sends one AppsFlyer event with the server id.
                if (decrypt_str.Contains("\"Script_Step\":\"3\""))
                {
                    AppsFlyer.trackEvent("ican_valid_user", AppsFlyerScript.serverid.ToString());
                }
            }
            // Runs after every branch; a retry builds its own WWW and form.
            www.Dispose();
            www = null;
            form = null;
        }
    }




    /// <summary>
    /// Follows the same send, timeout and retry path as HttpRequestData, but the reply is not
    /// decrypted. Every reply goes through CheckErrorMessage, so it must contain resultcode or the
    /// lookup throws KeyNotFoundException.
    /// </summary>
    IEnumerator HttpRequestDataNew(string url, string postData, bool IsAttatchUserIdx, Network_Msg msg, int nMessageID, Delegate_ErrorResult _error, OnRequestData _req)
    {
        if (IsStop == false)
        {
            string strEncrytData = string.Empty;


            if (IsAttatchUserIdx)
            {
                strEncrytData = CryptClass.Crypto.AES_encrypt(postData, m_dataUser.sessionKey);
            }
            else
            {
                strEncrytData = CryptClass.Crypto.AES_encrypt(postData, "SESSION_KEY_PLACEHOLDER");
            }

            if (IsDebugLog)
            {
                Debug.Log("Net Send>>>>>>>>>>>>>>>>>>>>>>>");
                Debug.Log("Net Send>>>>>>>>>>>>>>>>>>>>>>>");
                Debug.Log("httpRequestData Msg  : " + msg);
                Debug.Log(postData);
                Debug.Log("m_referenceCount : " + m_referenceCount);
            }

            m_referenceCount++;

            string encodeStr = WWW.EscapeURL(strEncrytData);

            WWWForm form = new WWWForm();

            form.AddField("cryptData", strEncrytData);
            if (IsAttatchUserIdx)
            {
                form.AddField("useridx", m_dataUser.userIdx);
            }


            float sum = 0f;


            WWW www = new WWW(url, form);

            yield return null;

            while (!www.isDone && string.IsNullOrEmpty(www.error) && sum < Document.ServerData.WWW_TimeOut)
            {
                sum += Time.deltaTime;
                yield return 0;
            }

            if (sum >= Document.ServerData.WWW_TimeOut)
            {
                CurrentErrorCount++;
                All_ErrorCount++;
                if (IsDebugLog)
                    Debug.LogWarning("Http WWW Timeout!!");
                if (CurrentErrorCount > Document.ServerData.Max_TimeOut_One)
                {
                    Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_네트워크타임아웃));
                    _error(msg, -9999, "Network Timeout", nMessageID);
                }
                else
                {
                    StartCoroutine(HttpRequestDataNew(url, postData, IsAttatchUserIdx, msg, nMessageID, _error, _req));
                }
            }

            else if (!string.IsNullOrEmpty(www.error))
            {
               
                Debug.Log(www.error);
                CurrentErrorCount++;
                All_ErrorCount++;
                if (CurrentErrorCount > Document.ServerData.Max_TimeOut_One)
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제2));
                }
                else if (All_ErrorCount > Document.ServerData.Max_TimeOut_Main)
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제2));

                }
                else
                {
                    StartCoroutine(HttpRequestDataNew(url, postData, IsAttatchUserIdx, msg, nMessageID, _error, _req));
                }
            }
            else if (www.text.Trim().Equals("adlfw0e9kaeae98ha9e8f"))
            {
                Debug.Log(www.text);
                if (string.IsNullOrEmpty(www.text))
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제3));
                }
                else
                {
                    Manager_Popup.Create_Alert(Application_Exit, TranslateMessage.Write(Message_Translate.알림_네트워크문제4));
                }
            }
            else
            {


                string strTemp = www.text;

                // Removes every run of CR and LF characters before parsing, so "{\"a\":1}\r\n"
                // becomes "{\"a\":1}".
                Regex regex = new Regex(@"(\r\n|\r|\n)+");
                string decrypt_str = regex.Replace(strTemp, String.Empty);

                if (IsDebugLog)
                {
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    Debug.Log("httpRequestData Msg  : " + msg);
                    Debug.Log("decrypt_str : " + decrypt_str);

                }

                Dictionary<string, object> jsondata = (Dictionary<string, object>)JsonReader.Deserialize(decrypt_str, typeof(Dictionary<string, object>));

                m_referenceCount--;

                if (!CheckErrorMessage(msg, jsondata, _error, nMessageID))
                {
                    // A reply that passed the check always resets the consecutive failure count
                    // and sends its "data" value to _req, whatever that value contains.
                    CurrentErrorCount = 0;
                    StringBuilder sb = new StringBuilder();
                    sb.Append(JsonWriter.Serialize(jsondata["data"]));
                    _req(JsonWriter.Serialize(jsondata["data"]));

                    if (sb.ToString() != "[]")
                    {
                        Dictionary<string, object> datadic = (Dictionary<string, object>)JsonReader.Deserialize(sb.ToString(), typeof(Dictionary<string, object>));
                        if (datadic.ContainsKey("show_popup"))
                        {
                            Debug.LogError("여기있넹");
                        }

                    }
                }
            }
            www.Dispose();
            www = null;
            form = null;
        }
    }

    public void SetStop(bool bFlag)
    {
        IsStop = bFlag;
    }

    void Application_Exit(UIPopup popup)
    {
        Application.Quit();
    }

    /// <summary>
    /// Returns false when the reply is a success and should be handed on, and true when it was
    /// handled here as an error. int.Parse throws if resultcode is not an integer.
    /// </summary>
    bool CheckErrorMessage(Network_Msg msg, Dictionary<string, object> jsondata, Delegate_ErrorResult _error, int nMessageID)
    {
		int temp = int.Parse(jsondata["resultcode"].ToString());
		Debug.Log (temp.ToString());
		// && binds tighter than ||, so code 1 counts as success only for the 스크레치 and 스크레치획득
		// messages.
		if (msg == Network_Msg.스크레치 && temp == 1 || msg == Network_Msg.스크레치획득 && temp == 1) {
			return false;
		}
        switch (temp)
        {
            case 0:
                return false;
            case -1124:
                return false;
            // Code 30 stops all later requests and returns true without calling _error or showing
            // a popup, so the caller's _req is never invoked for this reply.
            case 30:
                SetStop(true);
                break;
            // Code 99 stops requests and shows the server's errstring in an alert whose confirm
            // quits the application.
            case 99:
                SetStop(true);
                Debug.LogWarning("Server Check Msg : " + (string)jsondata["errstring"]);
                Manager_Popup.Create_Alert(Delegate_Yes_Exit, (string)jsondata["errstring"]);
                break;
            default:
                // Any other code goes to _error; an empty errstring is replaced by a fixed
                // fallback message.
                if ((string)jsondata["errstring"] != string.Empty)
                {
                    _error(msg, temp, (string)jsondata["errstring"], nMessageID);
                }
                else
                {
                    _error(msg, temp, "알 수 없는 오류", nMessageID);
                }
                break;
        }

        return true;
    }

    private void Delegate_Yes_Exit(UIPopup popup)
    {
        Debug.LogWarning("Delegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_Exit");
        Application.Quit();
    }
}
