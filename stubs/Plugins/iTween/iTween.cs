// Stand-in for iTween: tweens are inert (nothing moves); an "oncomplete" in the args is sent at once.
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		linear,
		easeInOutCubic,
		easeOutElastic
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void Stop(GameObject target) { }

	public static void MoveTo(GameObject target, Hashtable args) { Complete(target, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Complete(target, args); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Complete(target, args); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { }

	// 트윈은 바로 끝난 것으로 보고 oncomplete를 보낸다
	static void Complete(GameObject target, Hashtable args)
	{
		if (args == null)
			return;
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		if (receiver == null)
			receiver = target;
		if (receiver == null)
			return;
		receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = string.Empty;

	// 이름이 맞는 이벤트를 찾는다. 씬 데이터가 없으므로 없으면 그 이름으로 붙여 준다.
	public static iTweenEvent GetEvent(GameObject obj, string tweenName)
	{
		foreach (iTweenEvent e in obj.GetComponentsInChildren<iTweenEvent>(true))
		{
			if (e.gameObject == obj && e.tweenName == tweenName)
				return e;
		}
		// Unlike this stub, the real plugin throws when obj has no event with this name, rather
		// than adding one.
		iTweenEvent added = obj.AddComponent<iTweenEvent>();
		added.tweenName = tweenName;
		return added;
	}

	public void Play() { }
	public void Stop() { }
}
