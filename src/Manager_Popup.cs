/*
 * A single manager creates, stacks and closes popup windows. Every Create_ overload ends in the
 * ten-argument Create_Popup, which picks a prefab by size, parents it under the popup root and
 * sets its panel depth and z offset from the popups already open. It records the new popup in
 * List_Popups. Close_Popup removes a popup from that list and destroys it. The list therefore
 * decides both the stacking order of later popups and whether a close has any effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Manager_Popup : MonoBehaviour
{
	public UIItem_Unit Prefab_ItemUnit;

	/// <summary>
	/// Popups in opening order. The last entry is the top popup, and Create_Popup stacks new popups
	/// above it.
	/// </summary>
	public List<UIPopup> List_Popups = new List<UIPopup>();

	/// <summary>
	/// Popup prefabs, indexed by the int value of Popup_Size.
	/// </summary>
	public List<UIPopup> List_Prefab_Popup_Size = new List<UIPopup>();

	public List<UIPopup_Contents> List_Prefab_Contents = new List<UIPopup_Contents>();

	private GameObject m_Root_PopupObj;

	private static Manager_Popup m_this = null;

	private static UIPopup_Contents popupContents_Timer;

	public GameObject Root_PopupObj
	{
		// A Unity object that has been destroyed compares equal to null. The list is cleared in
		// that case because popups under the old root are gone, and the root is then found again
		// by name.
		get
		{
			if (this.m_Root_PopupObj == null)
			{
				this.List_Popups.Clear();
				this.m_Root_PopupObj = GameObject.Find("Panel_Root_Popup");
			}
			return this.m_Root_PopupObj;
		}
	}

	public static Manager_Popup Instance
	{
		get
		{
			return Manager_Popup.m_this;
		}
	}

	private void Awake()
	{
		// The first instance becomes the singleton, and any later copy destroys its own
		// GameObject.
		if (Manager_Popup.Instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			Manager_Popup.m_this = this;
		}
	}

	/// <summary>
	/// Nulls every content prefab reference except indices 0 and 7. It then asks Unity to unload
	/// assets that are no longer referenced, so the dropped prefabs can be freed.
	/// </summary>
	public void ClearLink()
	{
		for (int i = 0; i < this.List_Prefab_Contents.Count; i++)
		{
			if (i != 0 && i != 7 && null != this.List_Prefab_Contents[i])
			{
				Debug.Log(string.Concat(new object[]
				{
					i,
					" List_Prefab_Contents[i] : ",
					this.List_Prefab_Contents[i]
				}));
				this.List_Prefab_Contents[i] = null;
			}
		}
		Resources.UnloadUnusedAssets();
	}

	private void Popup_close_time()
	{
		Manager_Popup.popupContents_Timer.OnClick_Close();
	}

	public static UIPopup Create_Alert(Delegate_Popup delYes, Message_Translate msg)
	{
		return Manager_Popup.Create_Alert(delYes, new string[]
		{
			TranslateMessage.Write(msg)
		});
	}

	public static UIPopup Create_Alert(Message_Translate msg)
	{
		return Manager_Popup.Create_Alert(new string[]
		{
			TranslateMessage.Write(msg)
		});
	}

	/// <summary>
	/// Needs at least one message, because an empty array throws on messages[0]. A first message
	/// longer than 256 gets the Large OK popup, and anything shorter gets the Small one.
	/// </summary>
	public static UIPopup Create_Alert(params string[] messages)
	{
		Debug.Log("Call Create_Alert : " + messages[0]);
		if (Util.GetStringLength(messages[0]) > 256)
		{
			return Manager_Popup.Create_Popup(Popup_Size.Large, Popup_Type.OK, Popup_Contents.Normal, null, null, null, null, messages);
		}
		return Manager_Popup.Create_Popup(Popup_Size.Small, Popup_Type.OK, Popup_Contents.Normal, null, null, null, null, messages);
	}

	public static UIPopup Create_Alert(Delegate_Popup delYes, params string[] messages)
	{
		Debug.Log("Call Create_Alert : " + messages[0]);
		if (Util.GetStringLength(messages[0]) > 256)
		{
			return Manager_Popup.Create_Popup(Popup_Size.Large, Popup_Type.OK, Popup_Contents.Normal, null, null, delYes, null, messages);
		}
		return Manager_Popup.Create_Popup(Popup_Size.Small, Popup_Type.OK, Popup_Contents.Normal, null, null, delYes, null, messages);
	}

	public static UIPopup Create_TimerPopup()
	{
		return null;
	}

	public static UIPopup Create_YesNo(Popup_Size size, Delegate_Popup delYes, Delegate_Popup delNo, params string[] messages)
	{
		return Manager_Popup.Create_Popup(size, Popup_Type.YesNo, Popup_Contents.Normal, null, null, delYes, delNo, messages);
	}

	public static UIPopup Create_Popup(Popup_Size size, Popup_Type type, Popup_Contents contents, UIControl parents = null, object data = null, Delegate_Popup delYes = null, Delegate_Popup delNo = null, params string[] strMessages)
	{
		UIPopup_Contents uIPopup_Contents = null;
		return Manager_Popup.Create_Popup(size, type, contents, parents, data, delYes, delNo, true, out uIPopup_Contents, strMessages);
	}

	public static UIPopup Create_Popup(Popup_Size size, Popup_Type type, Popup_Contents contents, UIControl parents, object data, Delegate_Popup delYes, Delegate_Popup delNo)
	{
		UIPopup_Contents uIPopup_Contents = null;
		return Manager_Popup.Create_Popup(size, type, contents, parents, data, delYes, delNo, true, out uIPopup_Contents, new string[0]);
	}

	public static UIPopup Create_Popup(Popup_Size size, Popup_Type type, Popup_Contents contents, UIControl parents, object data, Delegate_Popup delYes, Delegate_Popup delNo, out UIPopup_Contents retContents, params string[] strMessage)
	{
		return Manager_Popup.Create_Popup(size, type, contents, parents, data, delYes, delNo, true, out retContents, strMessage);
	}

	public void Show_ShopPopup(int nTapIndex, Delegate_Popup delYes)
	{
		// Tab 0 opens the ShopHero_TW contents, and every other tab opens the general Shop. The
		// tab index is passed through as the popup data.
		if (nTapIndex == 0)
		{
			UIPopup_Contents uIPopup_Contents;
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.ShopHero_TW, null, nTapIndex, delYes, null, out uIPopup_Contents, new string[0]);
		}
		else
		{
			UIPopup_Contents uIPopup_Contents;
			Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Shop, null, nTapIndex, delYes, null, out uIPopup_Contents, new string[0]);
		}
	}

	public void Show_ShopPopup(int nTapIndex)
	{
		this.Show_ShopPopup(nTapIndex, null);
	}

	/// <summary>
	/// Returns null, with retContents null, when no manager exists. The public overloads always
	/// pass isBlock as true.
	/// </summary>
	public static UIPopup Create_Popup(Popup_Size size, Popup_Type type, Popup_Contents contents, UIControl parents, object data, Delegate_Popup delYes, Delegate_Popup delNo, bool isBlock, out UIPopup_Contents retContents, params string[] strMessage)
	{
		retContents = null;
		if (strMessage.Length > 0)
		{
			Debug.Log(strMessage[0]);
		}
		if (Manager_Popup.Instance == null)
		{
			return null;
		}
		UIPopup uIPopup = UnityEngine.Object.Instantiate(Manager_Popup.m_this.List_Prefab_Popup_Size[(int)size]) as UIPopup;
		uIPopup.Contents = contents;
		uIPopup.transform.parent = Manager_Popup.m_this.Root_PopupObj.transform;
		uIPopup.transform.localScale = new Vector3(1f, 1f, 1f);
		uIPopup.Parents_Control = parents;
		// Sizes from Empty upward sit at the origin, and smaller ones sit at (0, 40, -500). The z
		// offset added later then pushes each popup back 100 per popup already open.
		if (size >= Popup_Size.Empty)
		{
			uIPopup.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			uIPopup.transform.localPosition = new Vector3(0f, 40f, -500f);
		}
		if (Manager_Game.Instance.State == Game_State.MainMenu)
		{
			uIPopup.Panel.depth = 60 + Manager_Popup.m_this.List_Popups.Count * 50;
			Debug.Log("popup.Panel.depth : " + uIPopup.Panel.depth);
			// In the main menu, the first popup gets depth 60, or 101 for the listed contents.
			// Each later popup sits 50 above the current top popup, so a popup opened over a
			// Notice at 101 gets 151.
			if (Manager_Popup.m_this.List_Popups.Count == 0)
			{
				uIPopup.Panel.depth = 60;
				switch (contents)
				{
				case Popup_Contents.Notice:
				case Popup_Contents.EventShop:
				case Popup_Contents.Calendar:
				case Popup_Contents.VipInfo:
				case Popup_Contents.NewNotice:
				case Popup_Contents.Select_Team:
				case Popup_Contents.Scratch:
				case Popup_Contents.WorldRanking:
					uIPopup.Panel.depth = 101 + Manager_Popup.m_this.List_Popups.Count * 50;
					break;
				}
			}
			else
			{
				uIPopup.Panel.depth = Manager_Popup.m_this.List_Popups[Manager_Popup.m_this.List_Popups.Count - 1].Panel.depth + 50;
				Debug.Log("popup.Panel.depth : " + uIPopup.Panel.depth);
			}
		}
		else
		{
			// Outside the main menu, depth depends only on the count: with two popups open, the
			// new one gets depth 300.
			uIPopup.Panel.depth = 200 + Manager_Popup.m_this.List_Popups.Count * 50;
		}
		uIPopup.transform.localPosition += new Vector3(0f, 0f, (float)(Manager_Popup.m_this.List_Popups.Count * 100));
		retContents = uIPopup.Init(size, type, contents, data, delYes, delNo, strMessage);
		retContents.Parents_Control = parents;
		Manager_Popup.m_this.List_Popups.Add(uIPopup);
		if (uIPopup.Button_Block != null)
		{
			uIPopup.Button_Block.isEnabled = isBlock;
		}
		// Only Normal and SetNickname popups reach the open sound and the IsPopupSound flag. Every
		// other kind returns without a sound. The sound is also skipped when no sound manager
		// exists.
		switch (contents)
		{
		default:
			if (contents != Popup_Contents.SetNickname)
			{
				return uIPopup;
			}
			break;
		case Popup_Contents.Normal:
			break;
		}
		retContents.IsPopupSound = true;
		if (Manager_Sound.Instance != null)
		{
			Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_003_POPUPOPEN);
		}
		return uIPopup;
	}

	public static void Close_Popup(UIPopup popup)
	{
		Debug.Log(" Close_Popup(UIPopup popup)  ");
		// With no popups recorded, the popup passed in is neither removed nor destroyed.
		if (Manager_Popup.m_this.List_Popups.Count <= 0)
		{
			return;
		}
		Manager_Popup.m_this.List_Popups.Remove(popup);
		if (popup != null && popup.gameObject != null)
		{
			UnityEngine.Object.Destroy(popup.gameObject);
		}
	}
}
