/*
 * Fills a stage result team panel, with one Unit_NN child per hero slot. Awake finds the slots in
 * order and caches each slot's labels, class sprite, face texture and exp bar in parallel lists
 * that share one index. Set_Data then fills up to four slots from the hero IDs. My heroes and PVP
 * enemies come from play data with their own levels. Tower and boss teams come from table data,
 * using the stage monster level or 99.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControl_StageResult_Team : MonoBehaviour 
{
	public PlayData_Friend UserInfo;
	public PlayData_Team PlayData;
	public PopupContents_StageResult Parents_Control;
	public Result_PanelType PanelType = Result_PanelType.None;
	public Team_Data_Type TeamType = Team_Data_Type.None;

	public PlayData_StagePlay StagePlay;

	public List<GameObject> Obj_Units = new List<GameObject>();
	public List<UILabel> Text_HeroNames = new List<UILabel>();
	public List<UILabel> Text_HeroLevels = new List<UILabel>();
	public List<UILabel> Text_HeroFaceLevel = new List<UILabel>();
	public List<UISprite> Spr_HeroClasses = new List<UISprite>();
	public List<UITexture> List_HeroFaces = new List<UITexture>();
	public List<UIProgressBar> Progress_Exps = new List<UIProgressBar>();
	public List<UILabel> Text_Progresses = new List<UILabel>();

	public List<bool> List_isExpProgressEnd = new List<bool>();

	private void Awake()
	{
		int nIndx = 0;

		// Slots are read from Unit_00 upward and stop at the first missing name. Every list gets
		// one entry per slot, so index i refers to the same slot in all of them.
		while(true)
		{
			Transform trUnit = transform.FindChild( string.Format("Unit_{0:00}",nIndx) );
			if(trUnit == null)
				break;
			
			Obj_Units.Add(trUnit.gameObject);
			Text_HeroNames.Add(Util.Find_ChildObject(trUnit, "Text_Name").GetComponent<UILabel>());
			Text_HeroLevels.Add(Util.Find_ChildObject(trUnit, "Text_LvTo").GetComponent<UILabel>());
			Text_HeroFaceLevel.Add(Util.Find_ChildObject(trUnit, "Text_lv").GetComponent<UILabel>());
			Spr_HeroClasses.Add(Util.Find_ChildObject(trUnit, "Spr_HeroClass").GetComponent<UISprite>());
			List_HeroFaces.Add(Util.Find_ChildObject(trUnit, "Texture_HeroFace").GetComponent<UITexture>());
			Progress_Exps.Add(Util.Find_ChildObject(trUnit, "ProgressExp").GetComponent<UIProgressBar>());
			Text_Progresses.Add(Util.Find_ChildObject(trUnit, "Text_Percent").GetComponent<UILabel>());

			List_isExpProgressEnd.Add(false);

			nIndx ++;
		}		
	}

	public void Set_Data(PopupContents_StageResult parents, Team_Data_Type teamType, PlayData_Friend friend, List<int> heroIDs)
	{
		Parents_Control = parents;
		UserInfo = friend;
		TeamType = teamType;
		
		StagePlay = Document.PlayingData.Last_StagePlay;

		// Fills at most four heroes; the slot lists need at least nCount entries from Awake.
		int nCount = Mathf.Min(heroIDs.Count, 4);		
		bool isUser = false;
		if(teamType == Team_Data_Type.MyHero)
			isUser = true;

		int nChangeLevel = 0;
		int nLevel = 0;
		Data_Unit unitdata = null;
		Data_Unit_Container unitCon = null;

		PlayData_Hero data = null;

		for(int i=0;i<nCount;i++)
		{
			Debug.Log(i);
			if(teamType == Team_Data_Type.MyHero || teamType == Team_Data_Type.PVP_Enemy)
			{
				data = Document.PlayingData.Get_MYHero(heroIDs[i]);
				unitdata = data.Data;
				unitCon = data.Base;

				// Total exp comes from the current team's hero at the same slot index and is used
				// only for the exp bar below.
				nChangeLevel = Document.PlayingData.Find_AllHero(Document.PlayingData.Current_Team.List_HeroID[i]).TotalExp;
				nLevel = data.Hero_Level;
			}
			else
			{
				if(teamType == Team_Data_Type.Tower_Enemy)
				{
					// Tower enemies all share the monster level of the selected fantasy stage.
					nLevel = Document.Data.Find_FantasyStage(Document.PlayingData.Selected_Stage).Monster_Level;
				}
				else if(teamType == Team_Data_Type.Boss)
				{
					nLevel = 99;
				}
				unitdata = Document.Data.Get_UnitData(heroIDs[i]);					
				unitCon = Document.Data.Find_UnitContainer(unitdata.Container_Index);
			}
			Text_HeroFaceLevel[i].text = string.Format("Lv.{0}", nLevel);
			// The class icon name uses the unit type as two digits, so type 3 gives icon_class_03.
			Spr_HeroClasses[i].Set_ChangeSprite( string.Format("icon_class_{0:00}", (int)unitCon.UnitType) );

			Manager_Icon.Instance.Set_Resource_Icon(List_HeroFaces[i], string.Format("icon_hero_{0:0000}.png",unitdata.Hero_Index), 132, 132);
			
			Debug.Log(data);

			// data is only assigned for MyHero and PVP_Enemy teams; tower and boss teams take the
			// other branch, which shows the name alone.
			if(PanelType == Result_PanelType.Stage_Success && data != null)
			{
				Text_HeroNames[i].text = Document.Get_HashText_Name(data.Data);

				Text_HeroLevels[i].text = string.Format("Lv.{0}", nLevel);

				float expMax = Document.Instance.Get_ExpCurrent(data.Data.Grade, nLevel);
				// Progress within the level: for example, total 1500, previous cap 1000, cap 2000
				// gives a fill of 500 / 1000, which is 50%.
				float curExpValue = (float)nChangeLevel - Document.Instance.Get_ExpMax(data.Data.Grade, nLevel -1 );

				Debug.Log(curExpValue + " / " + expMax);

				Progress_Exps[i].value = curExpValue / expMax;

				// The label truncates rather than rounds, so a fill of 0.999 shows 99%.
				Text_Progresses[i].text = string.Format("{0}%",(int)(Progress_Exps[i].value*100f));
			}
			else
			{
				// Outside a successful stage result, or for teams built from table data, the exp
				// bar is hidden and the level label is cleared.
				Progress_Exps[i].gameObject.SetActive(false);

				if(data != null)
				{
					if(data.Force_Count > 0)
					{
						// A force count equal to grade plus one shows MAX before the name; lower
						// counts show +N, such as +2.
						if(data.Force_Count == data.Data.Grade + 1)
							Text_HeroNames[i].text = string.Format("MAX {1}", data.Force_Count, Document.Get_HashText_Name(unitdata));
						else
							Text_HeroNames[i].text = string.Format("+{0} {1}", data.Force_Count, Document.Get_HashText_Name(unitdata));
						
					}
					else
						Text_HeroNames[i].text = Document.Get_HashText_Name(unitdata);
				}
				else
					Text_HeroNames[i].text = Document.Get_HashText_Name(unitdata);

				Text_HeroLevels[i].text = string.Empty;
			}
		}
	}
}
