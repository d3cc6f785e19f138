/*
 * Defines two serializable log shapes. Log_Resource is one resource spend or gain entry;
 * File_Database keeps these in a list. TableItem_Log is a single record of running counters,
 * totals and extremes across logins, charges, purchases, each battle mode and gacha draws. Its
 * counters start at zero and its arrays have fixed length.
 */
using UnityEngine;
using System;

//==================================================
// Project: FASoccer
//
// Description : TableItem_Log.cs => 유저 기록 공통
//==================================================
[Serializable]
public class Log_Resource
{
	public int Cost;
	public int Index = -1;
	/// <summary>
	/// Takes the local clock time when the object is constructed, not when it is later added to a
	/// list or saved.
	/// </summary>
	public DateTime InsertTime = DateTime.Now;
	public ResourceUse_Type Use_Type = ResourceUse_Type.None;
	public Item_Type Item_Type = Item_Type.None;
	public Create_From_Type FromType = Create_From_Type.None;
	public int FromID = -1;
}
[Serializable]
public class TableItem_Log : TableItem
{
	public int Continuous_Day;
	public int Continuous_Month;

	public int Login_Count;
	public ulong TotalExp;

	public int Charge_Count;
	public int Charge_Cash;

	public int Buy_Enegry;
	public int Buy_Gold;

	public int Create_Enegy_Count;
	public int Create_Ticket_Count;

	public int Use_Gold;

	//======= PVE =========
	public int Battle_StagePlay_Count;
	public int Battle_StagePlay_Clear_Count;
	/// <summary>
	/// The time totals are doubles, which lets them accumulate fractional values. The unit is set
	/// by whatever code adds to them.
	/// </summary>
	public double Battle_StagePlay_Time;
	public int Battle_StagePlay_Monster_Kill_Count;
	public int Battle_Stage_Hero_Dead_Count;

	public int Battle_Tower_Play_Count;
	public int Battle_Tower_Clear_Count;
	public double Battle_Tower_Play_Time;
	public int Battle_Tower_Kill_Count;
	public int Battle_Tower_Dead_Count;

	//======= PVP =========
	public int Battle_Colosseum_Count;
	public int Battle_Collseeum_Win;
	public double Battle_Collseeum_Time;
	public int Battle_Collseeum_Hero_Kill_Count;
	public int Battle_Collseeum_Hero_Dead_Count;

	public int Battle_Boss_Count;
	public int Battle_Boss_Clear_Count;
	public double Battle_Boss_Time;
	public int Battle_Boss_Damage;
	public int Battle_Boss_Hero_Dead_Count;

	public int Shop_In_Count;
	public int Shop_Buy_Count;

	//=========== Gacha Log ========
	public int CashGacha_Count;
	public int CashGacha_TotalGrade;
	/// <summary>
	/// Both the max and min gacha fields start at 0, so the first comparison against a min of 0
	/// must be handled by the code that updates them.
	/// </summary>
	public int Max_CashGacha;
	public int Min_CashGacha;
	public int CachGacha_Bonus;

	public int HonorGacha_Count;
	public int HonorGacha_TotalGrade;
	public int Max_HonorGacha;
	public int Min_HonorGacha;
	public int HonorGacha_Bonus;

	public DateTime Last_PlayTime = new DateTime(2014, 1, 1);
	/// <summary>
	/// Both arrays are created with exactly 7 slots, so any index used on them must stay within 0
	/// to 6.
	/// </summary>
	public int[] Week_Attendance = new int[7] { 0, 0, 0, 0, 0, 0, 0 };
	public bool[] Last_WeekPlay = new bool[7] { false, false, false, false, false, false, false };
}
