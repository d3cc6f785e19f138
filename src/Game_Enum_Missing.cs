//열거형 (계속)//
// Where a value is stored in the tables, crosses the wire (server JSON takes an enum as its int)
// or indexes a list, its number is given explicitly and the reason is noted.

public enum Application_Play_Mode
{
	Live,
}

/// <summary>
/// Attack_Hit_Type has no None; 단일공격 is 0, so an unset Data_Attack.HitType is a single hit.
/// </summary>
public enum Attack_Hit_Type
{
	단일공격 = 0,
	광역공격 = 1,
	타겟광역 = 2,
	타겟위치광역 = 3,
}

public enum Attack_Style
{
	None = -1,
}

/// <summary>
/// 0 is left for the plain close attack, the unset Data_Attack.AttackType, which the code treats
/// as "not ranged" without naming it.
/// </summary>
public enum Attack_Type
{
	발사체 = 1,		// 투사체 발사
	원거리즉시 = 2,	// 거리 검사 없이 즉시 타격
	버프스킬 = 3,
	회복 = 4,
}

/// <summary>
/// Sent to the server as an int (SET_START_GAME / SET_END_GAME "battletype") and read back in
/// TableItem_StagePlay.BattleType, so these numbers are shared with the server:
/// None -1, Stage 0, Boss_Raid 1, Colosseum 2, Tower 3, Guild_Raid 4, Time_Attack 5,
/// Daily_Dungeon 6, Guild_Battle 7, Infinity_Dungeon 8, Lobby 9.
/// The order follows Manager_MainMenu's world check (Selected_World 0-5, 50, 60, 70, 80, 100, 110,
/// 120, 140). ControlUI_Result_Battle starts "&lt;name&gt;_Process" by ToString(), so the names must
/// stay as they are and no two members may share a number.
/// </summary>
public enum Battle_Type
{
	None = -1,
	Stage = 0,				// 일반 스테이지 (World 0~5)
	Boss_Raid = 1,			// 보스레이드 (World 50)
	Colosseum = 2,			// 콜로세움 (World 60)
	Tower = 3,				// 환상의탑 (World 70)
	Guild_Raid = 4,			// 길드원정대 (World 80)
	Time_Attack = 5,		// 타임어택 (World 100)
	Daily_Dungeon = 6,		// 요일던전 (World 110)
	Guild_Battle = 7,		// 길드전 (World 120)
	Infinity_Dungeon = 8,	// 무한의 탑 (World 140)
	Lobby = 9,
}

public enum Battle_Control_Type
{
	None = -1,
	Control_SemiAuto = 0,
	Control_FullAuto = 1,
	Control_Raid = 2,
}

/// <summary>
/// The raid stance buttons carry these numbers as UIMessage.Value, and
/// Manager_Stage.Set_BossControl_Type / Unit.Set_Damage switch on 0 to 3: 1 raises the heroes'
/// defence, 2 speeds attacks and skills, 3 makes the heroes run away.
/// </summary>
public enum Boss_Control
{
	Attack = 0,
	Defense = 1,
	AllAttack = 2,
	Retreat = 3,
}

/// <summary>
/// Stored in the item option and guild skill records as mOperation. The guild
/// skill tab shows None as a plain value where the battle adds 더하기, so the two are one number.
/// </summary>
public enum Buff_Operation
{
	None = 0,
	더하기 = 0,
	퍼센트 = 1,
	절대값 = 2,
}

/// <summary>
/// Unit_Base counts buffs per style in a three-slot array indexed by (int)style, so the members
/// are 0 to 2.
/// </summary>
public enum Buff_Style
{
	Buff = 0,
	Debuff = 1,
	CC = 2,
}

public enum Buff_SubType
{
	None = -1,
}

/// <summary>
/// Numbered like Passive_Target (자신 0, 아군 1, 아군전체 2).
/// </summary>
public enum Buff_Target
{
	None = -1,
	자신 = 0,
	유닛아군 = 1,
	아군전체 = 2,
}

public enum Buff_Type
{
	None = -1,
	공격력증감 = 0,
	공격속도증감 = 1,
	공포 = 2,
	대미지반사 = 3,
	도트독 = 4,
	도트화염 = 5,
	도트힐 = 6,
	디퍼프해제 = 7,
	무적 = 8,
	방어력증감 = 9,
	버프해제 = 10,
	부활 = 11,
	새도트독 = 12,
	새도트출혈 = 13,
	새도트화염 = 14,
	새디버프해제 = 15,
	새상태이상해제 = 16,
	스턴 = 17,
	실명 = 18,
	이동속도증감 = 19,
	주변대미지 = 20,
	침묵 = 21,
	크리증감 = 22,
	프리징 = 23,
	홀딩 = 24,
	회복 = 25,
	회피 = 26,
	흡혈 = 27,
}

