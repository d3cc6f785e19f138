using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

#region Extension
[System.Serializable]
public class Unit_Stat
{
	//계산을 한번만 하기위한 Flag
	public bool Calculate = false;

	public Type_Unit_Stat Type = Type_Unit_Stat.None;
	public ObscuredInt ATK = 0;
	public ObscuredInt DEF = 0;
	public ObscuredInt HP = 0;
	public ObscuredInt MaxHP = 0;
	public ObscuredInt HITRate = 0;
	public ObscuredInt Critical_Chance = 0;
	public ObscuredFloat Avoid_Chance = 0;
	public ObscuredFloat Move_Speed = 0;
	public ObscuredFloat Critical_Chance_Def = 0;
	public ObscuredFloat Skill_Damage = 0;
	public ObscuredFloat Critical_Power = 0;
	public ObscuredFloat Critical_Def = 0;
	public ObscuredFloat Heal_Factor = 0;
	public ObscuredFloat Piercing = 0;
	public ObscuredFloat ATK_Factor = 0;
	public ObscuredFloat DEF_Factor = 0;
	public ObscuredFloat BuffTime_Factor = 0;
	public ObscuredFloat DeBuffTime_Factor = 0;
	public ObscuredFloat Regist_Skill_Damage = 0;
	public ObscuredFloat AttackSpeed = 0;
	public ObscuredFloat Res_Time = 0;
	public ObscuredFloat SkillCooltimeFactor = 0;
	public ObscuredFloat Regist_Debuff_Chance = 0;
	public ObscuredFloat Regist_CC_Chance = 0;

	//맵 버프 전용 스텟
	public ObscuredInt Defence_Melee_Damage = 0;
	public ObscuredInt Defence_Range_Damage = 0;
	public ObscuredFloat Defence_Melee_Damage_Factor = 0;
	public ObscuredFloat Defence_Range_Damage_Factor = 0;

	public Unit_Stat ()
	{
	}

	/// <summary>
	/// Resets every stat to zero and Calculate to false but keeps Type, so a sheet found by
	/// Get_Stat keeps its slot.
	/// </summary>
	public virtual void Clear ()
	{
		ATK = 0;
		DEF = 0;
		HP = 0;
		MaxHP = 0;
		HITRate = 0;
		
		Critical_Chance = 0;
		Move_Speed = 0;
		Critical_Chance_Def = 0;
		Skill_Damage = 0;
		Critical_Power = 0;
		Critical_Def = 0;
		Heal_Factor = 0;

		Piercing = 0;
		ATK_Factor = 0;
		DEF_Factor = 0;
		BuffTime_Factor = 0;
		DeBuffTime_Factor = 0;
		
		Regist_Skill_Damage = 0;
		AttackSpeed = 0;
		Res_Time = 0;
		SkillCooltimeFactor = 0;

		Avoid_Chance = 0;
		Regist_CC_Chance = 0;
		Regist_Debuff_Chance = 0;
		
		Defence_Melee_Damage = 0;
		Defence_Range_Damage = 0;
		Defence_Melee_Damage_Factor = 0;
		Defence_Range_Damage_Factor = 0;

		Calculate = false;
	}

