// Runs the real game in process: the server stand-in on a free loopback port, a temporary
// persistent folder, and the start's session driven by the same commands as Player.
using System.IO;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Play : IDisposable
	{
		public readonly Server Server;
		public readonly Session Session = new Session();
		readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "game_tests_" + Guid.NewGuid().ToString("N"));

		/// <summary>Starts the server with the seed account past the tutorial (a new account's with newAccount); changeSeed may
		/// alter it before the game logs in; the game starts from firstScene.</summary>
		public Play(Action<Server> changeSeed = null, string firstScene = "Scene_Logo", bool newAccount = false)
		{
			Server = new Server();
			if (!newAccount) PastTutorial(Server);
			changeSeed?.Invoke(Server);
			Server.Start(Server.FreePort());
			Session.Boot(new Settings { ServerUrl = Server.Url, DataPath = m_DataPath, Quiet = true, FirstScene = firstScene });
		}

		/// <summary>The account the tests start from: named Tester, its tutorial and story done, six heroes in three teams,
		/// the first wearing an item.</summary>
		static void PastTutorial(Server server)
		{
			JToken account = server.Store.Seed["account"];
			((JObject)account["user"]).Merge(JObject.Parse("{UserName:'Tester',Main_TutorialStep:99,Script_Step:999,Sub_TutorialStep:99}"));
			account["heroes"] = new JArray(new[] { 420, 430, 440, 450, 400, 410 }.Select(i => new JObject { ["Hero_Index"] = i, ["Hero_Level"] = 1, ["TotalExp"] = 0 }));
			account["teams"] = JArray.Parse("[{TeamName:'A',heroidlist:[0,1,2,4]},{TeamName:'B',heroidlist:[2,1,0,5]},{TeamName:'C',heroidlist:[4,1,2,5]}]");
			((JArray)account["items"]).Add(JObject.Parse("{Type:11,Item_Index:2,Count:1,Grade:2,hero:0,Equiped_Index:1}"));
		}

		/// <summary>Seeds the account as having cleared world 1's stage 4 (Get_MaxLevelWorldStage 104), which opens the menus and
		/// modes the game locks below it: the guild, the pub, promotion, the tour, the arena, the tower, the time attack.</summary>
		public static void Cleared(Server server)
		{
			server.Store.Seed["account"]["user"]["Max_Clear_World"] = 1;
			server.Store.Seed["account"]["user"]["Max_Clear_Stage"] = 4;
		}

		/// <summary>Ends the game and starts it again on the same server: on the same device (data folder), or on the device named.</summary>
		public void Restart(string device = null)
		{
			Session.Execute("quit", TextWriter.Null);
			Session.Boot(new Settings { ServerUrl = Server.Url, DataPath = device == null ? m_DataPath : Path.Combine(m_DataPath, device), Quiet = true });
		}

		/// <summary>Runs the command lines and returns what the player saw.</summary>
		public string Run(params string[] lines)
		{
			var output = new StringWriter();
			foreach (string line in lines) Session.Execute(line, output);
			return output.ToString();
		}

		/// <summary>Runs frames until the condition holds or the game-time limit passes.</summary>
		public bool WaitFor(Func<bool> condition, float seconds = 60f)
		{
			for (float t = 0f; t < seconds; t += 0.5f)
			{
				if (condition()) return true;
				Session.Wait(0.5f);
			}
			return condition();
		}

		public void Dispose()
		{
			Session.Execute("quit", TextWriter.Null);
			Server.Stop();
			try { Directory.Delete(m_DataPath, true); } catch (IOException) { }
		}
	}
}
