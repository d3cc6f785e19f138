/*
 * Defines the record kept for each friend entry. It holds profile data, PVP standing, the friend
 * status and the hero IDs of their team.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==================================================
// Project: FASoccer
//
// Description : TableItem_Friend.cs => 유저 정보 공통
//==================================================

[Serializable]
public class TableItem_Friend : TableItem
{
				public string UUID = string.Empty;
				public string User_Name = string.Empty;
				public string ImageURL = string.Empty;
				public int Tower_Floor;
				public string Guild_Name = string.Empty;
				public int Leader_Hero_Index = -1;
				public int PVP_Continuos_Win_Count;
				/// <summary>
				/// A new friend entry starts at these rank and point values until real values are
				/// assigned.
				/// </summary>
				public int PVP_Rank = 99999;
				public int PVP_Point = 2000;
				public Friend_Status FriendStatus = Friend_Status.None;
				public List<int> List_TeamHeroIDs = new List<int>();
				/// <summary>
				/// The energy-send, team-rent and last-login times all start at a fixed early
				/// timestamp, so any comparison with the current time treats the action as long
				/// past.
				/// </summary>
				public DateTime Time_Send_Energy = new DateTime(1980, 1, 1);
				public DateTime Time_Rent_Team = new DateTime(1980, 1, 1);
				public DateTime Last_LoginTime = new DateTime(1980, 1, 1);
}
