/*
 * Sends shop, quest, hero, friend, exploration, coupon and guild commands to the game server, with
 * one public method per command. Every method builds a parameter dictionary holding a mode string
 * and its own arguments, passes it through WriteSession, serializes it to JSON and starts the
 * HttpRequestData coroutine on Global.BaseApiUrl with the caller's message, message id and error
 * delegate. Most response lambdas deserialize the body, hand any refreshlist to
 * Parser.ParseProcess, do command-specific follow-up such as analytics reporting, and then call
 * the success delegate. A few commands ignore the response body and call the success delegate
 * directly.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;
using System;
using ICSharpCode.SharpZipLib.Zip;

public partial class HttpClientMgr : MonoBehaviour
{

	/// <summary>
	/// Buys a shop package by its index and, once the server answers, reports the purchase to the
	/// platform analytics calls on Manager_Platform. The cost argument is not sent to the server;
	/// it is used only in those analytics reports. The error delegate goes to HttpRequestData, and
	/// the success delegate runs at the end of the response lambda.
	/// </summary>
	public void SetBuyPackageItem(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int packageidx, int cost)//nMessageID  messageidx 전달 
	{ 
		// Request body keys: mode selects the server command, and shoppackageidx carries the
		// package index.
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_BUY_PACKAGE_ITEM"); 
		postParams.Add ("shoppackageidx", packageidx); 
		// WriteSession runs after the command keys are added and before serialization, so whatever
		// it leaves in postParams ends up in the JSON body.
		WriteSession(ref postParams);
		
		// Results arrive only through the lambda and the delegates, because this method returns
		// void. The lambda receives the raw response text as jsondata.
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			// Nested JSON objects are cast straight to Dictionary<string, object> below, so the
			// response has to use objects, not arrays, in those places.
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			// This relies on the response carrying a refreshlist key. The check skips parsing only
			// when that key holds null.
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			Debug.Log("SetBuyPackageItem  packageidx   " + packageidx);
			// The analytics calls below run after the refresh list has been parsed, so any
			// PlayingData values they read come from after that parse. Each case reports a
			// consumption and, for most packages, a gain.
			switch(packageidx)
			{
			// Hero and item extensions report a fixed consumption of 250 against Gold, whatever
			// cost was passed in.
			case (int)MSG_PACKAGE_ITEM_BUY.HERO_EXTEND:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Hero_extend","Cash",250, Document.PlayingData.Gold);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.ITEM_EXTEND:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_item_extend","Cash",250, Document.PlayingData.Gold);
				break;
				//에너지
			case (int)MSG_PACKAGE_ITEM_BUY.ENERGY_001:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Energy","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Energy","Cash",10, Document.PlayingData.LeftEnergy);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.ENERGY_002:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Energy","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Energy","Cash",25, Document.PlayingData.LeftEnergy);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.ENERGY_003:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Energy","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Energy","Cash",50, Document.PlayingData.LeftEnergy);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.ENERGY_004:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Energy","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Energy","Cash",100, Document.PlayingData.LeftEnergy);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.ENERGY_005:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Energy","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Energy","Cash",150, Document.PlayingData.LeftEnergy);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.ENERGY_006:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Energy","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Energy","Cash",250, Document.PlayingData.LeftEnergy);
				break;
				//티켓
			case (int)MSG_PACKAGE_ITEM_BUY.TICKET_001:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Ticket","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Ticket","Cash",2, Document.PlayingData.LeftTicket);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.TICKET_002:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Ticket","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Ticket","Cash",5, Document.PlayingData.LeftTicket);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.TICKET_003:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Ticket","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Ticket","Cash",10, Document.PlayingData.LeftTicket);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.TICKET_004:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Ticket","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Ticket","Cash",20, Document.PlayingData.LeftTicket);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.TICKET_005:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Ticket","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Ticket","Cash",30, Document.PlayingData.LeftTicket);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.TICKET_006:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Ticket","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Ticket","Cash",50, Document.PlayingData.LeftTicket);
				break;
				//골드
			case (int)MSG_PACKAGE_ITEM_BUY.GOLD_001:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Gold","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Gold","Cash",2000, Document.PlayingData.Gold);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.GOLD_002:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Gold","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Gold","Cash",4000, Document.PlayingData.Gold);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.GOLD_003:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Gold","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Gold","Cash",10000, Document.PlayingData.Gold);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.GOLD_004:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Gold","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Gold","Cash",21400, Document.PlayingData.Gold);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.GOLD_005:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Gold","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Gold","Cash",44000, Document.PlayingData.Gold);
				break;
			case (int)MSG_PACKAGE_ITEM_BUY.GOLD_006:
				Manager_Platform.Instance.Data_eye_coin_consume("Buy_Gold","Cash",cost, Document.PlayingData.Gold);
				Manager_Platform.Instance.Data_eye_coin("Buy_Gold","Cash",115000, Document.PlayingData.Gold);
				break;
			// The monthly pass reports a named event only, with no currency amounts.
			case (int)MSG_PACKAGE_ITEM_BUY.MONTH_PAY:
				Manager_Platform.Instance.Data_eye_Event("Monthly_Pay");
				break;
			// A package index not listed here sends no analytics, but the success delegate below
			// still runs.
			default:
				break;
			}
			
			
			
			
			// The success delegate runs last, after the refresh parse and the analytics.
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Borrows the friend identified by _touseridx, parses any refresh list, and passes _touseridx
	/// back as a third argument to the success delegate, so the caller can tell which friend the
	/// reply belongs to.
	/// </summary>
	public void SetBorrowFriend(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int _touseridx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_BORROW_FRIEND"); 
		postParams.Add ("touseridx", _touseridx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			
			
			// The extra argument is the same value that was sent in the request.
			_success(msg, nMessageID, _touseridx );	
		} )); 
		
	} 

	/// <summary>
	/// Claims the reward of the quest status entry queststatusidx, then parses any refresh list
	/// before signalling success.
	/// </summary>
	public void SetQuestRewardRecv(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int queststatusidx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_QUEST_RECV_REWARD"); 
		postParams.Add ("queststatusidx", queststatusidx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			// The quest UI singleton receives the index as a string before the success delegate
			// runs, so success handlers can read it. For example, 42 is stored as "42".
			UIControl_0600_Quest.Instance.quest_id = queststatusidx.ToString();
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Same flow as SetQuestRewardRecv, but it uses a separate server mode, adds a facebook flag of
	/// 1, and does not set the quest UI's quest_id.
	/// </summary>
	public void SetQuestRewardRecvFacebook(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int queststatusidx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_QUEST_RECV_REWARD_FACEBOOK"); 
		postParams.Add ("queststatusidx", queststatusidx); 
		postParams.Add ("facebook", 1); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sells one hero by heroidx, then reports each refreshed item to the analytics calls as
	/// consumed and priced by its grade. The success delegate receives heroidx as a third argument.
	/// </summary>
	public void SetSellHeroOne(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroidx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_SELLHERO_ONE"); 
		postParams.Add ("heroidx", heroidx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
				
				// This is the same refreshlist dictionary that was just parsed, fetched again to
				// read its refreshitemlist entry.
				Dictionary<string, object> refresh = (Dictionary<string, object>)jsonResult["refreshlist"];
				
				// The test is on the raw response text, so it matches the word anywhere in the
				// body. The lookup below then expects the key directly inside refreshlist.
				if (jsondata.Contains("refreshitemlist"))
				{
					Dictionary<string, object> itemrefresh_list =  (Dictionary<string, object>)refresh["refreshitemlist"]; 
					
					// Each value in the item list is itself a dictionary that must hold ID and
					// Grade, and one pair of analytics calls is made per entry.
					foreach(KeyValuePair<string, object> data in itemrefresh_list) 
					{ 
						Dictionary<string, object> itemrefresh = (Dictionary<string, object>)data.Value;
						
						Manager_Platform.Instance.Data_eye_data_consume(itemrefresh["ID"].ToString(),"Hero_char","Sell");
						// The sell price is element 0 of the Dictionary_Datas entry named
						// cost_sell_unit followed by the grade text. A Grade of 3, for example,
						// reads key "cost_sell_unit3". That key must exist for every grade the
						// server returns.
						Manager_Platform.Instance.Data_eye_coin("Hero_char","Gold",Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_unit{0}", itemrefresh["Grade"].ToString())][(0)],Document.PlayingData.Gold);    
						
					} 
				}
				
				
			}
			
			_success(msg, nMessageID, heroidx );	
		} )); 
		
	} 

	/// <summary>
	/// Sends the two user item ids to the server's force-item command, parses any refresh list,
	/// then signals success. The order of the two ids is kept as useritemid1 and useritemid2.
	/// </summary>
	public void SetForceItem(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int useritemid1, int useritemid2)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_FORCE_ITEM"); 
		postParams.Add ("useritemid1", useritemid1); 
		postParams.Add ("useritemid2", useritemid2); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sends a friend request to frienduseridx. This method and the Allow, Deny and Delete methods
	/// below have the same shape and differ only in the mode string.
	/// </summary>
	public void SetFriendRequest(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int frienduseridx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_FRIEND_REQUEST"); 
		postParams.Add ("frienduseridx", frienduseridx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Accepts the friend request from frienduseridx, then parses any refresh list.
	/// </summary>
	public void SetFriendAllow(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int frienduseridx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_FRIEND_ALLOW"); 
		postParams.Add ("frienduseridx", frienduseridx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Denies the friend request from frienduseridx, then parses any refresh list.
	/// </summary>
	public void SetFriendDeny(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int frienduseridx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_FRIEND_DENY"); 
		postParams.Add ("frienduseridx", frienduseridx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Removes frienduseridx from the friend list, then parses any refresh list.
	/// </summary>
	public void SetFriendDelete(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int frienduseridx)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_FRIEND_DELETE"); 
		postParams.Add ("frienduseridx", frienduseridx); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Starts exploration for heroidx in the given slot. The slot value is what SetExploreEnd later
	/// sends to end that exploration.
	/// </summary>
	public void SetExploreStart(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroidx, int slot)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_START_EXPLORE"); 
		postParams.Add ("heroidx", heroidx); 
		postParams.Add ("slot", slot); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Ends the exploration in slot. Only the slot is sent, not a hero index.
	/// </summary>
	public void SetExploreEnd(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int slot)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_END_EXPLORE"); 
		postParams.Add ("slot", slot); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sends a nickname to the recommend-user command. The response body is not read, so no refresh
	/// list is parsed and only the success delegate runs.
	/// </summary>
	public void SetRecommendUser(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string nickname)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_RECOMMEND_USER"); 
		postParams.Add ("nickname", nickname); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Registers pushid with the server. Only pushid and the session data go into the request, and
	/// the response body is not read.
	/// </summary>
	public void SetUserPushId(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int platform, string pushid)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_USER_PUSHID"); 
		postParams.Add ("pushid", pushid); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sends platformidlist as a single string, in whatever format the caller built, and ignores
	/// the response body.
	/// </summary>
	public void SetFriendList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string platformidlist)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_PLATFORM_FRIEND_LIST"); 
		postParams.Add ("platformidlist", platformidlist); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sends platformidlist to the friend-delete-list command as a single string and ignores the
	/// response body, like SetFriendList.
	/// </summary>
	public void SetFriendDeleteList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string platformidlist)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_FRIEND_DELETE_LIST"); 
		postParams.Add ("platformidlist", platformidlist); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sends a friend request by platform hash; the friendhashid argument travels under the key
	/// friendhash. Any refresh list is parsed before success.
	/// </summary>
	public void SetPlatformFriendRequest(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string friendhashid)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_PLATFORM_FRIEND_REQUEST"); 
		postParams.Add ("friendhash", friendhashid); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Sends only the mode and the session data. The response body is not read before the success
	/// delegate runs.
	/// </summary>
	public void SetUnregUser(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_UNREG_USER"); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Redeems couponcode. Any rewards come back through the refresh list, which is parsed before
	/// success is signalled.
	/// </summary>
	public void SetRecvCoupon(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string couponcode)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_RECV_COUPON"); 
		postParams.Add ("couponcode", couponcode); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Updates the guild's intro, announcement and guildtype in one request, so all three values
	/// are sent together even if only one changed.
	/// </summary>
	public void SetGuildChangeSetting(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string intro, string announce, int guildtype)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_GUILD_CHANGE_SETTING"); 
		postParams.Add ("intro", intro); 
		postParams.Add ("announce", announce); 
		postParams.Add ("guildtype", guildtype); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Deletes the guild using only the session data, then parses any refresh list.
	/// </summary>
	public void SetGuildDelete(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_GUILD_DELETE"); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Creates a guild with guildname and jointype, then parses any refresh list before success.
	/// </summary>
	public void SetGuildMake(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string guildname, int jointype)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_GUILD_MAKE"); 
		postParams.Add ("guildname", guildname); 
		postParams.Add ("jointype", jointype); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 

	/// <summary>
	/// Renames the guild; the name is sent under the key name, not guildname. Any refresh list is
	/// parsed before the success delegate runs.
	/// </summary>
	public void SetGuildName(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string guildname)//nMessageID  messageidx 전달 
	{ 
		Dictionary<string, object> postParams = new Dictionary<string, object>(); 
		
		postParams.Add("mode",  "SET_GUILD_NAME"); 
		postParams.Add ("name", guildname); 
		WriteSession(ref postParams);
		
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(postParams), true, msg, nMessageID, _error, (jsondata) => 
		               { 
			Dictionary<string, object> jsonResult = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			
			if(jsonResult["refreshlist"]!=null)
			{ 
				Parser.ParseProcess ((Dictionary<string, object>)jsonResult["refreshlist"]);
			}
			
			_success(msg, nMessageID );	
		} )); 
		
	} 
}
