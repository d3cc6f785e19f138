// Stand-in for the UnityEngine engine: GameObject (components, activation, Find, scene-field filling).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		internal bool m_DontDestroyOnLoad;
		internal int m_FillDepth;

		/// <summary>Made by the scene-field filling: GetComponent of a missing component type adds it (filled the same way).</summary>
		public bool FilledStandIn { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (register) s_All.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here. Unity accepts only layers 0 to 31 and logs an error for any other
		/// value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is kept as the tag here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			// A destroyed object is skipped silently here, while Unity throws
			// MissingReferenceException when SetActive is called on a destroyed GameObject.
			if (m_ActiveSelf == value || m_Destroyed) return;
			m_ActiveSelf = value;
			RefreshTree();
		}

		// Runs Awake/OnEnable/OnDisable for every script below here whose state changed.
		internal void RefreshTree()
		{
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb) mb.RefreshState();
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (!child.m_Destroyed) child.m_GameObject.RefreshTree();
		}

		internal void RegisterTree()
		{
			s_All.Add(this);
			foreach (Component c in m_Components)
				if (c is MonoBehaviour mb) PlayerLoop.s_Behaviours.Add(mb);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.RegisterTree();
		}

		internal void CollectTree(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in m_Transform.m_Children) child.m_GameObject.CollectTree(list);
		}

		internal void DestroyTree()
		{
			if (m_Destroyed) return;
			var tree = new List<GameObject>();
			CollectTree(tree);
			foreach (GameObject go in tree)
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb) mb.CallDestroyCallbacks();
			if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
			m_Transform.m_Parent = null;
			foreach (GameObject go in tree)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
					if (c is MonoBehaviour mb) PlayerLoop.s_Behaviours.Remove(mb);
				}
				s_All.Remove(go);
			}
		}

		// ---- components ----
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			if (FilledStandIn && CanAdd(type)) return AddComponentInternal(type, true);
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponentInternal(type, false); }

		internal Component AddComponentInternal(Type type, bool fill)
		{
			if (type == typeof(Transform)) return m_Transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (fill) FillFields(c, m_FillDepth);
			if (c is MonoBehaviour mb && !m_Destroyed)
			{
				PlayerLoop.s_Behaviours.Add(mb);
				mb.RefreshState();
			}
			return c;
		}

		static bool CanAdd(Type type)
		{
			return !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.Count > 0 ? list[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		internal void CollectInChildren<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T t) list.Add(t);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(list, includeInactive);
		}
		/// <summary>
		/// Inactive objects are searched too, unlike Unity, whose GetComponentInParent without
		/// includeInactive returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				foreach (Component c in t.m_GameObject.m_Components)
					if (!c.m_Destroyed && c is T r) return r;
			return null;
		}

		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			var tree = new List<GameObject>();
			CollectTree(tree);
			bool any = false;
			foreach (GameObject go in tree)
				if (go.activeInHierarchy && !go.m_Destroyed) any |= go.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
				MethodInfo m = PlayerLoop.FindMessageMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				PlayerLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return any;
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string first = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject go in s_All.ToArray())
				{
					if (go.m_Transform.m_Parent != null || go.m_Name != first || !go.activeInHierarchy) continue;
					Transform t = cut < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_All.ToArray())
				if (go.m_Name == name && !go.m_Destroyed && go.activeInHierarchy) return go;
			return null;
		}

		// ---- scene and prefab data ----
		internal const int MaxFillDepth = 3;

		/// <summary>
		/// Stands in for the data scenes and prefabs held: each null public or [SerializeField]
		/// field of type GameObject, Transform or a component type gets a new child object named
		/// after the field (carrying that component, itself filled the same way, up to 3 levels).
		/// Arrays and lists stay as they are. To fill before Awake, create the object inactive,
		/// add the component, fill it, then activate it.
		/// </summary>
		public static void FillSceneFields(Component c)
		{
			if (c == null) return;
			FillFields(c, c.gameObject.m_FillDepth);
		}

		static bool IsSerializedValue(Type ft)
		{
			return ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				|| (ft.IsClass && !ft.IsAbstract && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false));
		}

		// A [Serializable] class's own serialized lists, arrays and classes are empty, not null, in turn (the engine goes 7 levels deep).
		static object NewSerializedValue(Type ft, int depth)
		{
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			object o = Activator.CreateInstance(ft, true);
			if (depth < 7 && !ft.IsGenericType)
				foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f) && IsSerializedValue(f.FieldType) && f.GetValue(o) == null
						&& (!f.FieldType.IsGenericType || f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))   // never a Dictionary
						f.SetValue(o, NewSerializedValue(f.FieldType, depth + 1));
			return o;
		}

		internal static void FillFields(Component c, int depth)
		{
			if (depth >= MaxFillDepth) return;
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (!IsSerialized(f)) continue;
					// The engine never leaves a serialized list, array or [Serializable] class null: an unset one is empty.
					if (f.GetValue(c) == null && IsSerializedValue(ft)) f.SetValue(c, NewSerializedValue(ft, 0));
					if (ft != typeof(GameObject) && ft != typeof(Transform) && !(typeof(Component).IsAssignableFrom(ft) && CanAdd(ft))) continue;
					if ((f.GetValue(c) as Object) != null) continue;
					var child = new GameObject(f.Name);
					child.FilledStandIn = true;
					child.m_FillDepth = depth + 1;
					child.m_Transform.SetParentKeepLocal(c.transform);
					object v = ft == typeof(GameObject) ? child : ft == typeof(Transform) ? (object)child.m_Transform : child.AddComponentInternal(ft, true);
					f.SetValue(c, v);
				}
			}
		}
	}
}
