// Stand-in for the UIDraggablePanel2 list add-on: a scroll list that makes one row object per entry and has the caller fill each row.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One row of a UIDraggablePanel2: Target is the row object.</summary>
public class UIListItem
{
	public GameObject Target;
}

public class UIDraggablePanel2 : UIScrollView
{
	/// <summary>Fills row item with entry index.</summary>
	public delegate void ChangeIndexDelegate(UIListItem item, int index);

	/// <summary>The row object copied for every entry (set from the scene; the start supplies it).</summary>
	public GameObject ItemPrefab;

	List<UIListItem> mItems = new List<UIListItem>();
	ChangeIndexDelegate mCallback;

	/// <summary>Number of rows; lowering it removes rows from the end.</summary>
	public int ItemCount
	{
		get { return mItems.Count; }
		set { while (mItems.Count > value && mItems.Count > 0) RemoveItem(mItems.Count - 1); }
	}

	/// <summary>Replaces the rows with count new copies of ItemPrefab and calls callback for each (row, index).</summary>
	public void Init(int count, ChangeIndexDelegate callback)
	{
		RemoveAll();
		mCallback = callback;
		// The template row stays hidden when it lives inside the list.
		if (ItemPrefab.transform.parent == transform) ItemPrefab.SetActive(false);
		for (int i = 0; i < count; i++)
		{
			GameObject row = NGUITools.AddChild(gameObject, ItemPrefab);
			row.name = ItemPrefab.name + " " + i;
			row.SetActive(true);
			UIListItem item = new UIListItem();
			item.Target = row;
			mItems.Add(item);
		}
		Refresh_All();
	}

	/// <summary>Hands the game's row scripts (cUIScrollListBase) their UIListItem and row index.</summary>
	static void LinkRow(UIListItem item, int index)
	{
		foreach (cUIScrollListBase row in item.Target.GetComponentsInChildren<cUIScrollListBase>())
		{
			row.ListItem = item;
			row.Index = index;
		}
	}

	/// <summary>Calls the callback again for every row with its index.</summary>
	public void Refresh_All()
	{
		for (int i = 0; i < mItems.Count; i++) Fill(i);
	}

	/// <summary>Has the caller fill row i, then links scripts the caller may have added to the row.</summary>
	void Fill(int i)
	{
		if (mCallback != null) mCallback(mItems[i], i);
		LinkRow(mItems[i], i);
	}

	/// <summary>Destroys every row.</summary>
	public void RemoveAll()
	{
		foreach (UIListItem item in mItems) Destroy(item.Target);
		mItems.Clear();
	}

	/// <summary>Destroys the row at index; the rows after it move up one and are filled again with their new index.</summary>
	public void RemoveItem(int index)
	{
		if (index < 0 || index >= mItems.Count) return;
		Destroy(mItems[index].Target);
		mItems.RemoveAt(index);
		for (int i = index; i < mItems.Count; i++) Fill(i);
	}

	public void RemoveItem(UIListItem item) { RemoveItem(mItems.IndexOf(item)); }
}
