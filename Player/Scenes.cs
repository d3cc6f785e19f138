// The start's scene table and prefab mapping: what the scenes and prefabs held, given as game components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	/// <summary>
	/// Answers Application.LoadLevel with each scene's root components and Resources.Load of
	/// prefabs with objects carrying the game class. Objects are built inactive, their scene
	/// fields filled (GameObject.FillSceneFields), then activated together, so every Awake of a
	/// scene runs before its first Start.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Scene name → builder. Every Scene_Battle_* name is a battle scene.</summary>
		public static readonly Dictionary<string, Action<List<GameObject>>> Table = new Dictionary<string, Action<List<GameObject>>>
		{
			{ "Scene_Logo", Logo },
			{ "Scene_Title_Mini", Title },
			{ "Scene_Title", Title },
			{ "Scene_MainMenu", MainMenu },
			// developer scenes no menu loads (Player's first-scene argument): the network test, the effect test, the intro
			{ "Scene_TestNetwork", TestNetwork }, { "Scene_TestEffect", TestEffect }, { "Scene_Intro", Intro },
		};

		/// <summary>Manager_MainMenu.List_MenuControls, in MainMenu_Menu order (WorldRank has no class of its own).</summary>
		static readonly Type[] MenuPanels =
		{
			typeof(UIControl_0000_Main), typeof(UIControl_0100_Party), typeof(UIControl_0200_Mail),
			typeof(UIControl_0300_Collection), typeof(UIControl_0400_Friend), typeof(UIControl_0500_Shop),
			typeof(UIControl_0600_Quest), typeof(UIControl_0700_Game_Single_New), typeof(UIControl_0500_Shop),
			typeof(UIControl_0900_Guild), typeof(UIControl_9000_Setting), typeof(UIControl_0500_Shop), typeof(UIControl),
		};

		/// <summary>The menus of UIControl_0000_Main.List_Button_Menu, in order.</summary>
		static readonly MainMenu_Menu[] MenuButtons =
		{
			MainMenu_Menu.Party, MainMenu_Menu.Mail, MainMenu_Menu.Guild, MainMenu_Menu.Collection, MainMenu_Menu.Friend, MainMenu_Menu.Shop,
			MainMenu_Menu.Quest, MainMenu_Menu.Game_Single, MainMenu_Menu.ShopHero, MainMenu_Menu.UpgradeHero, MainMenu_Menu.Setting,
		};

		/// <summary>Persistent managers made as children of the Manager_Game object (jobs.md 1.2).</summary>
		static readonly Type[] Managers =
		{
			typeof(HttpClientMgr), typeof(Manager_Sound), typeof(Manager_Resource), typeof(Manager_ResourceUnit),
			typeof(Manager_Effect), typeof(Manager_Script), typeof(Manager_Network), typeof(Manager_Popup),
			typeof(Manager_Downloader), typeof(Manager_IAB), typeof(Manager_Tutorial), typeof(Manager_Chatting), typeof(Manager_Icon),
		};

		static readonly Type[] BattleRoots =
		{
			typeof(Manager_Stage), typeof(Manager_BattleUI), typeof(Manager_StagePopup), typeof(Stage_Spawnner),
			typeof(Manager_Bullet), typeof(MapInfo), typeof(Field_Event), typeof(Manager_SceneDownloader),
		};

		/// <summary>Zones a battle map holds (Zones/zone_000 on); the stage file links and uses them.</summary>
		const int BattleZones = 10;

		/// <summary>Popup_Contents names whose class is not UIPopup_Contents_ + the name or its words joined by '_'.</summary>
		static readonly Dictionary<string, string> ContentsClasses = new Dictionary<string, string>
		{
			{ "Normal", "UIPopup_Contents" }, { "WorldRanking", "UIControl_WorldRanking" }, { "Equipment", "UIPopup_Contents_Item" },
			{ "ShopHero", "UIPopup_Contents_Shop" }, { "ShopHero_TW", "UIPopup_Contents_Shop" }, { "ForceFail", "UIPopup_Contents_Get_Hero" },
			{ "RaidSelectFriend", "UIPopup_Contents_Boss_Friend" }, { "SellEquipment", "UIPopup_Contents_Sell_Equip" },
			{ "SetNickname", "UIPopup_Contents_Setting_Nickname" }, { "GetEquipment", "UIPopup_Contents_Get_Item" },
			{ "Notice", "UIPopup_Contents_Event" }, { "NewNotice", "UIPopup_Contents_Notice" },
		};

		/// <summary>Links the game sets at run time (never scene data): the filling must not make objects for them ("Class.Field": that class only).</summary>
		static readonly string[] RuntimeLinks = { "Parents_Control", "ParentsPopup", "ContentsData", "Manager_Chatting.Control_HeroInfo", "MyUnit", "Parents", "Parents_ControlMail",
			"Parents_UIParty", "PopupHero", "Parents_ControlFriend", "PartyView", "Popup",
			"Left_ItemView", "Right_ItemView", "Left_UpgradeView", "Parents_UnitInfo", "Paretns_EquipList", "Parents_EquipView", "Parents_DetailView",
			// Manager_Chatting finds its window in each scene (Find_ChatUI); the hero card never names its manager
			"Root_ChatLog", "Root_Chat", "Root_GuildChat", "ScrollView_NewChat", "ScrollView_NewGuildChat", "ChatAlarm", "Input_Chat", "Input_Channel", "Parents_Chatting",
			// the tour's chosen slot and hero row, a slot's screen and hero model
			"UIControl_Tour.Current_Tour", "UIControl_Tour.Selected_Tour", "UIControl_Tour.Current_Item", "UIItem_Tour.Parents_Tour", "UIItem_Tour.UnitHero",
			// the quest screen's claimed row, a row's and the share popup's screen and row
			"UIControl_0600_Quest.Current_NetworkQuest", "UIControl_0600_Quest.SelectQuest", "Parents_QuestControl", "UIPopup_Contents_FacebookShare.QuestItem",
			// the guild screen's chosen member row and tab, a guild row's and a skill slot's screen
			"Current_Item_User", "Current_Control_Guild", "Paretns_NoGuild", "Parents_InGuild", "Parents_Ranking", "Parents_ControlGuild",
			"Parents_GuildRaid_Control", "Parents_GuildBattle_Control",
			// the story's speakers, made as a line brings them on
			"UIObject_Script.Left_Character", "UIObject_Script.Right_Character", "Manager_Script.Obj_Script" };

		/// <summary>Lengths of the scene lists the start path indexes ("Class.Field" → entries; "A/B/Class.Field" for the object whose path ends A/B, before "Class.Field").</summary>
		static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
		{
			{ "UIControl_0000_Main.List_SprNew", 11 }, { "UIControl_0000_Main.List_Button_Menu", 11 },
			{ "UIControl_0200_Mail.ScrollView_Mails", 5 },
			{ "UIPopup_Contents_Calendar.List_CalendarItem", 35 }, { "UIPopup_Contents_Calendar.List_DailyVipReward", 3 },
			{ "UIPopup_Contents_VipInfo.List_UI_VipReward", 3 }, { "UIPopup_Contents_VipInfo.List_UI_DailyVipReward", 3 },
			// the team picker: one row of heroes and one button a team (seed.json's three teams)
			{ "UIPopup_Contents_Select_Team.List_Table_HeroItem", 3 }, { "UIPopup_Contents_Select_Team.List_Button_Team", 3 },
			{ "UIControl_WorldStage.List_Btn_Selection", 3 }, { "UIControl_WorldStage.List_Spr_Selection", 3 },
			{ "ControlUI_Result_Battle.List_ResultUnits", 4 }, { "ControlUI_Result_Battle.List_RewardItems", 4 },
			{ "ControlUI_Result_Battle.List_Buttons", 3 }, { "ControlUI_Result_Battle.List_Toggle_Button_Team", 2 }, { "ControlUI_Result_Battle.List_Obj_RootView", 6 },
			{ "Manager_BattleUI.TW_KillMonster_Ani", 1 }, { "Manager_BattleUI.List_UserNames", 2 }, { "Manager_BattleUI.List_UserRankPoint", 2 },
			{ "Manager_BattleUI.List_RankWinContinuos", 2 }, { "Manager_BattleUI.List_RankFaces", 2 }, { "Manager_BattleUI.List_HeroUI", 4 }, { "Manager_BattleUI.List_EnemyUI", 4 }, { "Manager_BattleUI.List_SprStageItem", 3 },
			{ "UIControl_9000_Setting.List_Panels", 1 }, { "UIControl_9000_Setting.List_ToggleTaps", 1 },
			{ "UIControl_9000_Setting.Toggle_Battle_Effect", 2 }, { "UIControl_9000_Setting.Toggle_Buff_Effect", 2 }, { "UIControl_9000_Setting.Toggle_Camera_Effect", 2 },
			{ "UIControl_9000_Setting.Toggle_Alarm", 2 }, { "UIControl_9000_Setting.Toggle_BGM", 2 }, { "UIControl_9000_Setting.Toggle_Sound", 2 },
			// the shop: tab i shows Shop_Category i (0 heroes ... 6 monthly pass), two packages a tab; the hero shop has the hero tab only
			{ "Popup_007_PopupContents_Shop/UIPopup_Contents_Shop.List_ShopCategorys", 7 }, { "Popup_007_PopupContents_Shop/UIPopup_Contents_Shop.Toggle_Taps", 7 },
			{ "UIControl_ShopCategory.List_ShopItems", 2 }, { "Popup_007_PopupContents_Shop/List_ShopCategorys_6/UIControl_ShopCategory.List_ShopItems", 1 },
			{ "Popup_010_PopupContents_ShopHero_TW/UIPopup_Contents_Shop.List_ShopCategorys", 1 }, { "Popup_010_PopupContents_ShopHero_TW/UIPopup_Contents_Shop.Toggle_Taps", 1 },
			// equipment: a hero's four slots (Equip_Parts), option and set-bonus lines of the item views
			{ "UIControl_HeroInformation.List_Equiped", 4 }, { "UIScrollItem_Item_Detail.Text_OptionStat", 4 }, { "UIScrollItem_Item_Detail.Text_Set_Value", 2 },
			{ "UIPopup_Contents_Sell_Equip.Text_ItemOptions", 4 }, { "UIControl_Item_UpgradeView.List_Text_Option_Title", 4 },
			{ "UIControl_Item_UpgradeView.List_Text_Option_Prev", 4 }, { "UIControl_Item_UpgradeView.List_Text_Option_Next", 4 },
			{ "UIControl_Item_UpgradeView.List_Option_Upgrade_Indicator", 4 },
			// heroes: stats before/after a force, the ten recruits, the two heroes of a combine and of a decompose
			{ "UIPopup_Contents_Get_Hero.Teext_HPs", 2 }, { "UIPopup_Contents_Get_Hero.Teext_ATKs", 2 }, { "UIPopup_Contents_Get_Hero.Teext_Defs", 2 },
			{ "UIPopup_Contents_Get_Hero10.HeroPos", 10 }, { "UIPopup_Contents_Unit_Info.List_ControlButtons", 3 },
			{ "UIPopup_Contents_Unit_Upgrade.UI_HeroInfos", 2 }, { "UIPopup_Contents_Unit_Upgrade.Dummy_UI_Chars", 2 },
			{ "UIPopup_Contents_Unit_Upgrade.UI_Labels", 2 }, { "UIPopup_Contents_Unit_Upgrade.Obj_UIEffect_Upgrade", 2 },
			{ "UIPopup_Contents_Unit_Recruit_Result.Heroes", 2 }, { "UIPopup_Contents_Unit_Recruit_Result.Transform_Heroes", 2 },
			{ "UIPopup_Contents_Unit_Recruit_Result.UI_Labels", 2 }, { "UIPopup_Contents_Unit_Recruit_Result.Texture_BG", 2 },
			// friends: one list a Friend_List_Type (List 0, Request 2, Recommend 3, Find 4; 1 unused), three buttons a row
			{ "UIControl_0400_Friend.ScrollList_FriendList", 5 }, { "UIScrollItem_FriendList.Btn_Friends", 3 },
			// the tour: its four slots (UIItem_Tour)
			{ "UIControl_Tour.List_Tours", 4 }, { "UIPopup_Contents_Tour_Result.Items", 2 },
			// the hero collection: six grade tabs, three back buttons (CallType_Menu), six skill slots with their marks
			{ "UIControl_0300_Collection.ToggleClass", 6 }, { "UIControl_0300_Collection.ButtonBack", 3 },
			{ "UIControl_0300_Collection.Toggle_obj", 6 }, { "UIControl_0300_Collection.checkmark", 6 },
			// quests: a mark a Mission_Category; a payment-event term's four reward slots
			{ "UIControl_0600_Quest.List_SprQuestMark", 6 }, { "UIControl_0600_Quest.Toggle_Taps", 6 }, { "UIScrollItem_NewEventInfo.ListReward", 4 },
			// the guild: the join types (Guild_Join_Type), the info panel's seven buttons, a slot a guild skill (seed.json), the grades an admin picks
			{ "UIControl_9100_NoGuild.List_Toggle_JoinTypes", 3 }, { "UIControl_9205_Admin.List_Toggle_JoinType", 3 },
			{ "UIControl_9200_GuildInfo.List_Buttons", 7 }, { "UIControl_9204_Tap_Skill.List_GuildSkill_Controls", 4 }, { "UIControl_9205_Admin.List_Toggle_UserGrade", 4 },
			// the guild raid: its tabs (Set_Tap: 0 main, 1 bosses, 2 shop, 3 ranking, 4 rewards); the figures of a raid's or a time attack's result (six) and its new-record mark
			{ "UIControl_9300_GuildRaid.Obj_Taps", 5 }, { "ControlUI_Result_DetailView.List_Text_Datas", 6 }, { "ControlUI_Result_DetailView.List_Objects", 1 },
			// the guild battle: its tabs (as the raid's), a toggle and an owner mark a battle (seed.json's two)
			{ "UIControl_9400_GuildBattle.Obj_Taps", 5 }, { "UIControl_9400_GuildBattle.List_Toggle_Battle", 2 },
			{ "UIControl_9400_GuildBattle.List_Spr_Owners", 2 }, { "UIControl_9400_GuildBattle.List_Text_Owners", 2 },
			// the battle's skill panels: the two of Game_SkillPlayType and the raids' one
			{ "Manager_Stage.Object_GameSkill_TypeUI", 3 },
			// the tutorial's hero choice: four places in the team row, four heroes offered
			{ "ContorlUI_Tutorial_Unit_Select.Hero_Top_Transforms", 4 }, { "ContorlUI_Tutorial_Unit_Select.Top_HeroNames", 4 },
			{ "ContorlUI_Tutorial_Unit_Select.Hero_Bottom_Transforms", 4 }, { "ContorlUI_Tutorial_Unit_Select.Bottom_HeroNames", 4 },
			{ "ContorlUI_Tutorial_Unit_Select.Btn_Hero_Select", 4 }, { "ContorlUI_Tutorial_Unit_Select.Spr_Hero_Selected", 4 },
			// the tower: a button a floor (seed.json's three), a slot a floor's monster (MPData's three)
			{ "UIControl_Tower.Tower_Items", 3 }, { "UIPopup_Contents_Tower_Enter.List_UnitItems", 3 },
			// the boss raid: the boss's name and description, the two rented friends' teams
			{ "UIControl_Boss.Boss_Info_Text", 2 }, { "UIControl_Boss.Team_Friends", 2 },
			// the colosseum's lists: the top players, the friends, the rewards
			{ "UIControl_PVP.List_ScrollViews", 3 },
			// the top bar's energy and ticket buttons; a hero's skills (its passive and five) on the hero info and the chat's hero card
			{ "Manager_MainMenu.Btn_Hides", 2 }, { "UIControl_HeroInformation.List_ControlSkills", 6 }, { "UIControl_HeroDataInfo.Toggle_Skills", 6 }, { "UIControl_HeroDataInfo.skill_texture", 6 },
			// the daily dungeon: its three levels, the reward of each
			{ "UIControl_DailyDungeon.List_ButtonLevel", 3 }, { "UIControl_DailyDungeon.List_RewardTexture", 3 }, { "UIControl_DailyDungeon.List_RewardCount", 3 },
		};

		/// <summary>Scene lists whose entries sit in a UIGrid (the game repositions the grid it finds above an entry).</summary>
		static readonly string[] GridLists = { "UIPopup_Contents_VipInfo.List_UI_VipReward", "UIPopup_Contents_VipInfo.List_UI_DailyVipReward" };

		/// <summary>The row class each scroll list of a screen copies ("Class.Field" → one a list in order, the last repeating), as its ItemPrefab held it.</summary>
		static readonly Dictionary<string, Type[]> ListRows = new Dictionary<string, Type[]>
		{
			{ "UIControl_0200_Mail.ScrollView_Mails", new[] { typeof(UIScrollItem_News), typeof(UIScrollItem_Mail) } },
			{ "UIControl_0400_Friend.ScrollList_FriendList", new[] { typeof(UIScrollItem_FriendList) } },
			{ "UIControl_0300_Collection.ScrollList_Collection", new[] { typeof(UIScrollItem_Unit_collection) } },
			{ "UIControl_0600_Quest.ScrollView", new[] { typeof(UIScrollItem_Quest) } }, { "UIControl_0600_Quest.ScrollViewEventGroup", new[] { typeof(UIScrollItem_NewEventButton) } },
			{ "UIControl_0600_Quest.ScrollViewEvnetList", new[] { typeof(UIScrollItem_NewEventInfo) } }, { "UIControl_0600_Quest.ScrollViewEventSale", new[] { typeof(UIScrollItem_EventSale) } },
			{ "UIControl_9100_NoGuild.ScrollView_Guild", new[] { typeof(UIScrollItem_GuildInfo) } }, { "UIControl_9202_Tap_GuildRanking.ScrollView_GuildRank", new[] { typeof(UIScrollItem_GuildInfo) } },
			{ "UIControl_9201_Tap_Main.ScrollView_GuildUser", new[] { typeof(UIScrollItem_GuildUser) } }, { "UIControl_9205_Admin.ScrollView_GuildUser", new[] { typeof(UIScrollItem_GuildUser) } },
			{ "UIControl_9300_GuildRaid.ScrollView_RaidInfo", new[] { typeof(UIScrollItem_SetBoss) } }, { "UIControl_9300_GuildRaid.ScrollView_GuildShop", new[] { typeof(UIScrollItem_GuildShop) } },
			{ "UIControl_9300_GuildRaid.ScrollView_Ranking", new[] { typeof(UIScrollItem_GuildRaidRanking) } }, { "UIControl_9300_GuildRaid.ScrollView_Reward", new[] { typeof(UIScrollItem_GuildReward) } },
			{ "UIControl_9400_GuildBattle.ScrollView_RankingMyGuild", new[] { typeof(UIScrollItem_GuildRaidRanking) } }, { "UIControl_9400_GuildBattle.ScrollView_GuildShop", new[] { typeof(UIScrollItem_GuildShop) } },
			{ "UIControl_9400_GuildBattle.ScrollView_RankingGuild", new[] { typeof(UIScrollItem_GuildBattle_Ranking) } }, { "UIControl_9400_GuildBattle.ScrollView_Reward", new[] { typeof(UIScrollItem_GuildReward) } },
			{ "UIControl_Boss.ScrollList_Friends", new[] { typeof(UIScrollItem_BossFriend) } },
			{ "UIControl_PVP.List_ScrollViews", new[] { typeof(UIScrollItem_RankFriend), typeof(UIScrollItem_RankFriend), typeof(UIScrollItem_RankingReward) } },
			{ "UIControl_TimeAttack.ScrollView_Ranking", new[] { typeof(UIScrollItem_RankFriend) } }, { "UIControl_TimeAttack.ScrollView_Reward", new[] { typeof(UIScrollItem_RankingReward) } },
		};

		/// <summary>Buttons the scene wired to their owner ("Class.Field" → the owner's method a tap sends; an input's Enter sends it;
		/// an array's buttons send it with a UIMessage of their index, "Method N" with a UIMessage of value N; "A,B": each, OnPress_/OnRelease_ on a press/release).</summary>
		static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
		{
			{ "UIControl_0400_Friend.Input_Search", "OnSummit_Find" }, { "UIScrollItem_FriendList.Btn_Friends", "OnClick_This" },
			{ "UIControl_0200_Mail.Btn_Read_All_Mail", "OnClick_GetAllMail" }, { "UIControl_0200_Mail.Toggle_Taps", "OnClick_Toggle_Tap" },
			{ "UIScrollItem_Mail.Btn_GetReward", "OnClick_GetReward" }, { "UIScrollItem_News.Btn_GetReward", "OnClick_This" },
			{ "UIPopup_Contents_Shop.Btn_Coupon", "OnClick_UseCoupon" }, { "UIPopup_Contents_Use_Coupon.Btn_Submit", "OnClick_Submit" },
			{ "UIScrollItem_Item_Detail.Button_Equip", "OnClick_Button 0" }, { "UIScrollItem_Item_Detail.Button_Compair", "OnClick_Button 1" },
			{ "UIScrollItem_Item_Detail.Button_Sell", "OnClick_Button 2" }, { "UIScrollItem_Item_Detail.Button_Force", "OnClick_Button 3" },
			{ "UIControl_Item_UpgradeView.Btn_Upgrade", "OnClick_Upgrade" },
			{ "UIItem_Tour.Btn_Tour", "OnClick_Tour" }, { "UIItem_Tour.Btn_This", "OnClick_This" },
			{ "UIControl_0300_Collection.Toggle_obj", "OnClick_HeroSkill" }, { "UIControl_0000_Main.Btn_WorldRanking", "OnClick_WorldRanking" },
			{ "UIControl_0000_Main.Btn_GuildRewardBox", "OnClick_GuildBox" }, { "UIControl_0200_Mail/Btn_GoCafe", "OnClick_GoCafe" },
			{ "UIControl_0600_Quest.Toggle_Taps", "OnClick_Toggle_Tap" }, { "UIScrollItem_Quest.Btn_GetReward", "OnClick_This" },
			{ "UIScrollItem_NewEventButton.Btn_GetReward", "OnClick_This" }, { "UIScrollItem_NewEventInfo.Btn_Reward", "OnClick_This" },
			{ "UIScrollItem_EventSale.Btn_Buy", "OnClick_This" },
			{ "UIControl_9100_NoGuild.Input_Search", "OnSummit_Search" }, { "UIControl_9100_NoGuild.Button_CreateGuild", "OnClick_Show_CreateGuild_Popup" },
			{ "UIControl_9100_NoGuild.List_Toggle_JoinTypes", "OnClick_JoinType" }, { "UIScrollItem_RankFriend.Btn_PartyView", "OnClick_This" }, { "UIScrollItem_GuildInfo.Btn_Action", "OnClick_Button" },
			{ "UIScrollItem_GuildUser.Btn_Friend", "OnClick_ShakeFriend" }, { "UIScrollItem_GuildUser.Btn_ShowParty", "OnClick_ShowParty" },
			{ "UIControl_Item_GuildSkill.Btn_Skill_Level_Up", "OnClick_Skill_Level_Up" }, { "UIControl_9205_Admin.Input_Notice", "OnSummit_Input_Notice" },
			{ "UIControl_9300_GuildRaid.Btn_Set_Boss", "OnClick_SetBoss" }, { "UIControl_9300_GuildRaid.Btn_Guild_Shop", "OnClick_GuildShop" },
			{ "UIControl_9300_GuildRaid.Btn_GetReward", "OnClick_GetReward" }, { "UIControl_9300_GuildRaid.Btn_RankingView", "OnClick_RankingTap" },
			{ "UIControl_9300_GuildRaid.Btn_RewardView", "OnClick_RewardTap" }, { "UIControl_9300_GuildRaid.Btn_StartGame", "OnClick_StartGame" },
			{ "UIControl_9400_GuildBattle.Btn_GetReward", "OnClick_GetReward" }, { "UIControl_9400_GuildBattle.Btn_StartGame", "OnClick_StartGame" },
			{ "UIControl_9400_GuildBattle.List_Toggle_Battle", "OnClick_Battle" }, { "UIControl_9400_GuildBattle.Btn_Guild_Info", "OnClick_SetBoss" },
			{ "UIControl_9400_GuildBattle.Btn_Guild_Shop", "OnClick_GuildShop" }, { "UIControl_9400_GuildBattle.Btn_RankingView", "OnClick_RankingTap" },
			{ "UIControl_9400_GuildBattle.Btn_RewardView", "OnClick_RewardTap" }, { "UIControl_9400_GuildBattle/Btn_CloseTap", "OnClick_CloseTap" },
			{ "UIScrollItem_SetBoss.Btn_This", "OnClick_This" }, { "UIScrollItem_GuildShop.Btn_This", "OnClick_This" }, { "UIControl_9201_Tap_Main.Btn_StartGame", "OnClick_StartGame" },
			{ "UIControl_TowerItem.Btn_Tower", "OnClick_This" }, { "UIScrollItem_BossFriend.Btn_This", "OnClick_This" },
			{ "UIControl_Boss.Btn_RaidFriend", "OnClick_Show_Friend" }, { "UIControl_Boss.Btn_RaidStart", "OnClick_StartGame" },
			{ "UIControl_Boss/Btn_Change_Team", "OnClick_Change_Team 0" }, { "UIControl_Boss/Btn_Party", "OnClick_Party" },
			{ "UIControl_Boss/ObjRoot_BossFriend/Btn_PopupClose", "OnClick_PopupClose" }, { "UIControl_DailyDungeon/Btn_Close", "OnClick_Close" },
			{ "UIControl_DailyDungeon.List_ButtonLevel", "OnClick_Leveling" }, { "UIControl_DailyDungeon.Btn_StartGame", "OnClick_StartGame" },
			{ "UIPopup_Contents_Setting_Nickname.Input_Nickname", "OnSummit_Nickname" }, { "UIPopup_Contents_Setting_Nickname.Btn_SetNick", "OnClick_Setting" },
			{ "ContorlUI_Tutorial_Unit_Select.Btn_Hero_Select", "OnClick_SelectHero" }, { "ContorlUI_Tutorial_Unit_Select.Btn_OK", "OnClick_Setting_OK" },
			// the title's start area; the main menu's info buttons, its name (the nickname) and the reset of the save
			{ "Control_Title.Btn_Next", "OnClick_MainMenu" },
			{ "UIControl_0000_Main.Btn_UserBuff", "OnClick_ShowBuff" }, { "UIControl_0000_Main.Btn_Calendar", "OnClick_ShowCalendar" },
			{ "UIControl_0000_Main.Btn_Event", "OnClick_DailyEvent" }, { "UIControl_0000_Main.Btn_NewEvent", "OnClick_NewEvent 0" },
			{ "UIControl_0000_Main.Btn_Monthly_Left", "OnClick_MonthlyDay" }, { "UIControl_0000_Main/Btn_VipInfo", "OnClick_VipInfo" },
			{ "Manager_MainMenu.Btn_Hides", "OnClick_GoShop 2 3" }, { "Manager_MainMenu/Btn_Nickname", "OnClick_ShowNickname" }, { "Manager_MainMenu/Btn_ResetGame", "OnClick_ResetGame 0" }, { "Manager_MainMenu/Btn_Back", "OnClick_Back" },
			// the world map's back and party (its worlds, bosses, levels and modes: WorldMap); a stage's battle items, play and close; a mode's team
			{ "UIControl_0700_Game_Single_New/Btn_BackStep", "OnClick_BackStep" }, { "UIControl_0700_Game_Single_New/Btn_HeroParty", "OnClick_HeroParty" },
			{ "UIControl_WorldStage.List_Btn_Selection", "OnClick_Item" }, { "UIControl_WorldStage/Root_StageEnter/Btn_PlayGame", "OnClick_PlayGame" },
			{ "UIControl_WorldStage/Root_StageEnter/Btn_Close_StageMonster", "OnClick_Close_StageMonster" },
			{ "UIControl_Select_Team.Btn_Team", "OnClick_Select_Team" },
			{ "UIPopup_Contents_Select_Team.List_Button_Team", "OnClick_Team" }, { "UIPopup_Contents_Select_Team/Btn_SetTeam", "OnClick_SetTeam" },
			{ "UIControl_TimeAttack/Btn_RankTab", "OnClick_RankTab" }, { "UIControl_TimeAttack/Btn_RewardTab", "OnClick_RewardTab" }, { "UIControl_TimeAttack/Btn_StartGame", "OnClick_StartGame" },
			{ "UIControl_TimeAttack/Ranking/Btn_ClosePopup", "OnClick_ClosePopup" }, { "UIControl_TimeAttack/Reward/Btn_ClosePopup", "OnClick_ClosePopup" },
			// the colosseum's tabs (0 top players, 1 friends, 2 rewards), its rewards' tabs (PVP_Reward_Type) and team
			{ "UIControl_PVP/Btn_RankTab", "OnClick_Tap 0" }, { "UIControl_PVP/Btn_FriendTab", "OnClick_Tap 1" }, { "UIControl_PVP/Btn_RewardTab", "OnClick_Tap 2" },
			{ "UIControl_PVP/Btn_RankingReward", "OnClick_RankingRewardTap 0" }, { "UIControl_PVP/Btn_JoinReward", "OnClick_RankingRewardTap 1" }, { "UIControl_PVP/Btn_EditTeam", "OnClick_EditTeam" },
			{ "UIPopup_Contents_Tower_Enter/Btn_PlayGame", "OnClick_PlayGame" },
			// the battle's controls: the party, the jog pad, the attack button, the auto and skill-auto buttons (Manager_BattleUI.Set_SkillTypeSystem finds the skill buttons)
			{ "Manager_BattleUI.Toggle_SetParty", "OnClick_SetParty" }, { "Manager_BattleUI.Btn_JogPad", "OnPress_JogPad,OnRelease_JogPad" },
			{ "Manager_BattleUI/Btn_Attack", "OnClick_Attack,OnPress_Attack,OnRelease_Attack" },
			{ "Manager_Stage/Btn_Auto", "OnClick_Auto" }, { "Manager_Stage/Btn_SkillAuto", "OnClick_SkillAuto 0" },
			// the battle's result panel (a stage's: 0 again, 1 main menu, 2 next; the arena's teams: 0 own, 1 the opponent's); its pause popup
			{ "ControlUI_Result_Battle.List_Buttons", "OnClick_ResultButton" }, { "ControlUI_Result_Battle.List_Toggle_Button_Team", "OnClick_PVP_Toggle_Team" }, { "PopupContents_BattlePause/Btn_Resume", "OnClick_Resume" },
			{ "PopupContents_BattlePause/Btn_MainMenu", "OnClick_MainMenu" }, { "PopupContents_BattlePause/Btn_WorldMap", "OnClick_WorldMap" },
			// settings: log out, delete the account
			{ "UIControl_9000_Setting/Btn_Logout", "OnClick_Logout" }, { "UIControl_9000_Setting/Btn_DeleteAccount", "OnClick_DeleteAccount" },
			// a popup's close button; the hero popups (the ten recruits open before their close shows)
			{ "UIPopup_Contents/Btn_Close", "OnClick_Close" }, { "UIPopup_Contents_Get_Hero.Btn_Regacha", "OnClick_ReGacha" }, { "UIPopup_Contents_Get_Hero10.Btn_OpenHero", "OnClick_OpenHero" },
			{ "UIPopup_Contents_Unit_Info.List_ControlButtons", "OnClick_button 0 2 4" }, { "UIPopup_Contents_Unit_Info.Button_Special", "OnClick_button 3" },
			{ "UIPopup_Contents_Unit_Force.Button_Action", "OnClick_Action" },
			{ "UIPopup_Contents_Unit_Special_Force.Button_Force", "OnClick_Force" }, { "UIPopup_Contents_Unit_Special_Force.Button_Recruit", "OnClick_Recruit" },
			{ "UIPopup_Contents_Unit_Special_Force/Tab_Force", "OnClick_Tab 0" }, { "UIPopup_Contents_Unit_Special_Force/Tab_Recruit", "OnClick_Tab 1" },
			{ "UIPopup_Contents_Unit_Upgrade.Btn_Combine", "OnClick_Combine" }, { "UIPopup_Contents_Unit_Upgrade.Btn_Combine_Premium", "OnClick_Combine_Premium" },
			{ "UIPopup_Contents_Party.Hero_SprBG", "OnClick_TeamHero" }, { "UIPopup_Contents_Party.PopupList", "OnChange_Value" },
			{ "UIPopup_Contents_Party/Btn_ExpandHeroInventory", "OnClick_ExpandHeroInventory" },
			// the collection's grade tabs (grades 1-6: the previews hide tab 0, grade 1, and tab 5, grade 6), its class tabs (Unit_Type)
			{ "UIControl_0300_Collection.ToggleClass", "OnClick_ToggleTab 1 2 3 4 5 6" }, { "UIControl_0300_Collection.ButtonBack", "Onclick_Back" },
			{ "UIControl_0300_Collection/Tab_Class_0", "OnClick_ToggleTab2 0" }, { "UIControl_0300_Collection/Tab_Class_1", "OnClick_ToggleTab2 1" },
			{ "UIControl_0300_Collection/Tab_Class_2", "OnClick_ToggleTab2 2" }, { "UIControl_0300_Collection/Tab_Class_3", "OnClick_ToggleTab2 3" },
			{ "UIControl_0300_Collection/Tab_Class_4", "OnClick_ToggleTab2 4" },
			// the chat's hero card: its skills, the skill box's close, its close
			{ "UIControl_HeroDataInfo.Toggle_Skills", "OnClick_HeroSkill" }, { "UIControl_HeroDataInfo/Obj_SkillInfo/Btn_HideSkill", "OnClick_HideSkill" },
			{ "UIControl_HeroDataInfo/Btn_Close", "OnClick_Close" },
			// items: the list's filter tabs (0 all, 1 weapons, 2 armour, 3 necklaces, 4 rings); the sell popup's two sales
			{ "UIControl_EquipItemList/Filter_All", "OnClick_Filter 0" }, { "UIControl_EquipItemList/Filter_Weapon", "OnClick_Filter 1" },
			{ "UIControl_EquipItemList/Filter_Armor", "OnClick_Filter 2" }, { "UIControl_EquipItemList/Filter_Necklace", "OnClick_Filter 3" }, { "UIControl_EquipItemList/Filter_Ring", "OnClick_Filter 4" },
			{ "UIControl_EquipItemList.Btn_Prev", "OnClick_Page 0" }, { "UIControl_EquipItemList.Btn_Next", "OnClick_Page 1" },
			{ "UIControl_EquipItemList/Btn_ShopInventory", "OnClick_Page 2" }, { "UIControl_EquipItemList.Btn_Sort", "OnClick_Sort" },
			{ "UIControl_Item_UpgradeView/Btn_Close", "OnClick_Close" }, { "UIScrollItem_Item_Detail/Btn_Close", "OnClick_Close" },
			{ "UIPopup_Contents_Sell_Equip/Btn_Sell_This", "OnClick_Sell_This" }, { "UIPopup_Contents_Sell_Equip/Btn_Sell_AllGrade", "OnClick_Sell_AllGrade" },
			// the shop: its tabs, the payment list, the previews; the hero shop's ten-recruit package; the coupon's Enter
			{ "UIPopup_Contents_Shop.Toggle_Taps", "OnClick_MainTap" }, { "UIPopup_Contents_Shop.Btn_PaymentList", "OnClick_ShowPaymentList" },
			{ "UIPopup_Contents_Shop/Btn_PreviewPremium", "OnClick_PreviewPremium" }, { "UIPopup_Contents_Shop/Btn_PreviewHonor", "OnClick_PreviewHonor" },
			{ "UIControl_ShopItem_Empty.Buy", "OnClick_This" }, { "UIControl_ShopItem_Empty.Free", "OnClick_This" }, { "UIPopup_Contents_Use_Coupon.Input_Coupon", "OnSubmit_Coupon" },
			{ "UIPopup_Contents_Use_Coupon/Btn_Cancle", "OnClick_Cancle" }, { "UIPopup_Contents_Setting_Nickname/Btn_Cancle", "OnClick_Cancle" },
			// quests' share popup, the notices' and the event shop's (its package bought, its picture's link), the VIP info's and the calendar's VIP pages
			{ "UIPopup_Contents_FacebookShare/Btn_GetReward", "OnClick_GetReward" }, { "UIPopup_Contents_FacebookShare/Btn_Share", "OnClick_FacebookShare" },
			{ "UIPopup_Contents_Event/Btn_Left", "OnClick_Left" }, { "UIPopup_Contents_Event/Btn_Right", "OnClick_Right" },
			{ "UIPopup_Contents_EventShop/Btn_DontShow", "OnClick_DontShow" }, { "UIPopup_Contents_EventShop.Btn_OK", "OnClick_Buy_Package" },
			{ "UIPopup_Contents_EventShop.Btn_Current", "OnClick_This" }, { "UIPopup_Contents_Event.Btn_Current", "OnClick_This" },
			{ "UIScrollItem_Notice.Btn_Notice", "OnClick_This" }, { "UIScrollItem_Notice.Btn_Event", "OnClick_This" },
			{ "UIPopup_Contents_VipInfo/Btn_Next", "OnClick_Next" }, { "UIPopup_Contents_VipInfo/Btn_Pre", "OnClick_Pre" },
			{ "UIPopup_Contents_Calendar/Btn_VipNext", "OnClick_VipNext" }, { "UIPopup_Contents_Calendar/Btn_VipPre", "OnClick_VipPre" }, { "UIPopup_Contents_Calendar/Btn_Vip", "OnClick_Vip" },
			// the guild: the create popup's buttons, the raid's tab close, the admin tab's buttons (UIControl_9205_Admin.OnClick_Button_Index 7 to 11:
			// the notice's and a chosen member's in their edit panels) and grades
			{ "UIControl_9100_NoGuild/Obj_CreateGuild/Btn_Create", "OnClick_Create_Guild" }, { "UIControl_9100_NoGuild/Obj_CreateGuild/Btn_Create_Cancle", "OnClick_Create_Cancle" },
			{ "UIControl_9300_GuildRaid/Btn_CloseTap", "OnClick_CloseTap" }, { "UIControl_9205_Admin/Btn_Save_JoinType", "OnClick_Button_Index 8" },
			{ "UIControl_9205_Admin/Obj_Edit_Notice/Btn_Edit_Close", "OnClick_Button_Index 7" }, { "UIControl_9205_Admin/Obj_Edit_Notice/Btn_Save_Notice", "OnClick_Button_Index 9" },
			{ "UIControl_9205_Admin/Obj_Edit_User/Btn_Edit_Close", "OnClick_Button_Index 7" }, { "UIControl_9205_Admin/Obj_Edit_User/Btn_Save_Grade", "OnClick_Button_Index 10" },
			{ "UIControl_9205_Admin/Obj_Edit_User/Btn_Dismiss", "OnClick_Button_Index 11" }, { "UIControl_9205_Admin.List_Toggle_UserGrade", "OnClick_SetUserGrade" },
			// friends: a tab a Friend_List_Type (List 0, Request 2, Recommend 3, Find 4)
			{ "UIControl_0400_Friend/Tab_List", "OnClick_Toggle_Tap 0" }, { "UIControl_0400_Friend/Tab_Request", "OnClick_Toggle_Tap 2" },
			{ "UIControl_0400_Friend/Tab_Recommend", "OnClick_Toggle_Tap 3" }, { "UIControl_0400_Friend/Tab_Find", "OnClick_Toggle_Tap 4" },
		};

		/// <summary>Scene objects the scene held inactive ("Class.Field"; the raids' UI, which Manager_BattleUI.Init shows in a raid).</summary>
		static readonly string[] Hidden = { "UIPopup_Contents_EventShop.Spr_CheckMark", "UIControl_Tower.Popup_Tower_Enter", "Manager_BattleUI.BossRaid_UI",
			"UIControl_9205_Admin.Obj_Edit_User", "UIControl_9100_NoGuild.Obj_CreateGuild" };

		static GameObject s_PrefabRoot;
		static int s_ToggleGroups = 100;
		static readonly HashSet<(Component, string)> s_Wired = new HashSet<(Component, string)>();   // the Buttons fields wired
		static int s_PrefabNesting;     // prefabs made inside a prefab's making (a bound for prefabs that name each other)
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		public static bool Has(string scene) { return Table.ContainsKey(scene) || scene.StartsWith("Scene_Battle_"); }

		/// <summary>Application.LevelLoader: builds the scene, then activates its roots.</summary>
		public static void Load(string scene)
		{
			var roots = new List<GameObject>();
			if (Manager_Game.Instance == null) PersistentManagers(roots);
			Action<List<GameObject>> build;
			if (Table.TryGetValue(scene, out build)) build(roots);
			else if (scene.StartsWith("Scene_Battle_")) Battle(roots, scene);
			else Debug.LogError("Player: no scene " + scene);
			foreach (GameObject go in roots) go.SetActive(true);
		}

		/// <summary>Forgets the prefabs made (PlayerLoop.Reset destroyed them).</summary>
		public static void Reset()
		{
			s_PrefabRoot = null;
			s_Prefabs.Clear();
			s_Wired.Clear();
		}

		// ---- scenes ----
		static void PersistentManagers(List<GameObject> roots)
		{
			// Document is on the Manager_Game object before Manager_Game, so its Awake runs first.
			GameObject root = Root("Manager_Game", roots);
			Make(typeof(Document), root);
			var game = (Manager_Game)Make(typeof(Manager_Game), root, c =>
			{
				var g = (Manager_Game)c;
				g.MarketPlatform = Market_Platform.Android_None;
				g.AppVersion = 1009;   // the newest the code knows (free recruit timers, scratch card: AppVersion >= 1009)
				g.List_Loadings.Add(Prefab<UIControl_Loading>("Loading"));
			});
			foreach (Type t in Managers)
			{
				Make(t, Child(t.Name, root), c =>
				{
					if (c is Manager_Network n) n.IsNetwork = true;
					// the story script data (its serialized dataScript) from src/Resources/script_data.json
					if (c is Manager_Script script) script.dataScript = Newtonsoft.Json.JsonConvert.DeserializeObject<Data_Script>(((TextAsset)Resources.Load("script_data", typeof(TextAsset))).text);
					if (c is Manager_ResourceUnit units) UnitPrefabs(units);
					if (c is Manager_Effect effects)
					{
						effects.List_Effects.AddRange(Effects(typeof(Effect_Type)));
						effects.List_UI_Effects.AddRange(Effects(typeof(Effect_UI_Type)));
					}
					if (c is Manager_Sound sound)
					{
						sound.BGMs = Sources(typeof(SOUND_BGM), c.gameObject);
						sound.Effects = Sources(typeof(SOUND_EFFECT), c.gameObject);
					}
					if (c is Manager_Popup p)
					{
						foreach (string size in Enum.GetNames(typeof(Popup_Size)))
							if (size != "None") p.List_Prefab_Popup_Size.Add(Prefab<UIPopup>("Popup_" + size));
						foreach (object x in Enum.GetValues(typeof(Popup_Contents))) p.List_Prefab_Contents.Add(null);
					}
				});
			}
		}

		static void Logo(List<GameObject> roots)
		{
			Make(typeof(Control_Logo), Root("Control_Logo", roots));
		}

		static void Title(List<GameObject> roots)
		{
			Make(typeof(Control_Title), Child("Control_Title", UIRoot(roots)));
		}

		// The network test screen: its manager (its log label and text list are scene fields; the replies go to the game's log)
		// and a button a request (Btn_Login for OnClick_Login, ...).
		static void TestNetwork(List<GameObject> roots)
		{
			Component test = Make(typeof(Manager_TestNtework), Child("Manager_TestNtework", UIRoot(roots)));
			foreach (MethodInfo m in test.GetType().GetMethods().Where(m => m.Name.StartsWith("OnClick_")))
				Send(Child("Btn_" + m.Name.Substring("OnClick_".Length), test.gameObject).AddComponent<UIButton>(), test.gameObject, m.Name);
		}

		// The effect test screen: its manager, the main camera that follows a unit, and the units placed in
		// the scene, one of each unit prefab (Manager_ResourceUnit's, which the battle's units are made from).
		// The stage manager is there switched off (no battle starts): the units' start and the camera read it.
		static void TestEffect(List<GameObject> roots)
		{
			Make(typeof(Manager_TestEffect), Root("Manager_TestEffect", roots));
			GameObject stage = Root("Manager_Stage", roots);
			foreach (string name in new[] { "02_Button_MainMenu", "03_Button_Chat" }) Make(typeof(UIButton), Child(name, stage));
			Make(typeof(Manager_Stage), stage, c => ((Manager_Stage)c).enabled = false);
			GameObject cam = Root("Main Camera", roots);
			cam.AddComponent<Camera>();
			Make(typeof(FollowTrackingCameraSimple), cam);
			GameObject units = Root("Units", roots);
			Manager_ResourceUnit res = Manager_ResourceUnit.Instance;
			if (res == null) res = roots[0].GetComponentInChildren<Manager_ResourceUnit>(true);   // the first scene: the managers are not awake yet
			foreach (Unit prefab in res.List_Prefab_Units)
				if (prefab != null) ((Unit)Object.Instantiate(prefab)).transform.parent = units.transform;
		}

		// The intro: its animated avatar, whose controller starts in the intro clip (one placeholder clip's length).
		static void Intro(List<GameObject> roots)
		{
			var intro = (Control_Intro)Make(typeof(Control_Intro), Root("Control_Intro", roots));
			intro.Avatar.Play("Intro");
			intro.gameObject.FilledStandIn = false;   // the screen a tap touches: no button or toggle there
		}

		static void MainMenu(List<GameObject> roots)
		{
			GameObject ui = UIRoot(roots);
			Make(typeof(Manager_MainUIResource), Root("Manager_MainUIResource", roots));
			var panels = new List<UIControl>();
			for (int i = 0; i < MenuPanels.Length; i++)
			{
				GameObject go = Child(((MainMenu_Menu)i).ToString(), ui);
				go.SetActive(i == 0);
				var panel = (UIControl)Make(MenuPanels[i], go, c => { if (c is UIControl_0500_Shop shop && i != (int)MainMenu_Menu.Shop) shop.Default_Tap = i == (int)MainMenu_Menu.ShopHero ? 0 : i; if (c is UIControl_0900_Guild guild) GuildViews(guild); });
				panels.Add(panel);
				if (panel is UIControl_0700_Game_Single_New single) WorldMap(single);
				if (panel is UIControl_9000_Setting setting) SettingToggles(setting);
				if (panel is UIControl_0600_Quest quest) QuestLists(quest);
			}
			var menu = (Manager_MainMenu)Make(typeof(Manager_MainMenu), Root("Manager_MainMenu", roots), c => ((Manager_MainMenu)c).List_MenuControls.AddRange(panels));
			// The main panel's menu buttons open their menus (the game locks 2, 8 and 9: the guild, the pub, promotion).
			List<UIButton> buttons = ((UIControl_0000_Main)panels[0]).List_Button_Menu;
			for (int i = 0; i < buttons.Count; i++)
			{
				buttons[i].name = "Menu_" + MenuButtons[i];
				Send(buttons[i], menu.gameObject, "OnClick_ChangeMenu " + (int)MenuButtons[i]);
			}
			menu.Btn_TopChat.onClick.Add(new EventDelegate(menu.OnClick_ShowChat));
			// The team's four places across the lower screen in front of the 2D camera, each with the box a press
			// turns or taps its hero by (tagged "Drag", its slot after the name's ninth character).
			for (int i = 0; i < menu.Hero_2D_Transform.Length; i++)
			{
				GameObject drag = Child("DragHero_" + i, menu.Hero_2D_Transform[i].gameObject);
				menu.Hero_2D_Transform[i].localPosition = new Vector3(-1.2f + 0.8f * i, -0.6f, 1f);
				drag.tag = "Drag";
				drag.FilledStandIn = false;   // a box a press touches: no button or toggle there
				drag.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.5f);
			}
			ChatUI(ui);
			// The tour panel shows the main menu's one hero list.
			foreach (UIControl_Tour tour in ui.GetComponentsInChildren<UIControl_Tour>(true)) tour.PartyView = menu.Party_View;
			// The hero choice's labels (its prefab is made before the text data comes) name the heroes its class lists,
			// once the title has loaded the data (the intro comes here without it).
			ContorlUI_Tutorial_Unit_Select select = Manager_Resource.Instance.Prefab_Tutorial_Select;
			for (int i = 0; i < 4 && DB.Data != null; i++)
			{
				select.Bottom_HeroNames[i].text = Document.Get_HashText_Name(Document.Data.Get_UnitData(select.BottomHeroIndexes[i]));
				select.Top_HeroNames[i].text = Document.Get_HashText_Name(Document.Data.Get_UnitData(select.TopHeroIndexes[i]));
			}
		}

		// A world's battle map Scene_Battle_WW_00 says its world in MapInfo; the modes' own maps say the mode's world (Start_BattleScene).
		static readonly Dictionary<string, int> ModeMaps = new Dictionary<string, int> { { "Scene_Battle_PVP", 60 }, { "Scene_Battle_Tower", 70 }, { "Scene_Battle_Daily", 110 } };

		static void Battle(List<GameObject> roots, string scene)
		{
			GameObject ui = UIRoot(roots);
			int world;
			var made = new List<Component>();
			foreach (Type t in BattleRoots)
			{
				Component c = Make(t, Root(t.Name, roots), x => { if (x is MapInfo map && (int.TryParse(scene.Substring("Scene_Battle_".Length).Split('_')[0], out world) || ModeMaps.TryGetValue(scene, out world))) map.World_Index = world; });
				made.Add(c);
			}
			LinkRoots(made);
			var battleUI = (Manager_BattleUI)made.Find(x => x is Manager_BattleUI);
			SkillPanels((Manager_Stage)made[0], battleUI);
			GameObject cam = Root("Main Camera", roots);
			cam.AddComponent<Camera>();
			Make(typeof(Control_Camera), cam);
			Make(typeof(FollowTrackingCameraSimple), cam);
			foreach (string name in new[] { "01_Team_Hero", "02_Team_Enemy", "Start", "xo_00" }) Root(name, roots);
			// The wave map's spawn points (Stage_Spawnner takes Respawn_Position_00, _01, ...).
			for (int i = 0; scene == "Scene_Battle_Daily" && i < 2; i++) Root(string.Format("Respawn_Position_{0:00}", i), roots).transform.position = new Vector3(i * 4 - 2, 0, 8);
			Make(typeof(ControlUI_Result_Battle), Child("ControlUI_Result_Battle", ui));
			GameObject zones = Root("Zones", roots);
			for (int i = 0; i < BattleZones; i++) Make(typeof(Control_Zone), Child(string.Format("zone_{0:000}", i), zones));
			// Raids: a zone's team spots (Hero_Position_NN, one a hero of up to three teams), the raid panel's three team groups (a name, four hero slots),
			// the raid boss's bar (Unit_Boss finds Control_BossUI).
			foreach (Transform zone in zones.transform) for (int j = 0; j < 12; j++) Child(string.Format("Hero_Position_{0:00}", j), zone.gameObject);
			Child("Progress Bar", Make(typeof(Control_HeroUI), Child("Control_BossUI", ui)).gameObject).AddComponent<UIProgressBar>();
			for (int i = 0; i < 3; i++)
			{
				GameObject team = Child(string.Format("UI_Team_{0:00}", i), battleUI.BossRaid_UI);
				Child("01_Text_TeamName", team).AddComponent<UILabel>();
				for (int j = 0; j < 4; j++)
				{
					GameObject slot = Make(typeof(Control_HeroUI), Child(string.Format("Hero_{0:00}", j), team)).gameObject;
					Child("Text_HeroName", slot).AddComponent<UILabel>();
					Child("Progress Bar", slot).AddComponent<UIProgressBar>();
					Child("Texture", slot).AddComponent<UITexture>();
				}
			}
			foreach (string name in new[] { "MainPanel", "Panel_HUD" }) Child(name, ui);
			// The stage manager's own buttons and the tutorial guide's face (Set_Tutorial finds them below it);
			// the tutorial's raid intro with the speech its inspector held.
			GameObject stageObj = made[0].gameObject;
			// a hero's slot makes that hero the leader (the one the jog pad and the attack button steer)
			Send(battleUI.List_HeroUI.ToArray(), stageObj, "OnClick_Selected_Hero");
			foreach (string name in new[] { "02_Button_MainMenu", "03_Button_Chat" }) Child(name, stageObj);
			// the menu button pauses the battle (its popup goes on, or to the main menu or the world map)
			Send(stageObj.transform.Find("02_Button_MainMenu").gameObject.AddComponent<UIButton>(), stageObj, "OnClick_Pause");
			Child("Texture_Tutorial_Character", stageObj).AddComponent<UITexture>();
			Make(typeof(PopupContents_Tutorial_BossRaid), Child("PopupContents_Tutorial_BossRaid", ui), c => ((PopupContents_Tutorial_BossRaid)c).Str_Talk = TutorialTalk);
			ChatUI(ui);
		}

		/// <summary>PopupContents_Tutorial_BossRaid.Str_Talk as the tutorial scene set it (the code gives the Chinese one).</summary>
		const string TutorialTalk = "아라르 왕국의 용병들이여!\n대륙 통일의 마지막 전투가 여기서 벌어진다!\n너희의 피와 땀으로 다음 세대의 평화를 얻어라!\n전군 돌격!!";

		// The chat window UI_Chatting (the two channel logs, channel and line inputs, close and tab buttons,
		// the hero card) and the banner of new lines, which Manager_Chatting finds by name in each scene.
		static void ChatUI(GameObject ui)
		{
			GameObject chat = Child("UI_Chatting", ui);
			foreach (string log in new[] { "NewChat", "NewGuildChat" }) Make(typeof(UIScrollView), Child("ScrollView_" + log, Child("Root_" + log, chat)));
			Make(typeof(UISprite), Child("ScrollBar_Chat", chat)).gameObject.AddComponent<BoxCollider>().enabled = false;
			foreach (string input in new[] { "Input_Channel", "Input_Chat" }) Make(typeof(UIInput), Child(input, chat)).gameObject.AddComponent<BoxCollider>();
			foreach (string button in new[] { "Btn_ChatClose", "Btn_Guild", "Btn_Channel" }) Make(typeof(UIButton), Child(button, chat));
			Make(typeof(UIControl_HeroDataInfo), Child("Panel_ShowHero", chat));
			Make(typeof(UIControl_ChatAlarm), Child("ChatAlarm", ui));
		}

		// A field typed as another of the scene's roots (Manager_BattleUI.Stage, Manager_Stage.mapInfo)
		// points at that root, not at the copy the filling made.
		static void LinkRoots(List<Component> made)
		{
			foreach (Component c in made)
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					foreach (Component root in made)
					{
						var copy = f.GetValue(c) as Component;
						if (root.GetType() != f.FieldType || copy == null || copy == root || copy.transform.parent != c.transform) continue;
						f.SetValue(c, root);
						Object.DestroyImmediate(copy.gameObject);
					}
		}

		// The battle screen's skill panels (Manager_Stage.Object_GameSkill_TypeUI), a slot a hero: Button_skill_NN with its
		// icon and marks, Cooltime_NN, Text_cooltime_NN and Label_NN; a button uses skill NN (OnClick_SkillButton NN).
		// The raids' panel (shown with the raid's UI) holds the stances instead: Toggle_Stance_NN chooses Boss_Control NN.
		static void SkillPanels(Manager_Stage stage, Manager_BattleUI battleUI)
		{
			stage.Object_GameSkill_TypeUI[2].transform.parent = battleUI.BossRaid_UI.transform;
			battleUI.Toggle_Control_Raid = new UIToggle[4];
			for (int p = 0; p < 3; p++)
			{
				GameObject panel = stage.Object_GameSkill_TypeUI[p];
				var buttons = new UIButton[4];
				for (int i = 0; i < 4; i++)
				{
					Child(string.Format("Cooltime_{0:00}", i), panel).AddComponent<UISprite>();
					Child(string.Format("Text_cooltime_{0:00}", i), panel).AddComponent<UILabel>();
					if (p == 2)
					{
						GameObject stance = Make(typeof(UIButton), Child(string.Format("Toggle_Stance_{0:00}", i), panel)).gameObject;
						battleUI.Toggle_Control_Raid[i] = stance.AddComponent<UIToggle>();
						continue;
					}
					GameObject button = (buttons[i] = (UIButton)Make(typeof(UIButton), Child(string.Format("Button_skill_{0:00}", i), panel))).gameObject;
					Child("skill_icon", button).AddComponent<UITexture>();
					Child("Spr_Usable_Skill", button).AddComponent<UISprite>();
					Child("Spr_Skill_Dead", button).AddComponent<UISprite>();
					Child(string.Format("Label_{0:00}", i), panel).AddComponent<UILabel>();
				}
				if (p < 2) Send(buttons, stage.gameObject, "OnClick_SkillButton");
			}
			Send(battleUI.Toggle_Control_Raid, battleUI.gameObject, "OnClick_Toggle_Control_Raid");
			battleUI.Toggle_Control_Raid[0].value = true;   // the stance a raid starts in (Boss_Control.Attack)
		}

		// Manager_ResourceUnit's unit prefabs, one a Data_Unit.Prefab_Index of the game tables: the model
		// (an Animator child) under a Unit whose Data_Index is the first hero made from it; named after that hero.
		static void UnitPrefabs(Manager_ResourceUnit units)
		{
			var data = Newtonsoft.Json.JsonConvert.DeserializeObject<MPData>(((TextAsset)Resources.Load("MPData", typeof(TextAsset))).text);
			foreach (Data_Unit d in data.List_DataUnits)
			{
				while (units.List_Prefab_Units.Count <= d.Prefab_Index) { units.List_Prefab_Units.Add(null); units.List_Prefab_UnitNames.Add(null); }
				if (units.List_Prefab_Units[d.Prefab_Index] != null) continue;
				var go = new GameObject(d.Name);
				go.transform.parent = PrefabRoot().transform;
				new GameObject("Model").transform.parent = go.transform;
				Animator model = go.transform.Find("Model").gameObject.AddComponent<Animator>();
				// Its skin's material: Unit.InitComponent takes the one named *_unitmat as the unit's own.
				model.gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material((Shader)null) { name = d.Name + "_unitmat" };
				Unit unit = go.AddComponent<Unit>();
				unit.Data_Index = d.Hero_Index;
				unit.Avatar = model;   // the prefab's model link (the result popups play "win" before the clone's Start)
				model.Play("idle");   // its controller's first state
				units.List_Prefab_Units[d.Prefab_Index] = unit;
				units.List_Prefab_UnitNames[d.Prefab_Index] = d.Name;
			}
		}

		// The world map's scene data: its mode objects (0 = the map, then the Control_* panels in
		// Set_Mode order), the world, boss, mode and leveling buttons, and the stage screen's ten
		// stage buttons Toggle_Stage_00..09 (a tap selects the stage).
		static void WorldMap(UIControl_0700_Game_Single_New g)
		{
			GameObject map = Child("WorldMap", g.gameObject);
			// The boss raid's and the tower's screens are made as screens of their own, so that their lists, rows and popups are
			// filled (deeper than the filling reached); a row of the boss's friend list picks a team, a team slot releases it.
			Object.DestroyImmediate(g.Control_Boss.gameObject);
			g.Control_Boss = (UIControl_Boss)Make(typeof(UIControl_Boss), Child("Control_Boss", g.gameObject));
			var friendRow = g.Control_Boss.ScrollList_Friends.ItemPrefab.GetComponent<UIScrollItem_BossFriend>();
			friendRow.IsList = true;
			foreach (UIScrollItem_BossFriend slot in new List<UIScrollItem_BossFriend>(g.Control_Boss.Team_Friends) { friendRow })
				slot.Parents_Control_Boss = Relink(slot.Parents_Control_Boss, g.Control_Boss);
			Object.DestroyImmediate(g.Control_Tower.gameObject);
			g.Control_Tower = (UIControl_Tower)Make(typeof(UIControl_Tower), Child("Control_Tower", g.gameObject));
			UIPopup_Contents_Tower_Enter towerEnter = g.Control_Tower.Popup_Tower_Enter;
			towerEnter.Parents = Relink(towerEnter.Parents, g.Control_Tower);
			FillLists(towerEnter);
			WireNamed(towerEnter);
			foreach (UIControl_TowerItem floor in g.Control_Tower.Tower_Items) floor.Parents_Control = Relink(floor.Parents_Control, g.Control_Tower);
			Object.DestroyImmediate(g.Control_PVP.gameObject);
			g.Control_PVP = (UIControl_PVP)Make(typeof(UIControl_PVP), Child("Control_PVP", g.gameObject));
			for (int i = 0; i < 2; i++)
			{
				var row = g.Control_PVP.List_ScrollViews[i].ItemPrefab.GetComponent<UIScrollItem_RankFriend>();
				row.Parents_Control_PVP = Relink(row.Parents_Control_PVP, g.Control_PVP);
				row.Parent_Control_TimeAttack = Relink(row.Parent_Control_TimeAttack, null);
			}
			Object.DestroyImmediate(g.Control_TimeAttack.gameObject);
			g.Control_TimeAttack = (UIControl_TimeAttack)Make(typeof(UIControl_TimeAttack), Child("Control_TimeAttack", g.gameObject));
			var ranker = g.Control_TimeAttack.ScrollView_Ranking.ItemPrefab.GetComponent<UIScrollItem_RankFriend>();
			ranker.Parent_Control_TimeAttack = Relink(ranker.Parent_Control_TimeAttack, g.Control_TimeAttack);
			ranker.Parents_Control_PVP = Relink(ranker.Parents_Control_PVP, g.Control_PVP);
			FillLists(g.Control_DailyDungeon);
			Wire(g.Control_DailyDungeon);
			FillLists(g.Control_WorldStage);
			Wire(g.Control_WorldStage);
			WireNamed(g.Control_WorldStage);
			// the arena's fight button starts the mode's battle (OnClick_StartGame of the world map)
			Send(Child("Btn_StartGame", g.Control_PVP.gameObject).AddComponent<UIButton>(), g.gameObject, "OnClick_StartGame");
			Object.DestroyImmediate(g.Control_GuildBattle.gameObject);   // the guild battle's screen, made as a screen of its own (its lists and rows)
			g.Control_GuildBattle = (UIControl_9400_GuildBattle)Make(typeof(UIControl_9400_GuildBattle), Child("Control_GuildBattle", g.gameObject));
			Object.DestroyImmediate(g.Control_GuildRaid.gameObject);
			g.Control_GuildRaid = GuildRaid(g.gameObject);
			g.List_ObjModes = new[] { map, g.Control_WorldStage.gameObject, g.Control_Boss.gameObject, g.Control_PVP.gameObject, g.Control_Tower.gameObject,
				g.Control_Tour.gameObject, g.Control_TimeAttack.gameObject, g.Control_DailyDungeon.gameObject, g.Control_GuildRaid.gameObject, g.Control_GuildBattle.gameObject };
			foreach (GameObject mode in g.List_ObjModes) mode.SetActive(false);
			FillLists(g.Control_Tour);
			// Each mode's team button shows the team's name.
			foreach (UIControl_Select_Team picker in new[] { g.Control_WorldStage.Control_SelectTeam, g.Control_Boss.Control_SelectTeam, g.Control_PVP.Control_SelectTeam,
				towerEnter.Control_SelectTeam, g.Control_TimeAttack.Control_SelectTeam, g.Control_DailyDungeon.Control_SelectTeam, g.Control_GuildBattle.Control_SelectTeam })
			{
				picker.Btn_Team.Label = Child("Label", picker.Btn_Team.gameObject).AddComponent<UILabel>();
				Wire(picker);
			}
			for (int i = 0; i < 6; i++)
			{
				g.List_BtnWorlds.Add((UIButton)Make(typeof(UIButton), Child("Btn_World_" + i, map)));
				g.List_SprWorldMark.Add(Child("Spr_WorldMark_" + i, map).AddComponent<UISprite>());
			}
			// a boss a world below world 5 (Set_WorldMap names List_Btn_Boss[i] after world i's boss, unit 8100 + i * 100)
			for (int i = 0; i < 5; i++)
			{
				var boss = (UIButton)Make(typeof(UIButton), Child("Btn_Boss_" + (8100 + i * 100), map));
				Child("Spr_Lock", boss.gameObject).AddComponent<UISprite>();
				Child("Spr_Boss", boss.gameObject).AddComponent<UISprite>();
				g.List_Btn_Boss.Add(boss);
			}
			// The other modes' buttons: Btn_Mode_0..6 open the arena, the tower, the tour, the time attack, the daily dungeon,
			// the guild raid and the guild battle (modes 3 to 9).
			for (int i = 0; i < 7; i++) g.list_Btn_Mode.Add((UIButton)Make(typeof(UIButton), Child("Btn_Mode_" + i, map)));
			for (int i = 0; i < 3; i++)
			{
				GameObject go = Child("Toggle_Leveling_" + i, map);
				go.AddComponent<UIButton>();
				Child("Spr_Lock", go);
				g.List_Toggle_Leveling.Add((UIToggle)Make(typeof(UIToggle), go));
			}
			// a world's, a boss's and a level's button sends its index
			Send(g.list_Btn_Mode, g.gameObject, "OnClick_OtherMode 3 4 5 6 7 8 9");
			Send(g.List_BtnWorlds, g.gameObject, "OnClick_World");
			Send(g.List_Btn_Boss, g.gameObject, "OnClick_Boss");
			Send(g.List_Toggle_Leveling, g.gameObject, "OnClick_Level");
			for (int i = 0; i < 10; i++)
			{
				GameObject go = Child(string.Format("Toggle_Stage_{0:00}", i), g.Control_WorldStage.gameObject);
				var button = go.AddComponent<UIButton>();
				var item = (UIControl_StageItem_New)Make(typeof(UIControl_StageItem_New), go, c => ((UIControl_StageItem_New)c).Btn_Stage = button);
				button.onClick.Add(new EventDelegate(item.OnClick_Stage));
			}
		}

		// A field that names its screen's owner points at it, not at the copy the filling made.
		static T Relink<T>(T copy, T owner) where T : Component
		{
			if (copy != null && copy != owner) Object.DestroyImmediate(copy.gameObject);
			return owner;
		}

		// The guild screen's views (List_Main in MainTap order: no guild, own guild, raid) and the own guild's
		// info panel and tabs (Set_Tap order: 0 main, 1 ranking, 2 none, 3 skills, 4 admin), each made as a
		// screen of its own so that its lists, rows and buttons are filled.
		static void GuildViews(UIControl_0900_Guild g)
		{
			g.Control_NoGuild = (UIControl_9100_NoGuild)Make(typeof(UIControl_9100_NoGuild), Child("Control_NoGuild", g.gameObject));
			g.Control_HaveGuild = (UIControl_9200_HaveGuild)Make(typeof(UIControl_9200_HaveGuild), Child("Control_HaveGuild", g.gameObject), c =>
			{
				var have = (UIControl_9200_HaveGuild)c;
				have.Control_GuildInfo = (UIControl_9200_GuildInfo)Make(typeof(UIControl_9200_GuildInfo), Child("Control_GuildInfo", c.gameObject));
				foreach (Type t in new[] { typeof(UIControl_9201_Tap_Main), typeof(UIControl_9202_Tap_GuildRanking), typeof(UIControl_Guild), typeof(UIControl_9204_Tap_Skill), typeof(UIControl_9205_Admin) })
					have.List_Guild_Taps.Add((UIControl_Guild)Make(t, Child(t.Name, c.gameObject)));
			});
			// the info panel's buttons: OnClick_Button_Index of their index (0 main, 1 members, 2 raid, 3 skills, 4 admin, 6 leave)
			Send(g.Control_HaveGuild.Control_GuildInfo.List_Buttons, g.Control_HaveGuild.gameObject, "OnClick_Button_Index");
			g.Control_GuildRaid = GuildRaid(g.gameObject);
			g.List_Main = new[] { g.Control_NoGuild.gameObject, g.Control_HaveGuild.gameObject, g.Control_GuildRaid.gameObject };
			// the admin tab's join types and grades: one on at a time
			foreach (List<UIToggle> toggles in new[] { ((UIControl_9205_Admin)g.Control_HaveGuild.List_Guild_Taps[4]).List_Toggle_JoinType, ((UIControl_9205_Admin)g.Control_HaveGuild.List_Guild_Taps[4]).List_Toggle_UserGrade })
			{
				int group = ++s_ToggleGroups;
				foreach (UIToggle t in toggles) t.group = group;
			}
		}

		// The guild raid's screen (the guild menu's and the world map's), made as a screen of its own; its team button shows the team's name.
		static UIControl_9300_GuildRaid GuildRaid(GameObject parent)
		{
			var raid = (UIControl_9300_GuildRaid)Make(typeof(UIControl_9300_GuildRaid), Child("Control_GuildRaid", parent));
			Wire(raid.Control_SelectTeam);
			raid.Control_SelectTeam.Btn_Team.Label = Child("Label", raid.Control_SelectTeam.Btn_Team.gameObject).AddComponent<UILabel>();
			return raid;
		}

		// The quest screen's three views (OnClick_Toggle_Tap shows one): the quest list, the payment events
		// (groups, terms, banner) and the time sale with its text for no sales.
		static void QuestLists(UIControl_0600_Quest q)
		{
			q.ScrollView.transform.parent = q.QuestListObj.transform;
			foreach (Component c in new Component[] { q.ScrollViewEventGroup, q.ScrollViewEvnetList, q.EventBanner, q.EventBannetText1, q.EventBannetText2 })
				c.transform.parent = q.EventListObj.transform;
			q.ScrollViewEventSale.transform.parent = q.EventSaleListObj.transform;
			Child("Text_default", q.ScrollViewEventSale.gameObject);
		}

		// The settings screen's on/off pairs (Toggle_X[0] on, [1] off): a radio group each; the toggle
		// turned on calls OnClick_Toggle_X with a UIMessage of its index.
		static void SettingToggles(UIControl_9000_Setting s)
		{
			var pairs = new Dictionary<UIToggle[], Action<UIMessage>>
			{
				{ s.Toggle_Battle_Effect, s.OnClick_Toggle_BattleEffect }, { s.Toggle_Buff_Effect, s.OnClick_Toggle_BuffEffect },
				{ s.Toggle_Camera_Effect, s.OnClick_Toggle_CameraEffect }, { s.Toggle_Alarm, s.OnClick_Toggle_Alarm },
				{ s.Toggle_BGM, s.OnClick_Toggle_BGM }, { s.Toggle_Sound, s.OnClick_Toggle_Sound },
			};
			int group = 9000;
			foreach (var pair in pairs)
			{
				group++;
				for (int i = 0; i < pair.Key.Length; i++)
				{
					UIToggle toggle = pair.Key[i];
					UIMessage msg = toggle.gameObject.AddComponent<UIMessage>();
					msg.Value = i;
					toggle.group = group;
					toggle.onChange.Add(new EventDelegate(() => { if (toggle.value) pair.Value(msg); }));
				}
			}
		}

		// Effects are art: one blank placeholder (with its particle emitter) a member of the enum,
		// gone a second after it is made.
		static List<Control_Effect> Effects(Type e)
		{
			var blank = Prefab<Control_Effect>("Effect_" + e.Name);
			blank.DestroyTime = 1f;
			Child("Particles", blank.gameObject).AddComponent<ParticleEmitter>();
			var list = new List<Control_Effect>();
			foreach (object v in Enum.GetValues(e))
				while (list.Count <= (int)v) list.Add(blank);
			return list;
		}

		// One silent source a member, indexed by the enum's value (Manager_Sound plays by index).
		static List<AudioSource> Sources(Type e, GameObject parent)
		{
			var list = new List<AudioSource>();
			foreach (object v in Enum.GetValues(e))
			{
				if ((int)v < 0) continue;
				while (list.Count <= (int)v) list.Add(null);
				list[(int)v] = Child(v.ToString(), parent).AddComponent<AudioSource>();
			}
			return list;
		}

		// "UI Root" with the popup root (Panel_Root_Popup) every screen with popups has.
		static GameObject UIRoot(List<GameObject> roots)
		{
			GameObject ui = Root("UI Root", roots);
			Child("Panel_Root_Popup", ui);
			return ui;
		}

		// ---- prefabs ----
		/// <summary>Resources.PrefabFactory: popup_prefabs/Popup_NNN_PopupContents_X → a prefab with the contents class of X.</summary>
		public static Object LoadPrefab(string path, Type type)
		{
			GameObject go;
			if (!s_Prefabs.TryGetValue(path, out go))
			{
				const string popup = "popup_prefabs/Popup_";
				if (!path.StartsWith(popup)) return null;
				string name = path.Substring(path.LastIndexOf('/') + 1);
				Type cls = ContentsClass(path.Substring(path.IndexOf("_PopupContents_") + "_PopupContents_".Length));
				if (cls == null) { Debug.LogError("Player: no class for prefab " + path); return null; }
				go = MakePrefab(name, cls).gameObject;
				s_Prefabs[path] = go;
			}
			return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
		}

		static Type ContentsClass(string contents)
		{
			string cls;
			if (!ContentsClasses.TryGetValue(contents, out cls))
			{
				cls = "UIPopup_Contents_" + contents;
				if (GameType(cls) == null) cls = "UIPopup_Contents_" + System.Text.RegularExpressions.Regex.Replace(contents, "(?<=[a-z0-9])(?=[A-Z])", "_");
			}
			return GameType(cls);
		}

		static Type GameType(string name) { return typeof(Manager_Game).Assembly.GetType(name); }

		static T Prefab<T>(string name) where T : Component { return (T)MakePrefab(name, typeof(T)); }

		// A prefab sits under an inactive holder: it never wakes, is never found, and its clones are active.
		static Component MakePrefab(string name, Type type)
		{
			GameObject go = Child(name, PrefabRoot());
			s_PrefabNesting++;
			try
			{
				Component made = Make(type, go, false, c =>
				{
					// The party popup's team dropdown holds one entry a team (UIPopup_Contents_Party.Init picks by team index).
					if (c is UIPopup_Contents_Party party) (party.PopupList = Child("PopupList", go).AddComponent<UIPopupList>()).items.AddRange(new[] { "1", "2", "3" });
					// The hero item's model holder is the child the party popup finds by name; its button calls its OnClick_Hero.
					if (c is UIItem_Unit item) { item.Hero_Transform = Child("HeroTransform2D_00", go).transform; go.AddComponent<UIButtonMessage>().functionName = "OnClick_Hero"; }
					// A hero row's button calls its OnClick_HeroFace.
					if (c is UIScrollItem_Unit) go.AddComponent<UIButtonMessage>().functionName = "OnClick_HeroFace";
					if (!(c is UIPopup popup)) return;
					go.AddComponent<UIPanel>();
					GameObject.FillSceneFields(popup);
					Child("Label_Yes", popup.Button_Yes.gameObject).AddComponent<UILabel>();
				});
				// The shop's tab panels (OnClick_MainTap) are its categories' objects.
				if (made is UIPopup_Contents_Shop shop) shop.List_SubPanels = shop.List_ShopCategorys.ConvertAll(x => x.gameObject);
				// A hero package's price side holds the free-recruit countdown "1009/time" (AppVersion 1009 on).
				foreach (MonoBehaviour i in made.GetComponentsInChildren<MonoBehaviour>(true))
				{
					GameObject buy = i is UIControl_ShopItem si ? si.Buy : i is UIControl_ShopItem_Empty se ? se.Buy : null;
					if (buy != null) { GameObject timer = Child("1009", buy); timer.SetActive(false); Child("time", timer).AddComponent<UILabel>(); }
				}
				// The hero choice's team row: its models are made at run time, the data of its places blank until then.
				if (made is ContorlUI_Tutorial_Unit_Select select)
					for (int i = 0; i < select.Obj_Top_Heroes.Length; i++)
					{
						Object.DestroyImmediate(select.Obj_Top_Heroes[i]);
						select.Obj_Top_Heroes[i] = null;
						select.Data_Top_Heroes[i] = new Data_Unit();
					}
				// Each of the ten recruits' places: the reveal (Gacha10_HeroAction) with the parts it finds by name.
				if (made is UIPopup_Contents_Get_Hero10 ten)
					foreach (GameObject place in ten.HeroPos)
					{
						place.AddComponent<UIPanel>();
						Make(typeof(Gacha10_HeroAction), place, false, null);
						Child("Position", place);
						Child("Texture_BG", place).AddComponent<UITexture>();
						Child("Text_HeroName", place).AddComponent<UILabel>();
						Child("Spr_Grade", place).AddComponent<UISprite>();
					}
				return made;
			}
			finally { s_PrefabNesting--; }
		}

		static GameObject PrefabRoot()
		{
			if (s_PrefabRoot == null)
			{
				s_PrefabRoot = new GameObject("Prefabs");
				s_PrefabRoot.SetActive(false);
				Object.DontDestroyOnLoad(s_PrefabRoot);
			}
			return s_PrefabRoot;
		}

		// Removes the objects the filling made for run-time links, anywhere below go; the ones it made
		// for Prefab* fields below go become prefabs (templates the game clones, never live scene rows).
		static void Unlink(GameObject go)
		{
			foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				foreach (string name in RuntimeLinks)
				{
					// "Class.Field": that class's field only (the force popups' Control_HeroInfo is prefab data)
					int dot = name.IndexOf('.');
					if (dot > 0 && name.Substring(0, dot) != c.GetType().Name) continue;
					FieldInfo f = c.GetType().GetField(name.Substring(dot + 1));
					Object link = f == null ? null : f.GetValue(c) as Object;
					GameObject made = link is Component lc ? lc.gameObject : link as GameObject;
					if (made == null || made.transform.parent != c.transform) continue;
					f.SetValue(c, null);
					Object.DestroyImmediate(made);
				}
				// Units are made at run time (the battle builds its teams): a unit field is never scene data.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					Component made = typeof(Unit_Base).IsAssignableFrom(f.FieldType) ? f.GetValue(c) as Component : null;
					if (made == null || made.transform.parent != c.transform) continue;
					f.SetValue(c, null);
					Object.DestroyImmediate(made.gameObject);
				}
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					Object made = f.Name.StartsWith("Prefab") && s_PrefabNesting < 3 ? f.GetValue(c) as Object : null;
					GameObject madeGo = made is Component mc ? mc.gameObject : made as GameObject;
					if (madeGo == null || madeGo.transform.parent != c.transform) continue;
					Object.DestroyImmediate(madeGo);
					Component prefab = MakePrefab(f.Name, f.FieldType == typeof(GameObject) ? typeof(Transform) : f.FieldType);
					f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)prefab.gameObject : prefab);
				}
			}
		}

		// ---- objects ----
		static GameObject Root(string name, List<GameObject> roots)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.FilledStandIn = true;
			roots.Add(go);
			return go;
		}

		static GameObject Child(string name, GameObject parent)
		{
			var go = new GameObject(name);
			go.FilledStandIn = true;
			go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>
		/// Adds the component, gives its Prefab_* fields prefabs (not scene children), lets setup
		/// set what the inspector set, then fills the remaining scene fields.
		/// </summary>
		static Component Make(Type type, GameObject go, Action<Component> setup = null) { return Make(type, go, true, setup); }

		static Component Make(Type type, GameObject go, bool prefabs, Action<Component> setup)
		{
			Component c = go.AddComponent(type);
			// An item slot's, a guild's, a time-attack stage's, a chat line's, a skill icon's and a reward's button calls its OnClick_This.
			if (c is UIScrollItem_Item || c is UIScrollItem_GuildInfo || c is UIScrollItem_TimeAttack || c is UIScrollItem_ChatMessage || c is UIControl_Icon_Skill || c is UIControl_SimpleReward)
				go.AddComponent<UIButtonMessage>().functionName = "OnClick_This";
			// A tour slot's cost label sits on its cost sprite (UIItem_Tour.Set_Data finds Spr_Cost as the label's parent).
			// A collection row's button calls its OnClick_HeroFace.
			if (c is UIScrollItem_Unit_collection) go.AddComponent<UIButtonMessage>().functionName = "OnClick_HeroFace";
			// The collection's skill box holds the skill's name, cool time and description (hidden with it); its
			// default tab is the grade-6 tab.
			if (c is UIControl_0300_Collection book)
			{
				book.ToggleClass = new UIToggle[6];
				book.Toggle_Default = book.ToggleClass[5] = Child("ToggleClass_5", go).AddComponent<UIToggle>();
				book.Skill_info_obj = Child("Skill_info_obj", go);
				foreach (string label in new[] { "Text_SkillName", "Text_SkillCoolTime", "Text_SkillDescription" })
					book.GetType().GetField(label).SetValue(book, Child(label, book.Skill_info_obj).AddComponent<UILabel>());
			}
			// A VIP reward slot's box, icon and count are inside its Body (hidden with it).
			if (c is UIControl_DailyVipReward vip)
			{
				vip.Body = Child("Body", go);
				vip.Spr_Box = Child("Spr_Box", vip.Body).AddComponent<UISprite>();
				vip.Tex_Icon = Child("Tex_Icon", vip.Body).AddComponent<UITexture>();
				vip.Label_Reward = Child("Label_Reward", vip.Body).AddComponent<UILabel>();
			}
			if (c is UIItem_Tour tourSlot) tourSlot.Text_Cost = Child("Text_Cost", Child("Spr_Cost", go).AddComponent<UISprite>().gameObject).AddComponent<UILabel>();
			for (Type t = type; prefabs && t != null && t.Assembly == typeof(Manager_Game).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsInitOnly || !f.Name.StartsWith("Prefab") || (f.GetValue(c) as Object) != null) continue;
					if (f.FieldType == typeof(GameObject)) f.SetValue(c, MakePrefab(f.Name, typeof(Transform)).gameObject);
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, MakePrefab(f.Name, f.FieldType));
				}
			setup?.Invoke(c);
			GameObject.FillSceneFields(c);
			Unlink(go);
			FillLists(c);
			Wire(c);
			// the filling's parts too (a screen's own controls, deeper than the scene's wiring of c)
			foreach (MonoBehaviour part in go.GetComponentsInChildren<MonoBehaviour>(true)) { WireButtons(part); WireNamed(part); }
			// The item view's pages lie a page apart in a list that centres one (the chosen item's).
			if (c is UIControl_ItemDetailView view) { view.Grid.cellWidth = view.Scroll_Width; view.Grid.gameObject.AddComponent<UICenterOnChild>(); }
			return c;
		}

		// The Buttons of c, its Hidden objects, and the ItemPrefab rows of its ListRows lists.
		static void Wire(Component c)
		{
			Type[] rows;
			WireButtons(c);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (Array.IndexOf(Hidden, c.GetType().Name + "." + f.Name) >= 0) (f.GetValue(c) as GameObject ?? ((Component)f.GetValue(c)).gameObject).SetActive(false);
				if (!ListRows.TryGetValue(c.GetType().Name + "." + f.Name, out rows)) continue;
				var lists = f.GetValue(c) as UIDraggablePanel2[] ?? (f.GetValue(c) as List<UIDraggablePanel2>)?.ToArray() ?? new[] { (UIDraggablePanel2)f.GetValue(c) };
				for (int i = 0; i < lists.Length; i++)
				{
					Component row = Make(rows[Math.Min(i, rows.Length - 1)], lists[i].ItemPrefab, false, null);
					// A guild row's buttons have their caption (UIButton.Label), deeper than the filling reached.
					foreach (UIButton b in row is UIScrollItem_GuildInfo gi ? new[] { gi.Btn_Action } : row is UIScrollItem_GuildUser gu ? new[] { gu.Btn_Friend, gu.Btn_ShowParty } : new UIButton[0])
						if (b.Label == null) b.Label = Child("Label", b.gameObject).AddComponent<UILabel>();
					// A guild reward row's reward: its icon, count and name.
					if (row is UIScrollItem_GuildReward guildReward)
					{
						UIControl_SimpleReward reward = guildReward.Reward;
						reward.Texture_Reward = Child("Texture_Reward", reward.gameObject).AddComponent<UITexture>();
						reward.Text_Count = Child("Text_Count", reward.gameObject).AddComponent<UILabel>();
						reward.Text_Name = Child("Text_Name", reward.gameObject).AddComponent<UILabel>();
					}
					// A quest's reward button and its label; a payment-event term's reward slots (count, icon) and the pulsing label of its button.
					if (row is UIScrollItem_Quest quest) quest.Btn_GetReward.Label = Child("Label", quest.Btn_GetReward.gameObject).AddComponent<UILabel>();
					if (!(row is UIScrollItem_NewEventInfo term)) continue;
					foreach (GameObject slot in term.ListReward) { Child("Text_Count", slot).AddComponent<UILabel>(); Child("Texture_Icon", slot).AddComponent<UITexture>(); }
					term.Btn_Reward.Label = Child("Label", term.Btn_Reward.gameObject).AddComponent<UILabel>();
					term.Btn_Reward.Label.gameObject.AddComponent<TweenScale>();
				}
			}
		}

		// The Buttons fields of c that hold their controls, each once (a list the scene fills later is wired when filled).
		static void WireButtons(Component c)
		{
			string method;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object wired = f.GetValue(c);
				if (!Buttons.TryGetValue(c.GetType().Name + "." + f.Name, out method) || (wired as Object) == null && (wired as System.Collections.ICollection)?.Count > 0 != true
					|| !s_Wired.Add((c, f.Name))) continue;
				Send(wired, c.gameObject, method);
			}
		}

		// The controls of no field ("Class/Name" in Buttons, for the class or a class derived from it; "Class/Panel/Name"
		// inside the panel the game shows and hides with it): the child of that name the filling made, or a new button; once.
		static void WireNamed(Component c)
		{
			foreach (var kv in Buttons)
			{
				int slash = kv.Key.IndexOf('/'), last = kv.Key.LastIndexOf('/');
				Type owner = slash < 0 ? null : GameType(kv.Key.Substring(0, slash));
				if (owner == null || !owner.IsInstanceOfType(c)) continue;
				Transform made = c.transform.Find(kv.Key.Substring(slash + 1)), panel = last == slash ? c.transform : c.transform.Find(kv.Key.Substring(slash + 1, last - slash - 1));
				if (made != null && (Session.Own<UIButtonMessage>(made.gameObject) != null || Session.Own<MessageClick>(made.gameObject) != null) || panel == null) continue;
				Send(made != null ? made.gameObject : Child(kv.Key.Substring(last + 1), panel.gameObject).AddComponent<UIButton>().gameObject, c.gameObject, kv.Value);
			}
		}

		// Wires a button, a row of them (values: their index, or "Method V0 V1 ..."), or an input's Enter to target's
		// method ("Method N": with a UIMessage of value N; a method taking an int gets the value itself).
		static void Send(object wired, GameObject target, string method)
		{
			if (wired is List<UIButton> list) wired = list.ToArray();   // a list of buttons as an array of them
			if (wired is List<UIToggle> toggles) wired = toggles.ToArray();
			if (wired is GameObject go) wired = go.transform;
			string[] words = method.Split(' ');
			if (wired is UIInput || wired is UIPopupList)
			{
				// Enter or a pick sends it (MessageSubmit: a prefab's clone keeps no delegate, so each wires itself)
				var submit = ((Component)wired).gameObject.AddComponent<MessageSubmit>();
				submit.Target = target;
				submit.Method = method;
			}
			else if (wired is Component[] || words.Length > 1)
			{
				Component[] buttons = wired as Component[] ?? new[] { (Component)wired };
				int group = ++s_ToggleGroups;
				bool byValue = target.GetComponentsInChildren<MonoBehaviour>(true).Where(m => m.gameObject == target).Any(m => m.GetType().GetMethod(words[0], new[] { typeof(int) }) != null);
				for (int i = 0; i < buttons.Length; i++)
				{
					// an array of toggles is a row of tabs, one on at a time
					if (buttons[i] is UIToggle tab) tab.group = group;
					buttons[i].gameObject.AddComponent<UIMessage>().Value = words.Length > 1 ? int.Parse(words[Math.Min(i + 1, words.Length - 1)]) : i;
					var click = buttons[i].gameObject.AddComponent<MessageClick>();
					click.Target = target;
					click.Method = words[0];
					click.ByValue = byValue;
				}
			}
			else
				foreach (string name in method.Split(','))
				{
					var message = ((Component)wired).gameObject.AddComponent<UIButtonMessage>();
					message.target = target;
					message.functionName = name;
					message.trigger = name.StartsWith("OnPress_") ? UIButtonMessage.Trigger.OnPress : name.StartsWith("OnRelease_") ? UIButtonMessage.Trigger.OnRelease : UIButtonMessage.Trigger.OnClick;
				}
		}

		/// <summary>The controls the scene wired to send method to target's object (with that value, where one is given).</summary>
		public static IEnumerable<Component> Wired(Component target, string method, string value)
		{
			foreach (GameObject root in Object.FindObjectsOfType<GameObject>().Select(g => g.transform.root.gameObject).Distinct())
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
				{
					bool sends = c is UIButtonMessage m ? m.target == target.gameObject && m.functionName == method
						: c is MessageClick k ? k.Target == target.gameObject && k.Method == method && (value == null || k.GetComponent<UIMessage>().Value.ToString() == value)
						: c is MessageSubmit s ? s.Target == target.gameObject && s.Method == method
						: c is UIButton b && b.onClick.Any(d => d.target == target && d.methodName == method);
					if (sends) yield return c;
				}
		}

		static bool ListLength(Component c, FieldInfo f, out int length)
		{
			string path = "/" + Session.PathOf(c.gameObject);
			int best = -1;
			length = 0;
			foreach (var kv in ListLengths)
			{
				int slash = kv.Key.LastIndexOf('/');
				string field = kv.Key.Substring(slash + 1);
				if (field != f.DeclaringType.Name + "." + f.Name && field != c.GetType().Name + "." + f.Name) continue;
				if (slash >= 0 && !path.EndsWith("/" + kv.Key.Substring(0, slash)) || kv.Key.Length <= best) continue;
				best = kv.Key.Length;
				length = kv.Value;
			}
			return best >= 0;
		}

		// Object arrays declared with a length (new Transform[4]) and the lists and arrays of ListLengths get
		// their entries as children named Field_i, made like the filled fields.
		static void FillLists(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
				if (e == null || !typeof(Object).IsAssignableFrom(e) || e.IsAbstract) continue;
				var list = f.GetValue(c) as System.Collections.IList;
				int length;
				if (list == null) continue;
				if (ListLength(c, f, out length))
				{
					// A listed array gets the length the scene gave it.
					if (f.FieldType.IsArray && list.Count < length) { Array a = Array.CreateInstance(e, length); ((Array)list).CopyTo(a, 0); f.SetValue(c, list = a); }
					while (list.Count < length) list.Add(null);
				}
				// Other lists keep what the setup gave (Manager_Popup.List_Prefab_Contents: nulls until first loaded).
				else if (!f.FieldType.IsArray) continue;
				GameObject parent = c.gameObject;
				if (Array.IndexOf(GridLists, c.GetType().Name + "." + f.Name) >= 0)
				{
					parent = Child("Grid_" + f.Name, c.gameObject);
					parent.AddComponent<UIGrid>();
				}
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] as Object) != null) continue;
					GameObject child = Child(f.Name + "_" + i, parent);
					list[i] = e == typeof(GameObject) ? child : e == typeof(Transform) ? (object)child.transform : Make(e, child, false, null);
				}
			}
		}
	}

	/// <summary>An inspector onClick entry with a UIMessage argument: a click calls Method on Target with this button's UIMessage.</summary>
	public class MessageClick : MonoBehaviour
	{
		public GameObject Target;
		public string Method;
		/// <summary>The handler takes the value itself (an int).</summary>
		public bool ByValue;

		void OnClick() { Target.SendMessage(Method, ByValue ? (object)GetComponent<UIMessage>().Value : GetComponent<UIMessage>()); }
	}

	/// <summary>An inspector onSubmit entry of an input (Enter calls Method on Target), or onChange entry of a popup list.</summary>
	public class MessageSubmit : MonoBehaviour
	{
		public GameObject Target;
		public string Method;

		void Awake()
		{
			var call = new EventDelegate(() => Target.SendMessage(Method));
			if (Session.Own<UIInput>(gameObject) != null) Session.Own<UIInput>(gameObject).onSubmit.Add(call);
			else GetComponent<UIPopupList>().onChange.Add(call);
		}
	}
}
