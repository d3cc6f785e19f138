// Job 20: a single-player stage from the world map through the battle on auto to the result; the battle rules it rests on.
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		static readonly string[] LogIn = { "wait 15", "tap Btn_Next", "wait 10" };

		// World 0 on the world map, its first stage (or the one given) chosen.
		static string[] ChooseStage(int stage = 0)
		{
			return new[] { "tap Menu_Game_Single", "wait 2",
				"tap Btn_World_0", "wait 1", string.Format("tap Toggle_Stage_{0:00}", stage), "wait 1" };
		}

		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		static JObject LastPlay(Play play) { return Account(play).StagePlays.Values.Last(); }

		// Runs the battle until the server has its result and the result panel has counted up.
		static string Battle(Play play)
		{
			string output = play.Run("tap Btn_PlayGame");
			Assert.True(play.WaitFor(() => Account(play).StagePlays.Count > 0 && (int)LastPlay(play)["PlayStatus"] != (int)StagePlay_Status.Start, 240f));
			// the result panel's buttons are on once it has counted up
			return output + play.Run("wait 12", "show");
		}

		[Fact]
		public void A_stage_played_on_auto_ends_cleared_with_the_rewards_shown_and_held()
		{
			using var play = new Play();
			play.Run(LogIn);
			int items = Account(play).Items.Count;
			string screen = play.Run(ChooseStage()) + Battle(play);

			Account a = Account(play);
			JObject last = LastPlay(play);
			Assert.Equal((int)StagePlay_Status.Clear, (int)last["PlayStatus"]);
			Assert.Contains("state: Battle / Scene_Battle_00_00", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Exp: 10", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 100", screen);
			Assert.Contains("List_ResultUnits_0/ControlUI_Unit/Text_Name: 방패병", screen);
			// the replay and next-stage buttons show those stages' energy costs
			Assert.Contains("ControlUI_Result_Battle/Text_Cost_Left: 3", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Cost_Right: " + Document.Data.Find_Stage(0, 0, 1).Payment_Cost, screen);
			Assert.Equal(10000 + 100, a.Int("Gold"));
			Assert.Equal(30 - 3, a.Int("LeftEnergy"));
			Assert.Equal(0, a.Int("Max_Clear_Stage"));
			int[] team = last["Play_HeroIDs"].Select(x => (int)x).Where(x => x > 0).ToArray();
			Assert.Equal(4, team.Length);
			Assert.All(team, id => Assert.Equal(10, (int)a.Heroes[id]["TotalExp"]));
			Assert.Equal(items + (int)last["Reward_Count"], a.Items.Count);
			Assert.DoesNotContain("exception:", screen);

			// the next stage starts from the result panel; the world map is back from its battle
			string next = play.Run("tap List_Buttons_2", "wait 6", "show");
			Assert.Contains("Manager_Stage/Text_MapInfo: 고요한 숲-2", next);
			Assert.Equal(1, (int)LastPlay(play)["Stage_Index"]);
			string map = play.Run("tap 02_Button_MainMenu", "tap Btn_WorldMap", "tap Button_Yes", "wait 8", "show");
			Assert.Contains("state: MainMenu / Scene_MainMenu", map);
			Assert.Contains("UI Root/Game_Single/Text_Title: " + TranslateMessage.Write(Message_Translate.표시_월드맵), map);
			// leaving in the middle of a battle reports it lost
			Assert.Equal((int)StagePlay_Status.Fail, (int)LastPlay(play)["PlayStatus"]);
		}

		[Fact]
		public void Back_from_a_battle_no_event_shop_opens_once_the_login_s_one_was_closed()
		{
			using var play = new Play();
			// the login's event shop closed: its notices go, the news stays
			play.Run(LogIn.Concat(new[] { "tap Btn_Close", "wait 1", "tap Btn_Close", "wait 2", "tap Btn_Close", "wait 1", "tap Button_Yes" }).ToArray());
			string menu = play.Run(ChooseStage()) + Battle(play) + play.Run("tap List_Buttons_1", "wait 10", "show");
			Assert.Contains("popup: Calendar", menu);
			Assert.DoesNotContain("popup: EventShop", menu);
		}

		[Fact]
		public void Clearing_the_stage_that_opens_the_promotion_hall_shows_it_on_the_next_main_menu()
		{
			// stages 0-3 cleared; no notices to show first
			using var play = new Play(server =>
			{
				server.Store.Seed["account"]["user"]["Max_Clear_Stage"] = 3;
				server.Store.Seed["notices"] = new JObject();
				server.Store.Seed["new_notices"] = new JObject();
			});
			play.Run(LogIn);
			string menu = play.Run(ChooseStage(4)) + Battle(play) + play.Run("tap List_Buttons_1", "wait 8", "show");
			Assert.Contains("popup: OpenContents", menu);
			Assert.Equal(4, Account(play).Int("Max_Clear_Stage"));
			Assert.Equal((int)OpenPopup_Type.Upgrade, Document.PlayingData.HasOpenPopup);
		}

		[Fact]
		public void A_level_one_team_loses_the_first_hard_stage_and_the_result_shows_the_failure_without_rewards()
		{
			// the progress that clearing world 5 gives: Hard open at its first world; the team still at level 1
			using var play = new Play(server => server.Store.Seed["account"]["user"]["Max_Leveling"] = 1);
			play.Run(LogIn);
			string screen = play.Run("tap Menu_Game_Single", "wait 2", "tap Toggle_Leveling_1", "wait 1",
				"tap Btn_World_0", "wait 1", "tap Toggle_Stage_00", "wait 1") + Battle(play);

			Account a = Account(play);
			Assert.Equal((int)StagePlay_Status.Fail, (int)LastPlay(play)["PlayStatus"]);
			Assert.Equal((int)Stage_Level.Hard, (int)LastPlay(play)["Leveling"]);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Exp: 0", screen);
			Assert.Contains("ControlUI_Result_Battle/Text_Reward_Gold: 0", screen);
			Assert.Equal(10000, a.Int("Gold"));
			Assert.Equal(30 - 3, a.Int("LeftEnergy"));
			Assert.Equal(-1, a.Int("Max_Clear_Stage"));
			Assert.All(a.Heroes.Values, h => Assert.Equal(0, (int)h["TotalExp"]));
		}

		[Fact]
		public void A_hero_whose_target_died_mid_swing_goes_back_to_idle_and_fights_on()
		{
			using var play = new Play();
			play.Run(LogIn);
			play.Run(ChooseStage());
			play.Run("tap Btn_PlayGame");
			// each hero's half-seconds in a row in Attack with its target gone: a clip lasts one second
			var stuck = new System.Collections.Generic.Dictionary<Unit, int>();
			Assert.True(play.WaitFor(() =>
			{
				foreach (Unit h in Manager_Stage.Instance != null ? Manager_Stage.Instance.List_CheckHeroUnits : new System.Collections.Generic.List<Unit>())
					stuck[h] = h.Current_State == Unit_State.Attack && (h.Target_Enemy == null || h.Target_Enemy.IsDead) ? stuck.GetValueOrDefault(h) + 1 : 0;
				Assert.All(stuck.Values, n => Assert.True(n < 6));
				return Account(play).StagePlays.Count > 0 && (int)LastPlay(play)["PlayStatus"] != (int)StagePlay_Status.Start;
			}, 240f));
			Assert.Equal((int)StagePlay_Status.Clear, (int)LastPlay(play)["PlayStatus"]);
		}

		[Fact]
		public void A_skill_tapped_in_battle_is_used_and_its_cool_time_counts()
		{
			using var play = new Play();
			play.Run(LogIn);
			play.Run(ChooseStage());
			play.Run("tap Btn_PlayGame");
			Assert.True(play.WaitFor(() => Manager_Stage.Instance != null && Manager_Stage.Instance.IsStart, 60f));
			// the first skill is the player's own: the heroes' AI never uses it
			string before = play.Run("wait 1", "show");
			string after = play.Run("tap Button_skill_00", "wait 1", "show");

			Assert.DoesNotContain("Object_GameSkill_TypeUI_0/Text_cooltime_00: ", before);
			Assert.Contains("Object_GameSkill_TypeUI_0/Text_cooltime_00: ", after);
			Assert.True(Manager_Stage.Instance.List_CheckHeroUnits[0].BattleData.List_Skill_CoolTime[0] > 0f);
			Assert.DoesNotContain("exception:", after);
		}

		[Fact]
		public void Attacks_take_hit_points_a_unit_at_none_dies_and_the_kills_go_to_the_server()
		{
			using var play = new Play();
			play.Run(LogIn);
			play.Run(ChooseStage());
			play.Run("tap Btn_PlayGame");
			Unit first = null;
			Assert.True(play.WaitFor(() => (first = Object.FindObjectsOfType<Unit_Enemy>().FirstOrDefault(u => u.IsDead)) != null, 120f));

			Assert.True(first.BattleData.HP <= 0);
			Assert.True(Manager_Stage.Instance.List_CheckHeroUnits.Sum(h => (int)h.BattleData.Total_Damage) >= first.BattleData.MaxHP);
			Assert.Equal(1, (int)Manager_Stage.Instance.User_Monster_Kill_Count);

			// the last kill clears the stage and the server gets every kill
			Assert.True(play.WaitFor(() => Account(play).StagePlays.Count > 0 && (int)LastPlay(play)["PlayStatus"] == (int)StagePlay_Status.Clear, 180f));
			Assert.All(Object.FindObjectsOfType<Unit_Enemy>(), u => Assert.True(u.IsDead));
			Assert.Equal(4, (int)Manager_Stage.Instance.User_Monster_Kill_Count);
		}

		[Fact]
		public void Too_little_energy_or_a_full_hero_inventory_keeps_the_stage_closed_with_the_games_message()
		{
			using (var play = new Play(server =>
			{
				server.Store.Seed["account"]["user"]["LeftEnergy"] = 2;
				server.Store.Seed["server_value"]["Charge_Energy_Time"] = 100000;
			}))
			{
				play.Run(LogIn);
				string screen = play.Run(ChooseStage()) + play.Run("tap Btn_PlayGame", "wait 2", "show");
				Assert.Contains(TranslateMessage.Write(Message_Translate.경고_에너지부족_상점), screen);
				Assert.Empty(Account(play).StagePlays);
			}
			// three heroes and room for four: one more would fill it
			using (var play = new Play(server => server.Store.Seed["account"]["user"]["Default_HeroInventorySize"] = 4))
			{
				play.Run(LogIn);
				string screen = play.Run(ChooseStage()) + play.Run("tap Btn_PlayGame", "wait 2", "show");
				Assert.Contains(TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand), screen);
				Assert.Empty(Account(play).StagePlays);
				Assert.Contains("state: MainMenu / Scene_MainMenu", screen);
			}
		}
	}
}
