/*
 * Shows a friend's name, a face icon taken from their first team hero, and up to four team hero
 * slots. The four slot objects are created under the table only when the list does not already
 * hold four, and later calls reuse them. Each call then fills or hides the slots from the given
 * hero IDs.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 친구 파티정보를 보는 팝업.
/// </summary>
public class UIPopup_Contents_FriendParty : UIPopup_Contents
{
	public UITexture Texture_UserFace;
	public UILabel Text_UserName = null;
	public UITable Table_HeroItem = null;
	public List<int> List_TeamHeroIDs;

	public List<UIScrollItem_Unit> List_TeamUnits = new List<UIScrollItem_Unit>();

	public void Set_Data(int nUserID, string userName, List<int> listTeamHeroIDs)
	{
		List_TeamHeroIDs = listTeamHeroIDs;

		if(List_TeamUnits.Count != 4)
		{
			for(int i=0; i<4; ++i)
			{
				// Each new slot is a copy of the shared unit prefab, and it is named by index (_00
				// to _03) to keep a stable order in the table.
				GameObject itemObj = (GameObject)NGUITools.AddChild(Table_HeroItem.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
				UIScrollItem_Unit unit = itemObj.GetComponent<UIScrollItem_Unit>();
				unit.name = string.Format("UIScrollItem_Unit_{0:00}", i);

				List_TeamUnits.Add(unit);
			}
			
			Table_HeroItem.Reposition();
		}

		// 이름.
		Text_UserName.text = userName;

		// 사진.
		PlayData_Friend friendData = Document.PlayingData.FindFriend_UserID(nUserID);
		// The face comes from the first hero, so listTeamHeroIDs needs at least one entry; a
		// Hero_Index of 12 gives icon_hero_0012.png.
		PlayData_Hero heroData = Document.PlayingData.Find_AllHero(List_TeamHeroIDs[0]);
		Manager_Icon.Instance.Set_Resource_Icon(Texture_UserFace, string.Format("icon_hero_{0:0000}.png", heroData.Data.Hero_Index), 90, 90);

		// 용병 아이템 슬롯을 갱신.
		for(int i=0; i<List_TeamUnits.Count; ++i)
		{
			// Slots beyond the list are hidden, so 2 IDs hide slots 2 and 3, and any IDs past the
			// fourth get no slot.
			bool hasHero = i < List_TeamHeroIDs.Count;
			List_TeamUnits[i].gameObject.SetActive(hasHero);
			if(!hasHero)
				continue;

			PlayData_Hero curHero = Document.PlayingData.Find_AllHero(List_TeamHeroIDs[i]);
			List_TeamUnits[i].Set_Data(this, curHero, false, false);
		}
	}

}
