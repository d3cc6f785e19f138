// Jobs 2 and 3: setting the nickname, and a new account's tutorial (the nickname, the scripted raid battle, the choice of two heroes).
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		static Account Account(Play play) { return play.Server.Store.Accounts.Values.Single(); }

		// The name typed, the set button, and yes to the question.
		static string[] SetName(string name) { return new[] { "type Input_Nickname " + name, "tap Btn_SetNick", "wait 1", "tap Button_Yes", "wait 2" }; }

		[Fact]
		public void A_new_name_from_the_main_menu_is_stored_and_the_settings_show_it()
		{
			using var play = new Play();
			play.Run("wait 15", "tap Btn_Next", "wait 10", "tap Btn_Nickname", "wait 1");
			play.Run(SetName("NewName"));
			string screen = play.Run("tap Menu_Setting", "wait 1", "show");

			Assert.Contains("Setting/Text_UserName: " + TranslateMessage.Format(Message_Translate.표시_닉네임, "NewName"), screen);
			Assert.DoesNotContain("popup: SetNickname", screen);
			Assert.DoesNotContain("exception:", screen);
		}

		[Theory]
		[InlineData("gmHero", Message_Translate.Info_Nickname_Fail_Word)]
		[InlineData("abcdefghijklm", Message_Translate.Info_Nickname_Fail_Length)]
		public void A_banned_or_too_long_name_brings_the_games_message_and_is_not_sent(string name, Message_Translate message)
		{
			using var play = new Play(newAccount: true);
			play.Run("wait 15");
			string screen = play.Run("type Input_Nickname " + name, "tap Btn_SetNick", "wait 1", "show");

			Assert.Contains("Label_MainDescription: " + TranslateMessage.Write(message), screen);
			Assert.Contains("popup: SetNickname", screen);
			Assert.Equal("", Account(play).Name);
			Assert.Equal(0, Account(play).Int("Main_TutorialStep"));
		}

		[Fact]
		public void A_refused_name_typed_after_an_accepted_one_is_not_sent()
		{
			using var play = new Play(newAccount: true);
			play.Run("wait 15", "type Input_Nickname Falcon", "type Input_Nickname gmAdmin", "tap Button_Yes");
			string screen = play.Run("tap Btn_SetNick", "wait 1", "tap Button_Yes", "wait 2", "show");

			Assert.Contains("popup: SetNickname", screen);
			Assert.Equal("", Account(play).Name);
		}

		[Fact]
		public void A_new_account_names_itself_wins_the_tutorial_battle_picks_two_heroes_and_reaches_the_main_menu()
		{
			using var play = new Play(newAccount: true);
			play.Run("wait 15");
			play.Run(SetName("Hero01"));

			// the raid battle of twelve heroes against the boss, then the main menu's story script
			Assert.True(play.WaitFor(() => Application.loadedLevelName == "Scene_Battle_00_00"));
			string battle = play.Run("wait 1", "show");
			Assert.Contains("state: Tutorial / Scene_Battle_00_00", battle);
			Assert.Equal(12, Manager_Stage.Instance.List_CheckHeroUnits.Count);
			Unit_Boss boss = Object.FindObjectOfType<Unit_Boss>();
			Assert.True(play.WaitFor(() => boss.IsDead, 120f));
			Assert.True(play.WaitFor(() => Object.FindObjectOfType<UIObject_Script>() != null));
			string story = play.Run("wait 2", "show");
			Assert.Contains("txtTalk: 전투는 끝났다.", story);

			// the choice, which names the heroes offered: the first and the third, then yes
			string choice = play.Run("tap btnSkip", "wait 2", "show");
			play.Run("tap Btn_Hero_Select_0", "tap Btn_Hero_Select_2", "tap Btn_OK", "wait 1", "tap Button_Yes", "wait 2", "tap btnSkip");
			Assert.True(play.WaitFor(() => Object.FindObjectOfType<UIObject_Script>() == null));
			string menu = play.Run("wait 3", "show");

			// the team the choice showed: the two fixed heroes, the picks between them
			Account a = Account(play);
			int[] team = { 400, 480, 40, 410 };
			Assert.Contains("state: MainMenu / Scene_MainMenu", menu);
			Assert.Contains("Main/Text_UserName: Hero01", menu);
			for (int i = 0; i < 4; i++)
				Assert.Contains("Hero_Infomations_" + i + "/Text_Name: " + Document.Get_HashText_Name(Document.Data.Get_UnitData(team[i])), menu);
			Assert.Contains("Bottom_HeroNames_2: " + Document.Get_HashText_Name(Document.Data.Get_UnitData(40)), choice);
			Assert.Equal(4, a.Heroes.Count);
			Assert.Equal(team, a.Teams[a.Int("Current_HeroTeamID")]["heroidlist"].Select(id => (int)a.Heroes[(int)id]["Hero_Index"]));
			Assert.DoesNotContain("exception:", battle + story + menu);

			// the same device's next start goes straight to the main menu
			play.Restart();
			Assert.Contains("Main/Text_UserName: Hero01", play.Run("wait 15", "tap Btn_Next", "wait 10", "show"));
		}
	}
}
