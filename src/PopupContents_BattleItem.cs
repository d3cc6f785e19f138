/*
 * Fills the pre-battle stage popup with the chosen stage's world, energy cost, title and the
 * distinct monsters listed in its text data file. Set_CurrentStage clears the item selection bits
 * and reads current gold before calling Update_ItemUIs, which enables or disables each item button
 * from that gold and the fixed cost table.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupContents_BattleItem : UIControl
{
	public Data_World DataWorld;
	public Data_Stage DataStage;

	public UILabel Text_StageName;

	public List<UIScrollItem_Unit> List_StageMonsters = new List<UIScrollItem_Unit>();

	/// <summary>
	/// One bit per item button: bit i (1 &lt;&lt; i) set marks slot i as selected.
	/// </summary>
	private int Bit_UseItem = 0;
	public System.Collections.Generic.List<UIButton> List_Btn_Selection = new List<UIButton>();
	/// <summary>
	/// Cost per item slot by button position; Update_ItemUIs reads nCost[i] for every button, so it
	/// needs at least as many entries as List_Btn_Selection.
	/// </summary>
	private int[] nCost = new int[3]{1000, 500, 800};
	public List<UISprite> List_Spr_Selection = new List<UISprite>();

	private int nCurrentGold;

	public UILabel Text_WorldStageCost;
	public UITexture Text_WorldStageCost_Icon;

	public void Set_CurrentStage(Data_Stage stage)
	{
		DataStage = stage;

		DataWorld = Document.Data.Find_World(stage.World_Index);

		Bit_UseItem = 0;

		nCurrentGold = Document.PlayingData.Gold;

		Update_ItemUIs();

		Document.PlayingData.Selected_Stage = stage.Stage_Index;

		Text_WorldStageCost.text = stage.Payment_Cost.ToString();
		Manager_Icon.Instance.Set_IconByRewardType(Text_WorldStageCost_Icon, Item_Type.Energy, -1, 50, 50);

		Text_StageName.text = TranslateMessage.Format(Message_Translate.표시_등장용병, Document.Get_HashText_Name(DataWorld), Document.PlayingData.Selected_Stage + 1);

		// 보여줄 몬스터 예제.

		string szFileName = string.Format("stagedata_{0:0000}",Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling *100 + Document.PlayingData.Selected_Stage);

		List<int> TempUnits = new List<int>();

		Debug.Log("Load File Name : " + szFileName);

		TextAsset stageData_Text = Resources.Load(szFileName,typeof(TextAsset)) as TextAsset;
		string[] splt = stageData_Text.text.Split('\n');
		for(int i=0; i<splt.Length-1; i++)
		{
			string text = splt[i];
			if( i == 0 )
				continue;
			string[] tag = text.Split('/');
			
			if( tag[0] == "m")//몬스터데이터
			{
				int Power_Factor = int.Parse(tag[3]);

				if(TempUnits.IndexOf(Power_Factor) == -1)
				{
					TempUnits.Add(Power_Factor);
				}
			}
		}

		// Slots past the number of distinct units are hidden, and units past the slot count are
		// not shown.
		for(int i = 0; i < List_StageMonsters.Count; i++)
		{
			if (i < TempUnits.Count)
			{
				Debug.Log (i);
				List_StageMonsters[i].gameObject.SetActive(true);

				Debug.Log (TempUnits[i]);
				Data_Unit unit = Document.Data.Get_UnitData(TempUnits[i]); 

				Debug.Log (unit.Title);
				List_StageMonsters[i].Set_Data(this, unit, false);
			}
			else
			{
				List_StageMonsters[i].gameObject.SetActive(false);
			}
		}
	}

	public int World_Index = -1;


	private void Update_ItemUIs()
	{
		for(int i = 0; i < List_Btn_Selection.Count; i++)
		{
			int bit = 1 << i;

			// A selected slot stays enabled whatever the gold; an unselected one is disabled and
			// tinted red when gold is below its cost, so 700 gold disables the 1000 and 800 slots
			// but not the 500 one.
			if ((Bit_UseItem & bit) == bit)
			{
				List_Spr_Selection[i].alpha = 1f;
				
				List_Btn_Selection[i].isEnabled = true;
				List_Btn_Selection[i].Label.color = Color.white;

				
			}
			else
			{
				List_Spr_Selection[i].alpha = 0f;

				if (nCurrentGold < nCost[i])
				{
					List_Btn_Selection[i].Label.color = Color.red;
					List_Btn_Selection[i].isEnabled = false;
				}
				else
				{
					List_Btn_Selection[i].Label.color = Color.white;
					List_Btn_Selection[i].isEnabled = true;
				}
				
			}
		}
	}
}
