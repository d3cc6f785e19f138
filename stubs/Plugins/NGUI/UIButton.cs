// Stand-in for NGUI: buttons, toggles, inputs and value controls (UIButtonColor, UIButton, UIButtonMessage on a click, press or release, UIToggle, UIInput, UIProgressBar, UISlider, UIPopupList, UITextList, UILocalize).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	GameObject mTweenTarget;

	/// <summary>The object whose widget shows the button's state; its own object unless set.</summary>
	public GameObject tweenTarget
	{
		get { return mTweenTarget != null ? mTweenTarget : gameObject; }
		set { mTweenTarget = value; }
	}
}

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Game addition: the caption label.</summary>
	public UILabel Label;

	/// <summary>Game addition: whether the state colour also reaches the children (inert).</summary>
	public bool Is_TweenToChildren = true;

	[SerializeField] bool mIsEnabled = true;
	[SerializeField] string mNormalSprite;
	[SerializeField] Color mDefaultColor = Color.white;

	/// <summary>A disabled button takes no clicks (see NGUITools.Click).</summary>
	public bool isEnabled { get { return mIsEnabled; } set { mIsEnabled = value; } }

	/// <summary>The sprite shown when idle; setting it changes the target's sprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = tweenTarget.GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	UILabel CaptionLabel { get { return Label != null ? Label : GetComponentInChildren<UILabel>(); } }

	/// <summary>Game addition: the caption text.</summary>
	public string mText
	{
		get { UILabel label = CaptionLabel; return label != null ? label.text : null; }
		set { UILabel label = CaptionLabel; if (label != null) label.text = value; }
	}

	/// <summary>Game addition: changes the button's sprite.</summary>
	public void Set_ChangeSprite(string name) { normalSprite = name; }

	/// <summary>Game addition: changes the button's sprite and its size.</summary>
	public void Set_ChangeSprite(string name, int w, int h)
	{
		normalSprite = name;
		UISprite sprite = tweenTarget.GetComponent<UISprite>();
		if (sprite != null) sprite.Set_Size(w, h);
	}

	/// <summary>Game addition: the idle colour of the target widget.</summary>
	public void Set_DefaultColor(Color c)
	{
		mDefaultColor = c;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) widget.color = c;
	}

	/// <summary>Game addition: fits the collider to the sprite; colliders only matter to touches, so inert.</summary>
	public void ResizeCollider() { }

	/// <summary>Message sent by a click: runs the onClick delegates with current set to this button.</summary>
	void OnClick()
	{
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		EventDelegate.Execute(onClick);
		current = previous;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	[SerializeField] GameObject mTarget;

	/// <summary>The object receiving the message; its own object unless set.</summary>
	public GameObject target { get { return mTarget != null ? mTarget : gameObject; } set { mTarget = value; } }

	public string functionName;

	public enum Trigger { OnClick, OnPress, OnRelease }

	/// <summary>The event that sends functionName: a click, a press or a release.</summary>
	public Trigger trigger = Trigger.OnClick;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }

	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }

	/// <summary>Sends functionName to the target with this object as the argument.</summary>
	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> mList = new List<UIToggle>();

	/// <summary>The toggle whose onChange delegates are running.</summary>
	public static UIToggle current;

	/// <summary>Toggles sharing a non-zero group are exclusive: turning one on turns the others off.</summary>
	public int group;

	/// <summary>Whether a click may turn off the one toggle on in its group.</summary>
	public bool optionCanBeNone;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mValue;

	public bool value { get { return mValue; } set { Set(value); } }

	void OnEnable() { Register(); }

	void OnDestroy() { mList.Remove(this); }

	void Register() { if (!mList.Contains(this)) mList.Add(this); }

	void Set(bool state)
	{
		Register();
		if (mValue == state) return;
		mValue = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in mList.ToArray())
			{
				if (other != null && other != this && other.group == group && other.mValue) other.Set(false);
			}
		}
		UIToggle previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}

	/// <summary>A click flips the value, except that the one toggle on in a group stays on unless optionCanBeNone.</summary>
	internal void ClickToggle()
	{
		if (!enabled) return;
		if (mValue && group != 0 && !optionCanBeNone) return;
		value = !mValue;
	}
}

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onSubmit delegates are running.</summary>
	public static UIInput current;

	/// <summary>The label showing the text.</summary>
	public UILabel label;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	bool mSelected;

	/// <summary>The text typed; setting it shows it on the label.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	/// <summary>Keyboard focus; stored only.</summary>
	public bool isSelected { get { return mSelected; } set { mSelected = value; } }

	/// <summary>The Enter key: runs the onSubmit delegates with current set to this input (NGUITools.Submit).</summary>
	public void Submit()
	{
		UIInput previous = current;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = previous;
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	UIWidget mFG;
	UIWidget mBG;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>0 to 1; a change runs onChange.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp(value, 0f, 1f);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>The bar's fill sprite (made as a child on first use).</summary>
	public UIWidget foregroundWidget
	{
		get { if (mFG == null) mFG = NGUITools.AddChild(gameObject).AddComponent<UISprite>(); return mFG; }
		set { mFG = value; }
	}

	/// <summary>The bar's back sprite (made as a child on first use).</summary>
	public UIWidget backgroundWidget
	{
		get { if (mBG == null) mBG = NGUITools.AddChild(gameObject).AddComponent<UISprite>(); return mBG; }
		set { mBG = value; }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue;

	/// <summary>The selected item; a change runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	/// <summary>A click opens the drop-down list (a label an item, named as the item) or closes it.</summary>
	void OnClick()
	{
		Transform open = transform.Find("Drop-down List");
		if (open != null) { Object.Destroy(open.gameObject); return; }
		var list = new GameObject("Drop-down List");
		list.transform.parent = transform;
		foreach (string item in items)
		{
			var label = new GameObject(item);
			label.transform.parent = list.transform;
			label.AddComponent<UILabel>().text = item;
			label.AddComponent<Item>().List = this;
		}
	}

	/// <summary>A drop-down entry: a click picks its item and closes the list.</summary>
	public class Item : MonoBehaviour
	{
		public UIPopupList List;

		void OnClick()
		{
			List.value = name;
			Object.Destroy(transform.parent.gameObject);
		}
	}
}

public class UITextList : MonoBehaviour
{
	/// <summary>The lines added, oldest first.</summary>
	public List<string> lines = new List<string>();

	public void Add(string text) { lines.Add(text); }
}

public class UILocalize : MonoBehaviour
{
	/// <summary>Key of the text shown; the game's own tables translate, so stored only.</summary>
	public string key;
}
