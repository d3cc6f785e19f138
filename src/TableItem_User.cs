/*
 * Holds one user's profile, currencies, inventory sizes, progress and PVP/GB standing. It controls
 * its own binary-style serialization through ISerializable. GetObjectData writes every stored
 * field under a string key. The private constructor reads those keys back, and any key it finds no
 * entry for leaves the field at its initializer value. Many fields use the anti-cheat obscured
 * types and are converted to and from plain int or bool at these two points.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Runtime.Serialization;

//===================================================
// Project: FASoccer
//
// Description : TableItem_User.cs => 유저 정보 공통
//===================================================

[Serializable]
public class TableItem_User : ISerializable
{
	/// <summary>
	/// ObscuredInt converts implicitly from int. This lets the deserialization constructor assign
	/// GetInt32 results directly, and the (int) casts in GetObjectData write the plain value rather
	/// than the obscured struct.
	/// </summary>
	public ObscuredInt ID = -1;
	public ObscuredInt UserID = -1;

	/// <summary>
	/// Status is written as its int value and cast back on read. Renumbering Status_TableItem
	/// therefore changes how existing saved data is interpreted.
	/// </summary>
	public Status_TableItem Status = Status_TableItem.Default;
	public int PlatformOS = 99;
	public int PlatformLogin = -1; // 로그인한 플랫폼 .	

	public string UserName = "single";
	public int Main_TutorialStep = -1;
	public int Script_Step = -1;
	public int Sub_TutorialStep = -1;

	public ObscuredInt VIP_Level = -1;
	public ObscuredInt VIP_Exp = -1;
	public ObscuredInt VIP_MaxExp = -1;
	public ObscuredInt VIP_TotalEXP = -1;

	public ObscuredInt Continuous_Day = -1;
	public ObscuredInt AttendanceCount = -1;

	public ObscuredInt Default_HeroInventorySize = -1;
	public ObscuredInt VIP_HeroInventorySize = -1;
	public ObscuredInt Cash_HeroInventorySize = -1;

	public ObscuredInt Default_InventorySize = -1;
	public ObscuredInt VIP_InventorySize = -1;
	public ObscuredInt Cash_InventorySize = -1;

	public ObscuredInt Current_HeroTeamID = -1;

	/// <summary>
	/// Gold, Cash and Order start at -9999 and most other counters at -1 or -99. After a load these
	/// values remain only when the saved data had no entry for that key.
	/// </summary>
	public ObscuredInt Gold = -9999;
	public ObscuredInt Cash = -9999;
	public ObscuredInt Order = -9999;
	public ObscuredInt LeftEnergy = -1;
	public ObscuredInt LeftTicket = -1;
	public ObscuredInt HonorPoint = -1;

	public ObscuredInt FreeCash = -1;
	public ObscuredInt ChargedCash = -1;

	public int Guild_ID = -1000;
	public int Current_StagePlayID = -1;

	public ObscuredInt Max_Leveling = -99;
	public ObscuredInt Max_Clear_World = -99;
	public ObscuredInt Max_Clear_Stage = -99;

	/// <summary>
	/// Computed on each read from the three inventory sizes and never serialized. For example,
	/// sizes 20, 5 and 10 give 35. With all three left at their -1 defaults it returns -3.
	/// </summary>
	public int Max_Inventory{ get{ return Default_InventorySize+VIP_InventorySize+Cash_InventorySize; } }

	public ObscuredInt Max_Energy = -1;
	public ObscuredInt Max_Ticket = -1;

	public int Last_Play_Leveing = -1;
	public int Last_Play_World = -1;
	public int Last_Play_Stage = -1;


	public ObscuredInt PVP_Continuos_Win_Count = -1;
	public int PVP_Rank = -1;
	public int PVP_Point = -99999;
	public int PVP_Win = -1;
	public int PVP_Lose = -1;
	public int PVP_Users = -1;
	public int PVP_ChangePoint = -1;
	public int PVP_ContinuePoint = -1;

	public ObscuredInt Max_Tour= -1;

	public ObscuredInt Left_MonthlyPay_Days= -1;

	public ObscuredBool IsNickSetting = false;

	public ObscuredInt Friend_Invite_Count = -1;
	public ObscuredInt Today_Invite_Count = -1;

	public int Enable_Push = -1;

	public string ImageURL = string.Empty;

	public ObscuredInt GB_Continuos_Win_Count = -1;
	public ObscuredInt GB_Continuos_Point = -1;
	public ObscuredInt GB_Point = -1;

	/// <summary>
	/// The ordinary constructor does nothing beyond the field initializers, so a new user has every
	/// sentinel default shown above.
	/// </summary>
	public TableItem_User()
	{

	}
	/// <summary>
	/// Deserialization constructor that the formatter calls through reflection even though it is
	/// private. Field initializers run before this body, so any key absent from info keeps its
	/// default. Keys the switch does not name fall through without effect, which lets data with
	/// extra or missing keys still load. Each case string must exactly match the key written in
	/// GetObjectData; renaming a key on only one side loses that value without any error.
	/// </summary>
	private TableItem_User(SerializationInfo info, StreamingContext context)
	{
		foreach(SerializationEntry entry in info)
		{
			// The switch reads by key name, so the order of cases and the order of entries in info
			// do not matter.
			switch(entry.Name)
			{
			case "ID":
				ID = info.GetInt32("ID");
				break;

			case "UserID":
				UserID = info.GetInt32("UserID");
				break;

			case "Status":
				// The cast performs no range check, so an int with no matching Status_TableItem
				// member still loads as that numeric value.
				Status = (Status_TableItem)info.GetInt32("Status");
				break;

			case "PlatformOS":
				PlatformOS = info.GetInt32("PlatformOS");
				break;

			case "PlatformLogin":
				PlatformLogin = info.GetInt32("PlatformLogin");
				break;

			case "UserName":
				UserName = info.GetString("UserName");
				break;

			case "Main_TutorialStep":
				Main_TutorialStep = info.GetInt32("Main_TutorialStep");
				break;

			case "Script_Step":
				Script_Step = info.GetInt32("Script_Step");
				break;

			case "Sub_TutorialStep":
				Sub_TutorialStep = info.GetInt32("Sub_TutorialStep");
				break;

			case "VIP_Level":
				VIP_Level = info.GetInt32("VIP_Level");
				break;

			case "VIP_Exp":
				VIP_Exp = info.GetInt32("VIP_Exp");
				break;

			case "VIP_MaxExp":
				VIP_MaxExp = info.GetInt32("VIP_MaxExp");
				break;

			case "VIP_TotalEXP":
				VIP_TotalEXP = info.GetInt32("VIP_TotalEXP");
				break;

			case "Continuous_Day":
				Continuous_Day = info.GetInt32("Continuous_Day");
				break;

			case "AttendanceCount":
				AttendanceCount = info.GetInt32("AttendanceCount");
				break;

			case "Default_HeroInventorySize":
				Default_HeroInventorySize = info.GetInt32("Default_HeroInventorySize");
				break;

			case "VIP_HeroInventorySize":
				VIP_HeroInventorySize = info.GetInt32("VIP_HeroInventorySize");
				break;

			case "Cash_HeroInventorySize":
				Cash_HeroInventorySize = info.GetInt32("Cash_HeroInventorySize");
				break;

			case "Default_InventorySize":
				Default_InventorySize = info.GetInt32("Default_InventorySize");
				break;

			// Order sits between inventory cases here but after Cash in GetObjectData. Because
			// both sides use the key, the position makes no difference.
			case "Order":
				Order = info.GetInt32("Order");
				break;

			case "VIP_InventorySize":
				VIP_InventorySize = info.GetInt32("VIP_InventorySize");
				break;

			case "Cash_InventorySize":
				Cash_InventorySize = info.GetInt32("Cash_InventorySize");
				break;

			case "Current_HeroTeamID":
				Current_HeroTeamID = info.GetInt32("Current_HeroTeamID");
				break;

			case "Gold":
				Gold = info.GetInt32("Gold");
				break;

			case "Cash":
				Cash = info.GetInt32("Cash");
				break;

			case "LeftEnergy":
				LeftEnergy = info.GetInt32("LeftEnergy");
				break;

			case "LeftTicket":
				LeftTicket = info.GetInt32("LeftTicket");
				break;

			case "HonorPoint":
				HonorPoint = info.GetInt32("HonorPoint");
				break;

			case "FreeCash":
				FreeCash = info.GetInt32("FreeCash");
				break;
				
			case "ChargedCash":
				ChargedCash = info.GetInt32("ChargedCash");
				break;

			case "Guild_ID":
				Guild_ID = info.GetInt32("Guild_ID");
				break;

			case "Current_StagePlayID":
				Current_StagePlayID = info.GetInt32("Current_StagePlayID");
				break;

			case "Max_Leveling":
				Max_Leveling = info.GetInt32("Max_Leveling");
				break;

			case "Max_Clear_World":
				Max_Clear_World = info.GetInt32("Max_Clear_World");
				break;

			case "Max_Clear_Stage":
				Max_Clear_Stage = info.GetInt32("Max_Clear_Stage");
				break;

			case "Max_Energy":
				Max_Energy = info.GetInt32("Max_Energy");
				break;

			case "Max_Ticket":
				Max_Ticket = info.GetInt32("Max_Ticket");
				break;

			case "Last_Play_Leveing":
				Last_Play_Leveing = info.GetInt32("Last_Play_Leveing");
				break;

			case "Last_Play_World":
				Last_Play_World = info.GetInt32("Last_Play_World");
				break;

			case "Last_Play_Stage":
				Last_Play_Stage = info.GetInt32("Last_Play_Stage");
				break;

			case "PVP_Continuos_Win_Count":
				PVP_Continuos_Win_Count = info.GetInt32("PVP_Continuos_Win_Count");
				break;

			case "PVP_Rank":
				PVP_Rank = info.GetInt32("PVP_Rank");
				break;

			case "PVP_Point":
				PVP_Point = info.GetInt32("PVP_Point");
				break;

			case "PVP_Win":
				PVP_Win = info.GetInt32("PVP_Win");
				break;

			case "PVP_Lose":
				PVP_Lose = info.GetInt32("PVP_Lose");
				break;

			case "PVP_Users":
				PVP_Users = info.GetInt32("PVP_Users");
				break;

			case "PVP_ChangePoint":
				PVP_ChangePoint = info.GetInt32("PVP_ChangePoint");
				break;

			case "PVP_ContinuePoint":
				PVP_ContinuePoint = info.GetInt32("PVP_ContinuePoint");
				break;

			case "Max_Tour":
				Max_Tour = info.GetInt32("Max_Tour");
				break;

			case "Left_MonthlyPay_Days":
				Left_MonthlyPay_Days= info.GetInt32("Left_MonthlyPay_Days");
				break;

			case "IsNickSetting":
				// Read with GetBoolean to match the (bool) cast used when writing. The implicit
				// conversion then stores the result back as ObscuredBool.
				IsNickSetting= info.GetBoolean("IsNickSetting");
				break;

			case "Friend_Invite_Count":
				Friend_Invite_Count= info.GetInt32("Friend_Invite_Count");
				break;

			case "Today_Invite_Count":
				Today_Invite_Count= info.GetInt32("Today_Invite_Count");
				break;

			case "Enable_Push":
				Enable_Push = info.GetInt32("Enable_Push");
				break;

			case "ImageURL":
				// ImageURL and UserName are the only strings read. They replace the default only
				// when their key is present.
				ImageURL = info.GetString("ImageURL");
				break;
				
			case "GB_Continuos_Win_Count":
				GB_Continuos_Win_Count = info.GetInt32("GB_Continuos_Win_Count");
				break;
				
			case "GB_Point":
				GB_Point = info.GetInt32("GB_Point");
				break;
				
			case "GB_Continuos_Point":
				GB_Continuos_Point = info.GetInt32("GB_Continuos_Point");
				break;

			}
		}
	}

	/// <summary>
	/// Writes every stored field under the same key the constructor reads. Max_Inventory is left
	/// out because it is derived. A new field must get both an AddValue here and a case in the
	/// constructor; without the first it is never saved, and without the second it always reloads
	/// as its default.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		// Casting obscured fields to int stores the readable value, so the saved data does not
		// depend on the anti-cheat type's internal layout.
		info.AddValue("ID",		(int)ID);
		info.AddValue("UserID",		(int)UserID);
		info.AddValue("Status",		(int)Status);
		info.AddValue("PlatformOS",		PlatformOS);
		info.AddValue("PlatformLogin",		PlatformLogin);
		info.AddValue("UserName",		UserName);
		info.AddValue("Main_TutorialStep",		Main_TutorialStep);
		info.AddValue("Script_Step",		Script_Step);
		info.AddValue("Sub_TutorialStep",		Sub_TutorialStep);
		info.AddValue("VIP_Level",		(int)VIP_Level);
		info.AddValue("VIP_Exp",		(int)VIP_Exp);
		info.AddValue("VIP_MaxExp",		(int)VIP_MaxExp);
		info.AddValue("VIP_TotalEXP",		(int)VIP_TotalEXP);
		info.AddValue("Continuous_Day",		(int)Continuous_Day);
		info.AddValue("AttendanceCount",		(int)AttendanceCount);
		info.AddValue("Default_HeroInventorySize",		(int)Default_HeroInventorySize);
		info.AddValue("VIP_HeroInventorySize",		(int)VIP_HeroInventorySize);
		info.AddValue("Cash_HeroInventorySize",		(int)Cash_HeroInventorySize);
		info.AddValue("Default_InventorySize",		(int)Default_InventorySize);
		info.AddValue("VIP_InventorySize",		(int)VIP_InventorySize);
		info.AddValue("Cash_InventorySize",		(int)Cash_InventorySize);
		info.AddValue("Current_HeroTeamID",		(int)Current_HeroTeamID);
		info.AddValue("Gold",		(int)Gold);
		info.AddValue("Cash",		(int)Cash);
		info.AddValue("Order",		(int)Order);
		info.AddValue("LeftEnergy",		(int)LeftEnergy);
		info.AddValue("LeftTicket",		(int)LeftTicket);
		info.AddValue("HonorPoint",		(int)HonorPoint);
		info.AddValue("FreeCash",		(int)FreeCash);
		info.AddValue("ChargedCash",		(int)ChargedCash);
		info.AddValue("Guild_ID",		Guild_ID);
		info.AddValue("Current_StagePlayID",		Current_StagePlayID);
		info.AddValue("Max_Leveling",		(int)Max_Leveling);
		info.AddValue("Max_Clear_World",		(int)Max_Clear_World);
		info.AddValue("Max_Clear_Stage",		(int)Max_Clear_Stage);
		info.AddValue("Max_Energy",		(int)Max_Energy);
		info.AddValue("Max_Ticket",		(int)Max_Ticket);
		info.AddValue("Last_Play_Leveing",		Last_Play_Leveing);
		info.AddValue("Last_Play_World",		Last_Play_World);
		info.AddValue("Last_Play_Stage",		Last_Play_Stage);
		info.AddValue("PVP_Continuos_Win_Count",		(int)PVP_Continuos_Win_Count);
		info.AddValue("PVP_Rank",		PVP_Rank);
		info.AddValue("PVP_Point",		PVP_Point);
		info.AddValue("PVP_Win",		PVP_Win);
		info.AddValue("PVP_Lose",		PVP_Lose);
		info.AddValue("PVP_Users",		PVP_Users);
		info.AddValue("PVP_ChangePoint",		PVP_ChangePoint);
		info.AddValue("PVP_ContinuePoint",		PVP_ContinuePoint);
		info.AddValue("Max_Tour",		(int)Max_Tour);
		info.AddValue("Left_MonthlyPay_Days",		(int)Left_MonthlyPay_Days);
		// The explicit bool cast matches the GetBoolean call that reads this key back.
		info.AddValue("IsNickSetting",		(bool)IsNickSetting);
		info.AddValue("Friend_Invite_Count",		(int)Friend_Invite_Count);
		info.AddValue("Today_Invite_Count",		(int)Today_Invite_Count);
		info.AddValue("Enable_Push",		Enable_Push);
		info.AddValue("ImageURL",		ImageURL);
		info.AddValue("GB_Continuos_Win_Count",		(int)GB_Continuos_Win_Count);
		// GB_Continuos_Point is written before GB_Point while the constructor lists them the other
		// way round. Reading by key makes this order irrelevant.
		info.AddValue("GB_Continuos_Point",		(int)GB_Continuos_Point);
		info.AddValue("GB_Point",		(int)GB_Point);
	}
}