	/// <summary>
	/// Builds a fresh sheet, so neither operand is changed, and the result takes the left operand's
	/// Type.
	/// </summary>
	public static Unit_Stat operator + (Unit_Stat a, Unit_Stat b) 
	{
		// The result is marked Calculate = true, unlike subtraction, which leaves it false.
		return new Unit_Stat 
		{   
			ATK = (int)(a.ATK + b.ATK),
			DEF = (int)(a.DEF + b.DEF),
			HP = (int)(a.HP + b.HP),
			MaxHP = (int)(a.MaxHP + b.MaxHP),
			HITRate = (int)(a.HITRate + b.HITRate),
			Critical_Chance = (int)(a.Critical_Chance + b.Critical_Chance),
			Critical_Chance_Def = (float)(a.Critical_Chance_Def + b.Critical_Chance_Def), 
			ATK_Factor = (float)(a.ATK_Factor + b.ATK_Factor), 
			AttackSpeed = (float)(a.AttackSpeed + b.AttackSpeed), 
			BuffTime_Factor = (float)(a.BuffTime_Factor + b.BuffTime_Factor), 
			Critical_Def = (float)(a.Critical_Def + b.Critical_Def),
			Critical_Power = (float)(a.Critical_Power + b.Critical_Power), 
			DeBuffTime_Factor = (float)(a.DeBuffTime_Factor + b.DeBuffTime_Factor), 
			DEF_Factor = (float)(a.DEF_Factor + b.DEF_Factor), 
			Heal_Factor = (float)(a.Heal_Factor + b.Heal_Factor), 
			Move_Speed = (float)(a.Move_Speed + b.Move_Speed), 
			Piercing = (float)(a.Piercing + b.Piercing), 
			Res_Time = (float)(a.Res_Time + b.Res_Time), 
			Regist_Skill_Damage = (float)(a.Regist_Skill_Damage + b.Regist_Skill_Damage), 
			Skill_Damage = (float)(a.Skill_Damage + b.Skill_Damage), 
			SkillCooltimeFactor = (float)(a.SkillCooltimeFactor + b.SkillCooltimeFactor),
			Avoid_Chance = (float)(a.Avoid_Chance + b.Avoid_Chance),
			Regist_CC_Chance = (float)(a.Regist_CC_Chance + b.Regist_CC_Chance),
			Regist_Debuff_Chance = (float)(a.Regist_Debuff_Chance + b.Regist_Debuff_Chance),
			Defence_Melee_Damage = (int)(a.Defence_Melee_Damage + b.Defence_Melee_Damage), 
			Defence_Melee_Damage_Factor = (float)(a.Defence_Melee_Damage_Factor + b.Defence_Melee_Damage_Factor), 
			Defence_Range_Damage = (int)(a.Defence_Range_Damage + b.Defence_Range_Damage), 
			Defence_Range_Damage_Factor = (float)(a.Defence_Range_Damage_Factor + b.Defence_Range_Damage_Factor),
				
			Calculate = true,	
			
			Type = a.Type,
		};	
	}
	
	/// <summary>
	/// Clear keeps Type, but this result copies only a's Type; Calculate is not set here and stays
	/// false.
	/// </summary>
	public static Unit_Stat operator - (Unit_Stat a, Unit_Stat b) 
	{
		return new Unit_Stat 
		{   
			ATK = (int)(a.ATK - b.ATK),
			DEF = (int)(a.DEF - b.DEF),
			HP = (int)(a.HP - b.HP),
			MaxHP = (int)(a.MaxHP - b.MaxHP),
			HITRate = (int)(a.HITRate - b.HITRate),
			Critical_Chance = (int)(a.Critical_Chance - b.Critical_Chance),
			Critical_Chance_Def = (float)(a.Critical_Chance_Def - b.Critical_Chance_Def), 
			ATK_Factor = (float)(a.ATK_Factor - b.ATK_Factor), 
			AttackSpeed = (float)(a.AttackSpeed - b.AttackSpeed), 
			BuffTime_Factor = (float)(a.BuffTime_Factor - b.BuffTime_Factor), 
			Critical_Def = (float)(a.Critical_Def - b.Critical_Def),
			Critical_Power = (float)(a.Critical_Power - b.Critical_Power), 
			DeBuffTime_Factor = (float)(a.DeBuffTime_Factor - b.DeBuffTime_Factor), 
			DEF_Factor = (float)(a.DEF_Factor - b.DEF_Factor), 
			Heal_Factor = (float)(a.Heal_Factor - b.Heal_Factor), 
			Move_Speed = (float)(a.Move_Speed - b.Move_Speed), 
			Piercing = (float)(a.Piercing - b.Piercing), 
			Res_Time = (float)(a.Res_Time - b.Res_Time), 
			Regist_Skill_Damage = (float)(a.Regist_Skill_Damage - b.Regist_Skill_Damage), 
			Skill_Damage = (float)(a.Skill_Damage - b.Skill_Damage), 
			SkillCooltimeFactor = (float)(a.SkillCooltimeFactor - b.SkillCooltimeFactor),
			Avoid_Chance = (float)(a.Avoid_Chance - b.Avoid_Chance),
			Regist_CC_Chance = (float)(a.Regist_CC_Chance - b.Regist_CC_Chance),
			Regist_Debuff_Chance = (float)(a.Regist_Debuff_Chance - b.Regist_Debuff_Chance),
			Defence_Melee_Damage = (int)(a.Defence_Melee_Damage - b.Defence_Melee_Damage), 
			Defence_Melee_Damage_Factor = (float)(a.Defence_Melee_Damage_Factor - b.Defence_Melee_Damage_Factor), 
			Defence_Range_Damage = (int)(a.Defence_Range_Damage - b.Defence_Range_Damage), 
			Defence_Range_Damage_Factor = (float)(a.Defence_Range_Damage_Factor - b.Defence_Range_Damage_Factor),

			Type = a.Type,
		};	
	}
}
#endregion

