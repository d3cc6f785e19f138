/*
 * Shows one item slot (icon, grade frame, name, upgrade count and set mark) and passes clicks to
 * the UIControl that owns it. Set_Data stores the PlayData_Item and the owner, and looks up the
 * table row into Data by Item_Index. It then picks an empty layout, an equipment layout or a
 * normal-item layout from the item's Type. OnClick_This checks the owner's runtime type and, for
 * most owners, whether the equipment is equipped, then calls Select_EquipItem or
 * Select_InventoryItem. Update_UI redraws only the upgrade count and set mark from the stored
 * equipment data, so it follows Set_Data.
 */
using System;
using UnityEngine;

public class UIScrollItem_Item : MonoBehaviour {
	#region Item Values
	public UITexture Icon;
	public UIButton Btn_Grade;
	public UILabel Text_ItemName;
	public UISprite Spr_BG;

	/// <summary>
	/// Set_Data sets this false for a null item and true once item data is stored; OnClick_This
	/// ignores clicks while it is false.
	/// </summary>
	public bool HasData = false;

	public Data_Item Data = null;
	/// <summary>
	/// Typed view of Data: returns the row as Data_EquipItem when it is an equipment row and null
	/// otherwise, so normal items read null here.
	/// </summary>
	public Data_EquipItem Equip_Data {
		get {
			if (Data is Data_EquipItem)
				return (Data_EquipItem)Data;
			else
				return null;
		}
	}
	#endregion
	public UIControl Parents_Control;

	public UILabel Text_Force_Count; // 강화/초월 단계
	public UILabel Text_SetItem; // 세트 아이템 등급에 따른 표시
	public UISprite Spr_SetItem; // 세트 아이템 사용시 표시되는 스프라이트

	public UILabel Text_Comparision; // 비교 수치

	public PlayData_Item Save_Data = null;
	/// <summary>
	/// Typed view of Save_Data in the same pattern; the click and refresh paths read equipment
	/// fields such as IsEquiped, Force_Count and Grade through it.
	/// </summary>
	public PlayData_ItemEquip Save_EquipData {
		get {
			if (Save_Data is PlayData_ItemEquip)
				return (PlayData_ItemEquip)Save_Data;
			else
				return null;
		}
	}
	/// <summary>
	/// When false, Set_Data disables the button and its collider so the slot takes no clicks; a
	/// null item also forces it false.
	/// </summary>
	public bool Is_ClickToShowInfomation = true;

	// Use this for initialization
	void Awake () {
		// When not wired in the inspector, the button falls back to a UIButton on this object and
		// the background to the button's tween target. Spr_BG is found through Btn_Grade, so this
		// order matters.
		if (Btn_Grade==null)
			Btn_Grade = GetComponent<UIButton> ();
		if (Spr_BG == null)
			Spr_BG = Btn_Grade.tweenTarget.GetComponent<UISprite> ();

		// Set_Data sets this flag again on every fill.
		Btn_Grade.Is_TweenToChildren = false;
	}

	// 장비 아이템 선택하기
	void Select_EquipItem () {
		// Hands the stored equipment data to the owner's own Select_EquipItem; four owner types
		// are handled, and any other owner gets no call.
		Debug.Log ("Select_EquipItem() : " + Parents_Control.GetType ().ToString ());
		if (Parents_Control is UIPopup_Contents_Item) {
			UIPopup_Contents_Item parents = (UIPopup_Contents_Item)Parents_Control;
			parents.Select_EquipItem (Save_EquipData);
		}else if (Parents_Control is UIControl_EquipItemList ) {
			UIControl_EquipItemList parents = (UIControl_EquipItemList)Parents_Control;
			parents.Select_EquipItem (Save_EquipData);
		} else if (Parents_Control is UIScrollItem_Unit_Info) {
			UIScrollItem_Unit_Info parents = (UIScrollItem_Unit_Info)Parents_Control;
			parents.Select_EquipItem(Save_EquipData);
		} else if (Parents_Control is UIControl_HeroInformation) {
            UIControl_HeroInformation parents = (UIControl_HeroInformation)Parents_Control;
            parents.Select_EquipItem(Save_EquipData);
		}
	}
	// 인벤토리 아이템 선택하기
	void Select_InventoryItem() {
		// 팝업이나, 리스트뷰나, 뭐뭐 중
		if (Parents_Control is UIControl_EquipItemList) {
			// Same dispatch for unequipped items, but only three owner types are handled here;
			// hero information is not among them.
			UIControl_EquipItemList parents = (UIControl_EquipItemList)Parents_Control;
			parents.Select_InventoryItem(Save_EquipData);

		} else if (Parents_Control is UIPopup_Contents_Item) {
			UIPopup_Contents_Item parents = (UIPopup_Contents_Item)Parents_Control;
			parents.Select_InventoryItem(Save_EquipData);

		} else if (Parents_Control is UIScrollItem_Unit_Info) {
			UIScrollItem_Unit_Info parents = (UIScrollItem_Unit_Info)Parents_Control;
			parents.Select_InventoryItem(Save_EquipData);
			
		}
	}