public enum Bundle_Type
{
	None = -1,
	Firsthand_Prefab = 0,
}

/// <summary>
/// UIControl_0300_Collection shows ButtonBack[(int)CallType] for None, PreviewPremium and
/// PreviewHonor, so those are 0 to 2. ResultRank is only compared with
/// PlayingData.HasOpenPopup, whose other values are OpenPopup_Type 0 to 8, so it sits past them
/// and hides no opening popup.
/// </summary>
public enum CallType_Menu
{
	None = 0,
	PreviewPremium = 1,
	PreviewHonor = 2,
	ResultRank = 9,
}

/// <summary>
/// Sent between clients inside chat text as "BB" + the number in three digits, so the numbers are
/// fixed; None (-1) is never sent.
/// </summary>
public enum Chat_Message_Type
{
	None = -1,
	Normal = 0,
	Normal_MyTalk = 1,
	Guild_Chat = 2,
	Whisper = 3,
	System = 4,
	Info = 5,
	Get_Hero = 6,
	Get_Item = 7,
}

public enum Create_From_Type
{
	None = -1,
}

/// <summary>
/// PlayData_DailyEvent.Type from the server (int): None -1, Gold_Bonus 0.
/// </summary>
public enum DailyEvent_Type
{
	None = -1,
	Gold_Bonus = 0,		// 골드 보너스 (item_type_icon_0000 = Item_Type.Gold)
}

public enum Damage_Type
{
	None = -1,
	Hero_Normal = 0,
	Hero_Critical = 1,
	Enemy_Normal = 2,
	Enemy_Critical = 3,
	Heal = 4,
	BloodHP = 5,
	Damage_Refrect = 6,
}

/// <summary>
/// Compared with UIMessage.Value on the item detail buttons.
/// </summary>
public enum Message_Value
{
	Yes = 0,		// 확인
	No = 1,			// 취소
	Middle = 2,		// 판매
	Other = 3,		// 강화
}

/// <summary>
/// Shop package ids (SET_BUY_PACKAGE_ITEM "shoppackageidx"); HttpClientMgr.SetBuyPackageItem
/// switches on them. Shared with the shop table and the server:
/// HERO_EXTEND 1, ITEM_EXTEND 2, ENERGY_001-006 3-8, TICKET_001-006 9-14, GOLD_001-006 15-20,
/// MONTH_PAY 21.
/// </summary>
public enum MSG_PACKAGE_ITEM_BUY
{
	HERO_EXTEND = 1,
	ITEM_EXTEND = 2,
	ENERGY_001 = 3,
	ENERGY_002 = 4,
	ENERGY_003 = 5,
	ENERGY_004 = 6,
	ENERGY_005 = 7,
	ENERGY_006 = 8,
	TICKET_001 = 9,
	TICKET_002 = 10,
	TICKET_003 = 11,
	TICKET_004 = 12,
	TICKET_005 = 13,
	TICKET_006 = 14,
	GOLD_001 = 15,
	GOLD_002 = 16,
	GOLD_003 = 17,
	GOLD_004 = 18,
	GOLD_005 = 19,
	GOLD_006 = 20,
	MONTH_PAY = 21,
}

/// <summary>
/// Util.Get_Platform_Index() returns these numbers (sent as "platform"/"osplatform"); the code
/// tests 2 for iOS.
/// </summary>
public enum Platform_Index
{
	Ios = 2,
}

/// <summary>
/// Shop tab i shows Shop_Category i (UIPopup_Contents_Shop), tab 0 is heroes and tab 5 the cash
/// charge tab; the server sends the category as an int and HttpClientMgr re-adds cash packages with
/// "Category" "5". Hero 0, Cash 5, Monthly_Pay 6.
/// </summary>
public enum Shop_Category
{
	None = -1,
	Hero = 0,
	Cash = 5,
	Monthly_Pay = 6,
}

/// <summary>
/// The code names no condition; the server's int passes through unchanged.
/// </summary>
public enum Shop_Package_Condition
{
}

/// <summary>
/// Which kind of result UIPopup_Contents_Get_Hero shows (passed as a boxed value).
/// </summary>
public enum Show_Get_Hero_Type
{
	None = -1,
	Gacha_Cash = 0,
	Gacha_Honor = 1,
	Get_Mail = 2,
	Force_Success = 3,
	Force_Fail = 4,
	Combine_Result = 5,
	Complete_Collection = 6,
	Infinity_Tower = 7,
	Other_User_View = 8,
}