#region Battle_Data_Unit
[System.Serializable]
public class Battle_Data_Unit
{
	[NonSerialized]
	private List<Data_Attack> list_Skill = new List<Data_Attack>();	

	#region Public _ Member
	public bool IsDead = false;
	public bool IsCalcPassive = false;

	public ObscuredInt Hero_Index = -1;
	public ObscuredInt Start_Total_Exp = 0;
	public ObscuredInt Level = 0;
	public ObscuredInt Force = 0;
	public ObscuredInt Super_Force = 0;
	public ObscuredInt TotalExp = 0;
	public ObscuredInt AttackIndex = 0;
	public ObscuredInt Total_Damage = 0;
	public ObscuredInt Total_Heal = 0;
	public ObscuredInt Total_Get_Damage = 0;
	
	public ObscuredFloat Left_AttackDelay = 0f;
	public List<ObscuredFloat> List_Skill_CoolTime = new List<ObscuredFloat>();
	public List<Unit_Stat> List_Stats = new List<Unit_Stat>();
	
	public Unit_Stat 	Buff_Stat = new Unit_Stat();
	public Unit_Stat 	Last_Stat = new Unit_Stat();	
	#endregion
	
	public float UnitScale = 1.0f;
	
	public List<PlayData_Attack> List_AttackData = new List<PlayData_Attack>();
	public List<PlayData_Attack> List_SkillData = new List<PlayData_Attack>();

	private Data_PassiveSkill 			m_passive = null;
	private Data_Unit_Container 		m_Base = null;
	private Data_Unit					m_Data = null;
	
	//Find Data
	public Unit_Stat Get_Stat (Type_Unit_Stat statType)
	{
		for(int i = 0; i < List_Stats.Count; ++i)
		{
			if( List_Stats[i].Type == statType )
				return List_Stats[i];	
		}

		Unit_Stat newStat = new Unit_Stat();
		newStat.Type = statType;
		List_Stats.Add(newStat);
		return newStat;
	}
	
	/// <summary>
	/// Each access goes through Get_Stat, so merely reading these properties can grow List_Stats.
	/// </summary>
	public Unit_Stat 	Body_Stat				{ get { return Get_Stat(Type_Unit_Stat.Body); }	}
	public Unit_Stat 	Passive_Stat			{ get { return Get_Stat(Type_Unit_Stat.Passive); }	}
	public Unit_Stat 	Equip_Stat				{ get { return Get_Stat(Type_Unit_Stat.Equip); }	}
	public Unit_Stat 	MapBuff_Stat			{ get { return Get_Stat(Type_Unit_Stat.MapBuff); }	}

