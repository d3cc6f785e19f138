// Stand-in for NGUI: layout and scrolling (UIGrid, UITable, UIScrollView, UICenterOnChild, SpringPanel, UIAnchor, UIViewport).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>Lays the active children out in a row, one cellWidth apart, in child order.</summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in UITable.ActiveChildren(transform))
		{
			child.localPosition = new Vector3(i * cellWidth, 0f, child.localPosition.z);
			i++;
		}
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Stacks the active children downwards, each by the height of its widget (100 without one).</summary>
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in ActiveChildren(transform))
		{
			child.localPosition = new Vector3(0f, y, child.localPosition.z);
			UIWidget widget = child.GetComponent<UIWidget>();
			y -= widget != null ? widget.height : 100f;
		}
	}

	internal static List<Transform> ActiveChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>The clipping panel on the scroll view's object (added if the object has none).</summary>
	public UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	/// <summary>Scrolls back to the top: the clip offset returns to zero.</summary>
	public void ResetPosition() { panel.clipOffset = Vector2.zero; }

	/// <summary>Bounds are computed from drawing: inert.</summary>
	public void InvalidateBounds() { }
}

/// <summary>Centers the scroll view on the nearest child; a drag effect, inert.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public void Recenter() { }

	/// <summary>The child nearest the panel's centre (where the spring brings the chosen one at once).</summary>
	public GameObject centeredObject
	{
		get
		{
			GameObject best = null;
			float min = float.MaxValue;
			foreach (Transform child in UITable.ActiveChildren(transform))
			{
				float d = Mathf.Abs(transform.localPosition.x + child.localPosition.x) + Mathf.Abs(transform.localPosition.y + child.localPosition.y);
				if (d < min) { min = d; best = child.gameObject; }
			}
			return best;
		}
	}
}

/// <summary>Springs a panel towards a position; a drag effect, target stored only.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
}

/// <summary>Pins an object to a screen edge; layout only, inert.</summary>
public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

/// <summary>Fits a 3D camera's view into a rectangle of the interface; inert apart from the stored settings.</summary>
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;

	/// <summary>Game addition: whether the view keeps following its corners each frame.</summary>
	public bool UseUpdate;

	public Transform topLeft;
	public Transform bottomRight;

	/// <summary>Game addition: sets the two corners of the view.</summary>
	public void Set_Anchor(Transform lt, Transform rb)
	{
		topLeft = lt;
		bottomRight = rb;
	}
}
