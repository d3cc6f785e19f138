// Stand-in for the UnityEngine engine: Application (paths, level loads through a hook with OnLevelWasLoaded, Quit flag) and Debug logging.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		/// <summary>The folder the game saves to; set by the start and the tests.</summary>
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "persistent");
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; private set; } = "";

		/// <summary>Set by Quit(); the start acts on it (the process is never exited here).</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>
		/// Creates a scene's objects; set by the start. Called at the end of the frame in which
		/// LoadLevel was asked, after every root object not marked DontDestroyOnLoad is destroyed;
		/// then every active script hears OnLevelWasLoaded(level), before any Start of the new scene.
		/// </summary>
		public static Action<string> LevelLoader;
		/// <summary>Scene names by build index, for LoadLevel(int).</summary>
		public static readonly List<string> LevelNames = new List<string>();

		static string s_PendingLevel;

		public static void Quit()
		{
			QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void LoadLevel(string name) { s_PendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < LevelNames.Count ? LevelNames[index] : index.ToString()); }

		internal static void RunPendingLoad()
		{
			if (s_PendingLevel == null) return;
			string name = s_PendingLevel;
			s_PendingLevel = null;
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) go.DestroyTree();
			loadedLevelName = name;
			try { LevelLoader?.Invoke(name); }
			catch (Exception e) { PlayerLoop.Report(e); }
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (go.activeInHierarchy && !go.m_Destroyed) go.Deliver("OnLevelWasLoaded", LevelNames.IndexOf(name));
		}

		internal static void ResetState()
		{
			s_PendingLevel = null;
			QuitRequested = false;
			targetFrameRate = -1;
		}
	}

	public static class Debug
	{
		/// <summary>Silences all log output when true.</summary>
		public static bool Quiet { get; set; }

		static void Write(string kind, object message, Object context)
		{
			if (Quiet) return;
			Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message, null); }
		public static void Log(object message, Object context) { Write("", message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
		public static void LogError(object message) { Write("Error: ", message, null); }
		public static void LogError(object message, Object context) { Write("Error: ", message, context); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, null); }
		public static void Break() { Write("", "Debug.Break", null); }
	}
}
