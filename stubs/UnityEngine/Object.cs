// Stand-in for the UnityEngine engine: Object lifetime (fake null, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return this is Component c ? (c.m_GameObject != null ? c.m_GameObject.m_Name : "") : m_Name; }
			set { if (this is Component c) { if (c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_Destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- destruction ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Transform t) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c) c.DestroyComponent();
			else obj.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			// A child marks its whole root here; Unity accepts only root objects for this and
			// warns otherwise.
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		// ---- finding ----
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in FindAll(typeof(T))) return (T)o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in FindAll(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
		// Only objects active in the hierarchy are found, as in the engine.
		static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- cloning ----
		public static Object Instantiate(Object original)
		{
			return Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
			if (srcGo == null)
			{
				// Objects without a GameObject are copied shallowly here, so reference fields stay
				// shared; Unity copies their serialized data instead.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(srcGo, null, map);
			root.m_Name = srcGo.m_Name + "(Clone)";
			Transform st = srcGo.transform, rt = root.transform;
			rt.m_LocalPosition = position ?? st.position;
			rt.m_LocalRotation = rotation ?? st.rotation;
			rt.m_LocalScale = st.localScale;
			foreach (var pair in map)
				if (pair.Key is Component sc && !(sc is Transform))
					CopyFields(sc, (Component)pair.Value, map);
			root.RegisterTree();
			root.RefreshTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.m_Name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.m_Tag = src.m_Tag;
			go.FilledStandIn = src.FilledStandIn;
			go.m_FillDepth = src.m_FillDepth;
			map[src] = go;
			Transform t = go.transform, s = src.transform;
			map[s] = t;
			t.m_LocalPosition = s.m_LocalPosition;
			t.m_LocalRotation = s.m_LocalRotation;
			t.m_LocalScale = s.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.m_Children.ToArray())
				CloneTree(child.m_GameObject, t, map);
			return go;
		}

		// Copies what the engine would serialize: public and [SerializeField] fields of game
		// types, all own fields of engine types; references
		// to objects inside the cloned hierarchy are remapped to the clones. Fields the engine
		// would not serialize (dictionaries, delegates, plain classes) keep their new values.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine) { object ev = f.GetValue(src); if (!(ev is ICollection) || ev is Array) f.SetValue(dst, Remap(ev, map)); continue; }
					if (!IsSerialized(f)) continue;
					object v = CopyValue(f.GetValue(src), map, 0);
					if (v != Skip) f.SetValue(dst, v);
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) return false;
			return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
		}

		static readonly object Skip = new object();

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			return v is Object o && map.TryGetValue(o, out Object m) ? m : v;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object) return Remap(v, map);
			Type vt = v.GetType();
			if (vt.IsValueType || v is string) return v;
			if (depth > 8 || v is Delegate || v is IDictionary) return Skip;
			if (v is Array arr)
			{
				Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e = CopyValue(arr.GetValue(i), map, depth + 1);
					if (e == Skip) return Skip;
					na.SetValue(e, i);
				}
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object x in (IList)v)
				{
					object e = CopyValue(x, map, depth + 1);
					if (e == Skip) return Skip;
					nl.Add(e);
				}
				return nl;
			}
			if (!vt.IsDefined(typeof(SerializableAttribute), false)) return Skip;
			object n;
			try { n = Activator.CreateInstance(vt, true); } catch { return Skip; }
			for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					object e = CopyValue(f.GetValue(v), map, depth + 1);
					if (e != Skip) f.SetValue(n, e);
				}
			return n;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
