//열거형// 

public enum Mission_Type
{   
	/// <summary>
	/// Values are fixed explicitly because they are stored or exchanged as numbers; 44 and 46 are
	/// skipped, so they must not be reused by accident.
	/// </summary>
	None = -1,            //없음
	
	플레이_일반스테이지 = 0,
	플레이_월드 = 1,
	플레이_보스레이드 = 2,
	플레이_콜로세움 = 3,
	플레이_타워 = 4,
	플레이_용병탐험 = 5,
	플레이_길드레이드 = 6,
	
	클리어_일반스테이지 = 7,
	클리어_월드 = 8,
	클리어_보스레이드 = 9,
	클리어_콜로세움 = 10,
	클리어_타워 = 11,
	클리어_길드레이드 = 12,	
	
	잡은몬스터수 = 13,
	잡은보스수 = 14,
	
	수정획득 = 15,
	수정사용 = 16,
	골드획득 = 17,
	골드사용 = 18,
	
	실패_일반스테이지 = 19,
	실패_월드 = 20,
	실패_보스레이드 = 21,
	
	패배_콜로세움 = 22,
	
	에너지_보내기시도 = 23,
	친구초대_시도 = 24,
	보스레이드_친구대려간수 = 25,
	
	용병강화회수 = 26,
	장비강화회수 = 27,
	장비x등급강화회수 = 28,
	장비x단계강화회수 = 29,
	용병강화성공 = 30,
	용병강화실패 = 31,
	
	용병획득수 = 32,
	
	용병뽑기수 = 33,
	용병합성수 = 34,
	용병_x성뽑기 = 35,
	용병_x성획득 = 36,
	용병_x성합성 = 37,
	
	길드생성수 = 38,
	훈장획득수 = 39,
	
	VIP레벨당성 = 40,
	
	만레벨달성캐릭터수 = 41,
	만레벨달성x성캐릭터수 = 42,	
	
	때린대미지총량 = 43,
	/// <summary>
	/// Guild_Change_Setting is pinned to 78, so Guild_Name and the rest continue from 79; values
	/// sent to the server depend on this order.
	/// </summary>
	가입유저수 = 45,
	퀘스트클리어 = 47
}

public enum Mode_Reward
{	
	PVP = 0,
	TimeAttack = 1,
	GuildBattle = 2,
}

public enum Monster_Spawn_Type
{
	None = -1,
	Wave = 0,
	RandomPattern = 1
}

public enum Network_Message_Type
{
	/// <summary>
	/// Members without explicit values count up from None = -1, so Set_TeamHero is 0; inserting or
	/// reordering any member before Guild_Make renumbers every following message.
	/// </summary>
	None = -1, Set_TeamHero, Force_Hero, Combine_Hero, SForce_Hero, SForce_Recruit, Set_HeroEquip, Release_HeroEquip,
	Release_Hero_All_Equip, Sell_EquipItem_Once, Sell_EquipItem_SameGrades, Sell_Hero, Force_EquipItem, Buy_GachaHero_Cash,
	Buy_GachaHero10_Cash, Buy_GachaHero_Honor, Stage_Enter, Stage_Boss_Enter, Stage_Result, PVP_Rank_Result, Stage_Fail,
	Get_List_Friend, Get_List_Friend_With_Hero, Get_New_EventInfo, Get_New_EvnetReward, Get_EventSaleInfo, Buy_EventSale,
	Get_List_Mail, Get_Reward_Tower, Get_Reward_Mail, Get_Reward_Mail_All, Get_Reward_Quest, Get_Reward_Quest_Facebook,
	Get_Quest_List, Get_Notice_List, Get_New_Notice_List, Buy_Shop_Item, Set_NickName,
	Test_Version_Check, Friend_Send_Energy, Friend_Delete, Friend_Handshake_Send, Friend_Handshake_OK, Friend_Handshake_Deny,
	Friend_Find, Friend_Recommend, Friend_RequestList, Friend_RequestArr, Friend_RequestDelete, User_Rank,
	Rank_Top_Info, Rank_Friend_Info, Get_Energy_Info, Get_RaidTime_List, Get_Refresh_List,
	Billing_Reserve, Billing_Confirm, Billing_Cancel,

	Recommend_User,
	SetUserPushId,
	
