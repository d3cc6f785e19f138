using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every screen, popup and list row. The owner activates a panel and then calls
/// OnPanel_Enter, and calls OnPanel_Exit before it deactivates it; the base versions do nothing, so
/// overrides may call them at any point.
/// </summary>
public class UIControl : MonoBehaviour
{
	/// <summary>
	/// The control that opened or owns this one (a popup's caller, a row's list screen). Set by the
	/// owner; it stays null for top-level panels.
	/// </summary>
	public UIControl Parents_Control;

	public List<UIButton> List_Button_Menu = new List<UIButton>();

	public virtual void OnPanel_Enter()
	{
	}

	public virtual void OnPanel_Exit()
	{
	}
}
