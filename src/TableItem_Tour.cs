/*
 * Defines the serializable record for one tour entry. It holds the tour index and status, the hero
 * IDs involved, start and end times, reward IDs and a hero experience value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==================================================
// Project: FASoccer
//
// Description : TableItem_Tour.cs => 유저 리스트 정보 공통
//==================================================
[Serializable]
public class TableItem_Tour : TableItem
{
				public int Tour_Index = -1;
				public Tour_Status TourStatus = Tour_Status.None;
				public int HeroId = -1;
				/// <summary>
				/// Both times start at the same fixed early timestamp until a tour is actually set.
				/// </summary>
				public DateTime Start_Time = new DateTime(1980, 1, 1);
				public DateTime End_Time = new DateTime(1980, 1, 1);
				public int Tour_HeroID = -1;
				public List<int> List_Rewards = new List<int>();
				
				public int Hero_Exp;
}
