// Stand-in for NGUI: NGUITools, EventDelegate and Localization, plus the click and submit hooks the start calls.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static float mSoundVolume = 1f;

	/// <summary>Volume of interface sounds; stored only (no audio).</summary>
	public static float soundVolume { get { return mSoundVolume; } set { mSoundVolume = value; } }

	/// <summary>Creates an empty child under parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(parent, go);
		return go;
	}

	/// <summary>Instantiates prefab under parent: same name as the prefab, local transform reset, parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>
	/// Delivers a tap to go as a touch on its collider would: nothing if a UIButton on it is disabled;
	/// otherwise "OnPress" true then false (the press and the release), its UIToggle flips, then "OnClick" is
	/// sent to every script on it (UIButton runs its onClick delegates with UIButton.current set, UIButtonMessage
	/// sends its functionName, the game's own OnClick runs).
	/// </summary>
	public static void Click(GameObject go)
	{
		if (go == null) return;
		// the object's own button and toggle, none made on a filled stand-in
		UIButton button = go.GetComponentInParent<UIButton>();
		if (button != null && button.gameObject == go && !button.isEnabled) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		UIToggle toggle = go.GetComponentInParent<UIToggle>();
		if (toggle != null && toggle.gameObject == go) toggle.ClickToggle();
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Sets the UIInput on go to text and submits it (onSubmit delegates run with UIInput.current set).</summary>
	public static void Submit(GameObject go, string text)
	{
		UIInput input = go.GetComponent<UIInput>();
		input.value = text;
		input.Submit();
	}
}

/// <summary>A callback the widgets run: onClick, onSubmit, onChange.</summary>
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	/// <summary>The component whose method it calls, and that method's name.</summary>
	public MonoBehaviour target { get { return mCallback == null ? null : mCallback.Target as MonoBehaviour; } }
	public string methodName { get { return mCallback == null ? null : mCallback.Method.Name; } }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	/// <summary>Runs every delegate of the list (a copy, so a delegate may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}
}

/// <summary>The language name the game selects; no dictionary is loaded (the game translates through its own tables).</summary>
public static class Localization
{
	static string mLanguage = "English";

	public static string language { get { return mLanguage; } set { mLanguage = value; } }
}
