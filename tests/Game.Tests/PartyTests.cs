// Jobs 4 and 5: the party (a hero into a team slot, the active team), hero info and dismissing a hero.
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class PartyTests
	{
		/// <summary>
		/// Starts the game, passes the title with Btn_Next and waits until the main menu is up.
		/// </summary>
		static readonly string[] LogIn = { "wait 15", "tap Btn_Next", "wait 10" };
		static readonly string OpenParty = "tap Menu_Party";

		// Five heroes (rows partyview_item_000..004 in this order): team A holds the first three and the fifth,
		// team B the same in another order, team C all but the fourth; the fourth is in no team.
		static void Heroes(Server server)
		{
			JToken account = server.Store.Seed["account"];
			// Hero_Level 1 is what the info screen below shows as "Lv.1", and the Hero_Index order
			// sets which row each hero gets.
			account["heroes"] = new JArray(new[] { 420, 430, 440, 450, 400 }.Select(i => new JObject { ["Hero_Index"] = i, ["Hero_Level"] = 1, ["TotalExp"] = 0 }));
			account["teams"] = JArray.Parse("[{'TeamName':'A','heroidlist':[0,1,2,4]},{'TeamName':'B','heroidlist':[2,1,0,4]},{'TeamName':'C','heroidlist':[4,1,2,0]}]");
			account["current_team"] = 0;
			// The dismiss test adds the 400 price to this: 10,000 + 400 = 10,400.
			account["user"]["Gold"] = 10000;
		}

		/// <summary>
		/// Single throws unless the store holds exactly one account, so every test here runs with
		/// one logged-in account.
		/// </summary>
		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		/// <summary>
		/// n counts teams in the order Teams enumerates them, which the tests take to be the seeded
		/// order A, B, C.
		/// </summary>
		static int[] Team(Account a, int n) { return a.Teams.Values.ElementAt(n)["heroidlist"].Select(x => (int)x).ToArray(); }

		[Fact]
		public void A_hero_placed_into_a_slot_and_another_team_chosen_change_the_stored_teams()
		{
			using var play = new Play(Heroes);
			play.Run(LogIn);
			// ids[i] is taken to be the i-th seeded hero, so Heroes must enumerate in seeded
			// order.
			int[] ids = Account(play).Heroes.Keys.ToArray();

			// The fourth hero, in no team, is placed over slot 3, which holds the fifth hero in
			// team A.
			string party = play.Run(OpenParty, "wait 2", "tap partyview_item_003", "wait 1", "tap List_ControlButtons_0", "wait 1",
				"tap Hero_SprBG_3", "wait 2", "show");
			Assert.Contains("Hero_Infomations_3/Text_Name: 쌍검사", party);
			// The fifth hero (seeded position 4) has left team A, so a placed hero replaces the
			// slot's hero.
			Assert.Equal(new[] { ids[0], ids[1], ids[2], ids[3] }, Team(Account(play), 0));

			// List_Button_Team_1 counts from zero, so it is the second team, shown with label "2".
			string stage = play.Run("tap Btn_Close", "wait 1", "tap Menu_Game_Single", "wait 2",
				"tap Btn_World_0", "wait 2", "tap Toggle_Stage_00", "wait 1",
				"tap Btn_Team", "wait 1", "tap List_Button_Team_1",
				"tap Btn_SetTeam", "wait 2", "show");
			Assert.Contains("Control_SelectTeam/Btn_Team/Label: 2", stage);
			Assert.Equal((int)Account(play).Teams.Values.ElementAt(1)["ID"], Account(play).Int("Current_HeroTeamID"));

			// Team B lists positions 2, 1, 0, 4, so the party now shows the third hero in slot 0
			// and the first hero in slot 2.
			party = play.Run("tap Btn_BackStep", "tap Btn_BackStep", "wait 1", OpenParty, "wait 2", "show");
			Assert.Contains("Hero_Infomations_0/Text_Name: 치유사", party);
			Assert.Contains("Hero_Infomations_2/Text_Name: 방패병", party);
			Assert.DoesNotContain("exception:", party + stage);
		}

		[Fact]
		public void The_party_of_a_team_with_an_empty_slot_shows_its_heroes()
		{
			using var play = new Play(server =>
			{
				Heroes(server);
				// -1 marks slot 1 as empty, and team B is made the active team.
				server.Store.Seed["account"]["teams"][1]["heroidlist"] = new JArray(2, -1, 0, 4);
				server.Store.Seed["account"]["current_team"] = 1;
			});
			play.Run(LogIn);

			string party = play.Run(OpenParty, "wait 2", "show");
			// Slot 2 still shows the first hero, so an empty slot does not shift the slots after
			// it.
			Assert.Contains("Hero_Infomations_2/Text_Name: 방패병", party);
			Assert.DoesNotContain("exception:", party);
		}

		[Fact]
		public void A_hero_put_on_its_own_slot_is_only_unselected()
		{
			using var play = new Play(Heroes);
			play.Run(LogIn);
			int[] before = Team(Account(play), 0);

			// The second hero already sits in team A slot 1, and it is put back onto that same
			// slot.
			string screen = play.Run(OpenParty, "wait 2", "tap partyview_item_001", "wait 1", "tap List_ControlButtons_0", "wait 1",
				"tap Hero_SprBG_1", "wait 1", "show");
			Assert.Contains("Popup_013_PopupContents_Party(Clone)/Label_Title: " + TranslateMessage.Write(Message_Translate.Info_HeroInfo), screen);
			Assert.Equal(before, Team(Account(play), 0));
		}

		[Fact]
		public void A_dismissed_heros_info_shows_its_stats_and_its_price_is_paid_in_gold()
		{
			using var play = new Play(Heroes);
			play.Run(LogIn);

			// The fourth hero is in no team, so the dismiss test may go through.
			string screen = play.Run(OpenParty, "wait 2", "tap partyview_item_003", "wait 1", "show");
			Assert.Contains("popup: UnitInfo", screen);
			Assert.Contains("Text_LevelName: [FFCC00]Lv.1 [FFFFFF]쌍검사", screen);
			Assert.Contains("Text_ATK: 87", screen);

			screen = play.Run("tap List_ControlButtons_2", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Format(Message_Translate.YesNo_DismissHero, "쌍검사", 400), screen);

			screen = play.Run("tap Button_Yes", "wait 2", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_Dismiss_Success), screen);
			Assert.Contains("Text_Gold: 10,400", screen);
			// Only four rows are left, so the last row index is 003.
			Assert.DoesNotContain("partyview_item_004", screen);
			Assert.Equal(10400, Account(play).Int("Gold"));
			Assert.Equal(4, Account(play).Heroes.Count);
		}

		[Fact]
		public void A_hero_in_a_team_is_not_dismissed()
		{
			using var play = new Play(Heroes);
			play.Run(LogIn);

			// The first hero is in team A, so the dismiss is refused and neither Heroes nor Gold
			// change.
			string screen = play.Run(OpenParty, "wait 2", "tap partyview_item_000", "wait 1", "tap List_ControlButtons_2", "wait 1", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_Dismiss_Fail_Party), screen);
			Assert.Equal(5, Account(play).Heroes.Count);
			Assert.Equal(10000, Account(play).Int("Gold"));
		}
	}
}
