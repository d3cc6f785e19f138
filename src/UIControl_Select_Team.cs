/*
 * Shows the current team's four heroes and team number, and opens the team selection popup. On
 * first use Init creates four unit items under the table, repositions the table shortly after, and
 * redraws. Closing the popup redraws again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_Select_Team : UIControl
{
	public UITable Table_TeamHeroes;	// 테이블 객체
	public UIButton Btn_Team;
	public List<UIScrollItem_Unit> List_MyUnits = new List<UIScrollItem_Unit>();
	
	#region Init
	public void Init(){
		// When four items already exist, later Init calls skip creation and only redraw.
		if(List_MyUnits.Count != 4) {
			for(int i = 0 ; i < 4 ; i++) {
				GameObject child = NGUITools.AddChild(Table_TeamHeroes.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
				UIScrollItem_Unit item = child.GetComponent<UIScrollItem_Unit>();
				item.name = string.Format("UIScrollItem_Unit_{0:00}", i);
				List_MyUnits.Add(item);
			}
			// Delayed by 0.02 seconds and called by name, so the table is repositioned after the
			// new children exist.
			Invoke("Invoke_Reposition", 0.02f);
		}
		Update_UI();
	}
	
	private void Invoke_Reposition()
	{
		Table_TeamHeroes.Reposition();
	}
	#endregion
	
	public void OnClick_Select_Team()
	{
		Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Select_Team, this, null, Popup_Close_Select_Team_Yes);
	}
	
	private void Popup_Close_Select_Team_Yes(UIPopup popup)
	{
		Debug.Log("Popup_Close_Select_Team_Yes");
		Update_UI();
	}

	public void Update_UI()
	{
		for(int i = 0; i < List_MyUnits.Count; i++)
		{
			// Item i shows the hero whose ID is at position i of the current team's List_HeroID.
			List_MyUnits[i].Set_Data(this, Document.PlayingData.Find_AllHero(Document.PlayingData.Current_Team.List_HeroID[i]), false, false);
		}
		// The team index is shown one-based, so index 0 reads 1.
		Btn_Team.Label.text = string.Format("{0}", Document.PlayingData.Current_Team_Index + 1);
	}
}
