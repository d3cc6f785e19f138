/*
 * Connects the game to the platform's account, push, purchase and analytics services, and is
 * reached through the lazily created Instance singleton. Native callbacks named after* hand it
 * JSON or status strings. It parses them into FenverioUser, sends bind requests over HttpClientMgr
 * and moves LoginStatus to Login. Logout and account deletion clear the saved user data and return
 * to the title scene or quit. Requests sent through Manager_Network add their message ID to
 * nNetworkStatus, and Result_Network subtracts it when the reply arrives. Static helpers encrypt
 * strings with AES and Base64, and thin wrappers forward item, coin, payment and event records to
 * the DC analytics classes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization; // XML SERIALISER

using System.Text;
using MiniJSON;
using JsonFx.Json;


using System.Linq;

using UnityEngine;

/// <summary>
/// Account state filled from a login or bind response; status stays -1 until a response has been
/// parsed.
/// </summary>
public class LoginAccount
{
	public string account = string.Empty;
	public string session = string.Empty;
	public bool isGuest = false;
	public int status = -1;
	public string message = string.Empty;
	/// <summary>
	/// Set to false by afterAccountBind to mark a bind in progress; Session_Binding_Success then
	/// sends a second bind and sets it back to true.
	/// </summary>
	public bool isLogin = true;
}


public class Manager_Platform : MonoBehaviour
{
	private static Manager_Platform m_this = null;
	public static Manager_Platform Instance
	{
		get
		{
			// The object is created only if none named Manager_Platform exists. Otherwise the
			// cached m_this is returned, which is null if the object was made elsewhere.
			if (GameObject.Find("Manager_Platform") == null)
			{
				GameObject objChild = new GameObject("Manager_Platform");
				// This Find returns the object created just above, so the new object is always
				// parented under Manager_Game.
				if (GameObject.Find("Manager_Platform") != null)
					objChild.transform.parent = Manager_Game.Instance.transform;

				// Android_None gets the base class; Android_Ican and every other market get the
				// Manager_Platform_Android subclass.
				if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_Ican)
					m_this = objChild.AddComponent<Manager_Platform_Android>();
				else if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_None)
					m_this = objChild.AddComponent<Manager_Platform>();
				else
					m_this = objChild.AddComponent<Manager_Platform_Android>();

				return m_this;
			}
			else
				return m_this;
		}
	}

	public bool IsInit = false;

	public LoginAccount FenverioUser = new LoginAccount();
	[HideInInspector]
	public Platform_Login_Status LoginStatus = Platform_Login_Status.None;

	//--- 중지 상태에서 완전 처리가 될때까지 체크하는 변수.
	public DateTime LastRenewalTime = new DateTime(1980, 1, 1); // 마지막으로 복귀한 시간

	///////////// 계정 보안
	[HideInInspector]
	public string Bind_Login_jsonData = string.Empty;
	[HideInInspector]
	public string GuessID = string.Empty;
	public bool Login_Session = false;
	///////////// 계정 보안

	public int Vip_LERVEL = 0; //스토어에 들어갔을시 셋팅.

	public bool Scratch_show = false;
	public bool WorldRanking_show = true;
	public UIPopup_Contents_EventShop UIPopupEventShop;
	/// <summary>
	/// Running sum of the message IDs of requests that have been sent and not yet answered.
	/// </summary>
	private int nNetworkStatus = 0;

	#region UnityFunction ==============================================================
	void Start()
	{
	}
	#endregion

	#region Function 초기화, 로그인/로그아웃, 종료 ========================================
	public virtual void Get_PushID()
	{
		Debug.Log("Get PushID In Editor");

	}
	public virtual void Regist_Push() { }
	public virtual void Unregist_Push() { }
	/// <summary>
	/// Sends the push ID with the platform index; Result_Network later subtracts this request's ID
	/// from nNetworkStatus.
	/// </summary>
	public virtual void Result_GetPushID(string msg)
	{
		Debug.Log("푸쉬 아이디 전송 : " + msg);
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.SetUserPushId, Result_Network, new object[] { Util.Get_Platform_Index(), msg });
	}

	/// <summary>
	/// The base version does no platform work and only marks the manager as initialised and logged
	/// in, exactly like Login.
	/// </summary>
	public virtual void Init()
	{
		LoginStatus = Platform_Login_Status.Login;
		IsInit = true;
	}

	/// <summary>
	/// LastRenewalTime starts in 1980, so the first check is true. After a renewal at 12:00, a
	/// check at 12:09 gives false and one at 12:10 gives true.
	/// </summary>
	public bool IsExceedTimeRenewal()
	{
		if ((DateTime.Now - LastRenewalTime).TotalMinutes >= 10)
			return true;
		return false;
	}

	/// <summary>
	/// Runs after a successful Delete_Account reply: it wipes local data and closes the
	/// application.
	/// </summary>
	void Unregister()
	{
		Debug.Log("Unregister");
		Reset_UserData();
		Application.Quit();
	}

	void onUnregisterComplete()
	{
		Manager_Game.Instance.Load_Scene("Scene_Title", Game_State.Title);
	}

	void onError(string status, string message)
	{
		Debug.Log("Kakao Error : " + status + " : " + message);
	}

	/// <summary>
	/// The user record is saved with the guest flag and guest ID cleared before the save data is
	/// deleted and PlayingData and DB are rebuilt empty. The main menu is only hidden, and only if
	/// it exists.
	/// </summary>
	public virtual void Reset_UserData()
	{
		LoginStatus = Platform_Login_Status.None;
		Document.UserData.IsGuestLogin = false;
		Document.UserData.GuestID = string.Empty;
		Document.Save_UserData();

		// 메인 메뉴에 있는 것들 전부 초기화
		if (Manager_MainMenu.Instance != null)
			Manager_MainMenu.Instance.gameObject.SetActive(false);
		Document.PlayingData.List_InviteFriends.Clear();
		Manager_Downloader.Instance.Reset();


		Document.Delete_Save();
		Document.PlayingData = new PlayData_Game();


		DB.Instance.Reset();
	}

	/// <summary>
	/// Chat and the analytics account are stopped before the data reset, and the title scene loads
	/// last.
	/// </summary>
	public virtual void Logout()
	{
		Manager_Chatting.Instance.Stop();
		DCAccount.logout();
		Reset_UserData();
		Manager_Game.Instance.Load_Scene("Scene_Title", Game_State.Title);
	}

	public void DeleteAccount()
	{
		nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Delete_Account, Result_Network, new object[0]);
	}
	void onSendImageMessageComplete()
	{
	}

	public virtual void Login()
	{
		LoginStatus = Platform_Login_Status.Login;
		IsInit = true;
	}

	public virtual void Show_AskExitPopup()
	{
		Manager_Popup.Create_YesNo(Popup_Size.Small, Manager_Game.Instance.Application_Exit, null, TranslateMessage.Write(Message_Translate.YesNo_ExitGame));
	}

	protected void showAlertErrorMessage(string code, string message)
	{
		string formattedMessage = string.Empty;

		if (code != null)
			formattedMessage += "Error Code : " + code;

		if (message != null)
		{
			formattedMessage += "\n";
			formattedMessage += "Error Message : " + message;
		}
	}

	#endregion


	#region Function RequestApi 통신 ========================================
	/// <summary>
	/// Negative result codes skip the switch, but the message ID is still subtracted so the pending
	/// count stays balanced.
	/// </summary>
	void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
	{
		if (error < 0)
		{
		}
		else
		{
			switch (msg)
			{
			case Network_Message_Type.Delete_Account:
				Unregister();
				break;
			case Network_Message_Type.SetUserPushId:

				break;
			}
		}
		nNetworkStatus -= nMessageID;
	}

	void onLogoutComplete()
	{
		Manager_Game.Instance.Load_Scene("Scene_Title", Game_State.Title);
	}
	#endregion

	#region Function Sell ========================================
	/// <summary>
	/// Releases the loading overlay and shop blockers first, then passes the result string to
	/// Manager_IAB. The event shop popup is told only when one is assigned.
	/// </summary>
	public void afterPurchase(string _str)
	{
		afterBackKEY_Loading_check("");
		Debug.Log("afterPurchase    " + _str);
		Manager_IAB.Instance.Billing_Result_FENVERIO(_str);
		if (UIPopupEventShop)
			UIPopupEventShop.Purchase_JobEnd("ok");
	}
	public void afterFailedPurchase(string _str)
	{
		afterBackKEY_Loading_check("");

		Manager_IAB.Instance.consumePurchaseFailedEvent(_str);
		if (UIPopupEventShop)
			UIPopupEventShop.Purchase_Fail("faild");
	}
	/// <summary>
	/// Unlike a failed purchase, a cancel reports nothing to the event shop popup.
	/// </summary>
	public void afterCancelPurchase(string _str)
	{
		afterBackKEY_Loading_check("");
		Manager_IAB.Instance.consumePurchaseFailedEvent(_str);
	}


	#endregion

	#region Function Kakao ===================================================

	public void afterFacebook_Share_Request(string _str)
	{
		Debug.Log("afterFacebook_Share_Request   " + _str);
		UIControl_0600_Quest.Instance.Get_RewardQuestFacebook(_str);
	}

	//계정생성.
	public virtual void afterAccountBind(string jsonStr)
	{
		afterBackKEY_Loading_check("");
		FenverioUser.isLogin = false;
		Bind_Login_jsonData = jsonStr;

		var jsonRes = JsonReader.Deserialize(jsonStr) as Dictionary<string, object>;

		FenverioUser.status  = int.Parse(jsonRes["status"].ToString());
		FenverioUser.message = jsonRes["message"].ToString();
		FenverioUser.session = jsonRes["session"].ToString();
		var info = (Dictionary<string, object>)jsonRes["info"];
		FenverioUser.account = info["account"].ToString();
		FenverioUser.isGuest = int.Parse(info["guest"].ToString()) == 1 ? true : false;
		// The bind request carries the account, an empty second value and the session, which is
		// the reverse layout of Binding_Start.
		HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.바인딩, null, null, new object[] { "SET_LOGIN_BIND", FenverioUser.account, string.Empty, FenverioUser.session });
	}

	/// <summary>
	/// Same parsing as afterAccountBind, but it leaves isLogin unchanged and also stores the
	/// account in GuessID for a later Binding_Start.
	/// </summary>
	public void afterLoginAccount(string jsonStr)
	{
		Bind_Login_jsonData = jsonStr;
		
		var jsonRes = JsonReader.Deserialize(jsonStr) as Dictionary<string, object>;
		
		FenverioUser.status  = int.Parse(jsonRes["status"].ToString());
		FenverioUser.message = jsonRes["message"].ToString();
		FenverioUser.session = jsonRes["session"].ToString();
		var info = (Dictionary<string, object>)jsonRes["info"];
		FenverioUser.account = info["account"].ToString();
		GuessID = info ["account"].ToString();
		FenverioUser.isGuest = int.Parse(info["guest"].ToString()) == 1 ? true : false;
		HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.바인딩, null, null, new object[] { "SET_LOGIN_BIND", FenverioUser.account, string.Empty, FenverioUser.session });
	}

	public void afterFacebookLoginAccount(string jsonStr)
	{
		Bind_Login_jsonData = jsonStr;
		
		var jsonRes = JsonReader.Deserialize(jsonStr) as Dictionary<string, object>;
		FenverioUser.status  = int.Parse(jsonRes["status"].ToString());
		FenverioUser.message = jsonRes["message"].ToString();
		FenverioUser.session = jsonRes["session"].ToString();
		var info = (Dictionary<string, object>)jsonRes["info"];
		FenverioUser.account = info["account"].ToString();
		GuessID = info ["account"].ToString();
		FenverioUser.isGuest = int.Parse(info["guest"].ToString()) == 1 ? true : false;
		HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.바인딩, null, null, new object[] { "SET_LOGIN_BIND", FenverioUser.account, string.Empty, FenverioUser.session });
	}


	/// <summary>
	/// With isLogin true, it registers the account with the analytics and attribution SDKs and sets
	/// LoginStatus to Login. With isLogin false, left by afterAccountBind, it restores the flag and
	/// sends a second bind through Binding_Start, so the next call takes the login branch.
	/// </summary>
	public void Session_Binding_Success()
	{
		if(FenverioUser.isLogin)		
		{
			Debug.Log("Login_Session   true ");
			Debug.Log("account   true   "+FenverioUser.account);
			Debug.Log("guestid   true   "+GuessID);
			DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", "icantw_hero");
			DCAccount.login(FenverioUser.account);

			DCAgent.getUID();
			Debug.Log("DCAccount.getAccountId();      "+DCAccount.getAccountId());


			if(FenverioUser.isGuest)
				DCAccount.setAccountType(DCAccountType.DC_Anonymous);
			else
				DCAccount.setAccountType(DCAccountType.DC_Registered);

			Debug.Log("DCAccount.getAccountId();      "+AppsFlyerScript.serverid.ToString());

			DCAccount.setGender(DCGender.DC_UNKNOWN);

			// Mode 0 reports game server "99"; any other mode reports "1".
			if(Manager_Game.Instance.Mode == 0)
			{
				Debug.Log("DCAccount.setGameServer();      99");
				DCAccount.setGameServer("99");
			}
			else
			{
				Debug.Log("DCAccount.setGameServer();      1");
				DCAccount.setGameServer("1");
			}
				
			AppsFlyer.setCustomerUserID(FenverioUser.account); // UID

			AppsFlyer.setCurrencyCode ("TWD");

			Debug.Log("Login_Session   "+FenverioUser.account);

			AppsFlyer.trackEvent("fenverio_register", "true");

			LoginStatus = Platform_Login_Status.Login;
		}
		else
		{
			Debug.Log("Login_Session   false ");
			FenverioUser.isLogin = true;
			Binding_Start();
		}
	}

	/// <summary>
	/// Only a non-empty string is parsed and moves LoginStatus to Login; an empty string leaves the
	/// status unchanged.
	/// </summary>
	public void afterFacebookLogin_MY_FRIENDS(string jsonStr)
	{
		Debug.Log("afterFacebookLogin_MY_FRIENDS    "+jsonStr);
		
		if (jsonStr != string.Empty)
		{
			var jsonRes = JsonReader.Deserialize(jsonStr) as Dictionary<string, object>;
			string my_id      = jsonRes["id"].ToString();
			string my_name    = jsonRes["name"].ToString();
			var my_picture    =  (Dictionary<string, object>)jsonRes["picture"];
			var my_data       =  (Dictionary<string, object>)my_picture["data"];
			string my_picture_url  = my_data["url"].ToString();

			Debug.Log("my_id    "+my_id);
			Debug.Log("my_name    "+my_name);
			Debug.Log("my_picture    "+my_picture_url);

			object tmp;

			// The profile fields above are read with JsonFx, while the friend list is parsed again
			// from the same string with MiniJSON.
			List<object> myFriends = DeserializeJSONFriends(jsonStr);
			Debug.Log("my_Friends    "+myFriends);



			foreach(object friend in myFriends)
			{
				var friendDictionary = friend as Dictionary<string, object>;

				string[] id_name_picture = new string[3];	

				foreach(KeyValuePair<string,object> d in friendDictionary)
				{
					if (d.Key.ToString() == "id")
					{
						id_name_picture[0] = d.Value.ToString();
						Debug.Log("my_Friends  ID   "+id_name_picture[0]);
					}
					else if (d.Key.ToString() == "name")
					{
						id_name_picture[1] = d.Value.ToString();
						Debug.Log("my_Friends  name   "+id_name_picture[1]);
					}
				}
				// A friend's picture URL is read from picture.data.url only when both nested keys
				// exist; otherwise that slot stays null.
				if (friendDictionary.TryGetValue("picture", out tmp))
				{
					var pictureDictionary = (Dictionary<string, object>)tmp;
					if (pictureDictionary.TryGetValue("data", out tmp))
					{
						pictureDictionary = (Dictionary<string, object>)tmp;
						
						id_name_picture[2] =(string)  pictureDictionary["url"];
						Debug.Log("my_Friends  picture   "+id_name_picture[2]);
					}

				}
			}

			LoginStatus = Platform_Login_Status.Login;
		}
	}

	/// <summary>
	/// Returns the invitable_friends data list, with the friends data appended. When
	/// invitable_friends is present, its parsed list is itself the returned object and is extended
	/// in place. With neither key present, the result is empty.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response) {
		var resp = Json.Deserialize(response) as Dictionary<string, object>;
		object nextValue;
		var ret = new List<object>();
		
		if (resp.TryGetValue("invitable_friends", out nextValue)) {
			ret = (List<object>) ((Dictionary<string, object>) nextValue)["data"];
		}
		
		if (resp.TryGetValue("friends", out nextValue)) {
			ret.AddRange((List<object>) ((Dictionary<string, object>) nextValue)["data"]);
		}
		
		return ret;
	}
	#endregion

	
	
	#region FunctionFaceBook ======================================================

	/// <summary>
	/// Sends a bind that links GuessID, the stored guest account, to FenverioUser.account from the
	/// latest response, with an empty session.
	/// </summary>
	public void Binding_Start()
	{
		Debug.Log("Binding_Start   GuessID\t\t" + GuessID);
		Debug.Log("Binding_Start   FenverioUser.account\t\t" + FenverioUser.account);
		HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.바인딩, null, null, new object[] { "SET_LOGIN_BIND", GuessID, FenverioUser.account, string.Empty });
	}

	/// <summary>
	/// Turns off the network loading overlay and hides the network blocker on every open shop
	/// popup. Walking the list from the end visits each popup once.
	/// </summary>
	public void afterBackKEY_Loading_check(string _str)
	{
		Debug.Log("afterRegister   " + _str);
		Manager_Network.Instance.Set_Loading(false);
		for (int i = Manager_Popup.Instance.List_Popups.Count - 1; i >= 0; i--)
		{
			if (Manager_Popup.Instance.List_Popups[i].Contents == Popup_Contents.Shop)
			{
				UIPopup_Contents_Shop shop = Manager_Popup.Instance.List_Popups[i].ContentsData.GetComponent<UIPopup_Contents_Shop>();
				if (shop)
					shop.Obj_Network_Block.SetActive(false);
			}
		}
	}

	public virtual void afterRegister(string _str)
	{
		Debug.Log("afterRegister   " + _str);
	}
	
	public virtual void afterLogout(string _str)
	{
		Debug.Log("afterLogout   " + _str);
		// Goes through the singleton, so a platform subclass's Logout override runs.
		Instance.Logout();
	}

	public virtual void afterCancelMemberCenterBindAccount(string _str)
	{
		Debug.Log("afterCancelMemberCenterBindAccount   " + _str);
		afterBackKEY_Loading_check("");
	}
	
	public virtual void afterCloseMemberCenter(string _str)
	{
		Debug.Log("afterCloseMemberCenter   " + _str);
		afterBackKEY_Loading_check("");
	}
	#endregion
	
	#region Encryptor ======================================================
	
	/// <summary>
	/// UTF-16 plaintext is encrypted with the RijndaelManaged defaults, CBC with PKCS7 and 16-byte
	/// blocks, then Base64-encoded. For example, "ab" is 4 bytes, pads to one 16-byte block and
	/// becomes 24 Base64 characters.
	/// </summary>
	public static string AESEncrypt256(string InputText)
	{
		string key = "YOUR_SECRET_KEY";
		
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
		
		// The salt is the ASCII digits of the key's length; a 32-character key would give the salt
		// "32".
		byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());       
		
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(key, Salt);
		
		// Consecutive GetBytes calls continue one derived stream, so the key is the first 32 bytes
		// and the IV the next 16. AESDecrypt256 must request them in the same order.
		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		
		MemoryStream memoryStream = new MemoryStream();
		
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
		
		cryptoStream.Write(PlainText, 0, PlainText.Length);
		
		cryptoStream.FlushFinalBlock();
		
		byte[] CipherBytes = memoryStream.ToArray();
		
		memoryStream.Close();
		
		cryptoStream.Close();
		
		string EncryptedData = Convert.ToBase64String(CipherBytes);
		
		return EncryptedData;
	}
	
	public static string AESDecrypt256(string InputText)
	{
		string key = "YOUR_SECRET_KEY";
		
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		// Input must be Base64 text produced by AESEncrypt256 with the same key; otherwise
		// FromBase64String or the padding check throws.
		byte[] EncryptedData = Convert.FromBase64String(InputText);
		
		byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());
		
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(key, Salt);
		
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		
		MemoryStream memoryStream = new MemoryStream(EncryptedData);
		
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
		
		// The ciphertext length is enough for the buffer because the padding makes the plaintext
		// strictly shorter. Only DecryptedCount bytes are turned back into UTF-16.
		byte[] PlainText = new byte[EncryptedData.Length];
		
		int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);
		
		memoryStream.Close();
		cryptoStream.Close();
		
		string DecryptedData = Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
		return DecryptedData;
	}
	
	#endregion


	/// <summary>
	/// Records one purchase of the item with a price of 0 and currency "0".
	/// </summary>
	public void Data_eye_data(string itemid, string _type)
	{
		//구매
		DCItem.buy(itemid, _type, 1, 0, "0", string.Empty);
	}
	
	public void Data_eye_data_consume(string itemid, string _type, string reason)
	{
		//소비
		Debug.Log(" Data_eye_data_consume    "+itemid+",  "+_type+",  "+reason);
		DCItem.consume(itemid, _type, 1, reason);
	}
	
	/// <summary>
	/// _gain is the amount added and _total the resulting balance.
	/// </summary>
	public void Data_eye_coin(string reason, string _type, long _gain, long _total)
	{
		DCCoin.gain(reason, _type, _gain, _total);
	}

	public void Data_eye_coin_consume(string reason, string _type, long _lost, long _total)
	{
		//상점에서 로일로 보석을 구매시 사용
		DCCoin.lost(reason, _type, _lost, _total);
	}

	public void Data_eye_payment(string orderiD, string iapid, double pay, string currency_type, string payment_type)
	{
		//과금
		DCVirtualCurrency.paymentSuccess(orderiD, iapid, pay, currency_type, payment_type);
	}

	public void Data_eye_Event(string name)
	{
		DCEvent.onEvent(name);
	}
}
