// Jobs 10-12, equipment from a hero's info (main menu → party → a hero): equip and take off an item,
// sell one item or every item of a grade, upgrade an item by feeding it another; and the mistakes the
// game checks (an equipped item has no sell button, a material of another grade is refused).
// The seed account: two swords and a ring of grade 1 in the bag, grade-2 armour on the first hero.
// An item's detail pages are made around the tapped item, whose page the view centres: the buttons
// a tap reaches are that page's.
using System.Linq;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
	public class ItemTests
	{
		const string Equip = "tap Button_Equip", Sell = "tap Button_Sell", Upgrade = "tap Button_Force";
		const string Weapons = "tap Filter_Weapon", Rings = "tap Filter_Ring";
		const string Slot0 = "tap Control_EquipItemList/Grid/ScrollItem_Item_00", Slot1 = "tap Control_EquipItemList/Grid/ScrollItem_Item_01";
		const string Hero = "Control_HeroListView/Table/Hero_TeamItem_000/";

		// Main menu → Party → the first hero's info.
		static string OpenHero(Play play)
		{
			return play.Run("wait 15", "tap Btn_Next", "wait 10",
				"tap Menu_Party", "wait 1", "tap partyview_item_000", "wait 1", "show");
		}

		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		static JObject[] Items(Play play, int itemIndex) { return Account(play).Items.Values.Where(i => (int)i["Item_Index"] == itemIndex).ToArray(); }

		const int Sword = 0, Armour = 2, Ring = 5;

		[Fact]
		public void An_item_put_on_a_hero_adds_its_option_to_the_stats_and_a_worn_items_page_takes_it_off()
		{
			using var play = new Play();
			string screen = OpenHero(play);
			Assert.Contains(Hero + "Text_ATK: 53\n", screen.Replace("\r", ""));
			Assert.Contains(Hero + "Text_DEF: 37 [00FF00]+10", screen);

			screen = play.Run(Weapons, "wait 1", Slot1, "wait 1", Equip, "wait 1", "tap Button_Yes", "wait 2", "show");

			Assert.Contains(Hero + "List_Equiped_0/Text_ItemName: 검", screen);
			Assert.Contains(Hero + "Text_ATK: 53 [00FF00]+10", screen);
			int heroId = Account(play).Heroes.Keys.First();
			JObject worn = Items(play, Sword).Single(i => (int)i["HeroID"] == heroId);
			Assert.Equal(0, (int)worn["Equiped_Index"]);

			// The armour in the hero's second slot: its page's equip button, labelled release, takes it off.
			screen = play.Run("tap " + Hero + "List_Equiped_1", "wait 1", Equip, "wait 2", "show");

			Assert.Contains(Hero + "Text_DEF: 37\n", screen.Replace("\r", ""));
			Assert.Equal(-1, (int)Items(play, Armour).Single()["HeroID"]);
		}

		[Fact]
		public void Selling_pays_the_grades_price_for_one_item_or_for_every_free_item_of_the_grade()
		{
			using var play = new Play(server => server.Store.Seed["account"]["user"]["Gold"] = 10000);
			OpenHero(play);

			// the list's first item (of a sword, a sword and a ring): its page among the others'
			string screen = play.Run(Slot0, "wait 1", Sell, "wait 1", "show");
			Assert.Contains("popup: SellEquipment", screen);
			Assert.Contains("PopupContents_SellEquipment(Clone)/Text_ItemName: [FFFFFF]검", screen);
			Assert.Contains("PopupContents_SellEquipment(Clone)/Text_SellCost: 50", screen);

			screen = play.Run("tap Btn_Sell_This", "wait 2", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_SellEquip_Success), screen);
			Assert.Contains("Text_Gold: 10,050", screen);
			Assert.Single(Items(play, Sword));

			// The sword and the ring left are grade 1; the worn grade-2 armour stays.
			screen = play.Run("tap Button_Yes", "wait 1", Weapons, "wait 1", Slot0, "wait 1", Sell, "wait 1",
				"tap Btn_Sell_AllGrade", "wait 1", "tap Button_Yes", "wait 2", "show");

			Assert.Contains("Text_Gold: 10,150", screen);
			Assert.Equal(10150, Account(play).Int("Gold"));
			Assert.Equal(new[] { Armour }, Account(play).Items.Values.Select(i => (int)i["Item_Index"]));
		}

		[Fact]
		public void Upgrading_feeds_the_material_raises_the_item_and_costs_honor()
		{
			using var play = new Play(server => server.Store.Seed["account"]["user"]["HonorPoint"] = 100);
			OpenHero(play);

			// The second sword is the target; the ring (same grade) the material.
			string screen = play.Run(Weapons, "wait 1", Slot1, "wait 1", Upgrade, "wait 1", Rings, "wait 1", Slot0, "wait 1", Upgrade, "wait 1", "show");
			Assert.Contains("Prefab_Item_UpgradeView/ScrollItem_Material/Text_ItemName: 반지", screen);
			Assert.Contains("Prefab_Item_UpgradeView/Text_Cost: 10", screen);
			Assert.Contains("Prefab_Item_UpgradeView/List_Text_Option_Next_0: [00FF00]+11[-]", screen);

			screen = play.Run("tap Btn_Upgrade", "wait 2", "show");

			Assert.Contains("Text_Honor: 90", screen);
			Assert.Contains("Prefab_Item_UpgradeView/ScrollItem_Target/Text_Force_Count: +1", screen);
			Assert.Contains("Prefab_Item_UpgradeView/List_Text_Option_Prev_0: [00FF00]+11[-]", screen);
			Assert.Equal(new[] { 0, 1 }, Items(play, Sword).Select(i => (int)i["Force_Count"]).OrderBy(x => x));
			Assert.Empty(Items(play, Ring));
			Assert.Equal(90, Account(play).Int("HonorPoint"));
		}

		[Fact]
		public void A_worn_item_cannot_be_sold_its_sell_button_is_off()
		{
			using var play = new Play();
			OpenHero(play);

			string screen = play.Run("tap " + Hero + "List_Equiped_1", "wait 1", Sell, "wait 1", "show");

			Assert.Contains("Prefab_ItemPage_ScrollItem/Text_Name: 갑옷", screen);
			Assert.DoesNotContain("popup: SellEquipment", screen);
			Assert.False(UnityEngine.Object.FindObjectsOfType<UIScrollItem_Item_Detail>().Last().Button_Sell.isEnabled);
			Assert.Single(Items(play, Armour));
		}

		[Fact]
		public void A_material_of_another_grade_is_refused_with_the_games_message()
		{
			using var play = new Play(server => ((JArray)server.Store.Seed["account"]["items"]).First(i => (int)i["Item_Index"] == Ring)["Grade"] = 2);
			OpenHero(play);

			string screen = play.Run(Weapons, "wait 1", Slot1, "wait 1", Upgrade, "wait 1", Rings, "wait 1", Slot0, "wait 1", "show");

			Assert.Contains("Text_UpgradeDescription: " + TranslateMessage.Write(Message_Translate.알림_장비강화_실패_등급), screen);
			screen = play.Run(Upgrade, "wait 1", "show");

			Assert.DoesNotContain("ScrollItem_Material/Text_ItemName", screen);
			Assert.Equal(3, Account(play).Items.Values.Count(i => (int)i["HeroID"] == -1));
		}
	}
}
