// The start's scene table and prefab mapping: what the scenes and prefabs held, given as game components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	/// <summary>
	/// Answers Application.LoadLevel with each scene's root components and Resources.Load of
	/// prefabs with objects carrying the game class. Objects are built inactive, their scene
	/// fields filled (GameObject.FillSceneFields), then activated together, so every Awake of a
	/// scene runs before its first Start.
	/// </summary>
	public static class Scenes
	{
		/// <summary>Scene name → builder. Every Scene_Battle_* name is a battle scene.</summary>
		public static readonly Dictionary<string, Action<List<GameObject>>> Table = new Dictionary<string, Action<List<GameObject>>>
		{
			{ "Scene_Logo", Logo },
			{ "Scene_Title_Mini", Title },
			{ "Scene_Title", Title },
			{ "Scene_MainMenu", MainMenu },
		};

		/// <summary>Manager_MainMenu.List_MenuControls, in MainMenu_Menu order (WorldRank has no class of its own).</summary>
		static readonly Type[] MenuPanels =
		{
			typeof(UIControl_0000_Main), typeof(UIControl_0100_Party), typeof(UIControl_0200_Mail),
			typeof(UIControl_0300_Collection), typeof(UIControl_0400_Friend), typeof(UIControl_0500_Shop),
			typeof(UIControl_0600_Quest), typeof(UIControl_0700_Game_Single_New), typeof(UIControl_0500_Shop),
			typeof(UIControl_0900_Guild), typeof(UIControl_9000_Setting), typeof(UIControl_0500_Shop), typeof(UIControl),
		};

		/// <summary>Persistent managers made as children of the Manager_Game object (jobs.md 1.2).</summary>
		static readonly Type[] Managers =
		{
			typeof(HttpClientMgr), typeof(Manager_Sound), typeof(Manager_Resource), typeof(Manager_ResourceUnit),
			typeof(Manager_Effect), typeof(Manager_Script), typeof(Manager_Network), typeof(Manager_Popup),
			typeof(Manager_Downloader), typeof(Manager_IAB), typeof(Manager_Tutorial), typeof(Manager_Chatting), typeof(Manager_Icon),
		};

		static readonly Type[] BattleRoots =
		{
			typeof(Manager_Stage), typeof(Manager_BattleUI), typeof(Manager_StagePopup), typeof(Stage_Spawnner),
			typeof(Manager_Bullet), typeof(MapInfo), typeof(Field_Event),
		};

		/// <summary>Popup_Contents names whose class is not UIPopup_Contents_ + the name or its words joined by '_'.</summary>
		static readonly Dictionary<string, string> ContentsClasses = new Dictionary<string, string>
		{
			{ "Normal", "UIPopup_Contents" }, { "WorldRanking", "UIControl_WorldRanking" }, { "Equipment", "UIPopup_Contents_Item" },
			{ "ShopHero", "UIPopup_Contents_Shop" }, { "ShopHero_TW", "UIPopup_Contents_Shop" }, { "ForceFail", "UIPopup_Contents_Get_Hero" },
			{ "RaidSelectFriend", "UIPopup_Contents_Boss_Friend" }, { "SellEquipment", "UIPopup_Contents_Sell_Equip" },
			{ "SetNickname", "UIPopup_Contents_Setting_Nickname" }, { "GetEquipment", "UIPopup_Contents_Get_Item" },
			{ "Notice", "UIPopup_Contents_Event" }, { "NewNotice", "UIPopup_Contents_Notice" },
		};

		/// <summary>Links the game sets at run time (never scene data): the filling must not make objects for them.</summary>
		static readonly string[] RuntimeLinks = { "Parents_Control", "ParentsPopup", "ContentsData", "Control_HeroInfo" };

		/// <summary>Lengths of the scene lists the start path indexes ("Class.Field" → entries).</summary>
		static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
		{
			{ "UIControl_0000_Main.List_SprNew", 11 }, { "UIControl_0000_Main.List_Button_Menu", 10 },
		};

		static GameObject s_PrefabRoot;
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		public static bool Has(string scene) { return Table.ContainsKey(scene) || scene.StartsWith("Scene_Battle_"); }

		/// <summary>Application.LevelLoader: builds the scene, then activates its roots.</summary>
		public static void Load(string scene)
		{
			var roots = new List<GameObject>();
			if (Manager_Game.Instance == null) PersistentManagers(roots);
			Action<List<GameObject>> build;
			if (Table.TryGetValue(scene, out build)) build(roots);
			else if (scene.StartsWith("Scene_Battle_")) Battle(roots);
			else Debug.LogError("Player: no scene " + scene);
			foreach (GameObject go in roots) go.SetActive(true);
		}

		/// <summary>Forgets the prefabs made (PlayerLoop.Reset destroyed them).</summary>
		public static void Reset()
		{
			s_PrefabRoot = null;
			s_Prefabs.Clear();
		}

		// ---- scenes ----
		static void PersistentManagers(List<GameObject> roots)
		{
			// Document is on the Manager_Game object before Manager_Game, so its Awake runs first.
			GameObject root = Root("Manager_Game", roots);
			Make(typeof(Document), root);
			var game = (Manager_Game)Make(typeof(Manager_Game), root, c =>
			{
				var g = (Manager_Game)c;
				g.MarketPlatform = Market_Platform.Android_None;
				g.List_Loadings.Add(Prefab<UIControl_Loading>("Loading"));
			});
			foreach (Type t in Managers)
			{
				Make(t, Child(t.Name, root), c =>
				{
					if (c is Manager_Network n) n.IsNetwork = true;
					if (c is Manager_Sound sound)
					{
						sound.BGMs = Sources(typeof(SOUND_BGM), c.gameObject);
						sound.Effects = Sources(typeof(SOUND_EFFECT), c.gameObject);
					}
					if (c is Manager_Popup p)
					{
						foreach (string size in Enum.GetNames(typeof(Popup_Size)))
							if (size != "None") p.List_Prefab_Popup_Size.Add(Prefab<UIPopup>("Popup_" + size));
						foreach (object x in Enum.GetValues(typeof(Popup_Contents))) p.List_Prefab_Contents.Add(null);
					}
				});
			}
		}

		static void Logo(List<GameObject> roots)
		{
			Make(typeof(Control_Logo), Root("Control_Logo", roots));
		}

		static void Title(List<GameObject> roots)
		{
			Make(typeof(Control_Title), Child("Control_Title", UIRoot(roots)));
		}

		static void MainMenu(List<GameObject> roots)
		{
			GameObject ui = UIRoot(roots);
			Make(typeof(Manager_MainUIResource), Root("Manager_MainUIResource", roots));
			var panels = new List<UIControl>();
			for (int i = 0; i < MenuPanels.Length; i++)
			{
				GameObject go = Child(((MainMenu_Menu)i).ToString(), ui);
				go.SetActive(i == 0);
				var panel = (UIControl)Make(MenuPanels[i], go, c => { if (c is UIControl_0500_Shop shop && i != (int)MainMenu_Menu.Shop) shop.Default_Tap = i == (int)MainMenu_Menu.ShopHero ? 0 : i; });
				panels.Add(panel);
			}
			Make(typeof(Manager_MainMenu), Root("Manager_MainMenu", roots), c => ((Manager_MainMenu)c).List_MenuControls.AddRange(panels));
		}

		static void Battle(List<GameObject> roots)
		{
			GameObject ui = UIRoot(roots);
			foreach (Type t in BattleRoots) Make(t, Root(t.Name, roots));
			GameObject cam = Root("Main Camera", roots);
			cam.AddComponent<Camera>();
			Make(typeof(Control_Camera), cam);
			Make(typeof(FollowTrackingCameraSimple), cam);
			foreach (string name in new[] { "01_Team_Hero", "02_Team_Enemy", "Start", "Zones" }) Root(name, roots);
			foreach (string name in new[] { "MainPanel", "02_Button_MainMenu", "03_Button_Chat", "Panel_HUD" }) Child(name, ui);
		}

		// One silent source a member, indexed by the enum's value (Manager_Sound plays by index).
		static List<AudioSource> Sources(Type e, GameObject parent)
		{
			var list = new List<AudioSource>();
			foreach (object v in Enum.GetValues(e))
			{
				if ((int)v < 0) continue;
				while (list.Count <= (int)v) list.Add(null);
				list[(int)v] = Child(v.ToString(), parent).AddComponent<AudioSource>();
			}
			return list;
		}

		// "UI Root" with the popup root (Panel_Root_Popup) every screen with popups has.
		static GameObject UIRoot(List<GameObject> roots)
		{
			GameObject ui = Root("UI Root", roots);
			Child("Panel_Root_Popup", ui);
			return ui;
		}

		// ---- prefabs ----
		/// <summary>Resources.PrefabFactory: popup_prefabs/Popup_NNN_PopupContents_X → a prefab with the contents class of X.</summary>
		public static Object LoadPrefab(string path, Type type)
		{
			GameObject go;
			if (!s_Prefabs.TryGetValue(path, out go))
			{
				const string popup = "popup_prefabs/Popup_";
				if (!path.StartsWith(popup)) return null;
				string name = path.Substring(path.LastIndexOf('/') + 1);
				Type cls = ContentsClass(path.Substring(path.IndexOf("_PopupContents_") + "_PopupContents_".Length));
				if (cls == null) { Debug.LogError("Player: no class for prefab " + path); return null; }
				go = MakePrefab(name, cls).gameObject;
				s_Prefabs[path] = go;
			}
			return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
		}

		static Type ContentsClass(string contents)
		{
			string cls;
			if (!ContentsClasses.TryGetValue(contents, out cls))
			{
				cls = "UIPopup_Contents_" + contents;
				if (GameType(cls) == null) cls = "UIPopup_Contents_" + System.Text.RegularExpressions.Regex.Replace(contents, "(?<=[a-z0-9])(?=[A-Z])", "_");
			}
			return GameType(cls);
		}

		static Type GameType(string name) { return typeof(Manager_Game).Assembly.GetType(name); }

		static T Prefab<T>(string name) where T : Component { return (T)MakePrefab(name, typeof(T)); }

		// A prefab sits under an inactive holder: it never wakes, is never found, and its clones are active.
		static Component MakePrefab(string name, Type type)
		{
			if (s_PrefabRoot == null)
			{
				s_PrefabRoot = new GameObject("Prefabs");
				s_PrefabRoot.SetActive(false);
				Object.DontDestroyOnLoad(s_PrefabRoot);
			}
			GameObject go = Child(name, s_PrefabRoot);
			return Make(type, go, false, c =>
			{
				if (!(c is UIPopup popup)) return;
				go.AddComponent<UIPanel>();
				GameObject.FillSceneFields(popup);
				Child("Label_Yes", popup.Button_Yes.gameObject).AddComponent<UILabel>();
			});
		}

		// Removes the objects the filling made for run-time links, anywhere below go.
		static void Unlink(GameObject go)
		{
			foreach (MonoBehaviour c in go.GetComponentsInChildren<MonoBehaviour>(true))
				foreach (string name in RuntimeLinks)
				{
					FieldInfo f = c.GetType().GetField(name);
					Component made = f == null ? null : f.GetValue(c) as Component;
					if (made == null || made.transform.parent != c.transform) continue;
					f.SetValue(c, null);
					Object.DestroyImmediate(made.gameObject);
				}
		}

		// ---- objects ----
		static GameObject Root(string name, List<GameObject> roots)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.FilledStandIn = true;
			roots.Add(go);
			return go;
		}

		static GameObject Child(string name, GameObject parent)
		{
			var go = new GameObject(name);
			go.FilledStandIn = true;
			go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>
		/// Adds the component, gives its Prefab_* fields prefabs (not scene children), lets setup
		/// set what the inspector set, then fills the remaining scene fields.
		/// </summary>
		static Component Make(Type type, GameObject go, Action<Component> setup = null) { return Make(type, go, true, setup); }

		static Component Make(Type type, GameObject go, bool prefabs, Action<Component> setup)
		{
			Component c = go.AddComponent(type);
			for (Type t = type; prefabs && t != null && t.Assembly == typeof(Manager_Game).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsInitOnly || !f.Name.StartsWith("Prefab") || (f.GetValue(c) as Object) != null) continue;
					if (f.FieldType == typeof(GameObject)) f.SetValue(c, MakePrefab(f.Name, typeof(Transform)).gameObject);
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) f.SetValue(c, MakePrefab(f.Name, f.FieldType));
				}
			setup?.Invoke(c);
			GameObject.FillSceneFields(c);
			Unlink(go);
			FillLists(c);
			return c;
		}

		// Object arrays declared with a length (new Transform[4]) and the lists of ListLengths get
		// their entries as children named Field_i, made like the filled fields.
		static void FillLists(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
				if (e == null || !typeof(Object).IsAssignableFrom(e) || e.IsAbstract) continue;
				var list = f.GetValue(c) as System.Collections.IList;
				int length;
				if (list == null) continue;
				if (!f.FieldType.IsArray && ListLengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out length) || ListLengths.TryGetValue(c.GetType().Name + "." + f.Name, out length))
					while (list.Count < length) list.Add(null);
				for (int i = 0; i < list.Count; i++)
				{
					if ((list[i] as Object) != null) continue;
					GameObject child = Child(f.Name + "_" + i, c.gameObject);
					list[i] = e == typeof(GameObject) ? child : e == typeof(Transform) ? (object)child.transform : Make(e, child, false, null);
				}
			}
		}
	}
}
