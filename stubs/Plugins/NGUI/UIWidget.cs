// Stand-in for NGUI: the widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel) and UIPanel, as stored state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>Anchors are layout only: inert.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }

	public void ResetAnchors() { }

	/// <summary>Refreshes the drawing; inert.</summary>
	public void Update() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth;
	[SerializeField] Pivot mPivot = Pivot.Center;
	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// <summary>The panel drawing this widget: the nearest UIPanel on it or above it.</summary>
	public UIPanel panel
	{
		get { return mPanel != null ? mPanel : GetComponentInParent<UIPanel>(); }
		set { mPanel = value; }
	}

	public Vector3 localCenter { get { return Vector3.zero; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Bounds CalculateBounds() { return new Bounds(localCenter, new Vector3(mWidth, mHeight, 0f)); }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] float mFillAmount = 1f;
	[SerializeField] Flip mFlip = Flip.Nothing;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0f, 1f); } }

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>Game addition: shows another sprite of the atlas.</summary>
	public void Set_ChangeSprite(string name) { mSpriteName = name; }

	/// <summary>Game addition: shows another sprite at the given size.</summary>
	public void Set_ChangeSprite(string name, int w, int h)
	{
		Set_ChangeSprite(name);
		Set_Size(w, h);
	}

	/// <summary>Game addition: sets the widget's size.</summary>
	public void Set_Size(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	/// <summary>Game addition: where the texture shown comes from (Manager_Icon waits for Load).</summary>
	public Status_ImageDownload Status = Status_ImageDownload.None;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	/// <summary>
	/// Game addition: shows the image at url. Images are art, so the texture is a blank placeholder named after
	/// the file; the size (0 = the texture's own) and color are set and Status ends at Load.
	/// </summary>
	public void ImageDownload(string url, bool save, int w, int h, Color c)
	{
		Status = Status_ImageDownload.Downloading;
		Texture2D tex = new Texture2D(4, 4, TextureFormat.ARGB32, false, true);
		tex.name = url.Substring(url.LastIndexOf('/') + 1);
		mainTexture = tex;
		width = w != 0 ? w : tex.width;
		height = h != 0 ? h : tex.height;
		color = c;
		Status = Status_ImageDownload.Load;
	}

	/// <summary>Game addition: gives a texture that has no panel above it a panel of its own.</summary>
	public void CreatePanel()
	{
		panel = gameObject.AddComponent<UIPanel>();
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 20;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] int mSpacingX;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset;
	[SerializeField] Vector4 mClipRegion = new Vector4(0f, 0f, 1000f, 600f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp(value, 0f, 1f); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	/// <summary>Clip area: center x, y and size z (width), w (height).</summary>
	public Vector4 baseClipRegion { get { return mClipRegion; } set { mClipRegion = value; } }

	public float width { get { return mClipRegion.z; } }
}
