/*
 * Sends requests for guild, table, shop, reward and team data to the game server and stores the
 * replies in the shared Document state. Each public method builds a parameter dictionary with a
 * "mode" string and any arguments, lets WriteSession add its entries, serializes the dictionary to
 * JSON and starts the HttpRequestData coroutine against Global.BaseApiUrl. The callback
 * deserializes the reply into a dictionary, hands its sections to Parser methods that fill
 * Document.PlayingData or Document.AppData, and then reports to _success with the caller's msg and
 * nMessageID. Several table requests send a cached version number; on a non-empty reply they store
 * the returned version and persist it with Document.Save_AppData. Most callbacks skip parsing when
 * the reply is two characters or fewer, while GetDicData falls back to a locally saved table.dat
 * instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;
using System.IO;
using JsonFx.Json;

using ICSharpCode.SharpZipLib.Zip;


public partial class HttpClientMgr : MonoBehaviour
{

	/// <summary>
	/// Requests the recommended guild list; the body carries only the mode and whatever
	/// WriteSession adds. Every method here returns as soon as the coroutine is started, so callers
	/// must wait for _success rather than read Document.PlayingData right after the call.
	/// </summary>
	public void GetGuildRecommendList ( int nMessageID, Network_Msg msg
	                                    , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                    )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_RECOMMEND_LIST");

		// WriteSession runs after the mode-specific keys are added and before
		// JsonWriter.Serialize, so anything it puts into _param becomes part of the posted JSON;
		// moving it after serialization would drop those entries.
		WriteSession (ref _param);

		// _error is handed on to HttpRequestData, while the anonymous delegate receives the
		// response text and is the only place in this method where _success is called.
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			// A reply of two characters or fewer, such as an empty object "{}", is treated as
			// carrying no data: parsing and the Clear below are skipped, so the previously loaded
			// guild list stays in place, yet _success is still reported.
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				// GetGuildRankList clears this same List_GuildInfo before calling the same
				// ParseGuildList, so the two replies do not accumulate; each one discards the
				// entries left by the other.
				Document.PlayingData.List_GuildInfo.Clear ();
				
				Parser.ParseGuildList (_obj);
			}

			// Assigning null only drops the delegate's own reference to the response text; data
			// already parsed into Document is unaffected.
			jsondata = null;

			// msg and nMessageID are captured by the closure, so each request reports its own pair
			// even when several requests are in flight at once.
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));

	}

	/// <summary>
	/// Fetches the guild ranking; apart from the mode string this matches GetGuildRecommendList and
	/// writes into the same List_GuildInfo.
	/// </summary>
	public void GetGuildRankList ( int nMessageID, Network_Msg msg
	                              , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                              )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_RANK_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				Document.PlayingData.List_GuildInfo.Clear ();
				
				Parser.ParseGuildList (_obj);
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// guildidx and guilduserstatus are posted as the integers "guildidx" and "status"; the reply
	/// goes to ParseGuildUserList without any list being cleared here, so resetting earlier entries
	/// is left to the parser.
	/// </summary>
	public void GetGuildUserList ( int nMessageID, Network_Msg msg
	                              , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                              , int guildidx, int guilduserstatus
	                              )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_USER_LIST");
		_param.Add ("guildidx", guildidx);
		_param.Add ("status", guilduserstatus);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				Parser.ParseGuildUserList (_obj);

			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Requests guild skills with no explicit user index in the body; only the mode and the
	/// WriteSession entries are sent.
	/// </summary>
	public void GetGuildSkillByUserIdx ( int nMessageID, Network_Msg msg
	                                     , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                     )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_SKILL_BY_USERIDX");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				
				Parser.ParseGuildSkillList (_obj);
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Version-checked download of guild raid tables: the cached Version_GuildRaidInfo is sent, and
	/// a non-empty reply updates it, fills up to three optional sections and persists AppData.
	/// </summary>
	public void GetGuildRaidList ( int nMessageID, Network_Msg msg
	                               , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                               )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_RAID_LIST");
		_param.Add ("version", Document.AppData.Version_GuildRaidInfo);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				// The reply must contain "version" as integer text; a missing key throws
				// KeyNotFoundException and a non-numeric value throws FormatException, and in
				// either case nothing below runs inside this callback, including _success.
				Document.AppData.Version_GuildRaidInfo = Int32.Parse (_obj ["version"].ToString ());

				// Each section is checked with ContainsKey, so a reply may carry any subset; one
				// holding only "guildraidshoplist", for example, refreshes the shop and leaves the
				// raid and reward data as they were.
				if(_obj.ContainsKey("guildraidlist"))
				{
					Parser.ParseGuildRaidList ((Dictionary<string, object> )_obj ["guildraidlist"]);
				}

				if(_obj.ContainsKey("guildraidrewardlist"))
				{
					Parser.ParseGuildRaidRewardList ((Dictionary<string, object> )_obj ["guildraidrewardlist"]);
				}
				
				if(_obj.ContainsKey("guildraidshoplist"))
				{
					Parser.ParseGuildRaidShopList ((Dictionary<string, object> )_obj ["guildraidshoplist"]);
				}

				// Save_AppData runs only on the non-empty branch, after the version and all
				// present lists are handled, so the saved version is written together with the
				// parse done in this callback.
				Document.Save_AppData ();
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Sends Last_RefreshGuildRaid_Time as "strdate" and stores the server's "lastrefreshtime" back
	/// into it, so each call passes along the time returned by the previous reply.
	/// </summary>
	public void GetGuildRaidInfo ( int nMessageID, Network_Msg msg
	                               , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                               )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_RAID_INFO");
		_param.Add ("strdate", Document.PlayingData.Last_RefreshGuildRaid_Time);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {

			// There is no length check here; the reply is always deserialized, and "refreshlist"
			// is read with the indexer, so the key must be present, while a null value only skips
			// ParseProcess.
			Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

			if (_obj ["refreshlist"] != null) {

				Parser.ParseProcess((Dictionary<string, object> )_obj["refreshlist"]);
			}
			
			// lastrefreshtime is optional; when it is absent the old time is kept and sent again
			// on the next call.
			if(_obj.ContainsKey("lastrefreshtime"))
			{
				Document.PlayingData.Last_RefreshGuildRaid_Time = _obj["lastrefreshtime"].ToString();
			}
			
			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	
	/// <summary>
	/// Same refresh-time round trip as GetGuildRaidInfo, using Last_RefreshGuildBattle_Time as the
	/// "strdate" sent and updated.
	/// </summary>
	public void GetGuildBattleInfo ( int nMessageID, Network_Msg msg
	                                 , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                 )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_BATTLE_INFO");
		_param.Add ("strdate", Document.PlayingData.Last_RefreshGuildBattle_Time);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
			
			if (_obj ["refreshlist"] != null) {
				
				Parser.ParseProcess ((Dictionary<string, object> )_obj ["refreshlist"]);
			}
			
			if (_obj.ContainsKey ("lastrefreshtime")) {
				Document.PlayingData.Last_RefreshGuildBattle_Time = _obj ["lastrefreshtime"].ToString ();
			}


			// Stamped from the device's local clock on every reply, whether or not lastrefreshtime
			// was present, so it records when the client last received this reply rather than any
			// server time.
			Document.PlayingData.Last_Time_GuildBattle_Refresh = System.DateTime.Now;

			jsondata = null;

			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}
	
	/// <summary>
	/// Version-checked guild battle data; unlike GetGuildRaidList, the tables arrive through the
	/// generic refreshlist and ParseProcess rather than through dedicated parsers.
	/// </summary>
	public void GetGuildBattleList ( int nMessageID, Network_Msg msg
	                                 , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                 )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_BATTLE_LIST");
		_param.Add ("version", Document.AppData.Version_GuildBattleInfo);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				
				// The version is stored before refreshlist is processed, and both happen before
				// Save_AppData, so the saved AppData reflects both.
				Document.AppData.Version_GuildBattleInfo = Int32.Parse (_obj ["version"].ToString ());
				
				if (_obj ["refreshlist"] != null) {
					
					Parser.ParseProcess ((Dictionary<string, object> )_obj ["refreshlist"]);
				}
				
				Document.Save_AppData ();
				
			}
			
			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Requests the guild battle user list; a non-empty reply is applied only through a non-null
	/// refreshlist, and there is no version or saving step.
	/// </summary>
	public void GetGuildBattleUserList ( int nMessageID, Network_Msg msg
	                                     , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                     )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_GUILD_BATTLE_USER_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				
				if (_obj ["refreshlist"] != null) {
					
					Parser.ParseProcess ((Dictionary<string, object> )_obj ["refreshlist"]);
				}
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Downloads the dictionary tables with a local cache: the reply text itself is stored as
	/// table.dat, and a short reply means the cached file is read back instead.
	/// </summary>
	public void GetDicData ( int nMessageID, Network_Msg msg
	                         , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                         )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_DIC_DATA");
		
		// Without a local table.dat there is nothing to fall back on, so the version is forced to
		// 0 before it is sent; the request then never claims a version whose data is not on disk.
		if (!File.Exists (string.Format ("{0}/{1}", Application.persistentDataPath, "table.dat"))) {
			Document.AppData.Table_Data_Version = 0;
		}

		_param.Add ("version", Document.AppData.Table_Data_Version);

		WriteSession (ref _param);

		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {

			// A reply longer than two characters is the full table JSON and overwrites table.dat;
			// a shorter one is replaced by the cached text, so the parse below always works on a
			// complete table from one of the two sources.
			if (jsondata.Length > 2) {
				Debug.LogWarning ("Save table.dat");
				Manager_File.Save_Secret ("table.dat", jsondata, typeof(string), false, true);
			}
			else {
				Debug.LogWarning ("Load table.dat");
				jsondata = Manager_File.Load_Secret<string> ("table.dat", false);
			}

			// Both branches reach this parse; the header list and the data dictionary are cleared
			// first, so a reload replaces the old tables rather than appending to them.
			Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

			Document.PlayingData.List_Dictinary_Headers.Clear ();
			Document.PlayingData.Dictionary_Datas.Clear ();

			Parser.ParseDicData (_obj);

			jsondata = null;

			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// The daily reward calendar has no version; "arcntlist" and "arrewardlist" must both be
	/// present in a non-empty reply, because each is read with the indexer and cast to a
	/// dictionary.
	/// </summary>
	public void GetDailyRewardList ( int nMessageID, Network_Msg msg
	                                 , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                 )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_DAILY_REWARD_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {

				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				Parser.ParseCalendarCntList ((Dictionary<string, object>)_obj ["arcntlist"]);
				Parser.ParseCalendarRewardList ((Dictionary<string, object>)_obj ["arrewardlist"]);

			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// The version goes out as "viprewardversion" but comes back as "vipversion", and the stored
	/// SaveVip.Version is updated from the latter.
	/// </summary>
	public void GetVipRewardList ( int nMessageID, Network_Msg msg
	                               , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                               )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_VIP_REWARD_LIST");
		_param.Add ("viprewardversion", Document.AppData.SaveVip.Version);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				

				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				// The version is set before the four parsers run, and all four sections are
				// required; a missing one throws after the version has changed in memory but
				// before Save_AppData persists it.
				Document.AppData.SaveVip.Version = Int32.Parse(_obj["vipversion"].ToString());

				Parser.ParseVipExpList ((Dictionary<string, object>)_obj ["vipexplist"]);
				Parser.ParseVipInfoList ((Dictionary<string, object>)_obj ["vipinfolist"]);
				Parser.ParseVipRewardList ((Dictionary<string, object>)_obj ["viprewardlist"]);
				Parser.ParseVipDailyRewardList ((Dictionary<string, object>)_obj ["vipdailyrewardlist"]);

				Document.Save_AppData();
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Loads shop packages; while INAPP_ING is true it also records replacement entries in
	/// shop_datadic for the matching cash package, and after parsing it starts Manager_IAB's
	/// Purchase_Result_To_Server coroutine.
	/// </summary>
	public void GetShopPackageList ( int nMessageID, Network_Msg msg
	                                 , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                 )
	{
		Debug.Log("  nMessageID  : " + nMessageID.ToString());

		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_SHOPPACKAGE_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {

			Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

			// This block runs before the length check, so it walks whatever dictionary the reply
			// produced.
			if(Instance.INAPP_ING == true)
			{
				int shop_id = 0;

				foreach(KeyValuePair<string, object> pair in _obj)
				{								
					// Each value is serialized back to JSON and read as a TableItem_Shop_Package,
					// turning the loosely typed dictionary entry into a typed record with
					// Category, PID and ID.
					TableItem_Shop_Package tsdb = JsonFx.Json.JsonReader.Deserialize<TableItem_Shop_Package>(JsonFx.Json.JsonWriter.Serialize(pair.Value));
					
					// Only a Cash package whose PID equals Manager_IAB.Instance.IAB_PID is
					// considered; every other entry is passed over.
					if(tsdb.Category == Shop_Category.Cash && tsdb.PID == Manager_IAB.Instance.IAB_PID)
					{
						shop_id = tsdb.ID;

						// The condition holds for IDs 22 through 27. For ID 24 the entry keyed
						// "31" gets Status "-99" and a copy of package 24 is keyed "24"; ID 28
						// would give 35 and is skipped.
						if(shop_id + 7 >= 29 && shop_id + 7 < 35)
						{
							Dictionary<string, object> shop_del_param = new Dictionary<string, object>() ;
							Dictionary<string, object> shop_add_param = new Dictionary<string, object>() ;

							Debug.Log("   dbdata.PID: " + tsdb.PID.ToString());
							Debug.Log("   dbdata.Category : " + tsdb.Category.ToString());

							shop_del_param.Add("ID", (shop_id + 7).ToString());
							shop_del_param.Add("Status" ,"-99");

							// Fields are copied from the matched record, except Category, which is
							// replaced by the string "5"; ID and Cost are stored as strings.
							shop_add_param.Add("ID", tsdb.ID.ToString());					
							shop_add_param.Add ("Category", "5");					
							shop_add_param.Add("Shop_Position", tsdb.Shop_Position);					
							shop_add_param.Add("PackageCondition", tsdb.PackageCondition);					
							shop_add_param.Add("Sort_Order", tsdb.Sort_Order);					
							shop_add_param.Add("Shop_Icon_Index", tsdb.Shop_Icon_Index);					
							shop_add_param.Add("PayType", tsdb.PayType);					
							shop_add_param.Add("PID", tsdb.PID);					
							shop_add_param.Add("Cost", tsdb.Cost.ToString());					
							shop_add_param.Add("Start_Time", tsdb.Start_Time);					
							shop_add_param.Add("End_Time", tsdb.End_Time);					
							shop_add_param.Add("Title", tsdb.Title);					
							shop_add_param.Add("Status", tsdb.Status);					

							Debug.Log("  del_param.ToString() : " + JsonWriter.Serialize(shop_del_param));
							Debug.Log("  add_param.ToString() : " + JsonWriter.Serialize(shop_add_param));

							// Both entries go into shop_datadic keyed by their string IDs: the
							// shifted ID for the status entry and the package's own ID for the
							// copy.
							shop_datadic.Add((shop_id + 7).ToString(), shop_del_param);
							shop_datadic.Add(tsdb.ID.ToString(), shop_add_param);
						}
					}
				}

				Debug.Log("  shop_datadic.Length  : " + JsonWriter.Serialize(shop_datadic));
			}						

			
			
			// ParseShopPackageList receives the whole reply, including the matched package; the
			// shop_datadic entries built above are kept separately from it.
			if (jsondata.Length > 2) {
				
				Parser.ParseShopPackageList (_obj);
			}
			Debug.Log("  HttpClientMgr.Instance.INAPP_ING  : " + HttpClientMgr.Instance.INAPP_ING.ToString());
			// Started after the package list is parsed, with null as its argument; it runs as its
			// own coroutine, so _success below is reported without waiting for it to finish.
			if(INAPP_ING == true){
				StartCoroutine(Manager_IAB.Instance.Purchase_Result_To_Server(null));
			}
			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Version-checked tower stage list; besides the version, the reply carries resetTime, which is
	/// stored as an integer in Reset_Time_Tower.
	/// </summary>
	public void GetTowerList ( int nMessageID, Network_Msg msg
	                           , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                           )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_TOWER_LIST");
		_param.Add ("version", Document.AppData.Version_TowerStage);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				// towerlist is parsed before the version is updated, so if parsing throws, the old
				// version stays in memory and the next call asks again with it.
				Parser.ParseTowerList ((Dictionary<string, object>)_obj ["towerlist"]);

				Document.AppData.Version_TowerStage = Int32.Parse (_obj ["version"].ToString ());
				Document.AppData.Reset_Time_Tower = Int32.Parse (_obj ["resetTime"].ToString ());
				
				Document.Save_AppData ();
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Only a non-null "refreshuuidlist" is parsed, and the key itself must exist in a non-empty
	/// reply because it is read with the indexer.
	/// </summary>
	public void GetPlatformFriendList ( int nMessageID, Network_Msg msg
	                                    , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                    )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_PLATFORM_FRIEND_INVITE_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {

				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				if (_obj ["refreshuuidlist"] != null) {
					Parser.ParsePlatformFriendInviteList ((Dictionary<string, object> )_obj ["refreshuuidlist"]);
				}	

			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));

	}

	/// <summary>
	/// The whole reply dictionary is handed over as the ranking list, with no wrapping key.
	/// </summary>
	public void GetRankTimeAttackTopList ( int nMessageID, Network_Msg msg
	                                       , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                       )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_RANK_TIMEATTACK_TOP_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {

				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				
				Parser.ParseTimeAttackRankInfoList ((Dictionary<string, object>)_obj);
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Reward list sent with Version_DailyDungeon; "arrewardlist" and "version" are both required
	/// in a non-empty reply, and the list is parsed before the version is replaced and saved.
	/// </summary>
	public void GetDayOfWeekRewardList ( int nMessageID, Network_Msg msg
	                                     , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                     )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_DOW_REWARD_LIST");
		_param.Add ("version", Document.AppData.Version_DailyDungeon);
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));

				Parser.ParseDayOfWeekRewardList ((Dictionary<string, object>)_obj ["arrewardlist"]);

				Document.AppData.Version_DailyDungeon = Int32.Parse (_obj ["version"].ToString ());
				
				Document.Save_AppData ();
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// Requests cross-promotion text and reports completion through _success.
	/// </summary>
	public void GetCrossPromotionString ( int nMessageID, Network_Msg msg
	                                      , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                                      )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_CROSSPROMOTION");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));
		
	}

	/// <summary>
	/// The whole reply dictionary goes to ParseDailyEventList.
	/// </summary>
	public void GetEventList ( int nMessageID, Network_Msg msg
	                           , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                           )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "GET_EVENT_LIST");
		
		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {
			
			if (jsondata.Length > 2) {
				
				Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
				
				Parser.ParseDailyEventList (_obj);
				
			}

			jsondata = null;
			
			if (_success != null) {
				_success (msg, nMessageID);
			}
			
		}));

	}

	/// <summary>
	/// The new name is posted under the key "_nickname"; on reply, refreshlist is applied, an
	/// AppsFlyer event is recorded, and then _success is called.
	/// </summary>
	public void SetNickName ( int nMessageID, Network_Msg msg
	                          , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                          , string _nickname
	                          )
	{
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "SET_NICKNAME");
		_param.Add ("_nickname", _nickname);

		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {

			Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
			
			if (_obj ["refreshlist"] != null) {

				Parser.ParseProcess((Dictionary<string, object> )_obj["refreshlist"]);


			}

			jsondata = null;

	
			// The event is tracked after the refresh is parsed and before _success, with
			// AppsFlyerScript.serverid converted to a string as its value.
			AppsFlyer.trackEvent("ican_create", AppsFlyerScript.serverid.ToString());
			_success (msg, nMessageID);
			
		}));

	}

	/// <summary>
	/// Posts userteamIdx, userheroidx and position as integers and applies the server's refreshlist
	/// on reply; there is no length check, so the reply is always deserialized.
	/// </summary>
	public void SetTeamHero ( int nMessageID, Network_Msg msg
	                          , Delegate_RequestSuccess _success, Delegate_ErrorResult _error
	                          , int userteamIdx, int userheroidx, int position)
	{		
		Dictionary<string, object> _param = new Dictionary<string, object> ();
		_param.Add ("mode", "SET_TEAM_HERO");
		_param.Add ("userteamidx", userteamIdx);
		_param.Add ("userheroidx", userheroidx);
		_param.Add ("position", position);

		WriteSession (ref _param);
		
		StartCoroutine (HttpRequestData (Global.BaseApiUrl, JsonWriter.Serialize (_param), true, msg, nMessageID, _error,
		                                 delegate(string jsondata) {

			Dictionary<string, object> _obj = (Dictionary<string, object> )JsonReader.Deserialize (jsondata, typeof(Dictionary<string, object>));
			
			if (_obj ["refreshlist"] != null) {
				
				Parser.ParseProcess((Dictionary<string, object> )_obj["refreshlist"]);
			}
			
			// Here _success is called before jsondata is cleared, the reverse of the other
			// callbacks; the order has no effect because jsondata is local to the delegate.
			_success (msg, nMessageID);

			jsondata = null;
			
		}));
	}
	
}
