// Runs the real game in process: the server stand-in on a free loopback port, a temporary
// persistent folder, and the start's session driven by the same commands as Player.
using System.IO;
using GameServerStandIn;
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

		/// <summary>Starts the server; changeSeed may alter the seed account before the game logs in; the game starts from firstScene.</summary>
		public Play(Action<Server> changeSeed = null, string firstScene = "Scene_Logo")
		{
			Server = new Server();
			changeSeed?.Invoke(Server);
			Server.Start(Server.FreePort());
			Session.Boot(new Settings { ServerUrl = Server.Url, DataPath = m_DataPath, Quiet = true, FirstScene = firstScene });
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
