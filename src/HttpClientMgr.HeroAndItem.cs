/*
 * Sends hero, item, battle, billing, energy and mail requests to one API endpoint as part of
 * HttpClientMgr. Most methods build a string-keyed dictionary holding a "mode" value and their
 * arguments, and let WriteSession add to it. They serialize it with JsonFx and start a
 * HttpRequestData coroutine against Global.BaseApiUrl, passing the caller's error delegate. Each
 * response handler deserializes the JSON reply, usually hands its "refreshlist" to
 * Parser.ParseProcess to update client data, and reports analytics through Manager_Platform. It
 * then calls _success with msg, nMessageID and any parsed results. Because the request runs as a
 * coroutine, these methods return before the server answers, and results reach the caller only
 * through the delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using JsonFx.Json;

public partial class HttpClientMgr : MonoBehaviour
{
	#region 요청들
	/// <summary>
	/// Free gacha pull. Unlike SetGachaHero, the reply carries a single hero's fields at the top
	/// level rather than a refresh list, so the handler rebuilds a refresh structure itself before
	/// parsing.
	/// </summary>
	public void SetFreeGachaHero(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int shopid, int paytype, int continuecount, int gachaType)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		// The "mode" value selects the server operation; every request in this file carries one
		// except the billing confirm path, which sends nothing.
		data.Add("mode", "SET_FREE_GACHA");

		data.Add("shopid", shopid);
		data.Add("pay", paytype);
		data.Add("continuecount", continuecount);
		data.Add("gachatype", gachaType);

		// WriteSession runs before JsonWriter.Serialize, so anything it adds to data is included
		// in the request body.
		this.WriteSession(ref data);
		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				// The reply must be a JSON object; the Dictionary indexer throws if a key read
				// below is absent, and int.Parse throws if userHeroIdx is not an integer.
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

				int nResult = -1;
				nResult = int.Parse(jsondata_value["userHeroIdx"].ToString());

				// Maps reply keys onto the client's hero record keys, for example heroNo becomes
				// Hero_Index and forceCount becomes Force_Count.
				Dictionary<string, object> dat = new Dictionary<string, object>();
				dat.Add("ID", jsondata_value["userHeroIdx"].ToString());
				dat.Add("UserID", jsondata_value["UserID"].ToString());
				dat.Add("Status", jsondata_value["Status"].ToString());
				dat.Add("CreateType", jsondata_value["CreateType"].ToString());
				dat.Add("Hero_Index", jsondata_value["heroNo"].ToString());
				// Level and TotalExp are not in the reply, so a freshly pulled hero is recorded at
				// level "1" with "0" experience.
				dat.Add("Hero_Level", "1");
				dat.Add("Force_Count", jsondata_value["forceCount"].ToString());
				dat.Add("Force_Chance", jsondata_value["forceChance"].ToString());
				dat.Add("isTeamSetting", jsondata_value["isTeamSetting"].ToString());
				dat.Add("TotalExp", "0");
				// Four equipment slots, each -1 for empty, with no item list.
				dat.Add("itemidxlist", new int[] { -1, -1, -1, -1 });
				dat.Add("itemlist", null);

				// Wraps the record under its own hero index and then under "refreshherolist", e.g.
				// userHeroIdx 57 gives {"refreshherolist": {"57": {...}}}, the same shape
				// ParseProcess receives from refresh lists elsewhere.
				Dictionary<string, object> dat_3 = new Dictionary<string, object>();
				dat_3.Add(nResult.ToString(), dat);

				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("refreshherolist", dat_3);
				Parser.ParseProcess(dic);

				// Analytics is keyed by the shop id here, while the multi pull, combine and
				// decomposition handlers report hero numbers.
				Manager_Platform.Instance.Data_eye_data(shopid.ToString(), "HERO_char");

				// The caller receives the new hero's user index, not its hero number.
				_success(msg, nMessageID, nResult);
			}));
	}

	// 뽑기
	public void SetGachaHero(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int shopid, int paytype, int continuecount)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_GACHA_HERO");

		data.Add("shopid", shopid);
		data.Add("pay", paytype);
		data.Add("continuecount", continuecount);

		this.WriteSession(ref data);
		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

				// Refresh data is parsed before the result is read, so client state is already
				// updated when _success runs.
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				int nResult = -1;
				// "refreshhero" is parsed as an integer and passed to _success as the single
				// result.
				nResult = int.Parse(jsondata_value["refreshhero"].ToString());

				Manager_Platform.Instance.Data_eye_data(shopid.ToString(), "HERO_char");

				_success(msg, nMessageID, nResult);
			}));
	}

	/// <summary>
	/// Multi-hero gacha; sends only the mode and session, with no shop or pay arguments.
	/// </summary>
	public void SetGachaHero10(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_GACHA_HERO_MULTI");

		this.WriteSession(ref data);
		// Uses HttpRequestDataNew instead of HttpRequestData, with the same argument list.
		StartCoroutine(this.HttpRequestDataNew(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

				// _success is only called when both "refreshlist" and its companion
				// "refreshherolist" are non-null; otherwise neither delegate is invoked by this
				// handler.
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);

					// "refreshherolist" is read from the top level of the reply, not from inside
					// refreshlist.
					Dictionary<string, object> dict_hero = (Dictionary<string, object>)jsondata_value["refreshherolist"];

					if(dict_hero != null)
					{
						List<int> result = new List<int>();
						// Collects each pulled hero's heroNo in dictionary enumeration order and
						// reports every one to analytics.
						foreach(KeyValuePair<string, object> entry in dict_hero)
						{
							Dictionary<string, object> heroData = (Dictionary<string, object>)(entry.Value);
							int nResult = int.Parse(heroData["heroNo"].ToString());
							result.Add(nResult);

							Manager_Platform.Instance.Data_eye_data(nResult.ToString(), "HERO_char");
						}

						// Passes a List<int> of hero numbers, so callers must expect a list rather
						// than a single int here.
						_success(msg, nMessageID, result);
					}
				}
			}));
	}
	#endregion

	// 영웅 합체 하기
	public void SetCombineHero(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroid1, int heroid2, int type)
	{
		// type 0 selects the normal combine mode, any other value the alternate mode; the same
		// type value is also sent as "pay".
		Dictionary<string, object> data = new Dictionary<string, object>();

		//일반합성
		if(type == 0)
			data.Add("mode", "SET_COMBINE_HERO");
		//루피라몬합성
		else
			data.Add("mode", "SET_COMBINE_HERO_MOD");

		data.Add("heroid1", heroid1);
		data.Add("heroid2", heroid2);
		data.Add("pay", type);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				int nResult = -1;
				// "newheroidx" is the index of the hero produced by the combine and is also what
				// gets reported to analytics.
				nResult = int.Parse(jsondata_value["newheroidx"].ToString());

				Manager_Platform.Instance.Data_eye_data(nResult.ToString(), "HERO_char");

				_success(msg, nMessageID, nResult);
			}));
	}

	// 영웅 분해 하기
	public void SetDecomposition(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroid)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_DECOMPOSITION_HERO");

		data.Add("heroid", heroid);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				int nResult = -1;
				// Decomposition yields two heroes; both indices are parsed, reported to analytics
				// and passed to _success in the order newheroidx1, newheroidx2.
				nResult = int.Parse(jsondata_value["newheroidx1"].ToString());

				int nResult2 = -1;
				nResult2 = int.Parse(jsondata_value["newheroidx2"].ToString());

				Manager_Platform.Instance.Data_eye_data(nResult.ToString(), "HERO_char");
				Manager_Platform.Instance.Data_eye_data(nResult2.ToString(), "HERO_char");

				_success(msg, nMessageID, nResult, nResult2);
			}));
	}

	// 영웅 아이템 장착 하기
	public void SetHeroItemEquip(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroid, int itemid)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_HERO_EQUIP_ITEM");

		data.Add("heroid", heroid);
		data.Add("itemid", itemid);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// Equip returns no value; the updated hero and item state arrives only through the
				// parsed refresh list.
				_success(msg, nMessageID);
			}));
	}
	// 영웅 아이템 장착 해제 하기
	public void SetHeroItemRelease(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroid, int itemid)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_HERO_RELEASE_ITEM");

		data.Add("heroid", heroid);
		data.Add("itemid", itemid);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// Same reply handling as equip: refresh list parsed, no result passed.
				_success(msg, nMessageID);
			}));
	}
	// 영웅 아이템 장착 해제 모두 하기
	public void SetHeroItemReleaseAll(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroid)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_HERO_RELEASE_ITEM_ALL");

		data.Add("heroid", heroid);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// Unequips every item of the hero in one request; the server's refresh list
				// carries the resulting state.
				_success(msg, nMessageID);
			}));
	}

	// 신:친구 두마리 한 Side가 사용하기
	public void SetForceHero(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int heroid1, int heroid2)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_FORCE_HERO");

		data.Add("heroid1", heroid1);
		data.Add("heroid2", heroid2);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// Unlike the over-force variant, the server returns a "forceresult" integer that
				// is handed to the caller.
				int nResult = int.Parse(jsondata_value["forceresult"].ToString());

				_success(msg, nMessageID, nResult);
			}));
	}

	// 신:친구 두마리 한 Side가 사용하기, v1.1 영웅 3마 합체 추가
	public void SetOverForceHero(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error,
		int heroid1, int heroid2)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_FORCE_OVER_HERO");

		data.Add("heroid1", heroid1);
		data.Add("heroid2", heroid2);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// No result value is read; the caller gets only msg and nMessageID.
				_success(msg, nMessageID);
			}));
	}

	#region 배틀 시작

	/// <summary>
	/// Starts a battle; the two boss friend ids and the item flag are sent as given.
	/// </summary>
	public void SetStartGame(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error,
		int level, int world, int stage, int battletype,
		int bossfriendid1, int bossfriendid2, int nUseItem)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_START_GAME");
		data.Add("level", level);
		data.Add("world", world);
		data.Add("stage", stage);
		data.Add("battletype", battletype);
		data.Add("bossfriend1", bossfriendid1);
		data.Add("bossfriend2", bossfriendid2);
		data.Add("useitem", nUseItem);

		this.WriteSession(ref data);
		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// The caller is notified after the refresh list, if any, has been applied.
				_success(msg, nMessageID);
			}));
	}

	/// <summary>
	/// The stageid argument is not sent; see the note below on what replaces it.
	/// </summary>
	public void SetEndGame(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error,
		int stageid, int status, int damage, int killmonster, int killboss, int deadhero, int nCleartime, int nDestroyGoldBox)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_END_GAME");

		// 스테이지 ID는 인자 대신 클라의 StagePlayID 정보를 보낸다.
		data.Add("stageid", Document.PlayingData.StagePlayID);
		data.Add("status", status);
		data.Add("damage", damage);
		data.Add("killmonster", killmonster);
		data.Add("killboss", killboss);
		data.Add("deadherocount", deadhero);
		data.Add("cleartime", nCleartime);
		data.Add("goldbox", nDestroyGoldBox);
		// Battle type comes from Manager_Game's current state rather than from an argument.
		data.Add("battletype", (int)Manager_Game.Instance.BattleType);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> data_dictionary = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				// "as" yields null when refreshlist is null or not an object, so refresh_list is
				// only dereferenced inside the null check below.
				Dictionary<string, object> refresh_list = data_dictionary["refreshlist"] as Dictionary<string, object>;
				// Four reward slots default to -1, meaning no reward box, and are returned
				// unchanged when the reply has no "refreshrewardidx".
				int[] nCraftReward = new int[4] { -1, -1, -1, -1 };

				//보상개수 파싱
				int rewardcount = int.Parse(data_dictionary["rewardcount"].ToString());


				//팝업창 밖에서 되돌릴 상자정보를 파싱한다
				if(data_dictionary["refreshlist"] != null)
				{                    
					Parser.ParseProcess(refresh_list);
					if(refresh_list["refreshrewardidx"] != null)
					{
						// Replaces the default array with the server's reward indices, which must
						// deserialize as an int array for the cast to succeed.
						nCraftReward = (int[])refresh_list["refreshrewardidx"];
					}
				}

				//서버에서 내려온 보상개수가 0이 아닐경우 값을 셋팅시켜준다
				if(rewardcount != 0)
				{                    
					// A zero count leaves the stored Reward_Count untouched, so an earlier value
					// survives a zero reply.
					Document.PlayingData.Last_StagePlay.DBData.Reward_Count = rewardcount;
				}

				if(data_dictionary ["Max_Clear_Tower"] != null) {
					// Max_Clear_Tower is optional; it is only overwritten when present and
					// non-null.
					Document.PlayingData.Max_Clear_Tower = int.Parse (data_dictionary["Max_Clear_Tower"].ToString ());
				}

				// Clears the used-item flags after every successful end of game so the next battle
				// starts with none.
				Document.PlayingData.Bit_UseItem = 0;
				// The reward index array goes to the caller so it can restore the reward boxes.
				_success(msg, nMessageID, nCraftReward); //보상 박스 되돌리라고 던져줌
			}));
	}
	#endregion
	#region 영웅 아이템 판매
	/// <summary>
	/// Sells one item; the handler also reports each sold item and its gold price to analytics.
	/// </summary>
	public void SetSellItemOne(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int itemidx)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_SELLITEM_ONE");

		data.Add("itemidx", itemidx);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
					Dictionary<string, object> Dictionary_Datas = (Dictionary<string, object>)jsondata_value["refreshlist"];

					// Checks the raw reply text for "refreshitemlist" before indexing, so replies
					// without sold item data skip the analytics loop.
					if(jsondata.Contains("refreshitemlist"))
					{
						Dictionary<string, object> iMapResult = (Dictionary<string, object>)Dictionary_Datas["refreshitemlist"];
						foreach(KeyValuePair<string, object> entry in iMapResult)
						{
							Dictionary<string, object> Data = (Dictionary<string, object>)entry.Value;
							Manager_Platform.Instance.Data_eye_data_consume(Data["ID"].ToString(), "Hero_Item", "Sell");
							// The price is looked up in Document.PlayingData.Dictionary_Datas
							// under "cost_sell_equip_item" plus the item grade, e.g. grade 3 gives
							// key "cost_sell_equip_item3", taking element 0.
							Debug.Log("     alejfalwejflwae  " + Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_equip_item{0}", Data["Grade"].ToString())][0]);
							// Gold is read after ParseProcess has run on the refresh list,
							// alongside the grade-based price.
							Manager_Platform.Instance.Data_eye_coin("Sell_item", "Gold", Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_equip_item{0}", Data["Grade"].ToString())][0], Document.PlayingData.Gold);
						}
					}

					
				}

				_success(msg, nMessageID);
			}));
	}
	/// <summary>
	/// Grade-based sell; sends the same "itemidx" field as the single sell and handles the reply
	/// identically, reporting each returned item.
	/// </summary>
	public void SetSellItemGrade(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int itemidx)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_SELLITEM_GRADE");

		data.Add("itemidx", itemidx);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
					Dictionary<string, object> Dictionary_Datas = (Dictionary<string, object>)jsondata_value["refreshlist"];
					if(jsondata.Contains("refreshitemlist"))
					{
						Dictionary<string, object> iMapResult = (Dictionary<string, object>)Dictionary_Datas["refreshitemlist"];
						foreach(KeyValuePair<string, object> entry in iMapResult)
						{
							Dictionary<string, object> Data = (Dictionary<string, object>)entry.Value;
							Manager_Platform.Instance.Data_eye_data_consume(Data["ID"].ToString(), "Hero_Item", "Sell");
							Debug.Log("     alejfalwejflwae  " + Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_equip_item{0}", Data["Grade"].ToString())][0]);
							Manager_Platform.Instance.Data_eye_coin("Sell_item", "Gold", Document.PlayingData.Dictionary_Datas[string.Format("cost_sell_equip_item{0}", Data["Grade"].ToString())][0], Document.PlayingData.Gold);
						}
					}
					
				}

				_success(msg, nMessageID);
			}));
	}
	#endregion

	//과금을할때의 첫번째 영수증 결과를 받아서 가지고 있는 요청
	public void SetBillingReserve(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int _platform, int _itemid, int _marketplatform)
	{

		// Only the item id is sent; the platform arguments are not placed in the request.
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_BILLING_RESERVE");
		data.Add("itemid", _itemid);

		this.WriteSession(ref data);

		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,

			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

				// pid and hashcode are returned as strings for the caller to use in the later
				// billing steps; no refresh list is parsed here.
				string strpid = jsondata_value["pid"].ToString();
				string strhash = jsondata_value["hashcode"].ToString(); //해시코드

				_success(msg, nMessageID, strpid, strhash);
			}));


	}

	//과금을 했을때 최종적으로 보상을 주기위해 영수증을 보내는 요청 
	public void SetBillingConfirm(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string _hashcode, int _marketplatform, string _receipt, string _sign)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		//IAP가 끝난 상태, HTTP요청에서도 과금이 끝날 때 까지 다른 기능 막기.

		if(INAPP_ING) {
			Debug.Log("jsondata : ");
			// Clears the in-app purchase flag only when it was set.
			INAPP_ING = false;
		}

		// Completes synchronously: no HTTP request is made and _success runs before the method
		// returns.
		_success(msg, nMessageID);
	}




	//구매가 중간에 cancel되었을 경우에 다시 서버로 보내는 요청 
	public void SetBillingCancel(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string _hashcode, int _platform)
	{
		// Sends the hash code and platform so the server can match the cancelled purchase.
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_BILLING_CANCEL");
		data.Add("_hashcode", _hashcode);
		data.Add("_platform", _platform);

		this.WriteSession(ref data);


		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,

			delegate(string jsondata)
			{


				// The reply body is not read; any response that reaches this delegate counts as
				// success.
				_success(msg, nMessageID);
			}));


	}


	/// <summary>
	/// Sends energy to another user identified by _touseridx.
	/// </summary>
	public void SetEnergySend(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int _touseridx)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_ENERGY_SEND");
		data.Add("touseridx", _touseridx);

		this.WriteSession(ref data);
		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
					// The analytics event fires only when the reply includes a refresh list.
					Manager_Platform.Instance.Data_eye_Event("Energy_Send");
				}


				_success(msg, nMessageID);
			}));


	}
	#region 메일
	public void SetRecvMsgReward(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, long msgidx)
	{

		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_MAIL_RECV_REWARD");
		// The mail index is a long, while the "newidx" in the reply is parsed as an int.
		data.Add("msgidx", msgidx);

		this.WriteSession(ref data);
		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}

				// "newidx" must be present and numeric; it is passed to the caller as the single
				// result.
				int nResult = int.Parse(jsondata_value["newidx"].ToString());
				_success(msg, nMessageID, nResult);
			}));
	}

	// v1.1 보상수령 일괄수령으로 변경
	public void SetRecvMsgRewardAll(
		int nMessageID, Network_Msg msg,
		Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int category)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		data.Add("mode", "SET_MAIL_RECV_REWARD_ALL");
		// Claims all mail rewards of one category in a single request; results arrive only through
		// the refresh list.
		data.Add("category", category);

		this.WriteSession(ref data);
		StartCoroutine(this.HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(data), true,
			msg, nMessageID, _error,
			delegate(string jsondata)
			{
				Dictionary<string, object> jsondata_value = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				if(jsondata_value["refreshlist"] != null)
				{
					Parser.ParseProcess((Dictionary<string, object>)jsondata_value["refreshlist"]);
				}
				_success(msg, nMessageID);
			}));
	}
	#endregion
}