	//Last Stat
	public int 			ATK						{ get { return Last_Stat.ATK + Buff_Stat.ATK; } }	
	public int 			DEF						{ get { return Last_Stat.DEF + Buff_Stat.DEF; }	}	
	
	/// <summary>
	/// HP alone takes no buff part and is writable, so damage and healing change Last_Stat
	/// directly.
	/// </summary>
	public int 			HP						{ get { return Last_Stat.HP;} set{ Last_Stat.HP = value; }		}	

	public int 			MaxHP					{ get { return Last_Stat.MaxHP + Buff_Stat.MaxHP; }	}	
	public int 			Critical_Chance			{ get { return Last_Stat.Critical_Chance + Buff_Stat.Critical_Chance; }	}	
	public float 		AttackSpeed				{ get { return Last_Stat.AttackSpeed + Buff_Stat.AttackSpeed; }	}	
	public float 		Move_Speed				{ get { return Last_Stat.Move_Speed + Buff_Stat.Move_Speed; }	}	
	public float 		SkillCooltimeFactor		{ get { return Last_Stat.SkillCooltimeFactor + Buff_Stat.SkillCooltimeFactor; }	}	
	public float 		DeBuffTime_Factor		{ get { return Last_Stat.DeBuffTime_Factor + Buff_Stat.DeBuffTime_Factor; }	}	
	public float 		BuffTime_Factor			{ get { return Last_Stat.BuffTime_Factor + Buff_Stat.BuffTime_Factor; }	}
	public float 		Heal_Factor				{ get { return Last_Stat.Heal_Factor + Buff_Stat.Heal_Factor; }	}	
	
	
	/// <summary>
	/// Org_ values read only the Body sheet and ignore passive, equipment, map and buff bonuses.
	/// </summary>
	public int 			Org_ATK					{ get { return Body_Stat.ATK;} }	
	public int 			Org_DEF					{ get { return Body_Stat.DEF; } }	
	public int 			Org_MaxHP				{ get { return Body_Stat.MaxHP; } }		
	public float 		Org_AttackSpeed			{ get { return Body_Stat.AttackSpeed;} }	
	public int 			Org_Critical_Chance		{ get { return Body_Stat.Critical_Chance; } }	

	public float 		Res_Time				{ get { return Last_Stat.Res_Time + Buff_Stat.Res_Time; }	}	

	public float 		Critical_Power			{ get { return Last_Stat.Critical_Power + Buff_Stat.Critical_Power; }	}	
	public float 		Critical_Def			{ get { return Last_Stat.Critical_Def + Buff_Stat.Critical_Def; }	}	
	public float 		Critical_Chance_Def		{ get { return Last_Stat.Critical_Chance_Def + Buff_Stat.Critical_Chance_Def; }	}	
	public float 		DEF_Factor				{ get { return Last_Stat.DEF_Factor + Buff_Stat.DEF_Factor; }	}	
	public float 		Piercing				{ get { return Last_Stat.Piercing + Buff_Stat.Piercing; }	}	
	public float 		Regist_Skill_Damage		{ get { return Last_Stat.Regist_Skill_Damage + Buff_Stat.Regist_Skill_Damage; }	}	
	public float 		Skill_Damage			{ get { return Last_Stat.Skill_Damage + Buff_Stat.Skill_Damage; }	}	

	public int 			HITRate					{ get { return Last_Stat.HITRate + Buff_Stat.HITRate; }	}	
	public float 		Avoid_Chance			{ get { return Last_Stat.Avoid_Chance + Buff_Stat.Avoid_Chance; }	}
	public float 		Regist_CC_Chance		{ get { return Last_Stat.Regist_CC_Chance + Buff_Stat.Regist_CC_Chance; }	}
	public float 		Regist_Debuff_Chance	{ get { return Last_Stat.Regist_Debuff_Chance + Buff_Stat.Regist_Debuff_Chance; }	}

