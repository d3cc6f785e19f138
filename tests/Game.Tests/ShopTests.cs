// Jobs 15-17, the shop: a package bought with gems, an in-app purchase (unpaid until the billing service
// reports it paid), a coupon; and a server refusal reaching the player (not enough gems).
using System.Linq;
using GameServerStandIn;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		// Main menu → Shop (the menu opens on the inventory tab), then the tab given.
		static string OpenShop(Play play, int tab)
		{
			return play.Run("wait 15", "tap Btn_Next", "wait 10",
				"tap Menu_Shop", "wait 1",
				"tap Toggle_Taps_" + tab, "wait 1", "show");
		}

		static string Buy(Play play, int tab, int slot)
		{
			return play.Run("tap List_ShopCategorys_" + tab + "/List_ShopItems_" + slot + "/Btn_Buy", "wait 1", "tap Button_Yes", "wait 3", "show");
		}

		// The seed account's purse, as the assertions count on it.
		static Play NewPlay()
		{
			return new Play(server =>
			{
				var user = server.Store.Seed["account"]["user"];
				user["Gold"] = 10000;
				user["Cash"] = 100;
				user["FreeCash"] = 100;
				user["ChargedCash"] = 0;
				user["LeftEnergy"] = 30;
			});
		}

		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		[Fact]
		public void Energy_bought_with_gems_costs_the_table_price_and_fills_the_energy()
		{
			using var play = NewPlay();
			string shop = OpenShop(play, 2);
			Assert.Contains("List_ShopCategorys_2/List_ShopItems_0/Text_Title: Energy 10", shop);
			Assert.Contains("List_ShopCategorys_2/List_ShopItems_0/Text_Cost: 10", shop);

			string screen = Buy(play, 2, 0);

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.Info_CompletePurchasing), screen);
			Assert.Contains("Text_Cash: 90", screen);
			Assert.Contains("Text_Energy: 40", screen);
			Assert.Equal(90, Account(play).Int("Cash"));
			Assert.Equal(40, Account(play).Int("LeftEnergy"));
		}

		[Fact]
		public void Slots_dearer_than_the_gems_held_bring_the_servers_refusal_and_cost_nothing()
		{
			using var play = NewPlay();
			OpenShop(play, 1);

			string screen = Buy(play, 1, 0);   // hero slots +5 for 250 gems, 100 held

			Assert.Contains("Label_MainDescription: Not enough gems.", screen);
			Assert.Contains("Text_Cash: 100", screen);
			Assert.Equal(100, Account(play).Int("Cash"));
			Assert.Equal(0, Account(play).Int("Cash_HeroInventorySize"));
		}

		[Fact]
		public void A_store_package_stays_unpaid_until_the_billing_service_reports_it_paid()
		{
			using var play = NewPlay();
			OpenShop(play, (int)Shop_Category.Cash);

			string screen = Buy(play, (int)Shop_Category.Cash, 0);   // gems 60, sold for money

			Reservation reserved = Handlers_Shop.Reservations(play.Server.Store).Single();
			Assert.Equal(22, reserved.PackageId);
			Assert.False(reserved.Paid);
			Assert.Contains("Text_Cash: 100", screen);
			Assert.Equal(100, Account(play).Int("Cash"));

			// The platform's billing service tells the server, and its app plug-in tells the game.
			Assert.True(Handlers_Shop.Pay(play.Server.Store, reserved.Hashcode));
			Manager_Platform.Instance.afterPurchase("ok");
			screen = play.Run("wait 3", "show");

			Assert.Contains("Text_Cash: 160", screen);
			Assert.Equal(60, Account(play).Int("ChargedCash"));
			Assert.False(HttpClientMgr.Instance.INAPP_ING);
		}

		static string UseCoupon(Play play, string code)
		{
			return play.Run("tap Btn_Coupon", "wait 1", "type Input_Coupon " + code,
				"tap Btn_Submit", "wait 1",
				"tap Button_Yes", "wait 3", "show");
		}

		[Fact]
		public void A_coupon_gives_its_reward()
		{
			using var play = NewPlay();
			OpenShop(play, 1);

			string screen = UseCoupon(play, "WELCOME");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.알림_쿠폰_성공), screen);
			Assert.Contains("Text_Gold: 11,000", screen);
			Assert.Contains("Text_Cash: 150", screen);
			Assert.Equal(150, Account(play).Int("FreeCash"));
		}
	}
}
