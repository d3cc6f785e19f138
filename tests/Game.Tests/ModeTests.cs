// Jobs 21-25: the single-player modes of the Game_Single menu (tower, boss raid, time attack, daily dungeon, colosseum) from their screens through the battle on auto to the result.
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class ModeTests
	{
		static readonly string[] LogIn = { "wait 15", "tap Btn_Next", "wait 10" };

		// The Game_Single menu, then the mode n of Set_Mode.
		static string[] OpenMode(int n)
		{
			return new[] { "tap Menu_Game_Single", "wait 2",
				"tap Btn_Mode_" + (n - 3), "wait 1" };
		}

		static Account Account(Play play) { return Named(play, "Tester"); }

		static JObject LastPlay(Play play) { return Account(play).StagePlays.Values.Last(); }

		// Runs the battle until the server has its result and the result panel has counted up.
		static string Battle(Play play, params string[] start)
		{
			string output = play.Run(start);
			Assert.True(play.WaitFor(() => Account(play).StagePlays.Count > 0 && (int)LastPlay(play)["PlayStatus"] != (int)StagePlay_Status.Start, 240f));
			// the result panel's buttons are on once it has counted up
			return output + play.Run("wait 12", "show");
		}

		[Fact]
		public void A_tower_floor_cleared_on_auto_gives_its_reward_and_opens_the_next_floor()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			string enter = play.Run(OpenMode(4)) + play.Run("tap Tower_Items_0/Btn_Tower", "wait 1", "show");
			Assert.Contains("Popup_Tower_Enter/Text_Title: " + TranslateMessage.Format(Message_Translate.Info_TowerFloor, 1), enter);
			Assert.Contains("Popup_Tower_Enter/Text_RewardCount: x100", enter);
			string screen = Battle(play, "tap Btn_PlayGame");

			Account a = Account(play);
			Assert.Equal((int)StagePlay_Status.Clear, (int)LastPlay(play)["PlayStatus"]);
			Assert.Equal((int)Battle_Type.Tower, (int)LastPlay(play)["BattleType"]);
			Assert.Contains("state: Battle / Scene_Battle_Tower", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 100", screen);
			Assert.Equal(1, a.MaxClearTower);
			Assert.Equal(1, Document.PlayingData.Max_Clear_Tower);
			Assert.Equal(5 - 1, a.Int("LeftTicket"));
			Assert.Equal(10000 + 100, a.Int("Gold"));
			Assert.DoesNotContain("exception:", screen);

			// back on the menu the first floor shows cleared and the second is open
			string tower = play.Run("tap List_Buttons_1", "wait 8") + play.Run(OpenMode(4)) + play.Run("show");
			Assert.Contains("Control_Tower/Tower_Items_1/Text_Floor: " + string.Format(TranslateMessage.Write(Message_Translate.표시_층), 2), tower);
		}

		static Account Named(Play play, string name) { return play.Server.Store.Accounts.Values.Single(x => x.Name == name); }

		[Fact]
		public void A_boss_raid_with_a_friends_team_beats_the_boss_and_rents_the_team()
		{
			// the raid makes a team of each four heroes it places: the player's, then the friend's
			using var play = new Play(server => { Play.Cleared(server); server.Store.Create("Mina").User["UserName"] = "Mina"; });
			play.Run(LogIn);
			Account tester = Named(play, "Tester"), mina = Named(play, "Mina");
			tester.FriendIds.Add(mina.UserIdx);
			mina.FriendIds.Add(tester.UserIdx);
			string boss = play.Run("tap Menu_Game_Single", "wait 2",
				"tap Btn_Boss_8100", "wait 1", "tap Btn_RaidFriend", "wait 1", "tap ScrollList_Friends/ItemPrefab 0/Btn_This", "wait 1", "show");
			Assert.Contains("Control_Boss/Boss_Info_Text_0: 숲의 거인", boss);
			Assert.Contains("Control_Boss/Team_Friends_0/Text_UserName: Mina", boss);
			// one friend's team: the raid asks before it goes on with it
			string screen = Battle(play, "tap Btn_RaidStart", "wait 1", "tap Button_Yes");

			JObject last = LastPlay(play);
			Assert.Equal((int)StagePlay_Status.Clear, (int)last["PlayStatus"]);
			Assert.Equal((int)Battle_Type.Boss_Raid, (int)last["BattleType"]);
			Assert.Equal(new[] { mina.UserIdx }, last["Rent_Friends"].Select(x => (int)x));
			Assert.True(tester.RentedUntil[mina.UserIdx] > System.DateTime.Now);
			Assert.Contains("state: Battle / Scene_Battle_00_00", screen);
			Assert.Contains("BossRaid_UI/UI_Team_01/01_Text_TeamName: Mina", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 500", screen);
			Assert.Equal(5 - 2, tester.Int("LeftTicket"));
			Assert.Equal(10000 + 500, tester.Int("Gold"));
			Assert.DoesNotContain(TranslateMessage.Write(Message_Translate.알림_메모리변조), screen);
			Assert.DoesNotContain("exception:", screen);
		}

		[Fact]
		public void A_boss_raid_lost_to_the_boss_ends_failed_without_rewards()
		{
			// the team alone goes on without a friend's team: the boss's hits end it; world 4 cleared opens its boss, the last
			using var play = new Play(server => { Play.Cleared(server); server.Store.Seed["account"]["user"]["Max_Clear_World"] = 5; });
			play.Run(LogIn);
			string screen = Battle(play, "tap Menu_Game_Single", "wait 2", "tap Btn_Boss_8500", "wait 1", "show", "tap Btn_RaidFriend", "wait 1", "tap Btn_RaidStart", "wait 1", "tap Button_Yes");

			Assert.Contains("Control_Boss/Boss_Info_Text_0: 유적의 거인", screen);
			Assert.Contains("state: Battle / Scene_Battle_04_00", screen);
			Assert.Equal(4, (int)LastPlay(play)["Stage_Index"]);
			Assert.Equal((int)StagePlay_Status.Fail, (int)LastPlay(play)["PlayStatus"]);
			Assert.Equal((int)Battle_Type.Boss_Raid, (int)LastPlay(play)["BattleType"]);
			Assert.All(Manager_Stage.Instance.List_CheckHeroUnits, h => Assert.True(h.IsDead));
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 0", screen);
			Assert.Equal(10000, Account(play).Int("Gold"));
			Assert.DoesNotContain("exception:", screen);
		}

		[Fact]
		public void A_boss_raid_without_a_friends_team_asks_before_it_starts()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			string screen = play.Run("tap Menu_Game_Single", "wait 2",
				"tap Btn_Boss_8100", "wait 1", "tap Btn_RaidFriend", "wait 1", "tap Btn_RaidStart", "wait 1", "show");
			Assert.Contains(TranslateMessage.Write(Message_Translate.질답_티켓부족_보스_용병단0_진행), screen);
			Assert.Empty(Account(play).StagePlays);
		}

		[Fact]
		public void A_time_attack_clear_is_timed_and_ranked()
		{
			using var play = new Play(Play.Cleared);
			play.Run(LogIn);
			string stages = play.Run(OpenMode(6)) + play.Run("show");
			Assert.Contains("Control_TimeAttack/Text_Title: 숲의 질주", stages);
			Assert.Contains("Control_TimeAttack/Text_BestRecord: " + TranslateMessage.Write(Message_Translate.표시_클리어기록없음), stages);
			string screen = Battle(play, "tap Btn_StartGame");

			Account a = Account(play);
			JObject last = LastPlay(play);
			Assert.Equal((int)StagePlay_Status.Clear, (int)last["PlayStatus"]);
			Assert.Equal((int)Battle_Type.Time_Attack, (int)last["BattleType"]);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 200", screen);
			int time = a.TimeAttackBest[0];
			Assert.Equal((int)last["Clear_Time"], time);
			Assert.Equal(5 - 1, a.Int("LeftTicket"));

			// the stage's ranking has the account first with its time
			string rank = play.Run("wait 4", "tap List_Buttons_1", "wait 8") + play.Run(OpenMode(6)) + play.Run("tap Btn_RankTab", "wait 1", "show");
			Assert.Contains("Control_TimeAttack/Text_BestRecord: " + Util.MiSecondToString(time), rank);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 0/Text_Name: Tester", rank);
			Assert.Contains("ScrollView_Ranking/ItemPrefab 0/Text_Point: " + Util.MiSecondToString(time), rank);
		}

		[Fact]
		public void The_daily_dungeon_of_the_day_spawns_its_waves_and_gives_the_levels_reward_once_a_play()
		{
			using var play = new Play(server => { Play.Cleared(server); server.Store.Seed["server_value"]["Max_DailyDungenPlay"] = 1; });
			play.Run(LogIn);
			string day = TranslateMessage.Format(Message_Translate.표시_요일던전요일, Util.Get_DayOfWeek(-1));
			string dungeon = play.Run(OpenMode(7)) + play.Run("show");
			Assert.Contains("Control_DailyDungeon/Text_Title: " + day, dungeon);
			Assert.Contains("Control_DailyDungeon/Text_LeftCount: 1/1", dungeon);
			Assert.Contains("Control_DailyDungeon/List_RewardCount_1: x600", dungeon);
			string screen = Battle(play, "tap Btn_StartGame");

			Account a = Account(play);
			JObject last = LastPlay(play);
			Assert.Equal((int)StagePlay_Status.Clear, (int)last["PlayStatus"]);
			Assert.Equal((int)Battle_Type.Daily_Dungeon, (int)last["BattleType"]);
			Assert.Equal((int)System.DateTime.Now.DayOfWeek, (int)last["Stage_Index"]);
			Assert.Contains("state: Battle / Scene_Battle_Daily", screen);
			Assert.Equal(3, (int)Manager_Stage.Instance.User_Monster_Kill_Count);   // two waves: two monsters, then one
			Assert.DoesNotContain("exception:", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 600", screen);
			Assert.Equal(10000 + 600, a.Int("Gold"));
			Assert.Equal(0, a.LeftDailyDungeonPlay);
			Assert.Equal(0, Document.PlayingData.Left_DailyDungeonPlay);
		}

		// A player's colosseum rank: one more than the players with more points (the earlier account first on a tie).
		static int Rank(Play play, Account x)
		{
			return 1 + play.Server.Store.Accounts.Values.Count(o => o.Int("PVP_Point") > x.Int("PVP_Point") || (o.Int("PVP_Point") == x.Int("PVP_Point") && o.UserIdx < x.UserIdx));
		}

		[Fact]
		public void A_colosseum_fight_against_another_players_team_moves_the_points_and_the_rank()
		{
			using var play = new Play(server =>
			{
				Play.Cleared(server);
				Account mina = server.Store.Create("Mina");
				mina.User["UserName"] = "Mina";
				mina.Set("PVP_Point", 5000);
			});
			play.Run(LogIn);
			Account a = Account(play);
			int users = play.Server.Store.Accounts.Count, rank = Rank(play, a);
			string arena = play.Run(OpenMode(3)) + play.Run("wait 1", "show");
			Assert.Contains("Control_PVP/Text_Ranking: " + TranslateMessage.Format(Message_Translate.표시_PVP_순위, rank, (float)rank / users), arena);
			Assert.Contains("Control_PVP/Text_RankPoint: 1,000", arena);
			Assert.Contains("List_ScrollViews_0/ItemPrefab 0/Text_Name: Mina", arena);
			Assert.Contains("List_ScrollViews_0/ItemPrefab 0/Text_Point: 5,000", arena);
			string screen = Battle(play, "tap Btn_StartGame") + play.Run("wait 4", "show");   // the result counts up three figures

			JObject last = LastPlay(play);
			Account match = play.Server.Store.ById((int)last["MatchUserID"]);
			Assert.Equal((int)Battle_Type.Colosseum, (int)last["BattleType"]);
			Assert.NotEqual(a, match);
			Assert.Contains("state: Battle / Scene_Battle_PVP", screen);
			Assert.Contains("Manager_BattleUI/List_UserNames_1: " + match.Name, screen);
			Assert.Equal(5 - 2, a.Int("LeftTicket"));
			bool won = (int)last["PlayStatus"] == (int)StagePlay_Status.Clear;
			Assert.Equal(won ? 1020 : 990, a.Int("PVP_Point"));
			Assert.Equal(Rank(play, a), a.Int("PVP_Rank"));
			Assert.Equal(won ? 1 : 0, a.Int("PVP_Win"));
			Assert.Equal(Document.PlayingData.UserDB.PVP_Point, a.Int("PVP_Point"));
			// the result shows the rank, the points and their change
			Assert.Contains("List_Obj_RootView_0/List_Text_Datas_0: " + string.Format("{0:#,###,##0}", a.Int("PVP_Rank")), screen);
			Assert.Contains("List_Obj_RootView_0/List_Text_Datas_1: " + string.Format("{0:#,###,##0}", a.Int("PVP_Point")), screen);
			Assert.Contains("List_Obj_RootView_0/List_Text_Datas_2: " + (won ? 20 : -10), screen);
		}

		[Fact]
		public void A_lost_colosseum_fight_is_retried_only_with_the_tickets_it_costs()
		{
			// one fight's tickets, none charged while the test runs; the only other player's team far stronger
			using var play = new Play(server =>
			{
				Play.Cleared(server);
				server.Store.Seed["account"]["user"]["LeftTicket"] = 2;
				server.Store.Seed["server_value"]["Charge_Ticket_Time"] = 100000;
				Account mina = server.Store.Create("Mina");
				mina.User["UserName"] = "Mina";
				foreach (JObject h in mina.Heroes.Values) h["Hero_Level"] = 60;
			});
			play.Run(LogIn);
			Battle(play, OpenMode(3).Concat(new[] { "wait 1", "tap Btn_StartGame" }).ToArray());
			Assert.Equal((int)StagePlay_Status.Fail, (int)LastPlay(play)["PlayStatus"]);

			string screen = play.Run("tap List_Buttons_0", "wait 1", "show");
			Assert.Contains(TranslateMessage.Write(Message_Translate.Alert_Colo_NotEnoughTicket_Main), screen);
			Assert.DoesNotContain("exception:", screen);
			Assert.Single(Account(play).StagePlays);
		}

		[Fact]
		public void A_tower_floor_without_a_ticket_stays_closed_and_offers_the_shop()
		{
			using var play = new Play(server =>
			{
				Play.Cleared(server);
				server.Store.Seed["account"]["user"]["LeftTicket"] = 0;
				server.Store.Seed["server_value"]["Charge_Ticket_Time"] = 100000;
			});
			play.Run(LogIn);
			string screen = play.Run(OpenMode(4)) + play.Run("tap Tower_Items_0/Btn_Tower", "wait 1", "tap Btn_PlayGame", "wait 2", "show");
			Assert.Contains(TranslateMessage.Write(Message_Translate.질답_티켓부족_상점), screen);
			Assert.Empty(Account(play).StagePlays);
			Assert.Equal(0, Account(play).MaxClearTower);
		}
	}
}
