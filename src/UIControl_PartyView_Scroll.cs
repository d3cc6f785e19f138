using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared hero list of the main menu, used by the party, tour, unit info, force, special force,
/// combine and upgrade screens. Create_HeroList fills List_Heroes from the hero inventory and
/// rebuilds ScrollView_HeroList, whose rows read Parents_Control, ViewType and List_Heroes from
/// Instance; a row tap goes to Parents_Control as OnMessage_ClickUnit.
/// </summary>
public class UIControl_PartyView_Scroll : UIControl
{
	public UIControl_HeroList ScrollView_HeroList;

	/// <summary>
	/// The heroes shown, in list order. UIControl_HeroList.Remove_Item removes from this list.
	/// </summary>
	public List<PlayData_Hero> List_Heroes = new List<PlayData_Hero>();

	public UIScrollItem_Unit_ViewType ViewType = UIScrollItem_Unit_ViewType.None;

	private static UIControl_PartyView_Scroll m_this = null;
	public static UIControl_PartyView_Scroll Instance { get { return m_this; } }

	void Awake()
	{
		m_this = this;
	}

	public void Create_HeroList(UIControl parents, UIScrollItem_Unit_ViewType viewType, bool isShow)
	{
		Create_HeroList(parents, viewType, 0, null, isShow);
	}

	public void Create_HeroList(UIControl parents, UIScrollItem_Unit_ViewType viewType, int nFilter)
	{
		Create_HeroList(parents, viewType, nFilter, null, true);
	}

	/// <summary>
	/// nFilter 0 lists every hero (party, tour, unit info). The screens that use up a hero pass 1,
	/// which leaves out heroes in a team or on a tour; Target_Hero itself is never listed as its own
	/// material, and the combine list holds only heroes that can combine.
	/// </summary>
	public void Create_HeroList(UIControl parents, UIScrollItem_Unit_ViewType viewType, int nFilter, PlayData_Hero targetHero, bool isShow)
	{
		Parents_Control = parents;
		ViewType = viewType;

		List_Heroes.Clear();
		for (int i = 0; i < Document.PlayingData.List_Inventory_Hero.Count; i++)
		{
			PlayData_Hero hero = Document.PlayingData.List_Inventory_Hero[i];

			if (hero == targetHero)
				continue;

			// 재료 목록 : 팀 편성, 탐험 중인 영웅 제외
			if (nFilter == 1 && (hero.IsTeamSetting || hero.IsTour))
				continue;

			// 합성 목록 : 합성 조건을 만족하는 영웅만
			if (viewType == UIScrollItem_Unit_ViewType.Combine_List && !hero.CanCombine)
				continue;

			List_Heroes.Add(hero);
		}

		ScrollView_HeroList.Set_ScrollView();

		if (isShow)
			Show_HeroList();
		else
			Hide_HeroList();
	}

	/// <summary>
	/// Redraws the rows from their heroes, e.g. after a tour started, without rebuilding the list.
	/// </summary>
	public void Refresh_PartyViewList()
	{
		ScrollView_HeroList.Refresh();
	}

	/// <summary>
	/// Removes the rows and the hero list but keeps the view shown or hidden as it was.
	/// </summary>
	public void Release_HeroList()
	{
		ScrollView_HeroList.RemoveAll();
		List_Heroes.Clear();
	}

	public void Show_HeroList()
	{
		ScrollView_HeroList.gameObject.SetActive(true);
	}

	public void Hide_HeroList()
	{
		ScrollView_HeroList.gameObject.SetActive(false);
	}

	/// <summary>
	/// Takes a sold or used-up hero out of the list. A hero the list does not show (it may have been
	/// rebuilt from an inventory that already lost it) is ignored.
	/// </summary>
	public void PartView_Remove(PlayData_Hero hero)
	{
		int index = List_Heroes.IndexOf(hero);
		if (index < 0)
			return;

		ScrollView_HeroList.Remove_Item(index);
	}
}
