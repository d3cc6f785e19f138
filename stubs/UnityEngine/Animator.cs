// Stand-in for the UnityEngine engine: Animator as a small state machine with placeholder clips; legacy Animation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }
	public class AnimationClip : Object { }

	public struct AnimatorStateInfo
	{
		internal int m_NameHash;
		internal float m_NormalizedTime;
		internal float m_Length;

		public int nameHash { get { return m_NameHash; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		// A bare state name matches as "Base Layer.<name>" too.
		public bool IsName(string name)
		{
			return m_NameHash != 0 && (Animator.StringToHash(name) == m_NameHash || Animator.StringToHash("Base Layer." + name) == m_NameHash);
		}
	}

	/// <summary>
	/// Play/CrossFade set the current state at once (no transition: the next state is empty);
	/// normalizedTime advances with time and speed. Every state has a blank placeholder clip of
	/// 1 second. Animation clips are art, except one event the battle needs: the attack clips
	/// ("atk", "atk_N", "skill_NN") send OnEvent_Attack_Instance (via SendMessage, read by
	/// Control_Unit_EventReciver, which deals the unit's damage) once, at the middle of the clip.
	/// The attack clips and "hit" do not loop: once played to their end the state goes back to
	/// "idle", as the units' controllers do; the other states loop or stay.
	/// Parameters (bool, int, float) are stored.
	/// </summary>
	public class Animator : Behaviour
	{
		internal static readonly List<Animator> s_Animators = new List<Animator>();
		internal const float ClipLength = 1f;
		const float AttackEventTime = 0.5f;

		int m_State;
		float m_Time;
		bool m_EventSent;
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		public Animator() { s_Animators.Add(this); }

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		// FNV-1a; any stable hash serves, the game only compares hashes.
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) { h ^= c; h *= 16777619; }
				s_Names[(int)h] = name;
				return (int)h;
			}
		}

		static int FullHash(string name)
		{
			string full = name.IndexOf('.') >= 0 ? name : "Base Layer." + name;
			return StringToHash(full);
		}

		public void Play(string stateName) { Enter(FullHash(stateName)); }
		public void Play(string stateName, int layer, float normalizedTime) { Enter(FullHash(stateName)); m_Time = normalizedTime < 0 ? 0 : normalizedTime * ClipLength; }
		public void CrossFade(int stateNameHash, float transitionDuration) { Enter(stateNameHash); }
		public void CrossFade(string stateName, float transitionDuration) { Enter(FullHash(stateName)); }

		void Enter(int hash)
		{
			m_State = hash;
			m_Time = 0f;
			m_EventSent = false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_NameHash = m_State, m_NormalizedTime = m_Time / ClipLength, m_Length = ClipLength };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }

		static bool IsAttackState(string fullName)
		{
			string n = fullName.Substring(fullName.LastIndexOf('.') + 1);
			return n == "atk" || n.StartsWith("atk_") || n.StartsWith("skill_");
		}

		static bool ReturnsToIdle(string fullName) { return IsAttackState(fullName) || fullName.EndsWith(".hit"); }

		internal void Tick(float dt)
		{
			if (m_Destroyed) { s_Animators.Remove(this); return; }
			if (!m_Enabled || m_State == 0 || !gameObject.activeInHierarchy) return;
			m_Time += dt * speed;
			if (!m_EventSent && m_Time >= AttackEventTime * ClipLength)
			{
				m_EventSent = true;
				if (s_Names.TryGetValue(m_State, out string full) && IsAttackState(full))
					gameObject.SendMessage("OnEvent_Attack_Instance", null, SendMessageOptions.DontRequireReceiver);
			}
			if (m_Time >= ClipLength && s_Names.TryGetValue(m_State, out string name) && ReturnsToIdle(name)) Enter(FullHash("idle"));
		}
	}

	public class AnimationState
	{
		public string name { get; set; }
		public float length { get; set; } = Animator.ClipLength;
		public float speed { get; set; } = 1f;
	}

	/// <summary>Legacy animation: inert, remembers what plays.</summary>
	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
}
