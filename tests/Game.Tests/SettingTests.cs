// Jobs 34 and 40: the settings screen (toggles, logout, deleting the account) and leaving the game.
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class SettingTests
	{
		/// <summary>
		/// The wait after Btn_Next is 15 here, longer than in the other files.
		/// </summary>
		static readonly string[] LogIn = { "wait 15", "tap Btn_Next", "wait 15" };
		static readonly string OpenSettings = "tap Menu_Setting";

		[Fact]
		public void Toggles_turned_off_stay_off_after_a_restart_and_push_off_reaches_the_server()
		{
			using var play = new Play();
			play.Run(LogIn);
			// The _1 toggles are the off choices. The push setting reaches the server after
			// leaving the screen with Btn_Back, and the wait lets the request land.
			play.Run(OpenSettings, "wait 0.5", "tap Toggle_BGM_1", "tap Toggle_Alarm_1", "tap Btn_Back", "wait 2");
			Assert.Equal(0, play.Server.Store.Accounts.Values.Single().Int("Enable_Push"));

			// The restart keeps the server store and the local save, and the settings are read
			// back from them.
			play.Restart();
			play.Run(LogIn);
			string screen = play.Run(OpenSettings, "wait 0.5", "show");

			Assert.Contains("Setting/Toggle_BGM_1: on", screen);
			Assert.Contains("Setting/Toggle_Alarm_1: on", screen);
			// Sound was not touched, so its on choice stays selected.
			Assert.Contains("Setting/Toggle_Sound_0: on", screen);
		}

		[Fact]
		public void Logout_returns_to_the_title_and_deleting_the_account_makes_the_next_login_a_new_account()
		{
			using var play = new Play();
			play.Run(LogIn);
			string screen = play.Run(OpenSettings, "wait 0.5", "tap Btn_Logout", "wait 5", "show");
			Assert.Contains("state: Title / Scene_Title", screen);

			play.Run(LogIn);
			// The "show" before Button_Yes captures the confirmation; Yes then deletes the account
			// and quits.
			screen = play.Run(OpenSettings, "wait 0.5", "tap Btn_DeleteAccount", "show", "tap Button_Yes", "wait 5");
			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.YesNo_Unregist), screen);
			Assert.Contains("quit: the game quit", screen);
			Assert.Empty(play.Server.Store.Accounts);

			play.Restart();
			// With no account on the server, the restarted game stops at the logo scene until
			// Btn_Next is tapped.
			Assert.Contains("state: Logo / Scene_Title_Mini", play.Run("wait 15", "show"));
			play.Run("tap Btn_Next", "wait 15");
			// The login made a new account: it is the only one and has UserIdx 2.
			Assert.Equal(2, play.Server.Store.Accounts.Values.Single().UserIdx);
		}

		[Fact]
		public void Escape_asks_whether_to_quit_and_yes_quits()
		{
			using var play = new Play();
			play.Run(LogIn);
			// The "show" comes before Button_Yes so the confirmation text is captured.
			string screen = play.Run("key Escape", "show", "tap Button_Yes");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(Message_Translate.YesNo_ExitGame), screen);
			Assert.Contains("quit: the game quit", screen);
		}

		[Fact]
		public void Resetting_the_game_deletes_the_local_save_and_quits()
		{
			using var play = new Play();
			play.Run(LogIn);
			// The login has written this save file.
			string save = Path.Combine(UnityEngine.Application.persistentDataPath, "userdata.dat");
			Assert.True(File.Exists(save));
			string screen = play.Run("tap Btn_ResetGame", "tap Button_Yes");

			Assert.Contains("quit: the game quit", screen);
			Assert.False(File.Exists(save));
		}
	}
}
