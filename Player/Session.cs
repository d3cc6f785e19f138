// The start's command interpreter: boots the game on the engine stand-in and runs a player's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public class Settings
	{
		/// <summary>The server stand-in's base root URL (Global.BaseRootUrl), e.g. http://127.0.0.1:8080/.</summary>
		public string ServerUrl;
		/// <summary>The persistent folder (Application.persistentDataPath); a new temp folder when null.</summary>
		public string DataPath;
		public bool Quiet;
		public string FirstScene = "Scene_Logo";
	}

	/// <summary>
	/// One running game. Commands, one a line: tap NAME | drag NAME DX DY | call TYPE.METHOD [VALUE] | type NAME TEXT |
	/// key NAME | wait SECONDS | show | quit. Frames run only inside commands, at the game's frame rate.
	/// </summary>
	public class Session
	{
		/// <summary>A frame's length at the rate the game sets (Application.targetFrameRate), else the platform's 30 a second.</summary>
		public static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }
		/// <summary>Real milliseconds slept per 1/30 s of frames, so that the game's HTTP requests can answer meanwhile.</summary>
		public int FrameSleepMs = 2;
		public bool Ended { get; private set; }
		int m_Reported;

		public void Boot(Settings s)
		{
			PlayerLoop.Reset();
			Scenes.Reset();
			Ended = false;
			Debug.Quiet = s.Quiet;
			Application.persistentDataPath = s.DataPath ?? Path.Combine(Path.GetTempPath(), "player_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Application.persistentDataPath);
			// A device is its data folder: another folder is another device (its own login id), the same folder the same after a restart.
			SystemInfo.deviceUniqueIdentifier = new Guid(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Application.persistentDataPath)))).ToString();
			// The inspector's server address; BaseApiUrl is derived from it as Global's initializer does.
			Global.BaseRootUrl = s.ServerUrl.EndsWith("/") ? s.ServerUrl : s.ServerUrl + "/";
			Global.BaseApiUrl = Global.BaseRootUrl + "__api_100/request.php";
			Application.LevelLoader = Scenes.Load;
			Resources.PrefabFactory = Scenes.LoadPrefab;
			if (!Scenes.Has(s.FirstScene)) throw new ArgumentException("no scene " + s.FirstScene);
			Application.LoadLevel(s.FirstScene);
			PlayerLoop.RunFrame(0f);
			m_Reported = 0;
		}

		/// <summary>Runs one command line, writing what the player sees to output. Returns false once the game has ended.</summary>
		public bool Execute(string line, TextWriter output)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) return !Ended;
			string rest = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "tap": Act(output, () => Tap(rest)); break;
				case "drag": Act(output, () => Drag(rest)); break;
				case "call": Act(output, () => Call(rest)); break;
				case "type": Act(output, () => Type(rest)); break;
				case "key": Act(output, () => Key(rest)); break;
				case "wait": Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "show": Show(output); break;
				case "quit": PlayerLoop.Quit(); Ended = true; break;
				default: output.WriteLine("error: unknown command " + parts[0]); break;
			}
			// Each new exception once, with how often it was thrown since the last command.
			foreach (var g in PlayerLoop.Exceptions.Skip(m_Reported).GroupBy(e => e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim()))
				output.WriteLine("exception: " + g.Key + (g.Count() > 1 ? " (x" + g.Count() + ")" : ""));
			m_Reported = PlayerLoop.Exceptions.Count;
			if (Application.QuitRequested && !Ended)
			{
				output.WriteLine("quit: the game quit");
				PlayerLoop.Quit();
				Ended = true;
			}
			return !Ended;
		}

		/// <summary>Runs frames for that long in scaled game time (unscaled while the game is paused).</summary>
		public void Wait(float seconds)
		{
			for (float t = 0f; t < seconds && !Application.QuitRequested;)
			{
				PlayerLoop.RunFrame(FrameTime);
				t += Time.timeScale > 0f ? FrameTime * Time.timeScale : FrameTime;
				if (FrameSleepMs > 0 && Time.frameCount % Math.Max(1, Application.targetFrameRate / 30) == 0) Thread.Sleep(FrameSleepMs);
			}
		}

		// An input acts, then one frame runs (as the engine's input comes before a frame's updates). A handler's exception
		// is reported as the engine reports one, and the game goes on.
		void Act(TextWriter output, Func<string> action)
		{
			string error = null;
			try { error = action(); }
			catch (Exception e) { PlayerLoop.Report((e as TargetInvocationException)?.InnerException ?? e); }
			if (error != null) output.WriteLine("error: " + error);
			PlayerLoop.RunFrame(FrameTime);
		}

		string Tap(string name)
		{
			GameObject go = FindActive(name);
			if (go == null) return "no active object " + name;
			// a tap is a touch too (mouse button 0 held through the frame), at the object's collider where it has one
			Input.mousePosition = ScreenPoint(go);
			Input.HoldMouseButton();
			NGUITools.Click(go);
			return null;
		}

		// A press on the object's collider moved by DX, DY screen pixels over half a second, then let go (the frame after).
		string Drag(string rest)
		{
			string[] p = rest.Split(' ');
			GameObject go = p.Length == 3 ? FindActive(p[0]) : null;
			if (go == null) return p.Length == 3 ? "no active object " + p[0] : "use drag NAME DX DY";
			Vector3 from = ScreenPoint(go), by = new Vector3(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture), 0f);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			for (int i = 0, n = Mathf.RoundToInt(0.5f / FrameTime); i <= n; i++)
			{
				Input.mousePosition = from + by * ((float)i / n);
				Input.HoldMouseButton();
				PlayerLoop.RunFrame(FrameTime);
			}
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			return null;
		}

		// Where the object's collider is on the screen: its box's middle as the first enabled camera that has it in view sees it; else the screen's corner.
		static Vector3 ScreenPoint(GameObject go)
		{
			Collider c = Own<Collider>(go);
			foreach (Camera cam in c == null ? new Camera[0] : Object.FindObjectsOfType<Camera>())
			{
				Vector3 p = cam.WorldToScreenPoint(c.bounds.center);
				if (cam.enabled && p.z > 0f && cam.pixelRect.Contains(p)) return new Vector3(p.x, p.y, 0f);
			}
			return Vector3.zero;
		}

		// A keyboard key (KeyCode name, e.g. Escape) held down for one frame, one that runs a fixed step (the game reads
		// Escape in FixedUpdate, which a frame shorter than the fixed step may not run).
		string Key(string name)
		{
			KeyCode key;
			if (!Enum.TryParse(name, out key)) return "no key " + name;
			while (Time.timeScale > 0f && !PlayerLoop.FixedStepIn(FrameTime)) PlayerLoop.RunFrame(FrameTime);
			Input.HoldKey(key);
			return null;
		}

		string Type(string rest)
		{
			string[] p = rest.Split(new[] { ' ' }, 2);
			GameObject go = Objects().Where(g => Matches(g, p[0]) && Own<UIInput>(g) != null).LastOrDefault();
			if (go == null) return "no active input " + p[0];
			NGUITools.Submit(go, p.Length > 1 ? p[1] : "");
			return null;
		}

		// The public handler (On...) on the last-made active component of that type (or of a type derived from it),
		// unless the scene wired controls to it (with that value) and none of them is active and enabled.
		string Call(string rest)
		{
			string[] p = rest.Split(new[] { ' ' }, 2);
			int dot = p[0].LastIndexOf('.');
			if (dot < 0) return "use call TYPE.METHOD [VALUE]";
			string typeName = p[0].Substring(0, dot), method = p[0].Substring(dot + 1);
			if (!method.StartsWith("On")) return method + " is no control's handler";
			MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().Where(c => IsA(c.GetType(), typeName)).LastOrDefault();
			if (target == null) return "no active " + typeName;
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
			if (m == null) return typeName + " has no public " + method;
			var wired = Scenes.Wired(target, method, p.Length > 1 && m.GetParameters().Length == 1 ? p[1] : null).ToList();
			if (wired.Count > 0 && !wired.Any(Usable)) return "the control for " + p[0] + " is off";
			object[] args = null;
			GameObject carrier = null;
			if (m.GetParameters().Length == 1)
			{
				System.Type pt = m.GetParameters()[0].ParameterType;
				string value = p.Length > 1 ? p[1] : null;
				if (pt == typeof(UIMessage))
				{
					// The button's UIMessage, as the scene passed it to the handler.
					carrier = new GameObject("UIMessage");
					UIMessage msg = carrier.AddComponent<UIMessage>();
					if (value != null) msg.Value = int.Parse(value);
					args = new object[] { msg };
				}
				else if (pt == typeof(string)) args = new object[] { value };
				else if (pt.IsValueType && value != null) args = new object[] { Convert.ChangeType(value, pt, System.Globalization.CultureInfo.InvariantCulture) };
				else return method + " takes a " + pt.Name;
			}
			try { m.Invoke(target, args); }
			finally { if (carrier != null) Object.Destroy(carrier); }
			return null;
		}

		void Show(TextWriter output)
		{
			foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
				if (!string.IsNullOrEmpty(label.text)) output.WriteLine(PathOf(label.gameObject) + ": " + label.text.Replace("\r", "").Replace("\n", "\\n"));
			foreach (UIToggle toggle in Object.FindObjectsOfType<UIToggle>())
				if (toggle.value) output.WriteLine(PathOf(toggle.gameObject) + ": on");
			foreach (UIPopup popup in Object.FindObjectsOfType<UIPopup>())
				output.WriteLine("popup: " + popup.Contents + (popup.ContentsData != null ? " " + popup.ContentsData.GetType().Name : "") + " @" + PathOf(popup.gameObject));
			output.WriteLine("state: " + (Manager_Game.Instance != null ? Manager_Game.Instance.State.ToString() : "-") + " / " + Application.loadedLevelName);
		}

		static bool IsA(System.Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name) return true;
			return false;
		}

		static IEnumerable<GameObject> Objects() { return Object.FindObjectsOfType<GameObject>(); }

		// By name, or by a path A/B/C that ends the object's hierarchy path; the last made of those the player
		// sees wins (popups are on top).
		static GameObject FindActive(string name)
		{
			var found = Objects().Where(g => Matches(g, name)).ToList();
			return found.LastOrDefault(Seen) ?? found.LastOrDefault();
		}

		// Not on a page that a centring list (UICenterOnChild) holds off the screen.
		static bool Seen(GameObject go)
		{
			for (Transform t = go.transform; t.parent != null; t = t.parent)
			{
				UICenterOnChild center = Own<UICenterOnChild>(t.parent.gameObject);
				if (center != null && center.centeredObject != t.gameObject) return false;
			}
			return true;
		}

		/// <summary>The component of that type on go itself, if it has one (GetComponent would make one on a filled stand-in).</summary>
		public static T Own<T>(GameObject go) where T : Component
		{
			T c = go.GetComponentInParent<T>();
			return c != null && c.gameObject == go ? c : null;
		}

		// A wired control a player can press: active, its button enabled.
		static bool Usable(Component control)
		{
			UIButton button = Own<UIButton>(control.gameObject);
			return control.gameObject.activeInHierarchy && (button == null || button.isEnabled) && (!(control is Behaviour b) || b.enabled);
		}

		static bool Matches(GameObject go, string name)
		{
			if (name.IndexOf('/') < 0) return go.name == name;
			string path = PathOf(go);
			return path == name || path.EndsWith("/" + name);
		}

		public static string PathOf(GameObject go)
		{
			var sb = new StringBuilder(go.name);
			for (Transform t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
			return sb.ToString();
		}
	}
}
