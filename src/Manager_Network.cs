/*
 * Funnels game requests through a single Unity singleton. Send_NetworkMessage records each request
 * as a Network_Message under a random ID in Dic_NetworkMessage and turns on the loading indicator.
 * It then switches on the request type and calls a private Send_ method. That method either hands
 * the request to HttpClientMgr with On_Network_Success and On_NetworkError as callbacks or, when
 * IsNetwork is false, answers at once through Result_Network. Replies come back into
 * On_Network_Success, which shapes the reply arguments per Network_Msg and hands them to
 * Result_Network; that runs the caller's delegate, removes the entry and hides the loading
 * indicator once nothing is pending. A second path, HTTP_Request, posts AES-encrypted JSON,
 * retries on timeout or transport error up to server-set limits, and tracks its messages in
 * Dic_NetworkMessage_New. A successful login queues a batch of follow-up jobs and finishes in
 * On_Job_End once HttpClientMgr reports the group done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using Newtonsoft.Json.Linq;
using CryptClass;
using Newtonsoft.Json;
using JsonReader = JsonFx.Json.JsonReader;
using JsonWriter = JsonFx.Json.JsonWriter;

/// <summary>
/// Network 통신을 한곳으로 묶어줍니다.
/// 통신중 삽입해야할 내용은 여기서 처리하도록 합니다.
/// </summary>
public class Manager_Network : MonoBehaviour
{
	/// <summary>
	/// 네트워크 사용여부 (false일경우 오프라인 테스트를 진행합니다.)
	/// </summary>
	public bool IsNetwork = false;


	/// <summary>
	/// 싱글턴 패턴 처리
	/// </summary>
	private static Manager_Network m_this = null;
	/// <summary>
	/// Returns the instance that Awake registered. It stays null until the first Manager_Network
	/// has woken, and the static helpers here dereference m_this directly, so they need that Awake
	/// to have run first.
	/// </summary>
	public static Manager_Network Instance {
		get { return m_this; }
	}

	/// <summary>
	/// 네트워크 메시지 딕셔너리
	/// </summary>
	public Dictionary<int, Network_Message> Dic_NetworkMessage = new Dictionary<int,Network_Message>();
	/// <summary>
	/// Holds the messages created by Make_NetworkMessage for the HTTP_Request path, keyed by ID. It
	/// is separate from Dic_NetworkMessage, which tracks Send_NetworkMessage requests, so an ID is
	/// unique only within its own dictionary and the same number can be pending in both. Entries
	/// leave through Release_NetworkMessage, and New_Loading_Check hides the loading indicator when
	/// this dictionary is empty.
	/// </summary>
	public Dictionary<int, Network_Message> Dic_NetworkMessage_New = new Dictionary<int, Network_Message>();


	/// <summary>
	/// Raised at the start of each HTTP_Request attempt, retries included, and lowered after a
	/// reply has been decrypted and deserialized.
	/// </summary>
	public int m_referenceCount = 0;
	/// <summary>
	/// Compared in HTTP_Request with Document.ServerData.Max_TimeOut_One. A transport error
	/// increments it, and once it exceeds that limit the player gets an alert instead of another
	/// retry.
	/// </summary>
	public int CurrentErrorCount = 0;
	/// <summary>
	/// Incremented together with CurrentErrorCount on each transport error in HTTP_Request. It is
	/// compared with Document.ServerData.Max_TimeOut_Main as a second cap on retries, counted
	/// across all requests.
	/// </summary>
	public int All_ErrorCount = 0;
	/// <summary>
	/// When true, HTTP_Request logs the message type and the decrypted JSON of each reply between
	/// marker lines.
	/// </summary>
	public bool IsDebugLog = false;
	/// <summary>
	/// Within this class only HTTP_Request reads this flag, at its first step. CheckErrorMessage
	/// sets it for result codes 30 and 99.
	/// </summary>
	public bool IsStop = false; //통신을 종료시킬지 결정합니다. 강제종료나 버전문제 발생시 사용됩니다.

	/// <summary>
	/// Session 정보
	/// </summary>
	public int userIdx = -1;
	public string uuid = string.Empty;
	public string sessionKey = "SESSION_KEY_PLACEHOLDER";  //기본 세션키값입니다.
	public float Test_NetworkDelay = 1.0f;

	/// <summary>
	/// Keeps the first instance as the singleton. A later copy destroys its own GameObject and
	/// returns before touching m_this, so the registered instance and its dictionaries survive.
	/// Because the static Send_NetworkMessage dereferences m_this, calling it before any instance
	/// has woken throws a NullReferenceException.
	/// </summary>
	private void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		m_this = this;
	}

	/// <summary>
	/// 네트워크 메시지를 작성하여 전송한다.
	/// </summary>
	/// <param name="type"></param>
	/// <param name="result"></param>
	/// <param name="param"></param>
	/// <returns></returns>
	public static int Send_NetworkMessage(Network_Message_Type type, Network_Result result, params object[] param)
    {
        // Creates the bookkeeping for one request and dispatches it. The loading indicator is
        // switched on, and a Network_Message holding the ID, the caller's result delegate and the
        // type is stored in Dic_NetworkMessage. Only after that is the per-type Send_ method
        // called. The order matters because offline branches call Result_Network synchronously,
        // and it looks up and removes this entry. In offline mode the delegate can therefore run
        // before the ID is returned.
        Debug.Log("++++ Send_NetworkMessage type : " + type);
        m_this.Set_Loading(true);
        Network_Message newMessage = new Network_Message();
        // IDs come from Make_RandomMessageID and fall between 1000 and 9999, so they never equal
        // -1, the value Result_Network treats as having no entry.
        int nMessageID = Make_RandomMessageID();
        newMessage.MessageID = nMessageID;
        newMessage.Result = result;
        newMessage.Type = type;
        m_this.Dic_NetworkMessage.Add(newMessage.MessageID, newMessage);

        // Each case unboxes its arguments from param by position, so callers must pass exactly the
        // boxed types the case expects. For example, (int)param[0] on a boxed long or short throws
        // InvalidCastException, and passing too few arguments throws IndexOutOfRangeException.
        switch (type)
        {
            case Network_Message_Type.Set_TeamHero:
                m_this.Send_Set_TeamHero(newMessage.MessageID, (int)param[0], (int)param[1], (int)param[2]);
                break;
            case Network_Message_Type.Force_Hero:
                m_this.Send_Force_Hero(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.SForce_Hero:
                m_this.Send_SForce_Hero(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.SForce_Recruit:
                m_this.Send_SForce_Recruit(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Combine_Hero:
                m_this.Send_Combine_Hero(newMessage.MessageID, (int)param[0], (int)param[1], (int)param[2]);
                break;
            case Network_Message_Type.Set_HeroEquip:
                m_this.Send_HeroEquip(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Release_HeroEquip:
                m_this.Send_Release_HeroEquip(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Release_Hero_All_Equip:
                m_this.Send_Release_Hero_All_Equip(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Sell_EquipItem_Once:
                m_this.Send_Sell_EquipItem_Once(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Sell_EquipItem_SameGrades:
                m_this.Send_Sell_EquipItem_SameGrade(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Force_EquipItem:
                m_this.Send_Force_EquipItem(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Get_List_Mail:
                m_this.Send_Get_Mail_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Buy_GachaHero_Cash:
            case Network_Message_Type.Buy_GachaHero_Honor:

                // Both gacha types share this case. The type only selects which
                // Data_eye_coin_consume call runs; each call passes a literal label, a currency
                // name, a fixed amount and the current Document.PlayingData value for that
                // currency. The report is made before the request is sent, so it happens whatever
                // the server later answers.
                if (type == Network_Message_Type.Buy_GachaHero_Honor)
                    Manager_Platform.Instance.Data_eye_coin_consume("Buy_Hero", "Honor", 100, Document.PlayingData.HonorPoint);
                else
                    Manager_Platform.Instance.Data_eye_coin_consume("Buy_Hero", "Cash", 150, Document.PlayingData.Cash);


                // param[0] arrives as an int and is cast to Item_Type for the pay type. It is
                // followed by the shop ID and the continuous count.
                m_this.Send_Gacha_Hero(newMessage.MessageID, (Item_Type)(int)param[0], (int)param[1], (int)param[2]);
                break;
            case Network_Message_Type.Buy_GachaHero10_Cash:

                // This case reads nothing from param; only the coin report and the message ID are
                // used.
                Manager_Platform.Instance.Data_eye_coin_consume("Buy_Hero", "Cash", 1200, Document.PlayingData.Cash);

                m_this.Send_Gacha10_Hero(newMessage.MessageID);
                break;
            case Network_Message_Type.SET_FREE_GACHA:

                // The free draw is reported with amount 0 against the Cash balance. Four params
                // are then forwarded: pay type as int, shop ID, count and gacha type.
                Manager_Platform.Instance.Data_eye_coin_consume("Buy_Hero", "Free", 0, Document.PlayingData.Cash);
                m_this.Send_Free_Gacha_Hero(newMessage.MessageID, (Item_Type)(int)param[0], (int)param[1], (int)param[2], (int)param[3]);

                break;

            // The fifth argument is optional. With at least five params it is forwarded as the
            // item to use; otherwise 0 is sent. For example, params (1, 2, 3, battle type as int)
            // enter with item 0.
            case Network_Message_Type.Stage_Enter:
                //회원탈퇴 문제
                if (param.Length >= 5)
                {
                    //회원탈퇴후 처리
                    m_this.Send_StagePlay_Enter(newMessage.MessageID, (int)param[0], (int)param[1], (int)param[2],
                        (Battle_Type)(int)param[3], (int)param[4]);
                }
                else
                {
                    m_this.Send_StagePlay_Enter(newMessage.MessageID, (int)param[0], (int)param[1], (int)param[2],
                        (Battle_Type)(int)param[3], 0);
                }
                break;
            // Boss entry needs six params: leveling, world, stage, battle type as int, and two
            // friend slots.
            case Network_Message_Type.Stage_Boss_Enter:
                m_this.Send_StagePlay_Boss_Enter(newMessage.MessageID, (int)param[0], (int)param[1], (int)param[2], (Battle_Type)(int)param[3], (int)param[4], (int)param[5]);
                break;
            // A stage result needs eight params. param[1] is a StagePlay_Status passed as an int;
            // the remaining values are forwarded unchanged.
            case Network_Message_Type.Stage_Result:
                m_this.Send_StagePlay_Result(newMessage.MessageID, (int)param[0], (StagePlay_Status)(int)param[1], (int)param[2], (int)param[3], (int)param[4], (int)param[5], (int)param[6], (int)param[7]);
                break;
            case Network_Message_Type.Get_Reward_Tower:
                m_this.Send_Get_Reward_Tower(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Buy_Shop_Item:
                m_this.Send_Buy_Shop_Item(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            // This is the only case whose first argument is unboxed as a long, so the mail ID must
            // be boxed as a long; a boxed int here throws InvalidCastException.
            case Network_Message_Type.Get_Reward_Mail:
                m_this.Send_Get_Reward_Mail(newMessage.MessageID, (long)param[0]);
                break;
            case Network_Message_Type.Get_Reward_Mail_All:
                m_this.Send_Get_Reward_Mail_All(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Friend_Send_Energy:
                m_this.Send_Set_Energy(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Set_NickName:
                m_this.Send_Set_NickName(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Friend_Handshake_Send:
                m_this.Send_Friend_Handshake_Send(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Friend_Handshake_Deny:
                m_this.Send_Friend_Handshake_Deny(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Friend_Handshake_OK:
                m_this.Send_Friend_Handshake_Allow(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Friend_Recommend:
                m_this.Send_Get_Recommend_Friend(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_List_Friend:
                m_this.Send_Get_Friend_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_List_Friend_With_Hero:
                m_this.Send_Get_Friend_List_WithHero(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_New_EventInfo:
                m_this.Send_Get_New_EventInfo(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_EventSaleInfo:
                m_this.Send_Get_EventSaleInfo(newMessage.MessageID);
                break;
            case Network_Message_Type.Buy_EventSale:
                m_this.Send_Buy_EventSale(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_New_EvnetReward:
                m_this.Send_Get_New_EventReward(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Friend_RequestList:
                m_this.Send_Get_RequestList_Friend(newMessage.MessageID);
                break;
            case Network_Message_Type.Friend_RequestArr:
                m_this.Send_Get_RequestArr(newMessage.MessageID);
                break;
            case Network_Message_Type.Friend_Find:
                m_this.Send_Find_Frield(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Sell_Hero:
                m_this.Send_Sell_Hero(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_Quest_List:
                m_this.Send_Get_List_Quest(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_Reward_Quest:
                m_this.Send_Get_Reward_Quest(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_Reward_Quest_Facebook:
                m_this.Send_Get_Reward_Quest_Facebook(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_Notice_List:
                m_this.Send_Get_Notice_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_New_Notice_List:
                m_this.Send_Get_New_Notice_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Test_Version_Check:
                m_this.Send_Get_Test_Version(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.User_Rank:
                m_this.Send_Get_User_Rank(newMessage.MessageID);
                break;
            case Network_Message_Type.Rank_Top_Info:
                m_this.Send_Get_Top_Rank(newMessage.MessageID);
                break;
            case Network_Message_Type.Rank_Friend_Info:
                m_this.Send_Get_Friend_Rank(newMessage.MessageID);
                break;
            case Network_Message_Type.Friend_Delete:
                m_this.Send_Friend_Delete(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_Energy_Info:
                m_this.Send_Get_Energy_Info(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_RaidTime_List:
                m_this.Send_Get_RaidTime_Info(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_Refresh_List:
                m_this.Send_Get_Refresh_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Billing_Reserve:
                m_this.Send_Billing_Reserve(newMessage.MessageID, (int)param[0], (int)param[1], (int)param[2]);
                break;
            case Network_Message_Type.Billing_Confirm:
                m_this.Send_Billing_Confirm(newMessage.MessageID, (string)param[0], (int)param[1], (string)param[2], (string)param[3]);
                break;
            case Network_Message_Type.Billing_Cancel:
                m_this.Send_Billing_Cancel(newMessage.MessageID, (string)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Recommend_User:
                m_this.Send_Recommend_User(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.SetUserPushId:
                m_this.Send_User_PushId(newMessage.MessageID, (int)param[0], (string)param[1]);
                break;
            case Network_Message_Type.Get_List_Tour:
                m_this.Send_Get_List_Tour(newMessage.MessageID);
                break;
            case Network_Message_Type.Play_Tour:
                m_this.Send_Play_Tour(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.GetReward_Tour:
                m_this.Send_Get_Reward_Tour(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Write_PlatformFriendList:
                m_this.Send_Write_PlatformFriendList(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Write_PlatformFriendDeleteList:
                m_this.Send_Write_PlatformFriendDeleteList(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Get_Illustrate_List:
                m_this.Send_Get_Illustrator_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_Calendar_Reward_List:
                m_this.Send_Get_Calendar_Reward_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_VIP_Reward_List:
                m_this.Send_Get_VIP_Reward_List(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_ShopPackage_List:
                m_this.Send_Get_ShopPackage_List(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_TimeAttackInfo_List:
                m_this.Send_Get_TimeAttack_Info_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Get_DailyDungeon_Reward_List:
                m_this.Send_Get_DailyDungeon_Reward_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Platform_Friend_Invite:
                m_this.Send_Invite_Friend(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Get_Invited_Platform_Friends:
                m_this.Send_Get_Invited_Platform_Friends(newMessage.MessageID);
                break;
            case Network_Message_Type.Delete_Account:
                m_this.Send_Delete_Account(newMessage.MessageID);
                break;
            case Network_Message_Type.Recv_Coupon_Code:
                m_this.Recv_Coupon_Code(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Guild_Ranking_List:
                m_this.Send_Get_Guild_Ranking_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Find_List:
                m_this.Send_Get_Guild_Find_List(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Guild_Info:
                m_this.Send_Get_Guild_Info(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_Skill:
                m_this.Send_Get_Guild_Skill(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Raid_List:
                m_this.Send_Get_Guild_Raid_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Recommend_List:
                m_this.Send_Get_Guild_Recommend_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_User_List:
                m_this.Send_Get_Guild_User_List(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Guild_Make:

                // Guild creation is reported as a Gold spend of a fixed literal amount before the
                // request goes out, independent of whether the server accepts it.
                Manager_Platform.Instance.Data_eye_coin_consume("Guild_Make", "Gold", 50000, Document.PlayingData.Gold);

                m_this.Send_Set_Guild_Make(newMessage.MessageID, (string)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Guild_Delete:
                m_this.Send_Set_Guild_Delete(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Change_Setting:
                m_this.Send_Set_Guild_Change_Setting(newMessage.MessageID, (string)param[0], (string)param[1], (int)param[2]);
                break;
            case Network_Message_Type.Guild_Name:
                m_this.Send_Set_Guild_Name(newMessage.MessageID, (string)param[0]);
                break;
            case Network_Message_Type.Guild_User_Dismiss:
                m_this.Send_Set_Guild_User_Dismiss(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_User_Accept:
                m_this.Send_Set_Guild_User_Accept(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_User_Reject:
                m_this.Send_Set_Guild_User_Reject(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_User_Join_Cancel:
                m_this.Send_Set_Guild_User_Join_Cancel(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_User_Join:
                m_this.Send_Set_Guild_User_Join(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_User_Leave:
                m_this.Send_Set_Guild_User_Leave(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_User_Master_Transfer:
                m_this.Send_Set_Guild_User_Master_Transfer(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_User_Grade:
                m_this.Send_Set_Guild_User_Grade(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Guild_Skill_Levelup:
                m_this.Send_Set_Guild_Skill_Levelup(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_Raid_Open:
                m_this.Send_Set_Guild_Raid_Open(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_Raid_Recv_Reward:
                m_this.Send_Set_Guild_Raid_Recv_Reward(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Raid_Refresh_Info:
                m_this.Send_Set_Guild_Raid_Refresh_Info(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Raid_Buy_ShopItem:
                m_this.Send_Set_Guild_Raid_Buy_Shop_Item(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Guild_Battle_Info:
                m_this.Send_Set_Guild_Battle_Info(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Battle_List:
                m_this.Send_Get_Guild_Battle_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Battle_User_List:
                m_this.Send_Get_Guild_Battle_User_List(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Battle_Buy_Ticket:
                m_this.Send_Set_Guild_Battle_Buy_Ticket(newMessage.MessageID);
                break;
            case Network_Message_Type.Guild_Battle_Recv_Reward:
                m_this.Send_Set_Guild_Battle_Recv_Reward(newMessage.MessageID);
                break;
            // This is the only case that converts an argument with ToString, so param[1] may be of
            // any type. A null value there throws a NullReferenceException.
            case Network_Message_Type.Set_Simple_value:
                m_this.Send_Set_Simple_Value(newMessage.MessageID, (Simple_Value_Type)(int)param[0], param[1].ToString());
                break;
            case Network_Message_Type.Set_First_Hero_select:
                m_this.Send_Set_First_Hero_Select(newMessage.MessageID, (int)param[0], (int)param[1]);
                break;
            case Network_Message_Type.Set_Team_Select:
                m_this.Send_Set_Team_Select(newMessage.MessageID, (int)param[0]);
                break;
			case Network_Message_Type.Get_Scenario:
                m_this.Send_Get_Scenario(newMessage.MessageID, (int)param[0]);
                break;
            case Network_Message_Type.Get_WorldRanking:
                m_this.Send_Get_WorldRanking(newMessage.MessageID);
                break;
            case Network_Message_Type.GET_FREE_GACHA:
                m_this.Send_Get_Free_Gacha(newMessage.MessageID);
                break;
            case Network_Message_Type.SET_SCRATCH:
                m_this.Send_Set_Scratch(newMessage.MessageID, (int)param[0]);
                break;
            // Types without a case fall through to Send_Not_Make_NetworkMessage, which still
            // reports a result, so the caller's delegate runs and the entry is removed.
            default:
                m_this.Send_Not_Make_NetworkMessage(newMessage.MessageID);
                break;
        }

        

        // For online requests the reply arrives later, through On_Network_Success or
        // On_NetworkError, carrying this same ID.
        return nMessageID;
    }

    /// <summary>
    /// 세션 정보를 전송 데이터에 기록한다.
    /// </summary>
    /// <param name="param"></param>
    private void WriteSession(ref Dictionary<string, object> param)
    {
        // Session fields are read from HttpClientMgr.Instance.m_dataUser, not from this class's
        // userIdx and uuid fields. Platform comes from Util.Get_Platform_Index, and market is the
        // integer value of Manager_Game.Instance.MarketPlatform.
        param["useridx"] = HttpClientMgr.Instance.m_dataUser.userIdx;
        param["platform"] = Util.Get_Platform_Index();
        param["market"] = (int)Manager_Game.Instance.MarketPlatform;
        param["uuid"] = HttpClientMgr.Instance.m_dataUser.uuid;
    }

    /// <summary>
    /// 암호화된 HTTP 요청을 보내고 결과를 처리한다.
    /// </summary>
    /// <param name="networkMsg"></param>
    /// <param name="result"></param>
    /// <param name="sendData"></param>
    /// <param name="reqCall"></param>
    private IEnumerator HTTP_Request(Network_Message networkMsg, Network_Result_New result, Dictionary<string, object> sendData, OnRequestJsonDic reqCall)
    {
        // Sends one encrypted request and drives its reply through error checking, data handlers
        // and cleanup. When IsStop is set, the coroutine ends here before anything is counted or
        // sent. Otherwise the session fields are added, the dictionary is serialized with
        // Newtonsoft and AES-encrypted with the user's session key, and the result is posted to
        // Global.BaseApiUrl. Timeouts and transport errors restart the same request until the
        // error limits are reached. A good reply passes through CheckErrorMessage,
        // PreProcess_ResultNetwork, reqCall and result, and finally PostProcess_ResultNetwork.
        if (IsStop)
            yield break;

        // WriteSession sets useridx, platform, market and uuid by key, so passing the same
        // dictionary through this method again overwrites them with the current values.
        WriteSession(ref sendData);
        // The counter rises once per attempt, so a retried request raises it again on each
        // restart.
        m_referenceCount++;

        // The whole dictionary, session fields included, is serialized and then encrypted. The
        // server therefore receives those values only inside cryptData, apart from useridx, which
        // is also posted as a plain field.
        string sendJsonData = JsonConvert.SerializeObject(sendData);
        string strEncryptData = Crypto.AES_encrypt(sendJsonData, HttpClientMgr.Instance.m_dataUser.sessionKey);

        WWWForm form = new WWWForm();
        form.AddField("cryptData", strEncryptData);
        // useridx travels twice: as a plain form field here and inside the encrypted payload.
        form.AddField("useridx", HttpClientMgr.Instance.m_dataUser.userIdx);

        // fWaitTime starts at zero on each attempt and grows only while the polling loop below
        // runs.
        float fWaitTime = 0f;
        WWW www = new WWW(Global.BaseApiUrl, form);
        // Yielding the WWW suspends the coroutine until Unity reports the request finished.
        yield return www;

        // Polls once per frame, adding Time.deltaTime, and stops once the request is done, reports
        // an error, or the accumulated wait reaches Document.ServerData.WWW_TimeOut seconds.
        while (!www.isDone && string.IsNullOrEmpty(www.error) && fWaitTime < Document.ServerData.WWW_TimeOut)
        {
            fWaitTime += Time.deltaTime;
            yield return 0;
        }

        // On timeout, while CurrentErrorCount is within Max_TimeOut_One, the same request restarts
        // as a new coroutine with its original arguments. Past that limit, a timeout alert is
        // shown. This branch leaves both error counters unchanged.
        if (fWaitTime > Document.ServerData.WWW_TimeOut)
        {
            if (CurrentErrorCount > Document.ServerData.Max_TimeOut_One)
            {
                Manager_Popup.Create_Alert(new string[] { TranslateMessage.Write(Message_Translate.알림_네트워크타임아웃) });
            }
            else
            {
                // The retry reuses sendData, so WriteSession rewrites the same keys and the
                // payload is encrypted again with the session key current at that moment.
                StartCoroutine(HTTP_Request(networkMsg, result, sendData, reqCall));
            }
        }
        else if (!string.IsNullOrEmpty(www.error))
        {
            // On a transport error both counters grow first, then the limits are checked in order.
            // Example with Max_TimeOut_One = 2: errors one and two retry. The third makes
            // CurrentErrorCount 3, which exceeds 2, so an alert appears whose confirm quits
            // through Application_Exit.
            Debug.Log(www.error);
            CurrentErrorCount++;
            All_ErrorCount++;

            if (CurrentErrorCount > Document.ServerData.Max_TimeOut_One)
            {
                Manager_Popup.Create_Alert(new Delegate_Popup(Application_Exit), new string[] { TranslateMessage.Write(Message_Translate.알림_네트워크문제2) });
            }
            else if (All_ErrorCount > Document.ServerData.Max_TimeOut_Main)
            {
                // Reached when the per-request count is still within its limit but the total
                // across requests has passed Max_TimeOut_Main. The outcome is the same quitting
                // alert.
                Manager_Popup.Create_Alert(new Delegate_Popup(Application_Exit), new string[] { TranslateMessage.Write(Message_Translate.알림_네트워크문제2) });
            }
            else
            {
                // Below both limits the request restarts as a separate coroutine. This coroutine
                // then disposes its own WWW and ends.
                StartCoroutine(HTTP_Request(networkMsg, result, sendData, reqCall));
            }
        }
        else if (www.text.Trim().Equals("adlfw0e9kaeae98ha9e8f"))
        {
            // A reply whose trimmed text equals the fixed marker string is never decrypted.
            // Instead an alert is shown whose confirm runs Application_Exit.
            if (string.IsNullOrEmpty(www.text))
            {
                Manager_Popup.Create_Alert(new Delegate_Popup(Application_Exit), new string[] { TranslateMessage.Write(Message_Translate.알림_네트워크문제3) });
            }
            else
            {
                Manager_Popup.Create_Alert(new Delegate_Popup(Application_Exit), new string[] { TranslateMessage.Write(Message_Translate.알림_네트워크문제4) });
            }
        }
        else
        {
            // The reply is decrypted with the session key read now, at reply time, from
            // HttpClientMgr.Instance.m_dataUser.
            string decrypt_str = Crypto.AES_decrypt(www.text, HttpClientMgr.Instance.m_dataUser.sessionKey);

            if (IsDebugLog)
            {
                Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                Debug.Log("Message Type  : " + networkMsg.Type);
                Debug.Log("json string : " + decrypt_str);
                Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
            }

            // JsonFx turns the decrypted text into nested dictionaries. The cast requires the top
            // level to be a JSON object.
            Dictionary<string, object> jsonMain = (Dictionary<string, object>)JsonReader.Deserialize(decrypt_str, typeof(Dictionary<string, object>));
            m_referenceCount--;

            // CheckErrorMessage returns false only for resultcode 0. For any other code it has
            // already shown its popup or set IsStop. The result delegate is still called below, so
            // the caller can read networkMsg.ResultCode.
            if (!CheckErrorMessage(networkMsg, result, jsonMain))
            {
                // The reply is parsed a second time with Newtonsoft's JObject only to test the
                // data member; it counts as empty when missing or when its text is exactly []. For
                // example, {"resultcode":0,"data":[]} skips the handlers but still calls result,
                // while a data object goes on to PreProcess_ResultNetwork and reqCall.
                JObject results = JObject.Parse(decrypt_str);
                if (results["data"] != null && !results["data"].ToString().Equals("[]"))
                {
                    // data must be a JSON object here; the cast throws if it is an array or any
                    // other value.
                    Dictionary<string, object> jsonData = (Dictionary<string, object>)jsonMain["data"];
                    // refreshlist is applied before reqCall, so the request-specific handler
                    // already sees the refreshed shared data.
                    PreProcess_ResultNetwork(networkMsg, jsonData);

                    if (reqCall != null)
                    {
                        // reqCall receives the data dictionary itself, which is cleared right
                        // after result runs. A handler that keeps the reference will find it empty
                        // later.
                        reqCall(jsonData);
                    }

                    Debug.Log("Result Call : " + networkMsg.Type + " : " + networkMsg.MessageID);
                    if (result != null)
                    {
                        // result gets null as its second argument on every path in this method.
                        // The server's data reaches callers only through reqCall and the
                        // ResultCode stored on the message.
                        result(networkMsg, null);
                    }
                    jsonData.Clear();
                }
                else
                {
                    Debug.Log("Result Call : " + networkMsg.Type + " : " + networkMsg.MessageID);
                    if (result != null)
                    {
                        result(networkMsg, null);
                    }
                }
            }
            else if (result != null)
            {
                result(networkMsg, null);
            }

            // jsonMain is cleared and the message released whatever CheckErrorMessage returned.
            jsonMain.Clear();
            PostProcess_ResultNetwork(networkMsg);
        }

        www.Dispose();
    }

    /// <summary>
    /// 팀 영웅 설정 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTeamID"></param>
    /// <param name="nHeroID"></param>
    /// <param name="nPosition"></param>
    private void Send_Set_TeamHero(int nMessageID, int nTeamID, int nHeroID, int nPosition)
    {
        // This method has no IsNetwork branch; it always hands the request to HttpClientMgr,
        // forwarding team, hero and position in that order.
        HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.팀영웅설정,
            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTeamID, nHeroID, nPosition);
    }

    /// <summary>
    /// 만들어지지 않은 메시지 처리
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Not_Make_NetworkMessage(int nMessageID)
    {
        // Names the unmapped type in an alert, then completes the request with ResultCode.OK and
        // no data, so the caller's delegate runs and the entry leaves Dic_NetworkMessage.
        Manager_Popup.Create_Alert(new string[] { "아직 만들지 않은 네트워크 메시지입니다. : " + m_this.Dic_NetworkMessage[nMessageID].Type });
        Result_Network(nMessageID, ResultCode.OK, null);
    }

    /// <summary>
    /// 회원 탈퇴 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Delete_Account(int nMessageID)
    {
        // This is the IsNetwork split that most Send_ methods follow. Online, HttpClientMgr sends
        // 회원탈퇴 with the two callbacks, and the reply is resolved later by message ID. Offline,
        // Result_Network reports OK with no data immediately, still inside the original
        // Send_NetworkMessage call.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.회원탈퇴,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 쿠폰 아이템 받기 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="strCouponCode"></param>
    private void Recv_Coupon_Code(int nMessageID, string strCouponCode)
    {
        // The coupon code string is forwarded unchanged as the only request argument. On success
        // the default case reports OK with a null result object.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.쿠폰아이템받기,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strCouponCode);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 플랫폼 친구 신청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="platformID"></param>
    private void Send_Invite_Friend(int nMessageID, string platformID)
    {
        // platformID is passed through as the single string argument of 플랫폼친구신청.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.플랫폼친구신청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), platformID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 초대한 플랫폼 친구 목록 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Invited_Platform_Friends(int nMessageID)
    {
        // On_Network_Success has no case for 플랫폼친구리스트, so its default branch reports OK with a
        // null result object.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.플랫폼친구리스트,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 플랫폼 친구 목록 저장
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="idList"></param>
    private void Send_Write_PlatformFriendList(int nMessageID, string idList)
    {
        // idList is sent as one string argument; this method neither splits nor checks it.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.플랫폼친구저장,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), idList);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 플랫폼 친구 삭제 목록 저장
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="idList"></param>
    private void Send_Write_PlatformFriendDeleteList(int nMessageID, string idList)
    {
        // Same shape as Send_Write_PlatformFriendList, but it sends 플랫폼친구삭제.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.플랫폼친구삭제,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), idList);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
	/// 탐험 시작 요청
	/// </summary>
	/// <param name="nMessageID"></param>
	/// <param name="nHeroID"></param>
	/// <param name="nTourID"></param>
	private void Send_Play_Tour(int nMessageID, int nHeroID, int nTourID)
    {
        // The hero ID precedes the tour ID, matching the order in which the dispatcher reads them
        // from param.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.탐험시작,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nHeroID, nTourID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }
    /// <summary>
    /// 탐험 보상받기 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTourID"></param>
    private void Send_Get_Reward_Tour(int nMessageID, int nTourID)
    {
        // There is no IsNetwork branch here; 탐험종료 is sent even when IsNetwork is false.
        HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.탐험종료,
            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTourID);
    }
    /// <summary>
    /// 탐험정보 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_List_Tour(int nMessageID)
    {
        // 탐험목록 takes no arguments. Its success reaches Result_Network through the default case
        // with a null result.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.탐험목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }
    /// <summary>
    /// 버전 체크 
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nVersion"></param>
    private void Send_Get_Test_Version(int nMessageID, int nVersion)
    {
        // Also sent regardless of IsNetwork. On_Network_Success handles 버젼정보 by passing the entire
        // args array, message ID at index 0, as the result object.
        HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.버젼정보,
            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nVersion);
    }

    /// <summary>
    /// Builds a message for the HTTP_Request path with an ID unique within Dic_NetworkMessage_New
    /// and registers it there. Release_NetworkMessage, called from PostProcess_ResultNetwork,
    /// removes it again.
    /// </summary>
    private Network_Message Make_NetworkMessage(Network_Message_Type type, Network_Result_New result)
    {
        Network_Message newMessage = new Network_Message();
        int nMessageID = Make_RandomMessageID_New();
        newMessage.MessageID = nMessageID;
        newMessage.Type = type;

        m_this.Dic_NetworkMessage_New.Add(newMessage.MessageID, newMessage);

        return newMessage;
    }

    /// <summary>
    /// Removes the message from Dic_NetworkMessage_New and, through ref, sets the caller's variable
    /// to null. Dictionary.Remove ignores an ID that is not present.
    /// </summary>
    private static void Release_NetworkMessage(ref Network_Message msg)
    {
        m_this.Dic_NetworkMessage_New.Remove(msg.MessageID);
        msg = null;
    }

    #region [ UTIL ]
    /// <summary>
    /// Draws IDs from 1000 to 9999 inclusive, since the int overload of Random.Range excludes its
    /// upper bound, and redraws while the ID is pending in Dic_NetworkMessage. There are 9000
    /// possible values, so the loop ends only while fewer than 9000 requests are pending.
    /// </summary>
    private static int Make_RandomMessageID()
    {
        int nID = UnityEngine.Random.Range(1000, 10000);
        while (m_this.Dic_NetworkMessage.ContainsKey(nID))
        {
            nID = UnityEngine.Random.Range(1000, 10000);
        }
        return nID;
    }

    /// <summary>
    /// Same scheme checked against Dic_NetworkMessage_New only, so the two ID pools do not consult
    /// each other.
    /// </summary>
    private int Make_RandomMessageID_New()
    {
        int nID = UnityEngine.Random.Range(1000, 10000);
        while (m_this.Dic_NetworkMessage_New.ContainsKey(nID))
        {
            nID = UnityEngine.Random.Range(1000, 10000);
        }
        return nID;
    }

    /// <summary>
    /// Forwards to Manager_Game.Instance.Show_Loading. Send_NetworkMessage turns the indicator on
    /// for each request, and Loading_Check or New_Loading_Check turns it off only when their
    /// dictionary is empty. Overlapping requests therefore keep it visible until the last one
    /// resolves.
    /// </summary>
    public void Set_Loading(bool isLoading)
    {
        Manager_Game.Instance.Show_Loading(isLoading);
    }
    #endregion

    #region [ 퀘스트 ]
    /// <summary>
    /// 퀘스트 리스트 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_List_Quest(int nMessageID)
    {
        // 퀘스트진행목록 is also one of the jobs queued after login, where it is sent with message ID -1
        // and no caller delegate.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.퀘스트진행목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), null);
        }
        else
        {

            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 퀘스트 보상받기 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nMailID"></param>
    private void Send_Get_Reward_Quest(int nMessageID, int nMailID)
    {
        // nMailID is forwarded unchanged as the single argument of 퀘스트보상받기.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.퀘스트보상받기,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nMailID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 퀘스트 보상받기 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nMailID"></param>
    private void Send_Get_Reward_Quest_Facebook(int nMessageID, int nMailID)
    {
        // Identical to Send_Get_Reward_Quest except that it sends 퀘스트보상받기_페이스북.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.퀘스트보상받기_페이스북,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nMailID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }
    #endregion

    #region [ 공지 ]
    /// <summary>
    /// 공지사항 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Notice_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.공지목록요청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {

        }
    }
    private void Send_Get_New_Notice_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.신규공지요청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {

        }
    }
    #endregion

    #region [ 요청 ]
    /// <summary>
    /// 친구목록 is also sent with ID -1 during the login batch. This path instead carries a real
    /// message ID, so the caller's delegate fires.
    /// </summary>
    private void Send_Get_Friend_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구목록,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    /// <summary>
    /// Same as Send_Get_Friend_List, but it requests 친구목록영웅함께.
    /// </summary>
    private void Send_Get_Friend_List_WithHero(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구목록영웅함께,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    #region Event
    private void Send_Get_New_EventInfo(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.뉴이벤트정보,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// nEventID is the single forwarded argument. Offline, the reward request resolves as OK
    /// without data.
    /// </summary>
    private void Send_Get_New_EventReward(int nMessageID, int nEventID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.뉴이벤트보상,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nEventID);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    private void Send_Get_EventSaleInfo(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.신비의상점정보,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// saleID is forwarded as the only argument of 신비의상점구매. Success uses the default case, so the
    /// caller gets no result object.
    /// </summary>
    private void Send_Buy_EventSale(int nMessageID, int saleID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.신비의상점구매,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), saleID);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    #endregion

    /// <summary>
    /// 메일 리스트를 요청합니다.
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Mail_List(int nMessageID)
    {
        // 메일목록 is also part of the login batch; calling this later fetches it again under a
        // tracked message ID.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.메일목록,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// 메일의 첨부파일을 받기 요청 한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nMailID"></param>
    private void Send_Get_Reward_Mail(int nMessageID, long nMailID)
    {
        // The mail ID is forwarded as a long. On success, On_Network_Success reads args[1] as an
        // int: a non-zero value becomes the result object, and zero becomes null.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.메일첨부수신,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nMailID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 메일의 첨부파일을 모두 받기 요청 한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nCategory"></param>
    private void Send_Get_Reward_Mail_All(int nMessageID, int nCategory)
    {
        // nCategory is the only forwarded argument. The success result object is null because
        // 메일첨부수신모두받기 has no dedicated case.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.메일첨부수신모두받기,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nCategory);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }



    /// <summary>
    /// 타워 보상 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTowerFloor"></param>
    private void Send_Get_Reward_Tower(int nMessageID, int nTowerFloor)
    {
        if (m_this.IsNetwork)
        {

        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 영웅 강화 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTargetHeroID"></param>
    /// <param name="nMaterialHeroID"></param>
    private void Send_Force_Hero(int nMessageID, int nTargetHeroID, int nMaterialHeroID)
    {
        // Target hero first, then material hero. On success args[1] is read as an int and handed
        // to the caller as the result object.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅강화,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTargetHeroID, nMaterialHeroID);
        }
        else
        {
            Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 영웅 초월 강화 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTargetHeroID"></param>
    /// <param name="nMaterialHeroID"></param>
    private void Send_SForce_Hero(int nMessageID, int nTargetHeroID, int nMaterialHeroID)
    {
        // Sends 영웅초월강화 with the same argument order as Send_Force_Hero. On_Network_Success has no
        // dedicated case for it, so the result object is null.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅초월강화,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTargetHeroID, nMaterialHeroID);
        }
        else
        {
            Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 영웅 분해 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTargetHeroID"></param>
    private void Send_SForce_Recruit(int nMessageID, int nTargetHeroID)
    {
        // On success the reply's args[1] and args[2] are read as ints and bundled by Util.MakeArgs
        // into one result object.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅분해,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTargetHeroID);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// 친구 추천리스트 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Recommend_Friend(int nMessageID)
    {
        // No arguments. The reply resolves through the default success case with a null result.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구추천목록,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// 메시지 받음 리스트
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_RequestList_Friend(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구요청받음목록,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_RequestArr(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // 친구요청아이디목록 is also queued in the login batch with ID -1; this call tracks its own
            // message ID instead.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구요청아이디목록,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// 친구 찾기 
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="strFindName"></param>
    private void Send_Find_Frield(int nMessageID, string strFindName)
    {
        // strFindName is forwarded as given, without trimming or a length check in this method.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구검색목록,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strFindName);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    /// <summary>
    /// 아이템 장착 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nHeroID"></param>
    /// <param name="nEquipItemID"></param>
    private void Send_HeroEquip(int nMessageID, int nHeroID, int nEquipItemID)
    {
        // Hero ID first, equipment ID second; Send_Release_HeroEquip uses the same order.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.아이템착용,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nHeroID, nEquipItemID);
        }
        else
        {
            Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 게임시작 입장 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nLeveling"></param>
    /// <param name="nWorldIndex"></param>
    /// <param name="nStageIndex"></param>
    /// <param name="type"></param>
    /// <param name="nUseItem"></param>
    private void Send_StagePlay_Enter(int nMessageID, int nLeveling, int nWorldIndex, int nStageIndex, Battle_Type type, int nUseItem)
    {
        // Both stage entry methods send 게임입장 with seven arguments. Normal entry fills the two
        // friend slots with -1 and passes nUseItem last, while Send_StagePlay_Boss_Enter does the
        // reverse. Offline, the caller receives -1 as the result object.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.게임입장,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError),
                                            nLeveling, nWorldIndex, nStageIndex, type, -1, -1, nUseItem);
        }
        else
        {
            Result_Network(nMessageID, ResultCode.OK, -1);
        }
    }

    private void Send_StagePlay_Boss_Enter(int nMessageID, int nLeveling, int nWorldIndex, int nStageIndex, Battle_Type type, int rentFriend_00, int rentFriend_01)
    {
        // Same message as normal entry, but here the two friend values are real and the item slot
        // is -1. Offline it also returns -1.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.게임입장,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError),
                                            nLeveling, nWorldIndex, nStageIndex, type, rentFriend_00, rentFriend_01, -1);
        }
        else
        {
            Result_Network(nMessageID, ResultCode.OK, -1);
        }
    }

    /// <summary>
    /// 게임 결과 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="stagePlayID"></param>
    /// <param name="status"></param>
    /// <param name="nDamage"></param>
    /// <param name="nKillMonster"></param>
    /// <param name="nBossKillCount"></param>
    /// <param name="nDeadHeroCount"></param>
    /// <param name="nClearTime"></param>
    /// <param name="nDestroyGoldBox"></param>
    private void Send_StagePlay_Result(int nMessageID, int stagePlayID, StagePlay_Status status,
        int nDamage, int nKillMonster, int nBossKillCount, int nDeadHeroCount, int nClearTime, int nDestroyGoldBox)
    {
        // status is sent as its int value. On success the reply's args[1] must be an int[]. It is
        // stored on Document.PlayingData.Last_StagePlay.DBData.Reward_Indexes before the caller's
        // delegate sees it.
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.게임종료,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError),
                                            stagePlayID, (int)status, nDamage, nKillMonster, nBossKillCount, nDeadHeroCount, nClearTime, nDestroyGoldBox);
        }
        else
        {
            // Offline, the caller receives four -1 entries in place of reward indexes.
            int[] arrTest = new int[] { -1, -1, -1, -1 };
            Result_Network(nMessageID, ResultCode.OK, arrTest);
        }
    }

    /// <summary>
    /// 패키지 아이템 구매 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="ShopPackageID"></param>
    /// <param name="Cost"></param>
    private void Send_Buy_Shop_Item(int nMessageID, int ShopPackageID, int Cost)
    {
        if (m_this.IsNetwork)
        {
            // The package ID is followed by the cost; the success result object is null.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.패키지아이템구매,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), ShopPackageID, Cost);
        }
        else
        {

        }
    }

    private void Send_Free_Gacha_Hero(int nMessageID, Item_Type payType, int nShopID, int nContinuosCount, int gachaType)
    {
        if (m_this.IsNetwork)
        {
            // The forwarded order differs from the parameter order: shop ID first, then pay type
            // as int, count and gacha type. On success args[1] is unboxed as an int and passed on
            // as the result.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅무료뽑기,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nShopID, (int)payType, nContinuosCount, gachaType);
        }
        else
        {

        }
    }

    /// <summary>
    /// 영웅 뽑기 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="payType"></param>
    /// <param name="nShopID"></param>
    /// <param name="nContinuosCount"></param>
    private void Send_Gacha_Hero(int nMessageID, Item_Type payType, int nShopID, int nContinuosCount)
    {
        if (m_this.IsNetwork)
        {
            // The shop ID is sent before the pay type, the reverse of the parameter order. The
            // reply's args[1] is unboxed as an int for the caller.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅뽑기,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nShopID, (int)payType, nContinuosCount);
        }
        else
        {

        }
    }

    /// <summary>
    /// 영웅 10회 뽑기 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Gacha10_Hero(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // On success the caller receives args[1] as is, without any cast.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅뽑기10,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {

        }
    }

    /// <summary>
    /// 아이템 판매 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nEquipItemID"></param>
    private void Send_Sell_EquipItem_Once(int nMessageID, int nEquipItemID)
    {
        if (m_this.IsNetwork)
        {
            // The reply is handled by the default success case, so the result object is null.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.아이템판매,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nEquipItemID);
        }
        else
        {

        }
    }

    /// <summary>
    /// 같은 등급 아이템 판매 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nEquipItemID"></param>
    private void Send_Sell_EquipItem_SameGrade(int nMessageID, int nEquipItemID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.아이템등급판매,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nEquipItemID);
        }
        else
        {

        }
    }

    private void Send_Force_EquipItem(int nMessageID, int nTargetEquipItemID, int nMaterialEquipItemID)
    {
        if (m_this.IsNetwork)
        {
            // Target equipment first, then material equipment.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.아이템강화,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTargetEquipItemID, nMaterialEquipItemID);
        }
        else
        {

        }
    }

    /// <summary>
    /// 지정된 영웅의 모든 아이템 해제 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nHeroID"></param>
    private void Send_Release_Hero_All_Equip(int nMessageID, int nHeroID)
    {
        if (m_this.IsNetwork)
        {
            // Only the hero ID is sent for 아이템모두해지.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.아이템모두해지,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nHeroID);
        }
        else
        {

        }
    }


    /// <summary>
    /// 지정된 영웅의 지정된 아이템 해제
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nHeroID"></param>
    /// <param name="nEquipItemID"></param>
    private void Send_Release_HeroEquip(int nMessageID, int nHeroID, int nEquipItemID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.아이템해지,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nHeroID, nEquipItemID);
        }
        else
        {

        }
    }

    /// <summary>
    /// 영웅 판매 한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTargetHeroID"></param>
    private void Send_Sell_Hero(int nMessageID, int nTargetHeroID)
    {
        if (m_this.IsNetwork)
        {

            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅판매,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTargetHeroID);
        }
        else
        {

        }
    }

    /// <summary>
    /// 네트워크 서버에 영웅조합을 요청한다.
    /// type에 따라서 Origin/Evolved 조합이 결정된다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nTargetHeroID"></param>
    /// <param name="nMaterialHeroID"></param>
    /// <param name="nType"></param>
    private void Send_Combine_Hero(int nMessageID, int nTargetHeroID, int nMaterialHeroID, int nType)
    {
        if (m_this.IsNetwork)
        {
            // nType is forwarded last. On success args[1] is unboxed as an int for the caller;
            // offline, the result object is -1.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.영웅합성,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTargetHeroID, nMaterialHeroID, nType);
        }
        else
        {
            Result_Network(nMessageID, ResultCode.OK, -1);
        }
    }

    /// <summary>
    /// 친구 신청 한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nInviteUserID"></param>
    private void Send_Friend_Handshake_Send(int nMessageID, int nInviteUserID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구신청,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nInviteUserID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }
    
    /// <summary>
    /// 에너지 보내기
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nFriendUserID"></param>
    private void Send_Set_Energy(int nMessageID, int nFriendUserID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.에너지보내기,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nFriendUserID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 닉네임을 변경 한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="strNickName"></param>
    private void Send_Set_NickName(int nMessageID, string strNickName)
    {
        if (m_this.IsNetwork)
        {
            // The nickname string is forwarded without any checks in this method.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.닉네임설정,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strNickName);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 친구를 초대 한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nFriendUserID"></param>
    private void Send_Set_FriendInvite(int nMessageID, int nFriendUserID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구초대,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nFriendUserID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 친구 신청 수락
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nUserID"></param>
    private void Send_Friend_Handshake_Allow(int nMessageID, int nUserID)
    {
        if (m_this.IsNetwork)
        {
            // The user ID is the single argument; accepting and denying differ only in the
            // Network_Msg sent.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구신청수락,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }


    /// <summary>
    /// 친구 신청 거부
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nUserID"></param>
    private void Send_Friend_Handshake_Deny(int nMessageID, int nUserID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구신청거부,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 유저 랭킹 정보를 요청한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_User_Rank(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // 랭킹정보, 랭킹상위순위 and 랭킹친구순위 all go without arguments and resolve with a null result
            // object.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.랭킹정보,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 유저 상위 랭킹리스트를 요청한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Top_Rank(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.랭킹상위순위,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 친구 랭킹리스트를 요청한다.
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Friend_Rank(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.랭킹친구순위,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    /// <summary>
    /// 친구를 지운다.
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="nUserID"></param>
    private void Send_Friend_Delete(int nMessageID, int nUserID)
    {
        if (m_this.IsNetwork)
        {
            // nUserID is the single argument of 친구삭제.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.친구삭제,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserID);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    //에너지 정보 요청
    private void Send_Get_Energy_Info(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.에너지정보, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));

        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    //레이드 입장시간 요청
    private void Send_Get_RaidTime_Info(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // 레이드입장시간목록 is also one of the login batch jobs sent with ID -1.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.레이드입장시간목록, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {

        }
    }

    private void Send_Get_Refresh_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.갱신목록, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {

        }
    }

    private void Send_Billing_Reserve(int nMessageID, int nPlatform, int nItemId, int nMarketPlatform)
    {
        if (m_this.IsNetwork)
        {
            // Platform, item ID and market platform are forwarded in that order. On success
            // args[1] and args[2] are read as strings and passed to the caller bundled by
            // Util.MakeArgs.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.과금구매예약, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nPlatform, nItemId, nMarketPlatform);
        }
        else
        {

        }
    }

    /// <summary>
    /// 과금 아이템 구입 완료
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="strHashCode"></param>
    /// <param name="nMarketPlatform"></param>
    /// <param name="strReceiptData"></param>
    /// <param name="sign"></param>
    private void Send_Billing_Confirm(int nMessageID, string strHashCode, int nMarketPlatform, string strReceiptData, string sign)
    {
        if (m_this.IsNetwork)
        {
            // Hash code, market platform, receipt data and signature are forwarded in that order.
            // The success result object is null.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.과금결제완료,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strHashCode, nMarketPlatform, strReceiptData, sign);
        }
        else
        {

        }
    }

    /// <summary>
    /// 과금 아이템 구입 취소
    /// </summary>
    /// <param name="nMessageID"></param>
    /// <param name="strHashCode"></param>
    /// <param name="nPlatform"></param>
    private void Send_Billing_Cancel(int nMessageID, string strHashCode, int nPlatform)
    {
        if (m_this.IsNetwork)
        {
            // The hash code and platform are the only arguments; the success result object is
            // null.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.과금결제취소,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strHashCode, nPlatform);
        }
        else
        {

        }
    }
    //추천인 기입을 요청
    private void Send_Recommend_User(int nMessageID, string strNickName)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.추천인요청,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strNickName);
        }
        else
        {

        }
    }

    //유저의 푸시아이디 정보를 등록
    private void Send_User_PushId(int nMessageID, int nPlatform, string strPushId)
    {
        if (m_this.IsNetwork)
        {
            // The platform index comes before the push ID string.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.푸시아이디저장,
                                            new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nPlatform, strPushId);
        }
        else
        {

        }
    }


    /// <summary>
    /// 도감정보 요청
    /// </summary>
    /// <param name="nMessageID"></param>
    private void Send_Get_Illustrator_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // 도감목록 is also sent at login, with ID -1, when GamePlay_Count equals 1 or
            // IsCheckMasterMonsters is false.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.도감목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    private void Send_Get_Calendar_Reward_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.출석체크보상목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    private void Send_Get_VIP_Reward_List(int nMessageID, int nVipVersion)
    {
        if (m_this.IsNetwork)
        {
            // nVipVersion is forwarded here, while the login batch fetches VIP보상목록 with no
            // arguments.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.VIP보상목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nVipVersion);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    private void Send_Get_ShopPackage_List(int nMessageID, int nMarketPlatform)
    {
        if (m_this.IsNetwork)
        {
            // The login batch fetches 상점목록 without a market argument; here nMarketPlatform is
            // forwarded.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.상점목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nMarketPlatform);
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    private void Send_Get_TimeAttack_Info_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.타임어택정보요청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    private void Send_Get_DailyDungeon_Reward_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.요일던전보상목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            this.Result_Network(nMessageID, ResultCode.OK, null);
        }
    }

    private void Send_Get_Guild_Ranking_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드랭킹,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Find_List(int nMessageID, string strGuildName)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드검색목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strGuildName);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Info(int nMessageID, int nGuildIdx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드정보,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nGuildIdx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Skill(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드스킬목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Raid_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드레이드목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Recommend_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드추천목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_User_List(int nMessageID, int nGuildIdx, int nStatus)
    {
        if (m_this.IsNetwork)
        {
            // Guild index first, then the status value that selects which member list is returned.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드유저목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nGuildIdx, nStatus);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Change_Setting(int nMessageID, string strIntro, string strAnnounce, int nJoinType)
    {
        if (m_this.IsNetwork)
        {
            // Intro text, announcement text and join type are forwarded in that order.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드설정변경,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strIntro, strAnnounce, nJoinType);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Delete(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드삭제,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Make(int nMessageID, string strGuildName, int nJoinType)
    {
        if (m_this.IsNetwork)
        {
            // The guild name precedes the join type.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드생성,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strGuildName, nJoinType);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    private void Send_Set_Guild_Name(int nMessageID, string strGuildName)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드이름변경,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), strGuildName);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    private void Send_Set_Guild_User_Accept(int nMessageID, int nUserIdx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드가입수락,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserIdx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Dismiss(int nMessageID, int nUserIdx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드유저해고,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserIdx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Join_Cancel(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드가입취소,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Join(int nMessageID, int nGuildIdx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드가입요청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nGuildIdx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Leave(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드탈퇴요청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Master_Transfer(int nMessageID, int nUserIdx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드권한이전,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserIdx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Grade(int nMessageID, int nUserIdx, int nGrade)
    {
        if (m_this.IsNetwork)
        {
            // User index first, then the grade to assign.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드유저등급설정,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserIdx, nGrade);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Raid_Open(int nMessageID, int nGuildRaidId)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드레이드열기,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nGuildRaidId);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Raid_Recv_Reward(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // On success args[1] is read as an int and becomes the caller's result object.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드레이드보상받기,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Raid_Refresh_Info(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드레이드정보갱신,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Raid_Buy_Shop_Item(int nMessageID, int nGuildShopItemId)
    {
        if (m_this.IsNetwork)
        {
            // On success args[1] is read as an int; a non-zero value becomes the result object,
            // and zero becomes null.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드레이드상점구매,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nGuildShopItemId);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    private void Send_Set_Guild_Battle_Info(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드점령전정보,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Battle_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드점령전목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Get_Guild_Battle_User_List(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드점령전유저목록,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Battle_Buy_Ticket(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드점령전입장권구매,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Battle_Recv_Reward(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // On success args[1] is read as an int and handed to the caller as the result object.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드점령전보상받기,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_Skill_Levelup(int nMessageID, int nSkillidx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드스킬레벨업,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nSkillidx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Simple_Value(int nMessageID, Simple_Value_Type nValueType, string strValue)
    {
        if (m_this.IsNetwork)
        {
            // nValueType is passed as the enum value itself, not converted to int as status is in
            // Send_StagePlay_Result.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.심플저장요청,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nValueType, strValue);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_First_Hero_Select(int nMessageID, int nHeroNum1, int nHeroNum2)
    {
        if (m_this.IsNetwork)
        {
            // Two hero numbers are forwarded in the order they were given.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.시작영웅선택,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nHeroNum1, nHeroNum2);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Team_Select(int nMessageID, int nTeamId)
    {

        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.팀선택,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nTeamId);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }
    private void Send_Set_Guild_User_Reject(int nMessageID, int nUserIdx)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.길드가입거절,
                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), nUserIdx);
        }
        else
        {
            ResultCode Result = ResultCode.OK;
            Result_Network(nMessageID, Result, null);
        }
    }

    private void Send_Get_Scenario(int nMessageID, int value)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.시나리오, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), value);
        }
    }

	private void Send_Get_WorldRanking(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.월드랭킹정보, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
    }

    private void Send_Get_Free_Gacha(int nMessageID)
    {
        if (m_this.IsNetwork)
        {
            // On success the caller receives args[1] uncast, as with 영웅뽑기10.
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.무료뽑기, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
        }
    }

    private void Send_Set_Scratch(int nMessageID, int value)
    {
        if (m_this.IsNetwork)
        {
            HttpClientMgr.Instance.Send_Network_Message(nMessageID, Network_Msg.스크레치획득, new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), value);
        }
    }

    #endregion

    public void Notify_Set_TeamHero(int nMessageID, int error)
    {
    }

    /// <summary>
    /// Lets outside code finish a pending request. error is cast to ResultCode and nNewHeroID
    /// becomes the result object. If the ID is no longer pending, Result_Network returns without
    /// effect.
    /// </summary>
    public void Notify_CombineHero(int nMessageID, int error, int nNewHeroID)
    {
        m_this.Result_Network(nMessageID, (ResultCode)error, nNewHeroID);
    }

    private void Result_Network(int nMessageID, ResultCode errorCode, object objResult)
    {
        // Completes a tracked request. An ID of -1, used by the login batch, skips the lookup and
        // only re-checks the loading indicator. An ID missing from Dic_NetworkMessage returns at
        // once, without the loading check, so a second result for the same ID is ignored.
        // Otherwise the stored delegate, if any, receives type, code, ID and result object. The
        // entry is removed only after the delegate returns, so during the callback the request
        // still counts as pending.
        if (nMessageID != -1)
        {
            if (!m_this.Dic_NetworkMessage.ContainsKey(nMessageID))
            {
                return;
            }

            if (m_this.Dic_NetworkMessage[nMessageID].Result != null)
            {
				m_this.Dic_NetworkMessage[nMessageID].Result(m_this.Dic_NetworkMessage[nMessageID].Type, errorCode, nMessageID, objResult);
			}

            m_this.Dic_NetworkMessage.Remove(nMessageID);
        }

        Loading_Check();
    }

    private void New_Loading_Check()
    {
        Debug.Log("New_Loading_Check() : "+ Dic_NetworkMessage_New.Count);
        // Hides the loading indicator only when no HTTP_Request message remains in
        // Dic_NetworkMessage_New.
        if (Dic_NetworkMessage_New.Count == 0)
        {
            m_this.Set_Loading(false);
        }
    }

    private void Loading_Check()
    {
        // Example: with two requests pending, the first result leaves Count at 1 and the indicator
        // stays; the second brings it to 0 and Set_Loading(false) runs.
        Debug.Log("Loading_Check() : "+Dic_NetworkMessage.Count);
        if (Dic_NetworkMessage.Count == 0)
        {
            m_this.Set_Loading(false);
        }
    }

	public void SetStop(bool bFlag)
	{
		// Setting true makes every HTTP_Request started afterwards, retries included, end at its
		// first step.
		IsStop = bFlag;
	}
	private bool CheckErrorMessage(Network_Message msg, Network_Result_New result,Dictionary<string,object> jsondata)
	{
		// Reads resultcode through its text, so a JSON number and a numeric string both work. A
		// missing key throws KeyNotFoundException, and non-numeric text throws FormatException.
		// The code is stored on msg before any branching, so callers see it even when this method
		// returns true.
		int resCode = int.Parse(jsondata["resultcode"].ToString());

		msg.ResultCode = (ResultCode)resCode;

		// Zero is the only success code; the method returns false and shows nothing.
		if (resCode == 0)
		{
			return false;
		}
		// Code 30 sets the stop flag without a popup.
		if (resCode == 30)
		{
			SetStop(true);
		}
		else if (resCode == 99)
		{
			// Code 99 stops further HTTP_Request traffic and shows the server's errstring.
			// Confirming that popup quits the application through Delegate_Yes_Exit.
			SetStop(true);
			Debug.LogWarning("Server Check Msg : " + (string)jsondata["errstring"]);
			Manager_Popup.Create_Alert(new Delegate_Popup(Delegate_Yes_Exit), new string[] { (string)jsondata["errstring"] } );
		}
		else
		{
			// Other codes show a popup that does not quit. With errstring present, the text is the
			// message followed by the code in parentheses, so errstring "Busy" with code 12 gives
			// "Busy(12)". Convert.ToString turns a null value into an empty string, which selects
			// the fallback text that shows only the code.
			string strMsg = string.Empty;
			if (!string.IsNullOrEmpty(Convert.ToString(jsondata["errstring"])))
			{
				strMsg = String.Format("{0}({1})", jsondata["errstring"].ToString(), (int)msg.ResultCode);
			}
			else
			{
				strMsg = string.Format("정의되지 않음 ({0})", (int)msg.ResultCode);
			}

			Manager_Popup.Create_Alert(new string[] { strMsg });
		}

		
		// Every non-zero code returns true, including 30 and 99, so HTTP_Request skips the data
		// handlers for all of them.
		return true;
	}
	private void Delegate_Yes_Exit(UIPopup popup)
	{
		// Popup callback for the code 99 alert; it logs a warning and then quits.
		UnityEngine.Debug.LogWarning("Delegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_ExitDelegate_Yes_Exit");
		Application.Quit();
	}

	private void Application_Exit(UIPopup popup)
	{
		// Popup callback shared by the network-failure alerts; the popup argument is not used.
		Application.Quit();
	}

	/// <summary>
	/// Login중에 메시지가 유실되지 않도록 처리 합니다.
	/// :: 로그인 중에 대기됨
	/// </summary>
	/// <param name="networkMsg"></param>
	public void PreProcess_ResultNetwork(Network_Message networkMsg, Dictionary<string, object> datadic)
	{
		// Applies a refreshlist object, when the reply carries one, through Parser.ParseProcess
		// before any request-specific handler runs. The value must be a JSON object because it is
		// cast to a dictionary. A key that is present with a null value is skipped.
		if (datadic.ContainsKey("refreshlist") && datadic["refreshlist"] != null)
		{
			Parser.ParseProcess((Dictionary<string, object>)datadic["refreshlist"]);
		}
	}
	public void PostProcess_ResultNetwork(Network_Message networkMsg)
	{
		// Release_NetworkMessage nulls only this method's own parameter, not the variable
		// HTTP_Request holds. The message leaves Dic_NetworkMessage_New before the loading check,
		// so an emptied dictionary hides the indicator.
		Release_NetworkMessage(ref networkMsg);
		New_Loading_Check();
	}

	#region HttpClientMgr Callback function
	public void On_Network_Success(Network_Msg msg, params object[] args)
    {
        // Success callback from HttpClientMgr. args[0] is read as the message ID, and later items
        // are reply values whose shape depends on msg; each case casts them to what its caller
        // expects before calling Result_Network. The job entry for msg is removed before any
        // result is reported.
        Debug.Log("On_Network_Success : " + msg);
        //응답할 요청 ID를 찾아 일치하는 리스폰스 호출
        int nMessageID = (int)args[0];

        HttpClientMgr.Instance.RemoveHttpJob(msg);

		switch (msg)
        {
            case Network_Msg.버젼정보:
                Result_Network(nMessageID, ResultCode.OK, args);
                break;
            case Network_Msg.로그인:
            case Network_Msg.게스트로그인:
                // A successful login queues follow-up jobs and then sends them. The fixed jobs are
                // all added before the first send, and WaitForHttpJobEnd at the end of this case
                // calls On_Job_End when the group finishes. The follow-up sends use message ID -1,
                // which Result_Network skips, so none of them runs a caller delegate or touches
                // Dic_NetworkMessage.
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.사용자정보);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.영웅목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.팀목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.아이템목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.메일목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.퀘스트진행목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.레이드입장시간목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.서버정보);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.친구요청아이디목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.서버데이터목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.길드정보시작);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.상점목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.타워목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.요일던전보상목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.길드스킬목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.VIP보상목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.이벤트정보요청);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.길드레이드목록);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.길드점령전정보);
                HttpClientMgr.Instance.AddHttpJob(Network_Msg.길드점령전목록);

				// Store-specific and version-gated jobs are added only when their condition holds.
				// The same conditions guard their sends below, so each of these queued jobs has a
				// matching request.
				if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_PlayStore)
				{
				    HttpClientMgr.Instance.AddHttpJob(Network_Msg.크로스프로모션스트링요청);
				}
				if (Manager_Game.Instance.AppVersion >= 1009)
				{
					HttpClientMgr.Instance.AddHttpJob(Network_Msg.스크레치);
				}


                // Sends follow the job order. 서버정보 alone takes arguments: the platform index and
                // the market platform.
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.사용자정보,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.영웅목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.팀목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.아이템목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.친구목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.메일목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.퀘스트진행목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.레이드입장시간목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.서버정보,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError), Util.Get_Platform_Index(), Manager_Game.Instance.MarketPlatform);
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.친구요청아이디목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.서버데이터목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.길드정보시작,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.상점목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.타워목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.요일던전보상목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.길드스킬목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.VIP보상목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.이벤트정보요청,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.길드레이드목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.길드점령전정보,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.길드점령전목록,
                                                new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
				if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_PlayStore)
				{
				    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.크로스프로모션스트링요청,
				                                    new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
				}

				if (Manager_Game.Instance.AppVersion >= 1009)
				{
                    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.스크레치,
                                                    new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
				}

				// The 도감목록 job is added and sent here, after the other sends, when GamePlay_Count
				// equals 1 or IsCheckMasterMonsters is false.
				if (Document.UserData.GamePlay_Count == 1 || !Document.UserData.IsCheckMasterMonsters)
                {
                    HttpClientMgr.Instance.AddHttpJob(Network_Msg.도감목록);
                    HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.도감목록,
                    new Delegate_RequestSuccess(On_Network_Success), new Delegate_ErrorResult(On_NetworkError));
                }

                //모든 JOB 기다리기
                StartCoroutine(HttpClientMgr.Instance.WaitForHttpJobEnd(msg, new Delegate_JobEnd(On_Job_End)));
				break;
            case Network_Msg.영웅뽑기:
                // args[1] must be a boxed int; it is unboxed and boxed again as the caller's
                // result object.
                int nResult = (int)args[1];
                Result_Network(nMessageID, ResultCode.OK, nResult);
                break;
            case Network_Msg.영웅뽑기10:
                Result_Network(nMessageID, ResultCode.OK, args[1]);
                break;
            case Network_Msg.영웅강화:
                int nTargetHeroID = (int)args[1];
                Result_Network(nMessageID, ResultCode.OK, nTargetHeroID);
                break;
            case Network_Msg.게임종료:
                // The cast requires args[1] to be an int[]. The same array instance is stored on
                // the last stage play and passed on to the caller.
                int[] rewardIndexes = (int[])args[1];
                Document.PlayingData.Last_StagePlay.DBData.Reward_Indexes = rewardIndexes;
                
                Result_Network(nMessageID, ResultCode.OK, rewardIndexes);
                break;
            case Network_Msg.영웅합성:
                Result_Network(nMessageID, ResultCode.OK, (int)args[1]);
                break;
            case Network_Msg.영웅분해:
                int nHeroIndex = (int)args[1];
                // Example: args {5123, 42, 3} gives the delegate for message 5123 the
                // Util.MakeArgs bundle of {42, 3}.
                int nStarCode = (int)args[2];
                Result_Network(nMessageID, ResultCode.OK, Util.MakeArgs(new object[] { nHeroIndex, nStarCode }));
                break;
            case Network_Msg.메일첨부수신:
                int iResult = (int)args[1];
                // Example: args {2001, 0} reports OK with null, while args {2001, 77} reports OK
                // with 77.
                if (iResult != 0)
                {
                    Result_Network(nMessageID, ResultCode.OK, (int)args[1]);
                }
                else
                {
                    Result_Network(nMessageID, ResultCode.OK, null);
                }
                break;
            case Network_Msg.길드레이드상점구매:
                int nNewHeroID = (int)args[1];
                // Zero is turned into a null result here as well, so callers test for null rather
                // than for 0.
                if (nNewHeroID != 0)
                {
                    Result_Network(nMessageID, ResultCode.OK, nNewHeroID);
                }
                else
                {
                    Result_Network(nMessageID, ResultCode.OK, null);
                }
                break;
            case Network_Msg.과금구매예약:
                // Both values must be strings; the cast throws InvalidCastException for any other
                // boxed type.
                string nHashCode = (string)args[1];
                string strBillingKey = (string)args[2];
                Result_Network(nMessageID, ResultCode.OK, Util.MakeArgs(new object[] { nHashCode, strBillingKey }));

                break;
            case Network_Msg.과금결제완료:
                Result_Network(nMessageID, ResultCode.OK, null);
                break;
            case Network_Msg.길드레이드보상받기:
                int nGuildExpChanged = (int)args[1];
                Result_Network(nMessageID, ResultCode.OK, nGuildExpChanged);
                break;
            case Network_Msg.길드점령전보상받기:
                int nGuildBattleReward = (int)args[1];
                Result_Network(nMessageID, ResultCode.OK, nGuildBattleReward);
                break;

            case Network_Msg.무료뽑기:
                Result_Network(nMessageID, ResultCode.OK, args[1]);
                break;
            case Network_Msg.영웅무료뽑기:
                // nResult is reused from the 영웅뽑기 case, since all sections of a C# switch share
                // one scope.
                nResult = (int)args[1];
                Result_Network(nMessageID, ResultCode.OK, (object)nResult);
                break;
			default:
				// Messages without a case, including the login follow-ups, report OK with no
				// result object. For ID -1 this only re-checks the loading indicator.
				Result_Network(nMessageID, ResultCode.OK, null);
				break;
        }
    }

    public void On_NetworkError(Network_Msg msg, int errorCode, string errorMessage, int nMessageID)
    {
        // Failure callback from HttpClientMgr. The job is removed first, as on success. The
        // message is then logged and shown in an alert, and the request completes with errorCode
        // cast to ResultCode and no result object, so the caller's delegate runs on failure too.
        HttpClientMgr.Instance.RemoveHttpJob(msg);

        Debug.LogWarning("네트워크 에러:" + errorMessage);
        Manager_Popup.Create_Alert(new string[] { errorMessage });

        Result_Network(nMessageID, (ResultCode)errorCode, null);        
    }

    public void On_Job_End(Network_Msg msg, params object[] args)
    {
        // Runs when HttpClientMgr reports a job group finished. For a login group, the selection
        // state is seeded from the player's progress and the title screen is flagged ready. Other
        // groups complete the request whose message ID is args[0].
        Debug.Log(string.Format("{0} 그룹작업 완료", msg.ToString()));
        switch (msg)
        {
            // 모든 작업이 끝나면 ok 하고 넘어가게 함
            case Network_Msg.로그인:
            case Network_Msg.게스트로그인:

				// Example: Max_Leveling 2 with Version_Contents 1006 selects leveling 1, while
				// with 1007 or above it stays 2. Any other Max_Leveling is used unchanged.
				Document.PlayingData.Selected_Leveling = Document.PlayingData.Max_Leveling;
                Debug.Log(Document.ServerData.Version_Contents.ToString() + " Version_Contents");

                if (Document.PlayingData.Selected_Leveling == 2 && Document.ServerData.Version_Contents < 1007)
                    Document.PlayingData.Selected_Leveling = 1;
                Document.PlayingData.Selected_World = Document.PlayingData.Max_Clear_World;
                Document.PlayingData.Selected_Stage = Document.PlayingData.Max_Clear_Stage;

                // The null check lets the login group finish while no title screen instance
                // exists.
                if (Control_Title.Instance != null)
                {
                    Control_Title.Instance.IsNetworkReady = true;
                }

                break;
            //일단 모든 납품작업 완료시 Result처리
            default:
                // The group's originating message ID must be args[0] as a boxed int.
                Result_Network((int)args[0], ResultCode.OK, null);
                break;
        }
    }


	#endregion

}