	public void OnClick_This() {
		// Nothing happens on an empty slot, or when the slot was filled with click handling off.
		if (HasData && Is_ClickToShowInfomation) {
			// For the popup, unit-info and equip-list owners, a sound plays and the equipped flag
			// chooses between the equip and inventory selection.
			if (Parents_Control is UIPopup_Contents_Item) {
				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_003_POPUPOPEN);
				
				if (Save_EquipData.IsEquiped) {
					Select_EquipItem();
				}
				else{
					Select_InventoryItem();
				}
			}
			else if (Parents_Control is UIScrollItem_Unit_Info) {
				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_003_POPUPOPEN);

				if (Save_EquipData.IsEquiped) {
					Select_EquipItem();
				}else{
					Select_InventoryItem();
				}
			} else if (Parents_Control is UIControl_EquipItemList) {
				Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_003_POPUPOPEN);
				
				if (Save_EquipData.IsEquiped) {
					Select_EquipItem();
				} else {
					Select_InventoryItem();
				}
			}else if(Parents_Control is UIControl_HeroInformation){
                // Hero information gets the item as an equipped selection in every case, and no
                // sound plays.
                UIControl_HeroInformation parents = (UIControl_HeroInformation)Parents_Control;
                parents.Select_EquipItem(Save_EquipData);
			} else if (Parents_Control is UIControl_Item_UpgradeView) {
				// 레어 장비 올리기/장착
				UIControl_Item_UpgradeView parents = (UIControl_Item_UpgradeView)Parents_Control;
				// The upgrade view receives the slot itself rather than its data.
				parents.Show_DetailView(this);
			}else if(Parents_Control is PopupContents_StageResult){
				Debug.Log ("스테이지 결과창에서 눌림");
			}
		}
	}

	public void Set_Enable(bool isEnable) {
		this.gameObject.SetActive (isEnable);
	}

	/// <summary>
	/// Uses the same count and set-mark rules as the equipment branch of Set_Data, reading
	/// Save_EquipData, so equipment data must already be stored.
	/// </summary>
	public void Update_UI() {
        if (Text_Force_Count != null)
        {
            // A count of 0 shows nothing; a count of 3 shows "+3".
            if (Save_EquipData.Force_Count == 0)
            {
                Text_Force_Count.text = string.Empty;
            }
            else
            {
                Text_Force_Count.text = string.Format("+{0}", Save_EquipData.Force_Count);
            }

            // When the set table has a match, the set sprite is shown if one is wired, otherwise
            // the set label; with no match both are hidden.
            var set_item = Document.Data.Get_SetItemData(Save_EquipData.Data);
            if (set_item != null) {
                if (Spr_SetItem != null) {
                    Spr_SetItem.gameObject.SetActive (true);
                    Text_SetItem.gameObject.SetActive (false);
                } else
                    Text_SetItem.gameObject.SetActive (true);
            } else {
                if (Spr_SetItem != null) {
                    Spr_SetItem.gameObject.SetActive (false);
                }
                Text_SetItem.gameObject.SetActive (false);
            }
        } else {
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
            Debug.Log("Not Have Text Force", this);
        }
	}

	public void Set_Comparision(string value) {
		// Activates the comparison label and sets its text, which may carry NGUI colour markup.
		Text_Comparision.gameObject.SetActive (true);
		Text_Comparision.text = value;
	}
	public void Set_Comparision(float originValue, float comparisionValue) {
		// A higher first value gives a green up arrow, a lower one a red down arrow, and equal
		// values a white dash; for example, (12, 10) gives the up arrow.
		if(originValue > comparisionValue) {
			Set_Comparision("[00FF00]▲[-]");
		} else if(originValue < comparisionValue) {
			Set_Comparision("[FF0000]▼[-]");
			
		} else {
			Set_Comparision("[FFFFFF]-[-]");
			
		}
	}

	public void Set_Data(UIControl parents, PlayData_Item item, bool isClickToShowInfomation, bool isLock = false) {
		Btn_Grade.Is_TweenToChildren = false;

		Save_Data = item;
		Parents_Control = parents;

		Is_ClickToShowInfomation = isClickToShowInfomation;

		// Click handling is switched on or off before the null check, so it also applies to empty
		// slots.
		if (!Is_ClickToShowInfomation) {
			GetComponent<UIButton> ().enabled = false;
			GetComponent<BoxCollider> ().enabled = false;
		} else {
			GetComponent<UIButton> ().enabled = true;
			GetComponent<BoxCollider> ().enabled = true;
		}
		// A null item clears the icon, disables the button and moves the frame to z 100000;
		// filling with an item moves it back to -10. In a stage result the whole slot is hidden.
		if (Save_Data == null) {
			HasData = false;
			Is_ClickToShowInfomation = false;

			Icon.mainTexture = null;
			Btn_Grade.isEnabled = false;

			Btn_Grade.tweenTarget.transform.localPosition = new Vector3(0, 0, 100000);

			if (parents is PopupContents_StageResult) {
				this.gameObject.SetActive(false);
			}
			return;
		}
		// From here on the slot holds data, so the name colour, size and button colour are reset
		// to defaults.
		Btn_Grade.isEnabled = true;
		
		if (Text_ItemName != null) {
			Text_ItemName.color = Color.white;
			Text_ItemName.fontSize = 16;
		}

		Btn_Grade.Set_DefaultColor(Color.white);
		HasData = true;

		Btn_Grade.tweenTarget.transform.localPosition = new Vector3(0, 0, -10);
		if (Save_Data.Type == Item_Type.EquipItem) {
			// For equipment, Item_Index is an index into the equipment table.
			Data = Document.Data.List_EquipItemData[item.Item_Index];

			string iconImage = null;
			// An Icon_Index of -1 makes the icon name fall back to the item index. Both pad to
			// five digits, so 42 gives equip_item_00042.
			if (Data.Icon_Index == -1) {
				Debug.LogWarning (item.Item_Index + " - Icon : -1 : " + Data.Idx + "/" + Data.Title);
				iconImage = string.Format ("equip_item_{0:00000}", item.Item_Index);
			} else {
				iconImage = string.Format ("equip_item_{0:00000}", Data.Icon_Index);
			}

			Manager_Icon.Instance.Set_Resources_Folder_Icon (Icon, iconImage, 100, 100);

			Data = Document.Data.List_EquipItemData [item.Item_Index];
			
			// The frame sprite follows the grade, padded to two digits: grade 3 gives
			// slot_item_03. The same name is used for the button's normal sprite and for the
			// background.
			string spriteName = string.Format ("slot_item_{0:00}", Save_EquipData.Grade);
			Btn_Grade.normalSprite = spriteName;
			Spr_BG.Set_ChangeSprite (spriteName);

			if (Text_ItemName == null) {
				Debug.LogWarning ("아이템 텍스트 없음", this);
			} else {
				Text_ItemName.text = Document.Get_HashText_Name (Save_EquipData.Data);
				Text_ItemName.depth = 40;

			}

			// Same count and set-mark rules as Update_UI.
			if (Text_Force_Count != null) {
				if (Save_EquipData.Force_Count == 0)
					Text_Force_Count.text = string.Empty;
				else
					Text_Force_Count.text = string.Format ("+{0}", Save_EquipData.Force_Count);

				var set_item = Document.Data.Get_SetItemData(Save_EquipData.Data);
				if (set_item != null) {
					if (Spr_SetItem != null) {
						Spr_SetItem.gameObject.SetActive (true);
						Text_SetItem.gameObject.SetActive (false);
					} else
						Text_SetItem.gameObject.SetActive (true);
				} else {
					if (Spr_SetItem != null) {
						Spr_SetItem.gameObject.SetActive (false);
					}
					Text_SetItem.gameObject.SetActive (false);
				}
			} else {
				Debug.Log("Not Have Text Force", this);
			}
		} else if (Save_Data.Type == Item_Type.Item) {
			// Normal items draw their own icon, frame and name over what a reused slot showed, and
			// carry no upgrade level or set mark.
			Data = Document.Data.List_NormalItemData[item.Item_Index];

			// Normal items get their icon through the reward-icon path keyed by the table Idx, and
			// their frame number from Util.Get_RewardBoxSpriteIdx.
			Manager_Icon.Instance.Set_IconByRewardType (Icon, Item_Type.Item, Data.Idx, 100, 100);

			string spriteName = string.Format ("slot_item_{0:00}", Util.Get_RewardBoxSpriteIdx (Item_Type.Item, item.Item_Index));
			Btn_Grade.normalSprite = spriteName;
			Spr_BG.Set_ChangeSprite (spriteName);

			if (Text_ItemName != null)
				Text_ItemName.text = Document.Get_HashText_Name (Data);

			if (Text_Force_Count != null) {
				Text_Force_Count.text = string.Empty;
				if (Spr_SetItem != null)
					Spr_SetItem.gameObject.SetActive (false);
				Text_SetItem.gameObject.SetActive (false);
			}
		} 
	}
}