    Get_List_Tour, //탐험 정보
    Play_Tour, //탐험 진행
    GetReward_Tour,

	Get_Illustrate_List,

	Get_Calendar_Reward_List,

	Write_PlatformFriendList,
	Write_PlatformFriendDeleteList,

	Delete_Account,
	
	Platform_Friend_Invite,
	Get_Invited_Platform_Friends,

	Recv_Coupon_Code,

	Guild_Find_List,
	Guild_Info,
	Guild_Recommend_List,
	Guild_User_List,
	Guild_Skill,
	Guild_Raid_List, //길드 레이드자세한 리스트 + Guild_Find_List에서 분리
	/// <summary>
	/// Explicit 76 re-anchors the numbering here, so the implicit values above must stay at 75 or
	/// below; adding a member earlier without adjusting this shifts nothing after it but can
	/// collide with 76.
	/// </summary>
	Guild_Make = 76,
	Guild_Delete = 77,
	Guild_Change_Setting = 78,   //길드 세팅 변경
	Guild_Name,   //길드 닉네임 변경
	Guild_User_Dismiss,		//길드 유저 추방
	Guild_User_Accept,	//길드 유저 가입 승인
	Guild_User_Reject,	 //길드 유저 가입 거절
	Guild_User_Join_Cancel,//길드 가입 취소
	Guild_User_Join,//길드 가입 요청
	Guild_User_Leave,	//길드 탈퇴 요청
	Guild_User_Master_Transfer,	//길드 마스터 권한 이전
	Guild_Skill_Levelup,	//길드 스킬 업
	Guild_Ranking_List,		//길드 랭킹 리스트
	Guild_User_Grade,	//길드 멤버 등급 설정
	Guild_Raid_Open,	//길드 레이드 오픈
	Guild_Raid_Recv_Reward, //길드 레이드 일일미션 보상받기
	Guild_Raid_Refresh_Info,		//길드 레이드 정보 갱신
	Guild_Raid_Buy_ShopItem,	//길드 레이드 상점 구매
	Guild_Battle_Info,		//길드 점령전 정보
	Guild_Battle_List,		//길드 점령전 목록 불러오기
	Guild_Battle_User_List,	//길드 점령전 유저 목록 불러오기
	Guild_Battle_Recv_Reward,	//길드 점령전 보상 받기
	Guild_Battle_Buy_Ticket, //길드 점령전 행운권 구매

	Set_Simple_value,
	Set_First_Hero_select,

	Get_VIP_Reward_List,
	Get_ShopPackage_List,

	Get_TimeAttackInfo_List,
	Get_DailyDungeon_Reward_List,
	Set_Team_Select,
	
	Get_Scenario,
	
	Get_WorldRanking,
	
	GET_FREE_GACHA,
	SET_FREE_GACHA,
	
	GET_SCRATCH,
	SET_SCRATCH,
	
	/// <summary>
	/// Max sits after the last real message so it can size arrays or bound loops over the message
	/// kinds.
	/// </summary>
	Max
}

public enum Network_Msg
{
	/// <summary>
	/// Every message value is implicit from -1, so the position of each entry is its wire value;
	/// add new entries only just before Max.
	/// </summary>
	None = -1,

	버젼정보,
	서버정보,
	앱버젼,
	어셋버젼,
	데이터파일버젼,
	공지목록요청,
	신규공지요청,
	바인딩,
	로그인,
	게스트로그인,
	사용자정보,
	영웅목록,
	영웅선택목록,
	영웅팀목록,
	팀목록,
	아이템목록,
	메일목록,
	친구목록,
	친구목록영웅함께,
	뉴이벤트정보,
	뉴이벤트보상,
	신비의상점정보,
	신비의상점구매,
	퀘스트진행목록,
	친구검색목록,
	친구추천목록,
	친구요청아이디목록,
	친구요청받음목록,
	도감목록,
	랭킹정보,
	랭킹상위순위,
	랭킹친구순위,
	월드랭킹정보,

	
	무료뽑기, //아이템뽑기 리스트
	영웅무료뽑기,

	스크레치,
	스크레치획득,

