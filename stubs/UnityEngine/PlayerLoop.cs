// Stand-in for the UnityEngine engine: the player loop (frames, Time, coroutines, Invoke, destroys, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true in this stub; in Unity it stays false until the operation completes.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal object m_Wait;          // what the last yield waits for
		internal float m_WaitUntil;      // WaitForSeconds target (scaled time)
		internal int m_YieldFrame;       // frame of the last yield
		internal int m_YieldFixedStep;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
	}

	/// <summary>
	/// Runs frames the way the engine does: Start (once, before the first Update), FixedUpdate
	/// (as many fixed steps as fit), Update, coroutines, Invoke timers, NavMesh agents,
	/// animators, LateUpdate, then end-of-frame destroys and a pending level load.
	/// Unity methods are found by name through reflection (public or private).
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static float s_FixedAccum;
		static int s_FixedStep;

		/// <summary>Exceptions thrown by game code called from the loop (each is also logged).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; }

		/// <summary>Whether a frame of dt runs a fixed step (FixedUpdate).</summary>
		public static bool FixedStepIn(float dt) { return s_FixedAccum + dt * Time.timeScale >= Time.fixedDeltaTime; }

		public static void RunFrame(float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;

			RunStarts();

			// Neither deltaTime nor the number of fixed steps is capped here; Unity limits a
			// frame's time to Time.maximumDeltaTime.
			s_FixedAccum += Time.deltaTime;
			float step = Time.fixedDeltaTime;
			while (step > 0f && s_FixedAccum >= step)
			{
				s_FixedAccum -= step;
				s_FixedStep++;
				float saved = Time.deltaTime;
				Time.deltaTime = step;
				CallAll("FixedUpdate");
				Time.deltaTime = saved;
				ResumeCoroutines(true);
			}

			CallAll("Update");
			ResumeCoroutines(false);
			RunInvokes();
			foreach (NavMeshAgent agent in NavMeshAgent.s_Agents.ToArray()) agent.Tick(Time.deltaTime);
			foreach (Animator anim in Animator.s_Animators.ToArray()) anim.Tick(Time.deltaTime);
			CallAll("LateUpdate");
			RunDestroys();
			Application.RunPendingLoad();
			Input.ReleaseKeys();
		}

		/// <summary>Destroys every object and clears the loop state (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) go.DestroyTree();
			GameObject.s_All.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			Exceptions.Clear();
			NavMeshAgent.s_Agents.Clear();
			Animator.s_Animators.Clear();
			s_FixedAccum = 0f;
			Time.timeScale = 1f;
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Input.ReleaseKeys();
			Application.ResetState();
		}

		/// <summary>Calls OnApplicationQuit on every live script.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed) CallByName(mb, "OnApplicationQuit");
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && !mb.m_DestroyCalled && mb.m_OnEnableState;
		}

		static void RunStarts()
		{
			for (int round = 0; round < 16; round++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || !Live(mb)) continue;
					mb.m_Started = true;
					any = true;
					CallByName(mb, "Start");
				}
				if (!any) break;
			}
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started || !Live(mb)) continue;
				MethodInfo m = FindMethod(mb.GetType(), name);
				if (m != null) Call(mb, m, null);
			}
		}

		// ---- reflection ----
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo result = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && result == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == 0 && !m.ContainsGenericParameters) { result = m; break; }
			s_Methods[(type, name)] = result;
			return result;
		}

		// A method by name taking no argument or one argument that accepts the value.
		internal static MethodInfo FindMessageMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo none = null;
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.ContainsGenericParameters) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
					if (ps.Length == 0) none = m;
				}
				if (none != null) return none;
			}
			return null;
		}

		internal static void CallByName(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { Report(e); return null; }
			// Any method called from here that returns IEnumerator runs as a coroutine, Update
			// included; Unity does this for Start and some event messages but not for Update.
			if (r is IEnumerator routine && m.ReturnType != typeof(void)) StartCoroutine(mb, routine, null);
			return r;
		}

		public static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_Destroyed || owner.m_DestroyCalled || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)owner && (methodName == null || co.m_MethodName == methodName))
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
				}
		}

		static void Step(Coroutine co)
		{
			if (co.m_Done) return;
			bool moved;
			try { moved = co.m_Routine.MoveNext(); }
			catch (Exception e) { Report(e); moved = false; }
			if (co.m_Done) return;   // stopped from inside
			if (!moved) { Finish(co); return; }
			object cur = co.m_Routine.Current;
			co.m_YieldFrame = Time.frameCount;
			co.m_YieldFixedStep = s_FixedStep;
			if (cur is IEnumerator nested) cur = StartCoroutine(co.m_Owner, nested, null);
			co.m_Wait = cur;
			if (cur is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
			if (cur is Coroutine child && !child.m_Done) child.m_Waiters.Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			foreach (Coroutine parent in co.m_Waiters.ToArray())
				if (!parent.m_Done && parent.m_Wait == co && parent.m_YieldFrame < Time.frameCount) Step(parent);
		}

		static void ResumeCoroutines(bool fixedStep)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				object w = co.m_Wait;
				bool ready;
				if (w is WaitForFixedUpdate) ready = fixedStep && s_FixedStep > co.m_YieldFixedStep;
				else if (fixedStep) continue;
				else if (co.m_YieldFrame >= Time.frameCount) continue;
				else if (w is WaitForSeconds) ready = Time.time >= co.m_WaitUntil;
				else if (w is Coroutine child) ready = child.m_Done;
				else if (w is WWW www) ready = www.isDone;
				else if (w is AsyncOperation op) ready = op.isDone;
				else ready = true;   // null, 0, true, WaitForEndOfFrame, anything else: next frame
				// WaitForEndOfFrame resumes in the next frame's Update phase here; Unity resumes
				// it at the end of the frame it was yielded in.
				if (ready) Step(co);
			}
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay, Repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || e.Time > Time.time) continue;
				if (e.Owner.m_Destroyed || e.Owner.m_DestroyCalled) { s_Invokes.Remove(e); continue; }
				if (e.Repeat > 0f) e.Time += e.Repeat; else s_Invokes.Remove(e);
				MethodInfo m = FindMethod(e.Owner.GetType(), e.Method);
				if (m != null) Call(e.Owner, m, null);
				else Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}
		static void RunDestroys()
		{
			foreach (var d in s_Destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_Destroys.Remove(d);
				Object.DestroyNow(d.Key);
			}
		}
	}
}
