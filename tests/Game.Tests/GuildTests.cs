// Jobs 28-32, the guild: without a guild (recommended guilds, search, join request and its cancel, create), in a
// guild (info, members, ranking, leave), the master's admin tab (a request from another player accepted,
// notice, join type, grade, dismiss, delete), the guild raid (open a boss, fight it, its reward, the guild shop),
// the guild battle (fight another guild's player, buy plays, the season's medals), a skill raised with the points a
// member's play earns; and the mistakes the create popup checks (name length and letters, gold).
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class GuildTests
	{
		static readonly string[] LogIn = { "wait 15", "tap Btn_Next", "wait 10" };
		static readonly string[] OpenGuild = { "tap Menu_Guild", "wait 1", "show" };

		/// <summary>
		/// Row prefixes: the index and the part's path are appended, as in GuildRow +
		/// "0/Btn_Action".
		/// </summary>
		const string GuildRow = "ScrollView_Guild/ItemPrefab ";
		const string MemberRow = "UIControl_9201_Tap_Main/ScrollView_GuildUser/ItemPrefab ";
		const string AdminRow = "UIControl_9205_Admin/ScrollView_GuildUser/ItemPrefab ";

		static string Alert(Message_Translate m) { return "Label_MainDescription: " + TranslateMessage.Write(m); }

		static Account Named(Play play, string name) { return play.Server.Store.Accounts.Values.Single(a => a.Name == name); }

		static JObject Guild(Play play, string name) { return play.Server.Store.Guilds.Values.Single(g => (string)g["Guild_Name"] == name); }

		/// <summary>
		/// A member's entry in the guild's members object, keyed by the user index as text.
		/// </summary>
		static JObject Row(JObject guild, Account a) { return (JObject)guild["members"][a.UserIdx.ToString()]; }

		// The create popup with that name typed, confirmed.
		static string[] Create(string name)
		{
			return new[] { "tap Button_CreateGuild", "wait 0.5", "type Input_Create_GuildName " + name, "tap Btn_Create", "wait 0.5", "show" };
		}

		[Fact]
		public void Without_a_guild_the_player_sees_recommended_guilds_searches_asks_to_join_cancels_and_creates_one()
		{
			// Creating a guild costs 50,000 gold: the 60,000 seeded leaves the 10,000 shown once
			// the guild is made.
			using var play = new Play(server => { Play.Cleared(server); server.Store.Seed["account"]["user"]["Gold"] = 60000; });
			play.Run(LogIn);
			string recommended = play.Run(OpenGuild);
			Assert.Contains(GuildRow + "0/Text_GuildName: [b]Dawnguard[/b]", recommended);
			Assert.Contains(GuildRow + "1/Text_GuildName: [b]Ironwall[/b]", recommended);
			Assert.Contains("Control_NoGuild/Text_Master: " + TranslateMessage.Format(Message_Translate.표시_길드마스터, "Aria"), recommended);

			string found = play.Run("type Input_Search Iron", "wait 1", "show");
			Assert.Contains(GuildRow + "0/Text_GuildName: [b]Ironwall[/b]", found);
			// The search leaves Ironwall as the only row.
			Assert.DoesNotContain(GuildRow + "1/", found);

			string asked = play.Run("tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Account tester = Named(play, "Tester");
			Assert.Contains(Alert(Message_Translate.알림_길드가입_신청), asked);
			Assert.Contains(GuildRow + "0/Btn_Action/Label: " + TranslateMessage.Write(Message_Translate.표시_가입취소), asked);
			Assert.Equal((int)Guild_User_Status.Reserve, (int)Row(Guild(play, "Ironwall"), tester)["User_Status"]);

			// The first Button_Yes closes the alert the request left open.
			string cancelled = play.Run("tap Button_Yes", "tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_길드가입_취소_성공), cancelled);
			// Once the request is cancelled, Ironwall is back as the second recommended guild.
			Assert.Contains(GuildRow + "1/Text_GuildName: [b]Ironwall[/b]", cancelled);
			Assert.Equal((int)Guild_User_Status.Cancel, (int)Row(Guild(play, "Ironwall"), tester)["User_Status"]);

			string created = play.Run(Create("Starfall").Concat(new[] { "tap Button_Yes", "wait 1", "show" }).ToArray());
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Format(Message_Translate.알림_길드생성_성공, "Starfall"), created);
			Assert.Contains("Control_GuildInfo/Text_GuildName: Starfall", created);
			Assert.Contains(MemberRow + "0/Text_Name: " + TranslateMessage.Format(Message_Translate.표시_길드_대장, "Tester"), created);
			Assert.Contains("Text_Gold: 10,000", created);
			Assert.DoesNotContain("exception:", recommended + found + asked + cancelled + created);
		}

		[Fact]
		public void A_guild_name_too_short_or_with_other_letters_or_too_little_gold_makes_no_guild()
		{
			using var play = new Play(server => { Play.Cleared(server); server.Store.Seed["account"]["user"]["Gold"] = 60000; });
			play.Run(LogIn);
			play.Run(OpenGuild);
			string empty = play.Run(Create(""));
			Assert.Contains(Alert(Message_Translate.알림_길드명입력_실패_길이), empty);
			string letters = play.Run(Create("Star*fall"));
			Assert.Contains(Alert(Message_Translate.알림_길드명입력_실패_문자), letters);
			// The failed tries took no gold.
			Assert.Equal(60000, Named(play, "Tester").Int("Gold"));

			// One below the 50,000 cost; the restart makes the client load it at login.
			Named(play, "Tester").Set("Gold", 49999);
			play.Restart();
			play.Run(LogIn);
			string poor = play.Run(OpenGuild.Concat(new[] { "tap Button_CreateGuild", "wait 0.5", "show" }).ToArray());
			Assert.Contains(Alert(Message_Translate.알림_길드생성_실패_골드), poor);
			// Too little gold stops the popup from opening at all.
			Assert.DoesNotContain("Input_Create_GuildName", poor);
			// Only the two seeded guilds remain.
			Assert.Equal(2, play.Server.Store.Guilds.Count);
			Assert.DoesNotContain("exception:", empty + letters + poor);
		}

		[Fact]
		public void A_guilds_master_levels_up_a_skill_with_the_points_a_members_clear_earned()
		{
			// a clear earns as many points as the skill's first level costs
			using var play = new Play(server => { Play.Cleared(server); server.Store.Seed["account"]["user"]["Gold"] = 60000; server.Store.Seed["guild"]["clear_point"] = 100; });
			play.Run(LogIn);
			play.Run(OpenGuild);
			play.Run(Create("Starfall").Concat(new[] { "tap Button_Yes", "wait 1", "tap Button_Yes" }).ToArray());
			Account tester = Named(play, "Tester");
			play.Run("tap Btn_Back", "wait 1", "tap Menu_Game_Single", "wait 2", "tap Btn_World_0", "wait 1", "tap Toggle_Stage_00", "wait 1", "tap Btn_PlayGame");
			// A stage clear may take up to four minutes of play.
			Assert.True(play.WaitFor(() => tester.StagePlays.Values.Any(p => (int)p["PlayStatus"] == (int)StagePlay_Status.Clear), 240f));

			string skill = play.Run("wait 12", "tap List_Buttons_1", "wait 10", "tap Menu_Guild", "wait 1", "tap Control_GuildInfo/List_Buttons_3", "wait 0.5",
				"tap List_GuildSkill_Controls_0/Btn_Skill_Level_Up", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Assert.Contains("List_GuildSkill_Controls_0/Text_Skill_Level: Lv.1", skill);
			// 100 points earned in all, and none left after the first level took them.
			Assert.Contains("Control_GuildInfo/Text_Point: " + TranslateMessage.Format(Message_Translate.표시_길드누적정보, 100, 0), skill);
			Assert.DoesNotContain("exception:", skill);
		}

		[Fact]
		public void A_member_sees_the_guild_its_members_and_the_ranking_and_leaves()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			play.Run(OpenGuild);
			string joined = play.Run("tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Account tester = Named(play, "Tester");
			JObject dawnguard = Guild(play, "Dawnguard");
			Assert.Contains(Alert(Message_Translate.알림_길드가입_성공), joined);
			Assert.Contains("Control_GuildInfo/Text_GuildName: Dawnguard", joined);
			Assert.Contains("Control_GuildInfo/Text_Notice: Raid every evening.", joined);
			Assert.Contains(MemberRow + "0/Text_Name: " + TranslateMessage.Format(Message_Translate.표시_길드_대장, "Aria"), joined);
			// Tester comes fourth, after the guild's three seeded members.
			Assert.Contains(MemberRow + "3/Text_Name: Tester", joined);

			string ranking = play.Run("tap Control_GuildInfo/List_Buttons_1", "wait 1", "show");
			Assert.Contains("ScrollView_GuildRank/ItemPrefab 0/Text_GuildName: [b]Dawnguard[/b]", ranking);
			Assert.Contains("ScrollView_GuildRank/ItemPrefab 1/Text_GuildName: [b]Ironwall[/b]", ranking);

			string left = play.Run("tap Control_GuildInfo/List_Buttons_0", "wait 1", "tap Control_GuildInfo/List_Buttons_6", "wait 0.5",
				"tap Button_Yes", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_길드탈퇴), left);
			Assert.Contains(GuildRow + "0/Text_GuildName: [b]Dawnguard[/b]", left);
			// -1 means no guild.
			Assert.Equal(-1, tester.Int("Guild_ID"));
			Assert.Equal((int)Guild_User_Status.Leave, (int)Row(dawnguard, tester)["User_Status"]);
			Assert.DoesNotContain("exception:", joined + ranking + left);
		}

		[Fact]
		public void A_join_request_sent_by_one_player_is_accepted_by_the_master_who_then_runs_and_deletes_the_guild()
		{
			// This device is Mina's, the master; the second device is the seed's Tester.
			using var play = new Play(server =>
			{
				Play.Cleared(server);
				server.Store.Seed["account"]["user"]["UserName"] = "Mina";
				server.Store.Seed["account"]["user"]["Gold"] = 60000;
			});
			play.Run(LogIn);
			play.Run(OpenGuild);
			// Join type 1 makes the master approve each request.
			play.Run(new[] { "tap Button_CreateGuild", "wait 0.5", "tap List_Toggle_JoinTypes_1", "type Input_Create_GuildName Starfall",
				"tap Btn_Create", "wait 0.5", "tap Button_Yes", "wait 1" });
			JObject starfall = Guild(play, "Starfall");
			Assert.Equal((int)Guild_Join_Type.Approval, (int)starfall["Join_Type"]);

			play.Server.Store.Seed["account"]["user"]["UserName"] = "Tester";
			play.Restart("tester");
			play.Run(LogIn);
			play.Run(OpenGuild);
			// Part of the name is enough to find Starfall.
			string asked = play.Run("type Input_Search Starf", "wait 1", "tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_길드가입_신청), asked);
			Account mina = Named(play, "Mina"), tester = Named(play, "Tester");

			play.Restart();
			play.Run(LogIn);
			play.Run(OpenGuild);
			// Opens the admin tab, then its join requests.
			string requests = play.Run("tap Control_GuildInfo/List_Buttons_4", "wait 0.5", "tap Control_GuildInfo/List_Buttons_2", "wait 0.5", "show");
			Assert.Contains(AdminRow + "0/Text_Name: Tester", requests);
			Assert.Contains(AdminRow + "0/Btn_ShowParty/Label: " + TranslateMessage.Write(Message_Translate.표시_가입수락), requests);
			string accepted = play.Run("tap " + AdminRow + "0/Btn_ShowParty", "wait 1", "show");
			Assert.Contains("UIControl_9205_Admin/Text_Description: " + TranslateMessage.Write(Message_Translate.표시_새가입신청없음), accepted);
			Assert.Equal((int)starfall["ID"], tester.Int("Guild_ID"));

			string notice = play.Run("tap Control_GuildInfo/List_Buttons_1", "type Input_Notice Welcome all", "tap Btn_Save_Notice", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_길드공지수정완료), notice);
			Assert.Contains("Control_GuildInfo/Text_Notice: Welcome all", notice);
			// The first Button_Yes closes the notice alert; join type 0 takes new members at once.
			string joinType = play.Run("tap Button_Yes", "tap List_Toggle_JoinType_0", "tap Btn_Save_JoinType", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_수정완료), joinType);
			Assert.Equal((int)Guild_Join_Type.Immediately, (int)starfall["Join_Type"]);

			string members = play.Run("tap Control_GuildInfo/List_Buttons_0", "wait 0.5", "tap Btn_Dismiss", "wait 0.5", "show");   // no member chosen: no dismiss
			// The master and Tester are not in a fixed order, so Tester's row is found by name.
			int row = members.Contains(AdminRow + "0/Text_Name: Tester") ? 0 : 1;
			// Grade 0 makes Tester sub-master, as the row's name shows below.
			string grade = play.Run("tap " + AdminRow + row + "/Btn_ShowParty", "tap List_Toggle_UserGrade_0", "tap Btn_Save_Grade", "wait 1", "show");
			Assert.Contains(AdminRow + row + "/Text_Name: " + TranslateMessage.Format(Message_Translate.표시_길드_부대장, "Tester"), grade);

			string dismissed = play.Run("tap " + AdminRow + row + "/Btn_ShowParty", "tap Btn_Dismiss", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_길원추방), dismissed);
			Assert.DoesNotContain("Text_Name: " + TranslateMessage.Format(Message_Translate.표시_길드_부대장, "Tester"), dismissed);
			Assert.Equal(-1, tester.Int("Guild_ID"));

			// Deleting asks twice before the guild goes.
			string deleted = play.Run("tap Control_GuildInfo/List_Buttons_3", "wait 0.5", "tap Button_Yes", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_길드해체), deleted);
			Assert.DoesNotContain(play.Server.Store.Guilds.Values, g => (string)g["Guild_Name"] == "Starfall");
			Assert.Equal(-1, mina.Int("Guild_ID"));
			Assert.DoesNotContain("exception:", asked + requests + accepted + notice + joinType + members + grade + dismissed + deleted);
		}

		[Fact]
		public void A_member_opens_a_raid_boss_the_battle_takes_its_hit_points_and_the_won_raid_pays_medals_for_the_guild_shop()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			play.Run(OpenGuild);
			play.Run("tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1");
			Account tester = Named(play, "Tester");
			JObject dawnguard = Guild(play, "Dawnguard");
			// the raid from the world map's mode buttons (the guild menu's raid tab shows the same screen)
			string none = play.Run("tap Button_Yes", "tap Btn_Back", "wait 1", "tap Menu_Game_Single", "wait 2", "tap Btn_Mode_5", "wait 1", "show");
			Assert.Contains("Control_GuildRaid/Text_RaidTitle: " + TranslateMessage.Write(Message_Translate.알림_진행레이드없음), none);
			Assert.Contains("Control_GuildRaid/Text_GuildAP: 500 AP", none);

			string opened = play.Run("tap Btn_Set_Boss", "wait 0.5", "tap ScrollView_RaidInfo/ItemPrefab 0/Btn_This", "wait 1", "show");
			Assert.Contains(Alert(Message_Translate.알림_보스레이드_오픈), opened);
			Assert.Contains("Control_GuildRaid/Text_RaidTitle: Stone Guardian", opened);
			Assert.Contains("Control_GuildRaid/Text_BossHP: 20,000 / 20,000 (100%)", opened);
			Assert.Contains("Control_GuildRaid/Text_LeftPlayCount: 3 / 3", opened);
			// Opening the boss took 300 AP: 500 before, 200 after.
			Assert.Equal(200, (int)dawnguard["AP"]);

			// The other members have fought: little is left of the boss.
			dawnguard["raid"]["Left_BossHP"] = 300;
			string battle = play.Run("tap Btn_CloseTap", "tap Btn_StartGame");
			// The play is done once its status leaves Start.
			Assert.True(play.WaitFor(() => tester.StagePlays.Count > 0 && (int)tester.StagePlays.Values.Last()["PlayStatus"] != (int)StagePlay_Status.Start, 120f));
			// the result counts up its five figures (rank, total damage, this damage, boss HP left, medals)
			string counting = "";
			// Polls the screen until the medals figure reaches 30; every screen shown is kept for
			// the exception check.
			Assert.True(play.WaitFor(() => (counting += play.Run("show")).Contains("List_Obj_RootView_2/List_Text_Datas_4: 30"), 30f));
			battle += play.Run("show");
			Assert.Contains("state: Battle / Scene_Battle_00_00", battle);
			Assert.Contains("Manager_Stage/Text_MapInfo: " + TranslateMessage.Format(Message_Translate.표시_길드레이드명, "Stone Guardian"), battle);
			Assert.Contains("List_Obj_RootView_2/List_Text_Datas_0: 1", battle);
			// No boss HP is left.
			Assert.Contains("List_Obj_RootView_2/List_Text_Datas_3: 0", battle);
			Assert.Equal((int)Guild_Raid_Status.Closed, (int)dawnguard["raid"]["Status"]);
			// The fight dealt at least the 300 HP that were left.
			Assert.True((int)Row(dawnguard, tester)["Total_RaidDamage"] >= 300);
			Assert.Equal(1, (int)Row(dawnguard, tester)["Raid_PlayCount"]);

			string reward = play.Run("tap List_Buttons_1", "wait 10", "tap Menu_Guild", "wait 1",
				"tap Control_GuildInfo/List_Buttons_2", "wait 1", "tap Btn_GetReward", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Format(Message_Translate.알림_보스레이드_보상, 50), reward);
			Assert.Contains("Control_GuildRaid/Text_MyOrderPoint2: 50", reward);

			string bought = play.Run("tap Btn_Guild_Shop", "wait 0.5", "tap ScrollView_GuildShop/ItemPrefab 0/Btn_This", "wait 0.5", "tap Button_Yes", "wait 1", "show");
			Assert.Contains("ScrollView_GuildShop/ItemPrefab 0/Text_Title: Gold pouch", bought);
			Assert.Contains(Alert(Message_Translate.Info_CompletePurchasing), bought);
			// Of the 50 medals the gold pouch took 20, leaving 30, and it added 1,000 to the
			// 10,000 gold.
			Assert.Equal(30, tester.Int("Order"));
			Assert.Equal(10000 + 1000, tester.Int("Gold"));
			Assert.DoesNotContain("exception:", none + opened + battle + counting + reward + bought);
		}

		[Fact]
		public void A_member_fights_a_guild_battle_on_auto_against_another_guild_buys_plays_and_takes_the_seasons_medals()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			play.Run(OpenGuild);
			play.Run("tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1", "tap Button_Yes");
			Account tester = Named(play, "Tester");
			JObject dawnguard = Guild(play, "Dawnguard");
			// The player has fought before (the battle screen reads the last play, sent at login): a cleared first stage.
			int last = play.Server.Store.NewId();
			tester.StagePlays[last] = new JObject { ["ID"] = last, ["UserID"] = tester.UserIdx, ["Status"] = (int)Status_TableItem.Enable, ["PlayStatus"] = (int)StagePlay_Status.Clear,
				["World_Index"] = 0, ["Stage_Index"] = 0, ["Leveling"] = 0, ["BattleType"] = (int)Battle_Type.Stage };
			tester.Set("Current_StagePlayID", last);
			string[] openBattle = { "tap Menu_Game_Single", "wait 2", "tap Btn_Mode_6", "wait 1", "show" };
			play.Restart();
			play.Run(LogIn);
			string screen = play.Run(openBattle);
			Assert.Contains("Control_GuildBattle/Text_RaidTitle: " + TranslateMessage.Format(Message_Translate.표시_점령전명, "North Fort"), screen);
			Assert.Contains("Control_GuildBattle/Text_GuildRanking: " + TranslateMessage.Write(Message_Translate.표시_참여한길드원없음), screen);
			Assert.Contains("Control_GuildBattle/Text_LeftPlayCount: 5 / 5", screen);

			string battle = play.Run("tap Control_GuildBattle/Btn_StartGame");
			Assert.True(play.WaitFor(() => tester.StagePlays.Count > 1 && (int)tester.StagePlays.Values.Last()["PlayStatus"] != (int)StagePlay_Status.Start, 240f));
			battle += play.Run("wait 10", "show");
			JObject fought = tester.StagePlays.Values.Last();
			// A won fight gives 30 points; any other end gives 10.
			int points = (int)fought["PlayStatus"] == (int)StagePlay_Status.Clear ? 30 : 10;
			Assert.Equal((int)Battle_Type.Guild_Battle, (int)fought["BattleType"]);
			// The opponent is Dana, a player of another guild.
			Assert.Equal(Named(play, "Dana").UserIdx, (int)fought["MatchUserID"]);
			Assert.Contains("state: Battle / Scene_Battle_PVP", battle);
			// the result: the guild's rank in the battle, its points and the player's, the points this fight gave
			Assert.Contains("List_Obj_RootView_5/List_Text_Datas_0: 1", battle);
			Assert.Contains("List_Obj_RootView_5/List_Text_Datas_1: " + TranslateMessage.Format(Message_Translate.표시_기여점수, points, points), battle);
			Assert.Contains("List_Obj_RootView_5/List_Text_Datas_2: " + points, battle);

			// Four more fights later no play is left: five more for 50 gems.
			Row(dawnguard, tester)["battle"]["plays"] = 5;
			play.Restart();
			play.Run(LogIn);
			string spent = play.Run(openBattle);
			Assert.Contains("Control_GuildBattle/Text_GuildRanking: " + TranslateMessage.Format(Message_Translate.표시_점령전순위, 1, points), spent);
			Assert.Contains("Control_GuildBattle/Text_MyPoint: " + TranslateMessage.Format(Message_Translate.표시_점령전점수, points), spent);
			Assert.Contains("Control_GuildBattle/Text_LeftPlayCount: 0 / 5", spent);
			string bought = play.Run("tap Control_GuildBattle/Btn_StartGame", "wait 0.5", "show", "tap Button_Yes", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Format(Message_Translate.알림_점령전플레이소진, 50, 0), bought);
			Assert.Contains("Control_GuildBattle/Text_LeftPlayCount: 5 / 5", bought);
			// Buying five plays took 50 of the 100 gems.
			Assert.Equal(100 - 50, tester.Int("Cash"));

			// The season is over: Dawnguard led the battle, its players take the first rank's medals.
			foreach (JObject g in play.Server.Store.Guilds.Values) g["battle"]["season"] = -1;
			play.Restart();
			play.Run(LogIn);
			play.Run(openBattle);
			string reward = play.Run("tap Control_GuildBattle/Btn_GetReward", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Format(Message_Translate.알림_점령전보상, 40), reward);
			Assert.Contains("Control_GuildBattle/Text_MyOrder: 40", reward);
			Assert.Contains("Control_GuildBattle/Text_LeftPlayCount: 5 / 5", reward);
			string rewards = play.Run("tap Button_Yes", "tap Control_GuildBattle/Btn_RewardView", "wait 0.5", "show");
			Assert.Contains("Control_GuildBattle/ScrollView_Reward/ItemPrefab 0/Reward/Text_Count: x40", rewards);
			Assert.DoesNotContain("exception:", screen + battle + spent + bought + reward + rewards);
		}

		[Fact]
		public void A_guild_skill_of_plain_attack_shows_as_a_value_and_the_battle_adds_that_value()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			play.Run(OpenGuild);
			// Levels of the four skills: skills 0 and 2 at level 1.
			Guild(play, "Dawnguard")["skill_levels"] = new JArray(1, 0, 1, 0);
			play.Run("tap " + GuildRow + "0/Btn_Action", "wait 0.5", "tap Button_Yes", "wait 1");
			string skills = play.Run("tap Control_GuildInfo/List_Buttons_3", "wait 0.5", "show");
			Assert.Contains("List_GuildSkill_Controls_0/Text_Skill_Value: +10", skills);
			// The first level of skill 2 shows as a percentage.
			Assert.Contains("List_GuildSkill_Controls_2/Text_Skill_Value: +0.5%", skills);

			play.Run("tap Btn_Back", "wait 1", "tap Menu_Game_Single", "wait 2", "tap Btn_World_0", "wait 1", "tap Toggle_Stage_00", "wait 1", "tap Btn_PlayGame");
			Assert.True(play.WaitFor(() => Manager_Stage.Instance != null && Manager_Stage.Instance.List_CheckHeroUnits.Count > 0));
			// Skill 0's +10 reaches each hero as ATK in its map buff.
			Assert.All(Manager_Stage.Instance.List_CheckHeroUnits, h => Assert.Equal(10, (int)h.BattleData.MapBuff_Stat.ATK));
		}
	}
}