	에너지정보,
	레이드입장시간목록,
	갱신목록,
	길드검색목록,
	길드정보,
	길드정보시작,
	길드추천목록,
	길드유저목록,
	길드랭킹,
	길드스킬목록,
	길드레이드목록,
	길드레이드정보갱신,
	길드점령전정보,
	길드점령전목록,
	길드점령전유저목록,
	서버데이터목록,
	출석체크보상목록,
	VIP보상목록,
	상점목록,
	타워목록,
	플랫폼친구리스트,
	타임어택정보요청,
	요일던전보상목록,
	크로스프로모션스트링요청,
	이벤트정보요청,
	접속정보갱신,
	닉네임설정,
	팀영웅설정,
	팀경험치증가,
	영웅뽑기,
	영웅뽑기10,
	영웅합성,
	영웅분해,
	아이템착용,
	아이템해지,
	아이템모두해지,
	영웅강화,
	영웅초월강화,
	게임입장,
	보스레이드입장,
	게임종료,
	아이템판매,
	아이템등급판매,
	과금구매예약,
	과금결제완료,
	과금소모완료,
	과금결제취소,
	에너지보내기,
	메일첨부수신,
	메일첨부수신모두받기,
	패키지아이템구매,
	퀘스트보상받기,
	퀘스트보상받기_페이스북,
	영웅판매,
	아이템강화,
	친구신청,
	친구신청거부,
	친구신청수락,
	친구초대,
	친구삭제,
	탐험목록,
	탐험시작,
	탐험종료,
	추천인요청,
	푸시아이디저장,
	플랫폼친구저장,
	플랫폼친구삭제,
	플랫폼친구신청,
	회원탈퇴,
	
	쿠폰아이템받기,
	
	길드설정변경,
	길드삭제,
	길드생성,
	길드이름변경,
	길드가입수락,
	길드유저해고,
	길드가입취소,
	길드가입요청,
	길드탈퇴요청,
	길드권한이전,
	길드가입거절,
	길드스킬레벨업,
	길드유저등급설정,
	길드레이드열기,
	길드레이드보상받기,
	길드레이드상점구매,
	길드점령전입장권구매,
	길드점령전보상받기,
	
	심플저장요청,
	시작영웅선택,
	팀선택,
	
	시나리오,
	
	테스트,
	/// <summary>
	/// Max counts the real messages, one past 테스트.
	/// </summary>
	Max
}

//네트워크 콜백
public delegate void Network_Result ( Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData );
/// <summary>
/// Results arrive as a variable list whose count and order depend on msg.
/// </summary>
public delegate void Network_Result_New(Network_Message msg, params object[] objResultDatas);

public enum NewEventItemType
{
	None = -1,
	/// <summary>
	/// Only the listed item ids have names; other ids still cast to this type without error.
	/// </summary>
	Jem = 1,
	Cash = 7
}

public enum NewEventType
{
	/// <summary>
	/// default(int) is 0, so OnePayment is 1 and TotalConsume is 2.
	/// </summary>
	None = default(int),
	OnePayment,
	TotalConsume
}

public enum NewNotice_Type
{
	None = -1,
	Header,
	Notice,
	Event,
}

public enum Notice_Type
{
	None = -1,
	News,
	Main_Popup,
	Event_Shop,
}

public delegate void OnRequestData(string jsondata);
public delegate void OnRequestJsonDic(System.Collections.Generic.Dictionary<string, object> jsonData);
public delegate void OnRequestText(string _result);

public enum OpenPopup_Type
{
	None = -1,
	Boss_1,
	Boss_2,
	Boss_3,
	Boss_4,
	Upgrade,
	Guild,
	Colosseum,
	Tour,
	Tower
}

public enum Owner_Data_Type
{
	None = -1,
	Attack,
	MapObject
}

public enum PVP_Reward_Ranking_Range
{
	None = -1,
	등수,
	범위,
}

public enum PVP_Reward_Type
{
	None = -1,
	랭킹,
	참가
}

public enum Parse_DataStageMonster
{
	/// <summary>
	/// Each value is the column index of a field in a stage monster data row, counted from 0; Max
	/// is the number of columns (14), so a row shorter than that lacks trailing fields.
	/// </summary>
	Type = 0,
	Zone,
    /// <summary>
    /// Columns are read by position, so the order here must match the column order of the data
    /// file.
    /// </summary>
    GroupIndex,
	Unit_Index,
	Level,
    Power_Factor,
	Position,
	Rotation,
	Scale,
	UnitType,
	Trigger_Index,
    Event_Index,
	Battle_Line,
    HP_Factor,    
    Max,
}

