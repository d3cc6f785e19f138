// The start's console entry: arguments and environment to Settings, standard input to Session commands.
using System;

namespace Player
{
	public static class Program
	{
		/// <summary>Player [--server URL] [--data DIR] [--quiet] [SCENE]; the server also from GAME_SERVER_URL.</summary>
		public static int Main(string[] args)
		{
			var settings = new Settings { ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") };
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--server": settings.ServerUrl = args[++i]; break;
					case "--data": settings.DataPath = args[++i]; break;
					case "--quiet": settings.Quiet = true; break;
					default: settings.FirstScene = args[i]; break;
				}
			}
			if (string.IsNullOrEmpty(settings.ServerUrl))
			{
				Console.Error.WriteLine("usage: Player --server URL [--data DIR] [--quiet] [SCENE]  (or set GAME_SERVER_URL)");
				return 2;
			}
			var session = new Session();
			session.Boot(settings);
			string line;
			while ((line = Console.ReadLine()) != null)
				if (!session.Execute(line, Console.Out)) break;
			return 0;
		}
	}
}