	public int 			Defence_Melee_Damage			{ get { return Last_Stat.Defence_Melee_Damage + Buff_Stat.Defence_Melee_Damage; }	}
	public float 		Defence_Melee_Damage_Factor		{ get { return Last_Stat.Defence_Melee_Damage_Factor + Buff_Stat.Defence_Melee_Damage_Factor; }	}
	public int 			Defence_Range_Damage			{ get { return Last_Stat.Defence_Range_Damage + Buff_Stat.Defence_Range_Damage; }	}
	public float 		Defence_Range_Damage_Factor		{ get { return Last_Stat.Defence_Range_Damage_Factor + Buff_Stat.Defence_Range_Damage_Factor; }	}
	/// <summary>
	/// Current HP over buffed MaxHP; 50 of 200 gives 0.25. A MaxHP of 0 makes float division give
	/// infinity or NaN instead of throwing.
	/// </summary>
	public float 		HP_Percent						{ get { return (float)HP / (float)MaxHP; } }

	/// <summary>
	/// Loaded lazily and reloaded whenever the cached entry is null or has Idx -1.
	/// </summary>
	public Data_PassiveSkill 		Passive 	{ get{ if( m_passive == null || m_passive.Idx == -1 ) m_passive = Data.Get_PassveSkill(); return m_passive; } }
	public Data_Unit_Container 		Base		{ get{ if( m_Base == null || m_Base.Idx == -1 ) m_Base = Document.Data.Find_UnitContainerByUnitIndex(Hero_Index); return m_Base; } }
	public Data_Unit				Data		{ get{ if (m_Data == null || m_Data.Idx == -1 ) m_Data = Document.Data.Get_UnitData(Hero_Index); return m_Data;} }

	/// <summary>
	/// The first entry of Base.List_AttackIndex is always the normal attack; Data.List_SkillIndexes
	/// holds positions into that same list for skills.
	/// </summary>
	public void Init_AttackData()
	{
		Data_Attack a_tempAtk = Document.Data.Find_AttackByIndex(Base.List_AttackIndex[0]);

		PlayData_Attack a_playData = new PlayData_Attack();	
		
		a_playData.Data_Index 	= a_tempAtk.Idx;
		a_playData.Attack_Data 	= a_tempAtk;
		a_playData.Bullet_Data 	= Document.Data.Find_DataBullet(a_tempAtk.Bullet_Data_Index);
		a_playData.Sender_Buff 	= Document.Data.Find_DataBuff(a_tempAtk.Sender_Buff_Index);
		a_playData.Target_Buff 	= Document.Data.Find_DataBuff(a_tempAtk.Target_Buff_Index);

		// Appends without clearing, so calling this again adds the same attack and skills a second
		// time.
		List_AttackData.Add( a_playData);


		if( Data.Hero_Index >= 8000 )
		{
			Debug.LogWarning("Skill Add Boss");
		}

		for(int i = 0;  i < Data.List_SkillIndexes.Count; ++ i)
		{
			// Skill positions past the end of Base.List_AttackIndex are skipped rather than
			// failing, so List_SkillData can be shorter than List_SkillIndexes.
			if( Base.List_AttackIndex.Count <= Data.List_SkillIndexes[i] )
				continue;

			Data_Attack a_tempSkillAtk = Document.Data.Find_AttackByIndex(Base.List_AttackIndex[Data.List_SkillIndexes[i]]);

			PlayData_Attack a_playSkillData = new PlayData_Attack();	
			
			a_playSkillData.Data_Index 		= a_tempSkillAtk.Idx;
			a_playSkillData.Attack_Data 	= a_tempSkillAtk;
			a_playSkillData.Bullet_Data 	= Document.Data.Find_DataBullet(a_tempSkillAtk.Bullet_Data_Index);
			a_playSkillData.Sender_Buff 	= Document.Data.Find_DataBuff(a_tempSkillAtk.Sender_Buff_Index);
			a_playSkillData.Target_Buff 	= Document.Data.Find_DataBuff(a_tempSkillAtk.Target_Buff_Index);
			
			List_SkillData.Add( a_playSkillData );
		}
	}
}
#endregion
