/// <summary>
/// Holds the request mode strings for web API calls as constants, and no two constants here share a
/// string. Because these are const fields, C# copies their values into calling code at compile
/// time, so an edit reaches a caller only when that caller is rebuilt. Go by the string rather than
/// the constant name: ModeGetNewEventReward holds SET_PAYEVENT_REWARD, and ModeSetGachaHero10 holds
/// SET_GACHA_HERO_MULTI. Five of these strings also appear in WebApiProtocol_Kor.
/// </summary>
public static class WebApiInfo
{
    public const string ModeGetVersion = "GET_VERSION";
    public const string ModeGetServerValue = "GET_SERVER_VALUE";
    public const string ModeGetAppVersion = "GET_APP_VERSION";
    public const string ModeGetAssetVersion = "GET_ASSET_VERSION";
    public const string ModeGetCardDataVersion = "GET_CARDDATA_VERSION";
    public const string ModeGetGuestLoginInfo = "GET_GUEST_LOGIN_INFO";
    public const string ModeGetLoginInfo = "GET_LOGIN_INFO";
    public const string ModeGetUserInfo = "GET_USER_INFO";
    public const string ModeGetEnergyInfo = "GET_ENERGY_INFO";
    public const string ModeGetHeroList = "GET_HERO_LIST";
    public const string ModeGetHeroTeamList = "GET_HERO_TEAM_LIST";
    public const string ModeGetTeamList = "GET_TEAM_LIST";
    public const string ModeGetItemList = "GET_ITEM_LIST";
    public const string ModeGetMailList = "GET_MAIL_LIST";
    public const string ModeGetFriendList = "GET_FRIEND_LIST";
    public const string ModeGetFriendListWithHero = "GET_FRIEND_LIST_WITH_HERO";
    public const string ModeGetNewEventInfo = "GET_PAYEVENT_LIST";
    public const string ModeGetNewEventReward = "SET_PAYEVENT_REWARD";
    public const string ModeGetEventSaleInfo = "GET_SALE_EVENT_LIST";
    public const string ModeBuyEventSale = "SET_BUY_SALE_EVENT_ITEM";
    public const string ModeGetQuestStatusList = "GET_QUEST_STATUS_LIST";
    public const string ModeGetFriendFindList = "GET_FRIEND_FIND_LIST";
    public const string ModeGetFriendRecommendList = "GET_FRIEND_RECOMMEND_LIST";
    public const string ModeGetFriendRequestArr = "GET_FRIEND_REQUEST_ARR";
    public const string ModeGetFriendRequestList = "GET_FRIEND_REQUEST_LIST";
    public const string ModeGetIllustrateList = "GET_ILLUSTRATE_LIST";
    public const string ModeGetRankInfo = "GET_RANK_INFO";
    public const string ModeGetRankTopList = "GET_RANK_TOP_LIST";
    public const string ModeGetRankFriendList = "GET_RANK_FRIEND_LIST";
    public const string ModeGetExploreList = "GET_EXPLORE_LIST";
    public const string ModeGetNoticeList = "GET_NOTICE_LIST";
    public const string ModeGetNewNoticeList = "GET_NEW_NOTICE_LIST";
    public const string ModeGetRaidTimeList = "GET_RAIDTIME_LIST";
    public const string ModeGetRefreshList = "GET_REFRESH_LIST";
    public const string ModeGetShopPackageList = "GET_SHOPPACKAGE_LIST";
    public const string ModeGetTowerList = "GET_TOWER_LIST";
    public const string ModeGetGuildFindList = "GET_GUILD_FIND_LIST";
    public const string ModeGetGuildInfoByGuildIdx = "GET_GUILD_INFO_BY_GUILDIDX";
    public const string ModeGetGuildInfoByUserIdx = "GET_GUILD_INFO_BY_USERIDX";
    public const string ModeGetGuildRecommendList = "GET_GUILD_RECOMMEND_LIST";
    public const string ModeGetGuildUserList = "GET_GUILD_USER_LIST";
    public const string ModeGetGuildRaidList = "GET_GUILD_RAID_LIST";
    public const string ModeGetGuildRaidInfo = "GET_GUILD_RAID_INFO";
    public const string ModeGetGuildBattleInfo = "GET_GUILD_BATTLE_INFO";
    public const string ModeGetGuildBattleList = "GET_GUILD_BATTLE_LIST";
    public const string ModeGetGuildBattleUserList = "GET_GUILD_BATTLE_USER_LIST";
    public const string ModeGetDicData = "GET_DIC_DATA";
    public const string ModeGetDailyRewardList = "GET_DAILY_REWARD_LIST";
    public const string ModeGetVipRewardList = "GET_VIP_REWARD_LIST";
    public const string ModeGetGuildSkillByUserIdx = "GET_GUILD_SKILL_BY_USERIDX";
    public const string ModeGetGuildRankList = "GET_GUILD_RANK_LIST";
    public const string ModeGetPlatformFriendInviteList = "GET_PLATFORM_FRIEND_INVITE_LIST";
    public const string ModeGetRankTimeAttackTopList = "GET_RANK_TIMEATTACK_TOP_LIST";
    public const string ModeGetDayOfWeekRewardList = "GET_DOW_REWARD_LIST";
    public const string ModeGetCrossPromotionString = "GET_CROSSPROMOTION";
    public const string ModeGetEventList = "GET_EVENT_LIST";
    public const string ModeGetBurnList = "GET_BURN_LIST";
    public const string ModeGetFreeGacha = "GET_FREE_GACHA";
    public const string ModeGetScratch = "GET_SCRATCH";
    public const string ModeSetScratch = "SET_SCRATCH";
    public const string ModeSetFreeGacha = "SET_FREE_GACHA";
    public const string ModeSetNickName = "SET_NICKNAME";
    public const string ModeSetTeamHero = "SET_TEAM_HERO";
    public const string ModeSetTeamExp = "SET_TEAM_EXP";
    public const string ModeSetGachaHero = "SET_GACHA_HERO";
    public const string ModeSetGachaHero10 = "SET_GACHA_HERO_MULTI";
    public const string ModeSetCombineHero = "SET_COMBINE_HERO";
    public const string NewModeSetCombineHero = "SET_COMBINE_HERO_MOD";
    public const string ModeSetDecomposition = "SET_DECOMPOSITION_HERO";
    public const string ModeSetHeroEquipItem = "SET_HERO_EQUIP_ITEM";
    public const string ModeSetHeroReleaseItem = "SET_HERO_RELEASE_ITEM";
    public const string ModeSetHeroReleaseItemAll = "SET_HERO_RELEASE_ITEM_ALL";
    public const string ModeSetForceHero = "SET_FORCE_HERO";
    public const string ModeSetOverForceHero = "SET_FORCE_OVER_HERO";
    public const string ModeSetStartGame = "SET_START_GAME";
    public const string ModeSetEndGame = "SET_END_GAME";
    public const string ModeSetSellItemOne = "SET_SELLITEM_ONE";
    public const string ModeSetSellItemGrade = "SET_SELLITEM_GRADE";
    public const string ModeSetBillingReserve = "SET_BILLING_RESERVE";
    public const string ModeSetBillingConfirm = "SET_BILLING_CONFIRM";
    public const string ModeSetBillingCancel = "SET_BILLING_CANCEL";
    public const string ModeSetEnergySend = "SET_ENERGY_SEND";
    public const string ModeSetMailRecvReward = "SET_MAIL_RECV_REWARD";
    public const string ModeSetMailRecvRewardAll = "SET_MAIL_RECV_REWARD_ALL";
    public const string ModeSetPackageItem = "SET_BUY_PACKAGE_ITEM";
    public const string ModeSetBorrowFriend = "SET_BORROW_FRIEND";
    public const string ModeSetQuestRecvReward = "SET_QUEST_RECV_REWARD";
    public const string ModeSetQuestRecvRewardFacebook = "SET_QUEST_RECV_REWARD_FACEBOOK";
    public const string ModeSetSellHeroOne = "SET_SELLHERO_ONE";
    public const string ModeSetForceItem = "SET_FORCE_ITEM";
    public const string ModeGetScenario = "GET_SCENARIO";
    public const string ModeSetFriendRequest = "SET_FRIEND_REQUEST";
    public const string ModeSetFriendRequestAllow = "SET_FRIEND_ALLOW";
    public const string ModeSetFriendRequestDeny = "SET_FRIEND_DENY";
    public const string ModeSetFriendDelete = "SET_FRIEND_DELETE";
    public const string ModeSetExploreStart = "SET_START_EXPLORE";
    public const string ModeSetExploreEnd = "SET_END_EXPLORE";
    public const string ModeSetRecommendUser = "SET_RECOMMEND_USER";
    public const string ModeSetUserPushId = "SET_USER_PUSHID";
    public const string ModeSetPlatformFriendList = "SET_PLATFORM_FRIEND_LIST";
    public const string ModeSetFriendDeleteList = "SET_FRIEND_DELETE_LIST";
    public const string ModeSetPlatformFriendRequest = "SET_PLATFORM_FRIEND_REQUEST";
    public const string ModeSetUnregUser = "SET_UNREG_USER";
    public const string ModeSetRecvCoupon = "SET_RECV_COUPON";
    public const string ModeSetGuildChangeSetting = "SET_GUILD_CHANGE_SETTING";
    public const string ModeSetGuildDelete = "SET_GUILD_DELETE";
    public const string ModeSetGuildMake = "SET_GUILD_MAKE";
    public const string ModeSetGuildName = "SET_GUILD_NAME";
    public const string ModeSetGuildUserAccecpt = "SET_GUILD_USER_ACCEPT";
    public const string ModeSetGuildUserDismiss = "SET_GUILD_USER_DISMISS";
    public const string ModeSetGuildJoinCancel = "SET_GUILD_USER_JOIN_CANCEL";
    public const string ModeSetGuildUserJoin = "SET_GUILD_USER_JOIN";
    public const string ModeSetGuildUserLeave = "SET_GUILD_USER_LEAVE";
    public const string ModeSetGuildUserMasterTransfer = "SET_GUILD_USER_MASTER_TRANSFER";
    public const string ModeSetGuildUserReject = "SET_GUILD_USER_REJECT";
    public const string ModeSetGuildSkillLevelUp = "SET_GUILD_SKILL_LEVELUP";
    public const string ModeSetGuildRaidOpen = "SET_GUILD_RAID_OPEN";
    public const string ModeSetGuildRaidRecvReward = "SET_GUILD_RAID_RECV_REWARD";
    public const string ModeSetGuildRaidBuyShopItem = "SET_GUILD_RAID_BUY_SHOP_ITEM";
    public const string ModeSetGuildBattleBuyTicket = "SET_GUILD_BATTLE_BUY_TICKET";
    public const string ModeSetGuildBattleRecvReward = "SET_GUILD_BATTLE_RECV_REWARD";
    public const string ModeSetSimpleValue = "SET_SIMPLE_VALUE";
    public const string ModeSetFirstHeroSelect = "SET_FIRST_HERO_SELECT";
    public const string ModeSetGuildUserGrade = "SET_GUILD_USER_GRADE";
    public const string ModeSetTeamSelect = "SET_TEAM_SELECT";
    public const string ModeGetTest = "GET_TEST";
}
