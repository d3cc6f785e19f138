/*
 * Holds the serializable game tables as plain lists and answers lookups over them. Each Find or
 * Get method scans its list in order and returns the first match or null, and filtered Get methods
 * return a new list, empty when nothing matches. Hero indices encode a container and a slot: the
 * container Idx is the index divided by 10 and the slot is the remainder. Data_Unit_Container
 * carries a unit model's navigation, sound, unit and attack references.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TextHash_Data{
	public List<string> List_Hashes = new List<string>();
}

[System.Serializable]
public class MPData
{
	public int Version;
	public int Last_TextIndex;
	public int SumUnitATK;
	public int SumUnitDEF;
	public int SumUnitHP;
	public int SumStat;

	//Sqlite Data
	public List<Data_Unit_Container> List_Unit_Container = new List<Data_Unit_Container>();
	public List<Data_World> List_WorldData = new List<Data_World>();
	public List<Data_Stage_Container> List_StageContainer = new List<Data_Stage_Container>();
	public List<Data_Stage> List_StageDatas = new List<Data_Stage>();
	public List<Data_Fantasy_Stage> List_FantasyStageDatas = new List<Data_Fantasy_Stage>();
	public List<Data_Shop_Package> List_Shop_Packages = new List<Data_Shop_Package>();
	public List<Data_Shop_Pacakage_Item> List_Shop_Package_Items = new List<Data_Shop_Pacakage_Item>();
	public List<Data_Item> List_NormalItemData = new List<Data_Item>();
	public List<Data_EquipItem> List_EquipItemData = new List<Data_EquipItem>();
	public List<Create_Item_OptionData> List_EquipCreateOptions = new List<Create_Item_OptionData>();
	public List<Data_Item> List_EtcItemData = new List<Data_Item>();
	public List<Data_Quest_Category_Container> List_QuestCategory = new List<Data_Quest_Category_Container>();
	public List<Data_Quest> List_QuestData = new List<Data_Quest>();
	public List<Data_Buff> List_BuffData = new List<Data_Buff>();
	public List<Data_Bullet> List_BulletData = new List<Data_Bullet>();
	public List<Data_Unit> List_DataUnits = new List<Data_Unit>();	
	public List<Data_Attack> List_DataAttack = new List<Data_Attack>();
	public List<Data_PassiveSkill> List_DataPassive = new List<Data_PassiveSkill>();
	public List<Data_SetItem> List_SetItem = new List<Data_SetItem>();
	public List<Data_SetOption> List_SetOption = new List<Data_SetOption>();
	public List<Data_MapObject> List_MapObject = new List<Data_MapObject>();
	public List<Data_PVP_Reward_Container> List_PVP_Rewards = new List<Data_PVP_Reward_Container>();
	public List<Data_PVP_Reward_Item> List_PVP_Reward_Items = new List<Data_PVP_Reward_Item>();
	public List<Data_DropItem> List_DropItems = new List<Data_DropItem>();
	
	public List<Data_Object> List_UI_Languages = new List<Data_Object>();
	
	/// <summary>
	/// Recomputes the three totals from zero on every call, so repeated calls do not accumulate;
	/// SumStat is their sum and is also returned.
	/// </summary>
	public int Calc_Sum_Stat()
	{
		SumUnitATK=0;
		SumUnitDEF=0;
		SumUnitHP=0;
		
		for(int i=0;i<List_DataUnits.Count;i++)
		{
			SumUnitATK += List_DataUnits[i].Max_ATK;
			SumUnitDEF += List_DataUnits[i].Max_DEF;
			SumUnitHP += List_DataUnits[i].Max_HP;
		}
		
		SumStat = SumUnitATK + SumUnitDEF + SumUnitHP;//developer -용
		return SumStat;
	}
	
	public int UnitCount{
		get { return List_DataUnits.Count;}
	}
	
	/// <summary>
	/// Matches options by Container_Idx, so the argument is the equip item's container index.
	/// </summary>
	public List<Create_Item_OptionData> Get_ListEquipCreateOptions(int nEquipItemIdx)
	{
		List<Create_Item_OptionData> list = new List<Create_Item_OptionData>();
		for(int i=0;i<List_EquipCreateOptions.Count;i++)
		{
			if(List_EquipCreateOptions[i].Container_Idx == nEquipItemIdx)
				list.Add(List_EquipCreateOptions[i]);
		}		
		return list;
	}
	
	public List<Data_DropItem> Get_DropList(int nStageIndex , Item_Type dropType)
	{
		List<Data_DropItem> list = new List<Data_DropItem>();
		
		for(int i=0;i<List_DropItems.Count;i++)
		{
			if(List_DropItems[i].Stage_Idx == nStageIndex && List_DropItems[i].Type == dropType)
				list.Add(List_DropItems[i]);
		}
		
		return list;
	}
	
	public List<Data_SetOption> Get_SetOption(int nSetID)
	{
		List<Data_SetOption> list = new List<Data_SetOption>();
		
		for(int i=0;i<List_SetOption.Count;i++)
		{
			if(List_SetOption[i].SetItem_ID == nSetID)
				list.Add(List_SetOption[i]);
		}
		
		return list;
	}
	
	/// <summary>
	/// Returns the first set whose EquipItemIDs contains equip.Idx, or null. equip must not be
	/// null.
	/// </summary>
	public Data_SetItem Get_SetItemData(Data_EquipItem equip)
	{
		for(int i=0;i<List_SetItem.Count;i++)
		{
			for(int j=0;j<List_SetItem[i].EquipItemIDs.Length;j++)
			{
				if(equip.Idx == List_SetItem[i].EquipItemIDs[j])
				{
					return List_SetItem[i];
				}
			}
		}
		
		return null;
	}
	
	public Data_EquipItem Find_EquipItem(int nEquipItemIdx)
	{
		for(int i=0;i<List_EquipItemData.Count;i++)
		{
			if(List_EquipItemData[i].Idx == nEquipItemIdx)
				return List_EquipItemData[i];
		}
		
		// Only this lookup logs a warning when nothing matches.
		Debug.LogWarning("Not Found EquipItem : " + nEquipItemIdx);
		
		return null;
	}
	
	public Data_MapObject Find_MapObject(int nIndex)
	{
		for(int i=0;i<List_MapObject.Count;i++)
		{
			if(List_MapObject[i].Idx == nIndex)
				return List_MapObject[i];
		}
		
		return null;
	}

	public Data_Item Find_ItemByIndex(int nIndex)
	{
		for(int i=0;i<List_NormalItemData.Count;i++)
		{
			if(List_NormalItemData[i].Idx == nIndex)
				return List_NormalItemData[i];
		}
		
		return null;
	}
	
	public Data_Unit Find_UnitByIndex(int nIndex)
	{
		for(int i=0;i<List_DataUnits.Count;i++)
		{
			if(List_DataUnits[i].Idx == nIndex)
				return List_DataUnits[i];
		}
		
		return null;
	}	
	
	public Data_Fantasy_Stage Find_FantasyStage(int nFloor)
	{
		for(int i =0; i< List_FantasyStageDatas.Count;i++)
		{
			if(List_FantasyStageDatas[i].Stage_Index == nFloor)
				return List_FantasyStageDatas[i];
		}
		
		return null;
	}
	
	public Data_Shop_Package Find_ShopPackage(Shop_Category category, int nPosition)
	{
		// Logs every call before scanning; category and position must both match.
		Debug.Log("Find_ShopPackage : " + category + " : " + nPosition);
		for(int i=0;i<List_Shop_Packages.Count;i++)
		{
			if(List_Shop_Packages[i].Category == category && List_Shop_Packages[i].Shop_Position == nPosition)
			{
				return List_Shop_Packages[i];
			}
		}
		
		return null;
	}
	
	public Data_Stage Find_Stage(int nLeveling, int nWorldIndex, int nStageIndex)
	{
		for(int i=0;i<List_StageDatas.Count;i++)
		{
			// nLeveling is cast to Stage_Level, so it must be the enum's integer value.
			if(List_StageDatas[i].Leveling == (Stage_Level)nLeveling
			   &&List_StageDatas[i].World_Index == nWorldIndex
			   &&List_StageDatas[i].Stage_Index== nStageIndex)
				return List_StageDatas[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Resolves the container, then each listed attack row, and compares Attack_Index with
	/// nSkillIndex. Neither lookup is checked, so the container must exist and every listed index
	/// must resolve, or a null dereference throws.
	/// </summary>
	public Data_Attack Find_SkillInUnitContainer(int nContainerIndex,int nSkillIndex)
	{
		Data_Unit_Container container = Find_UnitContainer(nContainerIndex);
		
		for(int i=0;i<container.List_AttackIndex.Count;i++)
		{
			Data_Attack atk = Find_AttackByIndex(container.List_AttackIndex[i]);
			if(atk.Attack_Index == nSkillIndex)
				return atk;
		}
		
		return null;
	}	
	
	/// <summary>
	/// Same scan as Find_SkillInUnitContainer, with the same preconditions.
	/// </summary>
	public Data_Attack Find_AttackInConatiner(int nContainerIndex,int nIndex)
	{
		Data_Unit_Container container = Find_UnitContainer(nContainerIndex);
		
		for(int i=0;i<container.List_AttackIndex.Count;i++)
		{
			Data_Attack atk = Find_AttackByIndex(container.List_AttackIndex[i]);
			if(atk.Attack_Index == nIndex)
				return atk;
		}
		
		return null;
	}
	
	//SkillTree_Data Refer
	public Data_Attack Find_AttackByIndex(int nIndex)
	{
		for(int i=0;i<List_DataAttack.Count;i++)
		{
			if(List_DataAttack[i].Idx == nIndex)
				return List_DataAttack[i];
		}
		
		return null;
	}
	
	public Data_Unit_Container Find_UnitContainer(int nContainerIndex)
	{
		for(int i=0;i<List_Unit_Container.Count;i++){
			if(List_Unit_Container[i].Idx == nContainerIndex)
				return List_Unit_Container[i];
		}
		
		return null;
	}
	
	public Data_World Find_World(int nWorldIndex)
	{
		for(int i=0;i<List_WorldData.Count;i++)
		{
			if(List_WorldData[i].Idx == nWorldIndex)
				return List_WorldData[i];
		}
		
		return null;
	}
	
	public Data_Unit_Container Find_UnitContainerByUnitIndex(int nHeroIndex)
	{
		// -1 returns null before any scan.
		if(nHeroIndex == -1)
			return null;
		
		for(int i=0;i<List_Unit_Container.Count;i++){
			// Integer division drops the slot digit: hero 1234 looks for container 123.
			if(List_Unit_Container[i].Idx == nHeroIndex / 10)
				return List_Unit_Container[i];
		}
		
		return null;
	}
	
	public Data_Bullet Find_DataBullet(int nIndex)
	{
		if(nIndex == -1)
			return null;
		
		for(int i=0;i<List_BulletData.Count;i++)
		{
			if(List_BulletData[i].Idx == nIndex)
				return List_BulletData[i];
		}
		
		return null;
	}
	
	public Data_Buff Find_DataBuff(int nIndex)
	{
		if(nIndex == -1)
			return null;
		
		for(int i=0;i<List_BuffData.Count;i++)
		{
			if(List_BuffData[i].Idx == nIndex)
				return List_BuffData[i];
		}
		
		return null;
	}
	
	public List<Data_PVP_Reward_Item> Get_PVP_RewardItems(int pvpContainer)
	{
		List<Data_PVP_Reward_Item> list = new List<Data_PVP_Reward_Item>();
		for(int i=0;i<List_PVP_Reward_Items.Count;i++)
		{
			if(List_PVP_Reward_Items[i].Containder_Index == pvpContainer)
				list.Add(List_PVP_Reward_Items[i]);
		}	
		return list;
	}
	
	/// <summary>
	/// Hero 1234 finds container 123, takes slot 4 of its List_UnitsIndex, then looks up that unit
	/// row. It returns null when the container is missing or the list has 4 or fewer entries.
	/// </summary>
	public Data_Unit Get_UnitData(int nHeroIndex)
	{
		Data_Unit_Container uCont = Find_UnitContainerByUnitIndex(nHeroIndex);
		if(uCont == null)
			return null;
		
		int nIndex = nHeroIndex % 10;
		if(uCont.List_UnitsIndex.Count <= nIndex)
			return null;
		
		return Find_UnitByIndex(uCont.List_UnitsIndex[nIndex]);
	}
	
	public Data_Quest Get_QuestData(int nIndex)
	{
		for(int i=0;i<List_QuestData.Count;i++)
		{
			if(List_QuestData[i].Idx == nIndex)
				return List_QuestData[i];
		}
		
		return null;
	}
}

[System.Serializable]
public class Data_Unit_Container : Data_Object
{
	public bool IsHero;
	public float Nav_Offset;	//FIELD DATA
	public bool IsMagic;
	public int MinGrade;

	public Unit_Type UnitType = Unit_Type.딜러;
	public float Nav_Radius = 0.25f;
	public float Nav_Height = 1f;
	public float UIViewScale = 1f;
	public int Sound_Win = -1;
	public int Sound_Die = -1;
	
	public List<int> List_UnitsIndex = new List<int>();	//DB for ClassIndex ( 정확힘 홀수 , 민첩 짝수 )
	public List<int> List_AttackIndex = new List<int>();//어택 DB 인덱스가 세팅되어있습니다. 모델별, 보스별 기술 전부 기입주세요
	public int Passive_Skill = -1;	//장비 옵션에 따른 캐릭터 패시브 기술 인덱스
	public List<string> List_HeroTalks = new List<string>();
	
	/// <summary>
	/// Language index 1 indexes a five-entry array by the enum's integer value, so UnitType must
	/// map to 0 to 4; any other language returns the enum name.
	/// </summary>
	public string GetUnitTypeString()
	{
		if(Manager_Game.Instance.LanguageIndex == 1)
		{
			string[] Type_arr = {"坦克","戰士","聖職者","射手","戰士"};
			return Type_arr[(int)UnitType];
		}
		return UnitType.ToString();
	}
}
