// Stand-in for NGUI: tweens (UITweener, TweenAlpha, TweenColor, TweenScale, TweenPosition, TweenTransform), AnimatedAlpha and UIPlayTween; each reaches its end value.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>Seconds from start to end value.</summary>
	public float duration = 1f;

	/// <summary>Seconds waited before moving.</summary>
	public float delay;

	[SerializeField] float mFactor;
	float mWaited;
	bool mForward = true;

	/// <summary>0 at the start value, 1 at the end value.</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp(value, 0f, 1f); Sample(mFactor); } }

	/// <summary>Applies the value at factor f (0..1).</summary>
	protected abstract void Sample(float f);

	public void Play() { Play(true); }

	public void Play(bool forward)
	{
		mForward = forward;
		mWaited = 0f;
		enabled = true;
		if (duration <= 0f && delay <= 0f) Step(0f);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Back to the start of the current direction, showing that value.</summary>
	public void ResetToBeginning()
	{
		mWaited = 0f;
		tweenFactor = mForward ? 0f : 1f;
	}

	/// <summary>Tweens run in unscaled time, like the interface they animate (a paused game still fades its popups).</summary>
	protected void Update()
	{
		Step(Time.unscaledDeltaTime);
	}

	void Step(float dt)
	{
		mWaited += dt;
		if (mWaited < delay) return;
		float run = Mathf.Min(dt, mWaited - delay);
		float delta = duration > 0f ? run / duration : 1f;
		mFactor = Mathf.Clamp(mFactor + (mForward ? delta : -delta), 0f, 1f);
		Sample(mFactor);
		if ((mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f))
			enabled = false;
	}

	/// <summary>Gets or adds the tween T on go, set to run forward from its current value over duration.</summary>
	protected static T Prepare<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.delay = 0f;
		tween.mForward = true;
		tween.mFactor = 0f;
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect Rect { get { return GetComponent<UIRect>(); } }

	public float value
	{
		get { UIRect r = Rect; return r != null ? r.alpha : to; }
		set { UIRect r = Rect; if (r != null) r.alpha = value; }
	}

	protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Prepare<TweenAlpha>(go, duration);
		tween.from = tween.value;
		tween.to = alpha;
		tween.Play(true);
		return tween;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget Widget { get { return GetComponent<UIWidget>(); } }

	public Color value
	{
		get { UIWidget w = Widget; return w != null ? w.color : to; }
		set { UIWidget w = Widget; if (w != null) w.color = value; }
	}

	protected override void Sample(float f)
	{
		value = new Color(Mathf.Lerp(from.r, to.r, f), Mathf.Lerp(from.g, to.g, f), Mathf.Lerp(from.b, to.b, f), Mathf.Lerp(from.a, to.a, f));
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Prepare<TweenColor>(go, duration);
		tween.from = tween.value;
		tween.to = color;
		tween.Play(true);
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

/// <summary>Moves an object from one transform's place, turn and size to another's.</summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void Sample(float f)
	{
		if (from == null || to == null) return;
		transform.position = Vector3.Lerp(from.position, to.position, f);
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, f);
		transform.localScale = Vector3.Lerp(from.localScale, to.localScale, f);
	}

	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		TweenTransform tween = Prepare<TweenTransform>(go, duration);
		tween.from = from;
		tween.to = to;
		tween.Play(true);
		return tween;
	}
}

/// <summary>Keeps the widget or panel on its object at the alpha set here.</summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void LateUpdate()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = alpha;
	}
}

/// <summary>Plays tweens on a click; set up only in the scenes, so inert.</summary>
public class UIPlayTween : MonoBehaviour
{
}
