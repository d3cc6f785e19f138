// Job 1, start and log in: from Scene_Logo through the title to the main menu.
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void Log_in_shows_the_main_menu_with_the_accounts_values_the_notices_and_the_ranking()
		{
			// 12345 gold shows with grouping as "12,345".
			using var play = new Play(server => server.Store.Seed["account"]["user"]["Gold"] = 12345);
			string screen = play.Run("wait 15", "tap Btn_Next", "wait 15", "show");

			Assert.Contains("state: MainMenu / Scene_MainMenu", screen);
			Assert.Contains("Text_UserName: Tester", screen);
			Assert.Contains("Text_Gold: 12,345", screen);
			// Cash 100 and energy 30/30 are the default seed's values.
			Assert.Contains("Text_Cash: 100", screen);
			Assert.Contains("Text_Energy: 30/30", screen);
			// After login both the ranking and the notice popups are open.
			Assert.Contains("popup: WorldRanking", screen);
			Assert.Contains("Text_Name: Tester", screen);
			Assert.Contains("popup: NewNotice", screen);
			Assert.Contains("Server open", screen);
			Assert.DoesNotContain("exception:", screen);
			Assert.Single(play.Server.Store.Accounts);
		}

		[Fact]
		public void A_locked_menu_does_not_open_from_its_button()
		{
			using var play = new Play();
			play.Run("wait 15", "tap Btn_Next", "wait 10");
			// The guild menu is locked for the default account, so the tap shows the lock text and
			// the menu stays on Main.
			string screen = play.Run("tap Menu_Guild", "wait 1", "show");

			Assert.Contains("Text_BtnLock_Guild: " + TranslateMessage.Write(Message_Translate.표시_길드_오픈_목표), screen);
			Assert.Equal(MainMenu_Menu.Main, Manager_MainMenu.Instance.Menu);
		}

		[Fact]
		public void A_server_version_above_the_app_brings_the_update_message_and_no_login()
		{
			// A server version above the app's stops the start at the title with the update
			// message.
			using var play = new Play(server => server.Version = 2000);
			string screen = play.Run("wait 10", "show");

			Assert.Contains("Txt_Infomation: " + TranslateMessage.Write(Message_Translate.알림_새버전출시), screen);
			Assert.Contains("quit: the game quit", play.Run("tap Btn_Next"));
			// No login ran, so no account was created.
			Assert.Empty(play.Server.Store.Accounts);
		}
	}
}
