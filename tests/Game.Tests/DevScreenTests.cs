// The developer screens no menu loads, started as Player's first scene: the network test, the effect test, the intro.
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class DevScreenTests
	{
		[Fact]
		public void The_network_test_logs_in_with_the_device_and_its_buttons_reach_the_server()
		{
			using var play = new Play(firstScene: "Scene_TestNetwork");
			// The scene logs in on its own at start; one account shows that the device login made
			// exactly one.
			Assert.True(play.WaitFor(() => play.Server.Store.Accounts.Count == 1, 10f));
			string screen = play.Run("wait 1", "tap Btn_SetUserName", "tap Btn_RequestMailList", "wait 1", "show");

			Assert.True(play.WaitFor(() => play.Server.Store.Accounts.Values.Single().Name == "원더우먼", 5f));
			Assert.Equal(UnityEngine.SystemInfo.deviceUniqueIdentifier, play.Server.Store.Accounts.Values.Single().Uuid);
			Assert.Contains("/ Scene_TestNetwork", screen);
			Assert.Contains("Log: On_Network_Success : ", screen);
			Assert.DoesNotContain("exception:", screen);
			Assert.DoesNotContain("popup:", screen);
		}

		[Fact]
		public void The_effect_test_lays_its_units_out_on_a_grid_with_the_camera_on_the_first_and_plays_their_attacks()
		{
			using var play = new Play(firstScene: "Scene_TestEffect");
			string screen = play.Run("wait 0.5", "show");

			Assert.Contains("state: Test_Effect / Scene_TestEffect", screen);
			Assert.DoesNotContain("exception:", screen);
			Assert.DoesNotContain("popup:", screen);
			Unit[] units = UnityEngine.Object.FindObjectsOfType<Unit>();
			Assert.Equal(Manager_ResourceUnit.Instance.List_Prefab_Units.Count(u => u != null), units.Length);
			for (int i = 0; i < units.Length; i++)
			{
				Assert.Same(units[i], units[i].GetComponent<Control_TestEffect>().unit);
				// Twelve units to a row, two apart: unit 13 stands at column 1, row 1, that is (2,
				// 0, 2).
				Assert.Equal(new UnityEngine.Vector3(i % 12 * 2, 0, i / 12 * 2), units[i].transform.position);
			}
			Assert.Same(units[0].transform, UnityEngine.Camera.main.GetComponent<FollowTrackingCameraSimple>().Target);

			// Each unit plays its normal attack, then its skills in turn (a unit without skills its attack again), each to the end of its clip.
			Assert.All(units, u => Assert.True(u.Avatar.GetCurrentAnimatorStateInfo(0).IsName("atk"), u.name));
			// One second is taken as enough for the attack clip to end; after it, a unit with
			// skills is in skill_01.
			screen = play.Run("wait 1", "show");
			Assert.All(units, u => Assert.True(u.Avatar.GetCurrentAnimatorStateInfo(0).IsName(u.BattleData.List_SkillData.Count > 0 ? "skill_01" : "atk"), u.name));
			// Without at least one unit with skills, the check above could pass on attacks alone.
			Assert.Contains(units, u => u.BattleData.List_SkillData.Count > 0);
			Assert.DoesNotContain("exception:", screen);
		}

		[Fact]
		public void The_intro_goes_on_to_the_main_menu_after_two_taps()
		{
			using var play = new Play(firstScene: "Scene_Intro");
			string screen = play.Run("tap Control_Intro", "wait 0.1", "show");
			Assert.Contains("state: Logo / Scene_Intro", screen);

			// The first tap only reaches the logo; the second leaves for the main menu scene.
			screen = play.Run("tap Control_Intro", "wait 0.3", "show");
			Assert.Contains("state: MainMenu / Scene_MainMenu", screen);
		}
	}
}