/// <summary>
/// SET_SIMPLE_VALUE "valuetype", shared with the server: ScriptStep 0, Push_Enable 1
/// (the order of Script_Step and Enable_Push in the user record).
/// </summary>
public enum Simple_Value_Type
{
	ScriptStep = 0,
	Push_Enable = 1,
}

/// <summary>
/// Manager_Sound.Effects[(int)x] holds the clip of each member, and PlaySound indexes it even for
/// None, so None is 0. The data's sound numbers are offsets: Unit_MapObject and Manager_Bullet
/// play (SOUND_EFFECT)(7 + n) where Unit plays D3_ZIC_MON_VO_DIE_BASIC + n, so that member is 7
/// and SND_EFFECT_NNN is 7 + NNN. Animation events play STEP_GRASS_1 + n.
/// </summary>
public enum SOUND_EFFECT
{
	None = 0,
	D3_BOX_OPEN = 1,
	D3_HP_DRINK_POTION = 2,
	D3_LEVEL_UP = 3,
	D3_ZIC_ENEMY_CRITICAL = 4,
	D3_ZIC_ENEMY_DAMAGE = 5,
	D3_ZIC_MON_VO_DIE_BASIC = 7,
	SND_EFFECT_021_SHOTHEAVY = 28,
	SND_EFFECT_046_DEBUFFSTUN = 53,
	SND_UI_000_PUSHMENU,
	SND_UI_001_PUSHOK,
	SND_UI_002_PUSHNO,
	SND_UI_003_POPUPOPEN,
	SND_UI_004_POPUPCLOSE,
	SND_UI_005_GUILDBOXOPEN,
	SND_UI_007_GEAREQUIP,
	SND_UI_008_GEARCLEAR,
	SND_UI_009_REINFORCESUCCESS,
	SND_UI_010_REINFORCEFAILED,
	SND_UI_011_MAPCLEARSUCCESS,
	SND_UI_012_MAPCLEARFAILED,
	SND_UI_014_SHOPBUY,
	SND_UI_015_SHOPSELL,
	SND_UI_016_EXPUP,
	SND_UI_019_MIX_SUCCESS,
	SND_UI_039_ITEMREINFORCE,
	SND_UI_039_NEWDING,
	SND_UI_047_CC,
	STEP_GRASS_1,
}

/// <summary>
/// Normal, Hard, Hell as Global.MAX_Stage_Leveling notes; the labels show the name of
/// (Stage_Level)Selected_Leveling.
/// </summary>
public enum Stage_Level
{
	None = -1,
	Normal = 0,
	Hard = 1,
	Hell = 2,
}

/// <summary>
/// 0 is the state before Manager_Stage.Init sets Play, so units do not act until then.
/// </summary>
public enum Stage_State
{
	Play = 1,
	Warp = 2,		// 다음 구역으로 이동 시작
	Warping = 3,	// 이동 중
}

/// <summary>
/// Unit compares (int)UnitType: 4 and above are bosses (turn through Control_Move, cast to
/// Unit_Boss), below 3 check skill cooldowns, below 4 can be knocked back. Heroes keep the
/// default Enemy (0). Stage data names the type by string (Enum.Parse).
/// </summary>
public enum Stage_Unit_Type
{
	None = -1,
	Enemy = 0,
	UI_Hero = 1,
	Map_Object = 2,
	Enemy_Stage_SkillMonster = 3,
	Enemy_Stage_Boss = 4,
	Enemy_Raid_Boss = 5,
}

public enum Stage_World
{
	None = -1,
}

/// <summary>
/// SET_END_GAME "status" and TableItem_StagePlay.PlayStatus, shared with the server:
/// None -1, Start 0, Clear 1, Fail 2.
/// </summary>
public enum StagePlay_Status
{
	None = -1,
	Start = 0,
	Clear = 1,
	Fail = 2,
}

//델리게이트//
public delegate void Delegate_RequestSuccess(Network_Msg msg, params object[] args);
public delegate void Delegate_ErrorResult(Network_Msg msg, int errorCode, string errorMessage, int nMessageID);
public delegate void Delegate_JobEnd(Network_Msg msg, params object[] args);
public delegate void Delegate_Popup(UIPopup popup);
public delegate void Delegate_SimpleMessage(object sender);
/// <summary>
/// Unit state handlers (&lt;State&gt;_Enter / _Update / _Exit), bound by name.
/// </summary>
public delegate void Delegate_FSM();