public enum Passive_Condition_Type
{
	None = -1,
	/// <summary>
	/// Explicit values keep the passive condition, target and type numbers in line with the data
	/// tables that hold them.
	/// </summary>
	항상 = 0,
	사망시 = 1,
	HP이상 = 2,
	HP이하 = 3       
}
public enum Passive_Target
{
	None = -1,
    자신=0,
    아군파티=1,
    아군전체=2,
    적=3
}
public enum Passive_Type
{
	None = -1,
	패시브_공격력증감 = 0,
	패시브_방어력증감 = 1,
	패시브_체력증감 = 2,
	패시브_치명타맞는대미지증감 = 3,
	패시브_치명타때리는대미지증감 = 4,
	패시브_치명타때리는확률증감 = 5,
	패시브_치명타맞는확률증감 = 6,
	패시브_회복량증감 = 7,	
	패시브_방어력관통증감 = 8,
	패시브_버프지속시간증감 = 9,
	패시브_디버프지속시간감소 = 10,
	패시브_공격속도증감 = 11,
	
	/// <summary>
	/// Values 12 to 16 continue the same numbering as the older passives, so both kinds share one
	/// range.
	/// </summary>
	새패시브_회피 = 12,
	새패시브_상태이상저항 = 13,
	새패시브_디버프저항 = 14,
	새패시브_근거리방어력 = 15,
	새패시브_원거리방어력 = 16,
}

public enum Platform_Login_Status
{
	/// <summary>
	/// None is 0 here, unlike most enums in this file where it is -1, so a default field reads as
	/// None.
	/// </summary>
	None = 0,
	LoginCheck,
	Login,
	Logout
}

public enum Popup_Contents
{
	Normal = 0,
	Stage,
	UnitInfo,
	WorldRanking,
	UnitForce,
	UnitUpgrade,
	Equipment,
	Shop,
	GetHero,
	ShopHero,
	ShopHero_TW,
	GetHero10,
	RaidGuild,
	Party,
	RaidSelectFriend,
	ForceFail,
	Info_VIP,
	SellEquipment,
	StageEnter,
	TowerEnter,
	SetNickname,
	GetEquipment,
	Notice,
	EventShop,
	UseCoupon,
	Calendar,
	VipInfo,
	QA,
	OpenContents,
	TourResult,
	FriendParty,
	UnitSpecialForce,
	UnitRecruitConfirm,
	UnitRecruitResult,
	DailyEvent,
	NewNotice,
	Select_Team,
	FacebookShare,
	Scratch
}

public enum Popup_Size
{
	None = -1,
	Small, 
	Empty ,
	Large
}

public enum Popup_Type
{
	None = -1,
	OK,
	YesNo,
    Back
}

public enum Quest_Status
{
	None = -1,
	NotYet,
	Process,
	Complete,
	GetReward,
	Deleted
}

public enum ResourceUse_Type
{
	None = -1,
	Buy_Cash_Unit,          //영웅 구입
	Buy_Honor_Unit,         //영웅 구입
	Buy_Cash_Equip,         //장비 구입
	Buy_Honor_Equip,        //장비 구입
	Force_Unit,             //영웅 강화
	Combine_Unit,           //영웅 합성
	Sell_Unit,              //영웅 판매
	Sell_Equip,             //장비 판매
	TimeLogin_Event_Mail,   //타임로그인 이벤트 우편 보상
    Login_Attend_Mail,      //출석체크 보상
    Other_Event_Mail,       //기타 이벤트 우편 보상
    Tower_Reward_Mail,      //타워 보상 우편 보상
    Event_Quest_Mail,       //이벤트 퀘스트 보상 우편 보상
    Daily_Quest_Mail,       //일일 퀘스트 보상 우편 보상
    Week_Quest_Mail,        //주간 퀘스트 보상 우편 보상
    Continuos_Quest_Mail,   //연속 퀘스트 보상 우편 보상
	Server_Quest_Mail,
	Battle_Stage_Result,	//스테이지 보상
	Fantasy_Tower_Result,	//타워 보상
	Battle_BossRaid_Result,	//보스레이드 보상
	Buy_Shop_Package,		//패키지 상품 구매 
	Enter_Stage,			//스테이지 입장
	Enter_Tower,			//타워 입장
	Enter_Coloseum,			//콜로세움 입장
	Enter_Bossraid,			//보스레이드 입장
	Start_Explore,			//탐험 입장
	Make_Guild,				//길드 생성
	Use_Stage_Item,			//전투 아이템 사용
	Force_Item,				//장비 강화
	TimeAttack_Result,		//타임어택 보상
	Enter_DOW,				//요일던전 입장
    /// <summary>
    /// Max is one past the last use type and bounds arrays indexed by it.
    /// </summary>
    Max
}

