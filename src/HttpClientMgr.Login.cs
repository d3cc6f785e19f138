/*
 * Sends game requests to an HTTP API as JSON objects keyed by "mode", then writes the parsed
 * replies into shared state in Document, Global, DB and m_dataUser. Send_Network_Message maps a
 * Network_Msg value to one request method and unboxes its positional args. Each request method
 * builds a dictionary, often adds session fields through WriteSession, and starts the
 * HttpRequestData coroutine against Global.BaseApiUrl. The reply callback deserializes the JSON,
 * updates state, then calls _success. Order matters: GetVersion rewrites Global.BaseApiUrl for
 * every later request, and GetLoginInfo stores the user index and private key in
 * Document.PlayingData and m_dataUser.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.Security.Cryptography;
using System.Security;
using Newtonsoft.Json;

using JsonFx.Json;
using JsonReader = JsonFx.Json.JsonReader;
using JsonWriter = JsonFx.Json.JsonWriter;



/// <summary>
/// Data 에 있는 정보로 Http 를 이용하여 
/// 서버에서 데이터를 읽어서 Data 에 대입 
/// </summary>
public partial class HttpClientMgr : MonoBehaviour {
   
    /// <summary>
    /// Manager_Net 에서만 호출 하는 함수 AddMessage 후 호출됨으로 
    /// 최초 리퀘스트는 Manager_Net Wait_Show 로 처리 가능 
    /// </summary>
    public void Send_Network_Message(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success = null, Delegate_ErrorResult _error = null, params object[] args)
    {
        // Each case unboxes args by position with a cast that must match the boxed type exactly.
        // Too few args throws IndexOutOfRangeException, and a wrong boxed type throws
        // InvalidCastException before any request starts. Cases that hold only break send nothing,
        // and neither callback runs for them.
        switch (msg)
        {
			// args[0] is the client version number, which GetVersion sends to the server.
			case Network_Msg.버젼정보:				GetVersion(nMessageID, msg, _success, _error, (int)args[0]);				break;
			// GetServerValue takes two ints here; only the first is written into the request, as
			// "os".
			case Network_Msg.서버정보:				GetServerValue(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);				break;
			case Network_Msg.앱버젼:				break;
			case Network_Msg.어셋버젼:				break;
			case Network_Msg.데이터파일버젼:			break;
			// Passes four strings in this order: mode, uuid, newuuid and uuid_session.
			// GetBindingInfo sends the first one as the request "mode".
			case Network_Msg.바인딩:				GetBindingInfo(nMessageID, msg, _success, _error, (string)args[0], (string)args[1], (string)args[2], (string)args[3]); 	break;
			case Network_Msg.로그인:				GetLoginInfo(nMessageID, msg, _success, _error, (string)args[0], (string)args[1]);						break;
			case Network_Msg.게스트로그인:				break;
			case Network_Msg.사용자정보:				GetUserInfo(nMessageID, msg, _success, _error);							break;
			case Network_Msg.에너지정보:				GetEnergyInfo(nMessageID, msg, _success, _error);								break;
			case Network_Msg.영웅목록:				GetUserHeroList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.영웅팀목록:				break;
			case Network_Msg.팀목록:				GetUserTeamList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.아이템목록:				GetUserItemList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.메일목록:				GetUserMailList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.친구목록:				GetUserFriendList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.친구목록영웅함께:				GetUserFriendListWithHero(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.뉴이벤트정보:				GetNewEventInfo(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.뉴이벤트보상:				GetNewEventReward(nMessageID, msg, _success, _error, (int)args[0]);;						break;
			case Network_Msg.신비의상점정보:				GetEventSaleInfo(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.신비의상점구매:				BuyEventSale(nMessageID, msg, _success, _error, (int)args[0]);;						break;			
			case Network_Msg.퀘스트진행목록:				GetUserQuestStatusList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.친구검색목록:				GetUserFriendFindList(nMessageID, msg, _success, _error, (string)args[0]);;						break;
			case Network_Msg.친구추천목록:				GetUserFriendRecommendList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.친구요청아이디목록:				GetUserFriendRequestArr(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.친구요청받음목록:				GetUserFriendRequestList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.도감목록:				GetIllusteList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.랭킹정보:				GetRankInfo(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.랭킹상위순위:				GetRankTopList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.랭킹친구순위:				GetRankFriendList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.공지목록요청:				GetNoticeList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.신규공지요청:				GetNewNoticeList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.레이드입장시간목록:				GetRaidTimeList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.갱신목록:				GetRefreshList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드검색목록:				GetGuildFindList(nMessageID, msg, _success, _error, (string)args[0]);;						break;
			case Network_Msg.길드정보:				GetGuildInfoByGuildIdx(nMessageID, msg, _success, _error, (int)args[0]);;						break;
			case Network_Msg.길드정보시작:				ModeGetGuildInfoByUserIdx(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드추천목록:				GetGuildRecommendList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드유저목록:				GetGuildUserList(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);;						break;
			case Network_Msg.길드랭킹:				GetGuildRankList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드스킬목록:				GetGuildSkillByUserIdx(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드레이드목록:				GetGuildRaidList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드레이드정보갱신:				GetGuildRaidInfo(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드점령전정보:				GetGuildBattleInfo(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드점령전목록:				GetGuildBattleList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.길드점령전유저목록:				GetGuildBattleUserList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.서버데이터목록:				GetDicData(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.출석체크보상목록:				GetDailyRewardList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.VIP보상목록:				GetVipRewardList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.상점목록:				GetShopPackageList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.타워목록:				GetTowerList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.플랫폼친구리스트:				GetPlatformFriendList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.타임어택정보요청:				GetRankTimeAttackTopList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.요일던전보상목록:				GetDayOfWeekRewardList(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.크로스프로모션스트링요청:				GetCrossPromotionString(nMessageID, msg, _success, _error);;						break;
			case Network_Msg.이벤트정보요청:				GetEventList(nMessageID, msg, _success, _error);																		break;
			case Network_Msg.테스트:				break;
			case Network_Msg.닉네임설정:				SetNickName(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.팀영웅설정:				SetTeamHero(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2]);						break;
			case Network_Msg.팀경험치증가:				break;
			case Network_Msg.영웅뽑기:				SetGachaHero(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2]);						break;
			case Network_Msg.영웅뽑기10:				SetGachaHero10(nMessageID, msg, _success, _error);						break;
			case Network_Msg.영웅무료뽑기:				SetFreeGachaHero(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2], (int)args[3]);						break;
			// The two consumed heroes, args[0] and args[1], are each reported through
			// Data_eye_data_consume before the combine request is sent. They are reported even if
			// that request later fails.
			case Network_Msg.영웅합성:
				Manager_Platform.Instance.Data_eye_data_consume(args[0].ToString(), "HERO_char", "combine");
				Manager_Platform.Instance.Data_eye_data_consume(args[1].ToString(), "HERO_char", "combine");
			SetCombineHero(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2]);						break;
			case Network_Msg.영웅분해:
				// The hero is reported as consumed before SetDecomposition is called, so the
				// report does not depend on the server reply.
				Manager_Platform.Instance.Data_eye_data_consume(args[0].ToString(), "HERO_char", "Recruit");			
				SetDecomposition(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.아이템착용:				SetHeroItemEquip(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.아이템해지:				SetHeroItemRelease(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.아이템모두해지:				SetHeroItemReleaseAll(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.영웅강화:				
				// Only args[1] is reported as consumed; args[0] is passed through to SetForceHero
				// unreported.
				Manager_Platform.Instance.Data_eye_data_consume(args[1].ToString(), "HERO_char", "Force");
				SetForceHero(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.영웅초월강화:
				Manager_Platform.Instance.Data_eye_data_consume(args[1].ToString(), "HERO_char", "Special_Force");
				SetOverForceHero(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			// Game entry takes seven int args in fixed positions. A call with fewer than seven
			// args throws here rather than sending a partial request.
			case Network_Msg.게임입장:				SetStartGame(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2], (int)args[3], (int)args[4], (int)args[5], (int)args[6]);						break;
			// Game end takes eight int args in fixed positions. Their order must match the
			// parameter order of SetEndGame.
			case Network_Msg.게임종료:				SetEndGame(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2], (int)args[3], (int)args[4], (int)args[5], (int)args[6], (int)args[7]);						break;
			case Network_Msg.아이템판매:				SetSellItemOne(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.아이템등급판매:				SetSellItemGrade(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.과금구매예약:				SetBillingReserve(nMessageID, msg, _success, _error, (int)args[0], (int)args[1], (int)args[2]);						break;
			case Network_Msg.과금결제완료:				SetBillingConfirm(nMessageID, msg, _success, _error, (string)args[0], (int)args[1], (string)args[2], (string)args[3]);						break;
			case Network_Msg.과금결제취소:				SetBillingCancel(nMessageID, msg, _success, _error, (string)args[0], (int)args[1]);						break;
			case Network_Msg.에너지보내기:				SetEnergySend(nMessageID, msg, _success, _error, (int)args[0]);						break;
			// The mail id must be boxed as a long. A boxed int such as 5 fails the (long) unboxing
			// cast with InvalidCastException, even though the value would fit.
			case Network_Msg.메일첨부수신:				SetRecvMsgReward(nMessageID, msg, _success, _error, (long)args[0]);						break;
			case Network_Msg.메일첨부수신모두받기:				SetRecvMsgRewardAll(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.패키지아이템구매:				SetBuyPackageItem(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.퀘스트보상받기:				SetQuestRewardRecv(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.퀘스트보상받기_페이스북:				SetQuestRewardRecvFacebook(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.영웅판매:
			Manager_Platform.Instance.Data_eye_data_consume(args[0].ToString(), "Hero_char", "Sell");	
			SetSellHeroOne(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.아이템강화:
				Manager_Platform.Instance.Data_eye_data_consume(args[1].ToString(), "Hero_Item", "Force");	
			SetForceItem(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.친구신청:				SetFriendRequest(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.친구신청수락:				SetFriendAllow(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.친구신청거부:				SetFriendDeny(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.친구초대:				break;
			case Network_Msg.친구삭제:				SetFriendDelete(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.탐험목록:				GetExploreList(nMessageID, msg, _success, _error);																							break;
			case Network_Msg.탐험시작:				SetExploreStart(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.탐험종료:				SetExploreEnd(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.추천인요청:				SetRecommendUser(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.푸시아이디저장:				SetUserPushId(nMessageID, msg, _success, _error, (int)args[0], (string)args[1]);						break;
			case Network_Msg.플랫폼친구저장:				SetFriendList(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.플랫폼친구삭제:				SetFriendDeleteList(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.플랫폼친구신청:				SetPlatformFriendRequest(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.회원탈퇴:				SetUnregUser(nMessageID, msg, _success, _error);						break;
			case Network_Msg.쿠폰아이템받기:				SetRecvCoupon(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.길드설정변경:				SetGuildChangeSetting(nMessageID, msg, _success, _error, (string)args[0], (string)args[1], (int)args[2]);						break;
			case Network_Msg.길드삭제:				SetGuildDelete(nMessageID, msg, _success, _error);						break;
			case Network_Msg.길드생성:				SetGuildMake(nMessageID, msg, _success, _error, (string)args[0], (int)args[1]);						break;
			case Network_Msg.길드이름변경:				SetGuildName(nMessageID, msg, _success, _error, (string)args[0]);						break;
			case Network_Msg.길드가입수락:				SetGuildUserAccept(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드유저해고:				SetGuildUserDismiss(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드가입취소:				SetGuildUserJoinCancel(nMessageID, msg, _success, _error);						break;
			case Network_Msg.길드가입요청:				SetGuildUserJoin(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드탈퇴요청:				SetGuildUserLeave(nMessageID, msg, _success, _error);						break;
			case Network_Msg.길드권한이전:				SetGuildUserMasterTransfer(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드유저등급설정:				SetGuildUserGrade(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.길드가입거절:				SetGuildUserReject(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드스킬레벨업:				SetGuildSkillLevelUp(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드레이드열기:				SetGuildRaidOpen(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드레이드보상받기:				SetGuildRaidRecvReward(nMessageID, msg, _success, _error);						break;
			case Network_Msg.길드레이드상점구매:				SetGuildRaidBuyShopItem(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.길드점령전입장권구매:				SetGuildBattleBuyTicket(nMessageID, msg, _success, _error);						break;
			case Network_Msg.길드점령전보상받기:				SetGuildBattleRecvReward(nMessageID, msg, _success, _error);						break;
			case Network_Msg.심플저장요청:				SetSimpleValue(nMessageID, msg, _success, _error, (int)args[0], (string)args[1]);						break;
			case Network_Msg.시작영웅선택:				SetFirstHeroSelect(nMessageID, msg, _success, _error, (int)args[0], (int)args[1]);						break;
			case Network_Msg.팀선택:				SetTeamSelect(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.시나리오:				GetScenario(nMessageID, msg, _success, _error, (int)args[0]);						break;
			case Network_Msg.월드랭킹정보:				GetBurnList(nMessageID, msg, _success, _error);						break;
			case Network_Msg.무료뽑기:				GetfreeGacha(nMessageID, msg, _success, _error);						break;
			case Network_Msg.스크레치:				GetScratch(nMessageID, msg, _success, _error);						break;
			case Network_Msg.스크레치획득:				SetScratch(nMessageID, msg, _success, _error, (int)args[0]);						break;
        }
    }

	/// <summary>
	/// Ignores its argument and ends the application through Application.Quit.
	/// </summary>
	private void Result_Market_Yes(object obj)
	{
		Application.Quit();
	}

    /// <summary>
    /// 버젼 정보 확인 
    /// </summary>
    /// <param name="nMessageID">순번 : 메세지 리스트에서 uikey 로 숨기기 하기 위한 것</param>
    /// <param name="msg">타입 : Data_NetUser 안에서 클래스 써치하여 처리 </param>
    public void GetVersion(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int version)
    {
		// The request is sent without WriteSession, because no session exists yet at this point.
		Debug.LogWarning("버젼 정보 요청");
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_VERSION");
		_dict.Add("version", version);			//현재 버젼 
        _dict.Add("platform", Util.Get_Platform_Index());
		_dict.Add("market", (int)Manager_Game.Instance.MarketPlatform);
		// userIdx is zeroed while the version request is in flight. The success callback restores
		// it from Document.PlayingData.UserID.
		m_dataUser.userIdx = 0;

		Debug.Log("param : " + JsonWriter.Serialize(_dict));
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), false, msg, nMessageID, _error, delegate(string jsondata)
		{
			Debug.Log("param : " + jsondata);
            HttpGetVersion dataVersion  = JsonReader.Deserialize<HttpGetVersion>(jsondata);
			m_dataUser.userIdx = Document.PlayingData.UserID;
			// The new API URL is the root plus the server-supplied path, joined with no separator.
			// Root "R" and path "/P" give "R/P". Every later request that reads Global.BaseApiUrl
			// goes to this address.
			Global.BaseApiUrl = Global.BaseRootUrl + dataVersion.BaseApiUrl;
			Global.CDN_ROOT   = dataVersion.CDN_ROOT;

			Global.IrcServer = dataVersion.IrcServer;

			// The asset bundle and image URLs are derived from the freshly received CDN_ROOT. They
			// must be set after CDN_ROOT, or they would be built from the old root.
			Global.CDN_RESOURCE_URL = Global.CDN_ROOT + "/assetbundle";
			Global.CDN_IMAGE_ROOT = Global.CDN_ROOT + dataVersion.CDN_IMAGE_ROOT;

			// With platform index 2, a server version lower than the app's own version sets the
			// flag. Server 100 with app 101 gives true; server 101 with app 101 gives false, and
			// so does any other platform index.
			if (Util.Get_Platform_Index() == 2 && dataVersion.version < Manager_Game.Instance.AppVersion)
			{
				Global.IsIOSReviewVersion = true;
			}
			else
			{
				Global.IsIOSReviewVersion = false;
			}

			jsondata = null;
			// _success is called with no null check, so callers of GetVersion must supply it. It
			// also receives the server version and url as extra arguments.
			_success(msg, nMessageID, dataVersion.version, dataVersion.url);
		}));
    }

	/// <summary>
	/// 서버 각종 정보 읽어오기
	/// </summary>
	public void GetServerValue(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, int os, int platform)
	{
		// The int platform parameter is not added to the request; only os and the session fields
		// are sent.
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_SERVER_VALUE");
		_dict.Add("os", os);
		WriteSession(ref _dict);

		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), false, msg, nMessageID, _error, delegate(string jsondata)
		{
			Document.ServerData = JsonReader.Deserialize<Server_Data>(jsondata);
			// Gap_Seconds is local time minus server time, rounded to whole seconds, and it is
			// positive when the local clock is ahead. For example, local 12:00:05.6 against server
			// 12:00:00 gives 5.6, which rounds to 6.
			TimeSpan timeSpan = DateTime.Now - Document.ServerData.ServerTime;
			Document.ServerData.Gap_Seconds = Math.Round(timeSpan.TotalSeconds);

			// The same reply is parsed a second time as a plain dictionary. This reads
			// "Version_Application", which is stored as Version_Contents rather than filled in by
			// the typed Server_Data parse.
			Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			Document.ServerData.Version_Contents = Util.JsonParse_ObjectToInt(dict, "Version_Application");

			jsondata = null;
			_success(msg, nMessageID);
		}));
	}

	/// <summary>
    /// 바인딩 관련 정보가져오기
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="msg"></param>
    public void GetBindingInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error,
		string _mode, string _uuid, string _newuuid, string _uuidsession)
    {
		// The request mode comes from the caller instead of a fixed string, so one method serves
		// both the binding call and the session call.
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", _mode);
		_dict.Add("uuid", _uuid);						// Kakao 아이디
		_dict.Add("newuuid", _newuuid);						// Kakao 아이디
        _dict.Add("uuid_session", _uuidsession);					// 폰정보 값

		Debug.Log("GetBindingInfo\t  " + JsonWriter.Serialize(_dict));
		Debug.Log("Global.BaseApiUrl\t  " + Global.BaseApiUrl);

		// This call passes -1 as the message id and null as the error callback. Neither _success
		// nor _error is invoked; the result is reported only through Manager_Platform.
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), false, msg, -1, null, delegate(string jsondata)
		{
			Debug.Log("Binding   success");

            Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));

			// 바인딩 api
			if (dict.ContainsKey("bindresult"))
			{
				Debug.Log("decrypt_str : \t\tbinding ");
				// ToString lets both a numeric 0 and the string "0" count as a successful bind.
				// Any other value does nothing.
				if (dict["bindresult"].ToString() == "0")
				{
					Manager_Platform.Instance.Session_Binding_Success();
				}
			}
			// 이벤트 로그 api
			else if (dict.ContainsKey("uuid_session"))
			{
				Debug.Log("decrypt_str :\t\t\tsession ");
				// The session string returned by the server becomes the account of FenverioUser
				// before the binding success handler runs.
				Manager_Platform.Instance.FenverioUser.account = dict["uuid_session"].ToString();
				Manager_Platform.Instance.Session_Binding_Success();
			}
			
		}));
    }
    /// <summary>
    /// 로그인
    /// </summary>
    public void GetLoginInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error, string kakaoid, string phoneinfo)
    {
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_LOGIN_INFO");
		_dict.Add("uuid", kakaoid);						// Kakao 아이디
		_dict.Add("phoneinfo", phoneinfo);					// 폰정보 값
        _dict.Add("hashid", 1234); // 맵핑 되서 오는 해쉬값이 있음
		_dict.Add("osplatform", Util.Get_Platform_Index());
		_dict.Add("market", (int)Manager_Game.Instance.MarketPlatform);
		// uuid is stored before the request is sent, so it stays set even if the login request
		// fails.
		m_dataUser.uuid = kakaoid;

		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), false, msg, nMessageID, _error, delegate(string jsondata)
		{
            HttpGetLoginInfo dataLogin  = JsonReader.Deserialize<HttpGetLoginInfo>(jsondata);
            // The server user index is written to the local DB and to PlayingData. It is then
            // copied into m_dataUser together with the private key, in that order, so m_dataUser
            // reads the values just stored.
            DB.Instance.Set_UserID(dataLogin.useridx);
			Document.PlayingData.UserID = dataLogin.useridx;
			Document.PlayingData.PrivateKey = dataLogin.pKey;								// PrivateKey 정보 확인 후 바인딩 해준다.
			// Only an isdayfirst of exactly 1 counts as true. HasCompletedTour counts any value of
			// 1 or more as true, so 2 also gives true.
			Document.PlayingData.IsDayFirst = dataLogin.isdayfirst == 1 ? true : false;
			Document.PlayingData.HasOpenPopup = dataLogin.HasOpenPopup;
			Document.PlayingData.HasCompletedTour = dataLogin.HasCompletedTour >= 1 ? true : false;

			Document.PlayingData.Last_RefreshList_Time = dataLogin.LastRefreshTime;

			m_dataUser.userIdx = Document.PlayingData.UserID;
			m_dataUser.sessionKey = Document.PlayingData.PrivateKey;

			Document.PlayingData.Today_DailyDungeonIndex = dataLogin.Today_DailyDungeonIndex;
			Document.PlayingData.Left_DailyDungeonPlay = dataLogin.Left_DailyDungeonPlay;

			jsondata = null;
			if (_success != null)
				_success(msg, nMessageID);
		}));
    }
    /// <summary>
    /// 사용자 갱신
    /// </summary>
    public void GetUserInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_USER_INFO");
		WriteSession(ref _dict);

		// The response is a dictionary in which "userinfo" holds the user row as a JSON string.
		// That string is parsed again with Newtonsoft into TableItem_User.
		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), true, msg, nMessageID, _error, delegate(string jsondata)
		{
				Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				try
				{
					// The (string) cast throws if "userinfo" arrives as a nested object rather
					// than a string. The catch below turns that into an _error call with code -1.
					TableItem_User dbData = JsonConvert.DeserializeObject<TableItem_User>((string)dict["userinfo"]);
					
					// UserDB and the local DB are updated before the remaining fields are read. If
					// a later line throws, these earlier writes stay in place while _error is
					// reported.
					Document.PlayingData.UserDB = dbData;
					DB.Instance.Net_Update_UserInfo(dbData);

					//이펙트 플레이 아이디 가져오기
					Document.PlayingData.StagePlayID = dbData.Current_StagePlayID;

					//마지막 스테이지 정보 확인
					if (dbData.Current_StagePlayID > 0)
					{
						TableItem_StagePlay last = JsonReader.Deserialize<TableItem_StagePlay>(JsonWriter.Serialize(dict["laststageplayinfo"]));
						Document.PlayingData.Last_StagePlay = new PlayData_StagePlay();
						Document.PlayingData.Last_StagePlay.StagePlayID = last.ID;
						Document.PlayingData.Last_StagePlay.DBData = last;
					}

					// Max_Clear_Tower is parsed from its text form. A missing key or a non-numeric
					// value throws and goes to the catch.
					Document.PlayingData.Max_Clear_Tower = int.Parse(dict["Max_Clear_Tower"].ToString());

					// A missing or unparsable Rank_End_Time also throws here and sends the reply
					// down the error path.
					DateTime bountyStartTime = DateTime.Parse(dict["Rank_End_Time"].ToString());
				}
				catch (Exception ex)
				{
					Debug.LogError("Exception : " + ex.ToString());
					if (_error != null)
						_error(msg, -1, ex.Message, nMessageID);
					return;
				}

			// _success fires only when the block above completed without an exception.
			jsondata = null;
			if (_success != null)
				_success(msg, nMessageID);
		}));
    }
	/// <summary>
	/// 본인 에너지 정보만 갱신
	/// </summary>
	/// <param name="nMessageID"></param>
	/// <param name="msg"></param>
	public void GetEnergyInfo(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
	{
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_ENERGY_INFO");
		WriteSession(ref _dict);

		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), true, msg, nMessageID, _error, delegate(string jsondata)
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			// Here "userinfo" is serialized back to JSON before the Newtonsoft parse. That handles
			// the value whether it arrives as a nested object or otherwise.
			TableItem_User dataDB = JsonConvert.DeserializeObject<TableItem_User>(JsonWriter.Serialize(dict["userinfo"]));
			
			// Only LeftEnergy and LeftTicket are copied into the existing UserDB, so UserDB must
			// already be filled, for example by GetUserInfo. The old values are kept so that
			// changes can be detected.
			var prevEnergy = Document.PlayingData.UserDB.LeftEnergy;
			var prevTicket = Document.PlayingData.UserDB.LeftTicket;
			Document.PlayingData.UserDB.LeftEnergy  = dataDB.LeftEnergy;
			Document.PlayingData.UserDB.LeftTicket = dataDB.LeftTicket;
			// Both timestamps are required. A missing key or an unparsable date throws inside the
			// callback before _success is reached.
			Document.PlayingData.Last_EnergyTime = DateTime.Parse(dict["Last_EnergyTime"].ToString());
			Document.PlayingData.Last_TicketTime = DateTime.Parse(dict["Last_TicketTime"].ToString());

			
			if (prevEnergy != dataDB.LeftEnergy)
			{
				// A change is reported with an amount of 1 and the new total, whatever the size of
				// the change. Energy going from 5 to 8 reports 1 and 8.
				Manager_Platform.Instance.Data_eye_coin("Auto_add", "Energy", (long)1f, (int)dataDB.LeftEnergy);
			}

			if (prevTicket != dataDB.LeftTicket)
			{
				Manager_Platform.Instance.Data_eye_coin("Auto_add", "Ticket", (long)1f, (int)dataDB.LeftTicket);
			}

			jsondata = null;
			if (_success != null)
				_success(msg, nMessageID);
		}));
	}
	/// <summary>
    /// 사용자 영웅리스트 갱신
    /// </summary>
    public void GetUserHeroList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_HERO_LIST");
		WriteSession(ref _dict);

		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), true, msg, nMessageID, _error, delegate(string jsondata)
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			// After the list is parsed, every entry in List_HeroDatas has IsNew cleared. Heroes
			// loaded by this full refresh are therefore never flagged as new.
			Parser.ParseHeroList(dict);
			
			for (int i = 0; i < Document.PlayingData.List_HeroDatas.Count; i++ )
			{
				Document.PlayingData.List_HeroDatas[i].IsNew = false;
			}

			jsondata = null;
			if (_success != null)
				_success(msg, nMessageID);
		}));
    }
	/// <summary>
    /// 사용자 팀정보 갱신
    /// </summary>
    public void GetUserTeamList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_TEAM_LIST");
		WriteSession(ref _dict);

		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), true, msg, nMessageID, _error, delegate(string jsondata)
		{
			Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
			// The team list is parsed straight from the reply dictionary by Parser.ParseTeamList.
			Parser.ParseTeamList(dict);

			jsondata = null;
			if (_success != null)
				_success(msg, nMessageID);
		}));
    }
    /// <summary>
    /// 사용자 아이템 리스트 갱신
    /// </summary>
    public void GetUserItemList(int nMessageID, Network_Msg msg, Delegate_RequestSuccess _success, Delegate_ErrorResult _error)
    {
		Dictionary<string, object> _dict = new Dictionary<string, object>();
		_dict.Add("mode", "GET_ITEM_LIST");
		WriteSession(ref _dict);

		StartCoroutine(HttpRequestData(Global.BaseApiUrl, JsonWriter.Serialize(_dict), true, msg, nMessageID, _error, delegate(string jsondata)
		{
			// The inventory is cleared before the reply is checked, so a reply with no items
			// leaves it empty rather than stale.
			Document.PlayingData.List_Inventory_EquipItems.Clear();
			// Bodies of two characters or fewer, such as "{}" or "[]", skip parsing entirely. The
			// inventory stays cleared and _success still fires.
			if (jsondata.Length > 2)
			{
				Dictionary<string, object> dict = (Dictionary<string, object>)JsonReader.Deserialize(jsondata, typeof(Dictionary<string, object>));
				Parser.ParseItemList(dict);
			}
			
			jsondata = null;
			if (_success != null)
				_success(msg, nMessageID);
		}));
    }
}
