// Jobs 6-9, heroes: recruit (free, re-roll, ten at once), force, special force and decompose, combine;
// and the mistakes the game checks (too few gems, a full hero inventory, too little gold to combine).
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class HeroTests
	{
		// The seed account's purse, and heroes beside its team of three (Hero_Index, level, force count).
		static Play NewPlay(int gold = 100000, int cash = 3000, int heroSlots = 50, params int[][] heroes)
		{
			// Each heroes entry is read as h[0], h[1] and h[2], so it needs three numbers. With no
			// entries the seed keeps only its own heroes.
			return new Play(server =>
			{
				// The purse and slots are written after Play.Cleared, so these are the last values
				// put in the seed.
				Play.Cleared(server);
				JToken account = server.Store.Seed["account"];
				account["user"]["Gold"] = gold;
				account["user"]["Cash"] = account["user"]["FreeCash"] = cash;
				account["user"]["ChargedCash"] = 0;
				account["user"]["Default_HeroInventorySize"] = heroSlots;
				foreach (int[] h in heroes)
					((JArray)account["heroes"]).Add(new JObject { ["Hero_Index"] = h[0], ["Hero_Level"] = h[1], ["TotalExp"] = 0, ["Force_Count"] = h[2] });
			});
		}

		/// <summary>
		/// Logs in, opens the given main-menu entry and returns what the screen then shows.
		/// </summary>
		static string Login(Play play, MainMenu_Menu menu)
		{
			return play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Menu_" + menu, "wait 2", "show");
		}

		/// <summary>
		/// Single fails as soon as the store holds a second account.
		/// </summary>
		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		static string Name(JObject hero) { return Document.Get_HashText_Name(Document.Data.Get_UnitData((int)hero["Hero_Index"])); }

		/// <summary>
		/// Compares by ID, so before must be taken before the step being checked. Heroes removed
		/// since then are never counted.
		/// </summary>
		static List<JObject> NewHeroes(Play play, ICollection<int> before) { return Account(play).Heroes.Values.Where(h => !before.Contains((int)h["ID"])).ToList(); }

		// The row of the main menu's hero list that shows this hero.
		static string Row(int heroId) { return string.Format("partyview_item_{0:000}", UIControl_PartyView_Scroll.Instance.List_Heroes.FindIndex(h => h.ID == heroId)); }

		// The heroes added beside the seed's, in order.
		static List<int> Added(Play play, int count) { return Account(play).Heroes.Keys.Skip(Account(play).Heroes.Count - count).ToList(); }

		[Fact]
		public void The_free_recruit_then_a_re_roll_and_ten_at_once_bring_new_heroes_for_their_gems()
		{
			using var play = NewPlay();
			Assert.Contains("List_ShopItems_0/Text_Title: Premium hero", Login(play, MainMenu_Menu.ShopHero));
			var start = Account(play).Heroes.Keys.ToList();
			int n = start.Count;

			// The premium recruit is free until its 48-hour timer runs.
			string free = play.Run("tap List_ShopItems_0/Btn_Buy", "wait 1", "tap Button_Yes", "wait 3", "show");
			// Exactly one hero comes from the free recruit.
			JObject hero = NewHeroes(play, start).Single();
			Assert.Contains("Text_Decription: " + TranslateMessage.Format(Message_Translate.Info_GetHero_Success, Name(hero)), free);
			// The free recruit leaves the 3,000 gems untouched.
			Assert.Contains("Text_Cash: 3,000", free);
			// The timer counts down from 48:00, so just after the recruit it shows 47:59.
			Assert.Contains("SlotIcon/Buy/1009/time: 47:59", free);

			// Again from the result: a repeat costs 85 % of 150.
			string again = play.Run("tap Btn_Regacha", "wait 3", "show");
			// 85 % of 150 is 127.5. The drop from 3,000 to 2,873 is 127.
			Assert.Contains("Text_Cash: 2,873", again);
			// n + 2 is the free hero plus the re-rolled one.
			Assert.Equal(n + 2, Account(play).Heroes.Count);

			string ten = play.Run("tap Btn_Close", "tap SlotIcon/Buy", "wait 1", "tap Button_Yes", "wait 3", "show");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_10회용병뽑기_성공), ten);
			// Ten at once cost 2,873 - 1,623 = 1,250 gems.
			Assert.Contains("Text_Cash: 1,623", ten);
			Assert.Equal(n + 12, Account(play).Heroes.Count);
			Assert.Equal(10, Enumerable.Range(0, 10).Count(i => ten.Contains("HeroPos_" + i + "/Text_HeroName: ")));
			Assert.Equal(1623, Account(play).Int("Cash"));
			Assert.All(NewHeroes(play, start), h => Assert.True(Document.Data.Get_UnitData((int)h["Hero_Index"]).Grade >= 2));   // the premium pool: grades 2-6

			// The ten are opened, and only then closed.
			Assert.False(UnityEngine.Object.FindObjectOfType<UIPopup_Contents_Get_Hero10>().Btn_Close.activeInHierarchy);
			// The close button stays hidden until Btn_OpenHero has shown the ten.
			Assert.Contains("popup: GetHero10", play.Run("tap Btn_OpenHero", "wait 1", "show"));
			string closed = play.Run("tap Btn_Close", "wait 1", "show");
			Assert.DoesNotContain("popup: GetHero10", closed);
			Assert.Contains("popup: ShopHero", closed);
		}

		[Fact]
		public void Ten_recruits_dearer_than_the_gems_held_offer_the_gem_shop_and_cost_nothing()
		{
			// 100 gems is under the 150 the message names, so neither the gems nor the heroes
			// change.
			using var play = NewPlay(cash: 100);
			Login(play, MainMenu_Menu.ShopHero);
			int n = Account(play).Heroes.Count;

			string screen = play.Run("tap SlotIcon/Free", "wait 1", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Format(Message_Translate.YesNo_GetHero_NotEnoughGem_Charge, 150), screen);
			Assert.Equal(100, Account(play).Int("Cash"));
			Assert.Equal(n, Account(play).Heroes.Count);
		}

		[Fact]
		public void A_full_hero_inventory_offers_more_slots_instead_of_a_recruit()
		{
			// With a cap of 4 slots, the shop offers to expand instead of recruiting.
			using var play = NewPlay(heroSlots: 4);
			Login(play, MainMenu_Menu.ShopHero);
			int n = Account(play).Heroes.Count;

			string screen = play.Run("tap List_ShopItems_0/Btn_Buy", "wait 1", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand), screen);
			Assert.Equal(n, Account(play).Heroes.Count);
		}

		[Fact]
		public void Forcing_a_team_hero_with_a_hero_of_its_grade_raises_its_force_for_the_tables_gold()
		{
			// Hero_Index 0 at level 1 with no force is the material. The target is the account's
			// first hero.
			using var play = NewPlay(gold: 10000, heroes: new[] { new[] { 0, 1, 0 } });
			Login(play, MainMenu_Menu.Party);
			int target = Account(play).Heroes.Keys.First(), material = Added(play, 1)[0];

			play.Run("tap Hero_SprBG_0", "wait 2", "tap List_ControlButtons_1", "wait 2");
			string force = play.Run("tap " + Row(material), "wait 1", "show");
			Assert.Contains("Text_ForceChance: 100%", force);
			// At 100 % the force always succeeds: 10,000 - 500 leaves 9,500.
			Assert.Contains("Text_Cost_Gold: 500", force);

			string screen = play.Run("tap Button_Action", "wait 3", "show");

			Assert.Contains("Popup_008_PopupContents_GetHero(Clone)/Text_Title: " + TranslateMessage.Format(Message_Translate.Info_Force_Success, 1), screen);
			Assert.Contains("Text_Gold: 9,500", screen);
			Assert.Equal(1, (int)Account(play).Heroes[target]["Force_Count"]);
			// The force uses up the material hero.
			Assert.False(Account(play).Heroes.ContainsKey(material));
		}

		[Fact]
		public void A_grade_six_hero_gets_a_special_force_then_is_decomposed_into_two_heroes()
		{
			// Hero 403 at level 30 with force 7 is the target. Hero 0 is the special force's
			// material.
			using var play = NewPlay(heroes: new[] { new[] { 403, 30, 7 }, new[] { 0, 1, 0 } });
			Login(play, MainMenu_Menu.Party);
			int target = Added(play, 2)[0], material = Added(play, 2)[1];
			// start is taken after both are seeded, so only the heroes the decompose makes count
			// as new.
			var start = Account(play).Heroes.Keys.ToList();

			play.Run("tap " + Row(target), "wait 2", "tap Button_Special", "wait 2");
			string special = play.Run("tap " + Row(material), "wait 1", "tap Button_Force", "wait 3", "show");
			Assert.Contains("Text_Title: " + string.Format(TranslateMessage.Write(Message_Translate.표시_특별수련_성공), 1), special);
			// The special force costs 100,000 - 90,000 = 10,000 gold. The decompose then takes
			// 50,000 more, leaving 40,000.
			Assert.Contains("Text_Gold: 90,000", special);
			Assert.Equal(1, (int)Account(play).Heroes[target]["Special_Force_Count"]);

			string screen = play.Run("tap Btn_Close", "wait 1", "tap Tab_Recruit", "wait 1",
				"tap Button_Recruit", "wait 1", "tap Btn_Close", "wait 3", "show");

			List<JObject> made = NewHeroes(play, start);
			Assert.Equal(2, made.Count);
			Assert.All(made, h => Assert.Equal(5, Document.Data.Get_UnitData((int)h["Hero_Index"]).Grade));
			Assert.Contains("UnitRecruitResult(Clone)/UI_Labels_0: " + Name(made[0]), screen);
			Assert.Contains("Text_Gold: 40,000", screen);
			// The decomposed hero leaves the account.
			Assert.False(Account(play).Heroes.ContainsKey(target));
		}

		[Fact]
		public void Two_forced_heroes_of_a_grade_combine_into_one_of_the_next_grade_for_gold()
		{
			// Two level-30 heroes with force 2 each. The hero they make is checked to be grade 2.
			using var play = NewPlay(heroes: new[] { new[] { 420, 30, 2 }, new[] { 430, 30, 2 } });
			Assert.Contains("Text_Description: " + TranslateMessage.Write(Message_Translate.알림_합성조건), Login(play, MainMenu_Menu.UpgradeHero));
			var start = Account(play).Heroes.Keys.ToList();
			List<int> pair = Added(play, 2);

			string screen = play.Run("tap " + Row(pair[0]), "wait 0.5", "tap " + Row(pair[1]), "wait 0.5",
				"tap Btn_Combine", "wait 3", "show");

			JObject made = NewHeroes(play, start).Single();
			Assert.Equal(2, Document.Data.Get_UnitData((int)made["Hero_Index"]).Grade);
			Assert.Contains("Text_Title: " + TranslateMessage.Write(Message_Translate.Info_Combine), screen);
			Assert.Contains("Text_Decription: " + TranslateMessage.Format(Message_Translate.Info_GetHero_Success, Name(made)), screen);
			// The combine costs 100,000 - 98,500 = 1,500 gold.
			Assert.Contains("Text_Gold: 98,500", screen);
			// Two heroes go and one comes, so the count is one lower than start.
			Assert.Equal(start.Count - 1, Account(play).Heroes.Count);
			Assert.DoesNotContain(pair[0], Account(play).Heroes.Keys);
		}

		[Fact]
		public void Combining_without_the_gold_shows_the_games_message_and_keeps_both_heroes()
		{
			// 1,000 gold is under the 1,500 the combine costs in the test above.
			using var play = NewPlay(gold: 1000, heroes: new[] { new[] { 420, 30, 2 }, new[] { 430, 30, 2 } });
			Login(play, MainMenu_Menu.UpgradeHero);
			int n = Account(play).Heroes.Count;
			List<int> pair = Added(play, 2);

			string screen = play.Run("tap " + Row(pair[0]), "wait 0.5", "tap " + Row(pair[1]), "wait 0.5",
				"tap Btn_Combine", "wait 1", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_Combine_NotEnoughGold), screen);
			Assert.Equal(n, Account(play).Heroes.Count);
			Assert.Equal(1000, Account(play).Int("Gold"));
		}
	}
}