public enum ResultCode
{
	/// <summary>
	/// Error codes run downward from -900 so each stays negative and distinct from OK and from the
	/// force results.
	/// </summary>
	Error_Not_My_DBItem = -900,                                   //내가 가지고있지 않은 아이템
	Error_Not_Enabled_Item = -899,                                //사용할 수 없는 아이템
	Error_IsSettingTeamHero = -898,                         //팀에 등록된 영웅
	Error_Cannot_Combine_NotMatch_Grade = -897,             
	Error_Cannot_Combine_Not_Enough_TargetHero_Force = -896,//타겟 영웅 전투력 모자람.
	Error_Cannot_Combine_Not_Enough_MaterialHero_Force = -895,// 재료 영웅 전투력 모자람.
	Error_Cannot_Combine_MaxGrade = -894,                   //최종 진화된 영웅.
	Error_Cannot_Sell_EquipItem_HaveHero = -893,            //장비를 껴고있는 영웅
	Error_WasEquiped_OtherHero = -892,                      //이미 다른 영웅이 착용중인 장비.
	
	Error_Not_Enough_Cash = -891,                           //캐쉬 모자람.
	Error_Not_Enough_Gold = -890,                           //골드 모자람.
	Error_Not_Enough_Ticket = -889,                         //입장권 모자람
	Error_Not_Enough_Energy = -888,                         //에너지 모자람
	Error_Not_Enough_Honor = -887,						//명성치 모자람	
	Error_Not_Found_Team = -886,							//팀 없음	
	Error_Not_Found_Hero = -885,							//영웅 없음
	Error_Not_Found_Reward = -884,						//보상 없음
	Error_Not_Found_StagePlay = -883,						//스테이지 플레이 데이터가 없음
	Error_Not_Found_StageLog = -882,						//스테이지 Log 데이터가 없음
	Error_Cannot_Create_Hero = -881,						//영웅 생성 불가능.
	Error_Max_ForceCount_Over = -880,						//영웅 강화 최대치 초과.

	Error_Max_ForceChance_Over = -879,						//강화 찬스 초과.
	Error_AlreadyGet_TowerReward = -878,					//이미 타워보상을 받았음.
	Error_Not_Found_Mail = -877,							//우편함이 없음
	Error_DontKnow = -876,								//모름.
	Error_Null = -875,									//NULL
	
	/// <summary>
	/// OK is 0, so a default ResultCode is success.
	/// </summary>
	OK = 0,
	
	/// <summary>
	/// Positive codes are results, not errors; a check for failure must test below zero, not just
	/// against OK.
	/// </summary>
	Result_Force_Success = 1,
	Result_Force_Fail = 2
}

public enum Result_PanelType
{
    None = -1,
    Stage_Success,
    Stage_Fail,
    PVP,
    Boss,
    Infinity_Tower,
    Time_Attack,
    Daily_Dungeon,
    GuildBoss,
    /// <summary>
    /// Max is one past the last panel type.
    /// </summary>
    Max
}

public enum Reward_Payment_Type
{
	None = -1,
	즉시,
	우편함, 
	일일우편함
}

public enum SOUND_BGM
{
	None = -1,
    /// <summary>
    /// default(int) is 0, so the track numbers follow list order from 0 regardless of the digits in
    /// the names.
    /// </summary>
    BGM_00_MENU = default(int),
    BGM_00_TITLE,
    BGM_01_FOREST,
    BGM_02_DESERT,
    BGM_03_SNOWFIELD,
    BGM_04_LAVAFIELD,
    BGM_05_SCRIPT,
    BGM_06_INTRO,
    BGM_07_SHIP,
    BGM_50_BOSS,
    BGM_60_PVP,
    BG_MAP_CLEAR,
    BG_TITLE,
}
