/*
 * Declares four enums of status codes, each with a None member at -1; the table-item statuses keep
 * their removed or disabled states in a negative block and their active states at zero or above.
 */
using UnityEngine;

public enum Status_CreateType {
	None = -1,
	/// <summary>
	/// Numbering is implicit from 0 here, so Other ends up at 27; inserting a member shifts every
	/// later value.
	/// </summary>
	Init,
	Buy_Cash,
	Buy_Gold,
	Buy_Honor,
	Battle_Reward,
	Combine,
	TimeEvent,
	Archive_Reward,
	Login,
	Mail_Event,
	Clear_Battle_Stage,
	Hero_Max_Level,
	Quest_Complete,
	Vip_Levelup,
	Clear_Boss_Raid,
	Connect_Reward,
	Daily_Connect_Reward,
	Coloseum_Reward,
	Tour_Reward,
	Platform_Friend_Invite,
	Recv_Coupon,
	Month_Package,
	Fix_Rate,
	Send_Friend_Energy,
	Daily_Connect_VIP_Level_Reward,
	Restore_Gold,
	Decomposition,

	Other
}

public enum Status_TableItem {
	/// <summary>
	/// Lies far below the -100 to -93 block.
	/// </summary>
	Default = -99999,

	Sell = -100,
	Force_Deleted = -99,
	Combine_Deleted = -98,
	TimeOut_Deleted = -97,
	Getted_Deleted = -96,
	Getted_Reserved = -95,
	Disable = -94,
	Change_Item = -93,

	None = -1,
	Enable = 0,
	JobProcessing = 1,
	Mail = 100,
}

public enum Status_ImageDownload {
	None = -1,

	Wait = 0,
	Start = 1,
	Downloading = 2,
	Load = 3,
	Resource = 4,
}

public enum Team_Data_Type {
	None = -1,

	MyHero = 0,
	Boss = 1,
	PVP_Enemy = 2,
	Tower_Enemy = 3,
}
