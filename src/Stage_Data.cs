/*
 * Serializable data holders for stage monster spawns, map object placements, monster groups, team
 * rosters and per-enemy aggro entries. Every int field given a default starts at -1, so an unset
 * index reads as -1 rather than 0; the factor and scale fields start at 1, positions at zero and
 * rotations at identity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Data_StageMonster
{
    public int Zone = -1;
    public int GroupIndex = -1;
    public int Unit_Index = -1;
    public int Level = -1;
    public float Power_Factor = 1f;
    public Vector3 Position = Vector3.zero;
    public Quaternion Rotation = Quaternion.identity;
    public float Scale = 1f;
    public Stage_Unit_Type UnitType = Stage_Unit_Type.None;
    public int Trigger_Index = -1;
    public int Event_Index = -1;
    public int Battle_Line = -1;
    public float HP_Factor = 1f;
}

[Serializable]
public class Data_StageMapObject
{
    public int Zone = -1;
    public int Index = -1;
    public int Level = -1;
    public Vector3 Position = Vector3.zero;
    public Quaternion Rotation = Quaternion.identity;
}

[Serializable]
public class Monster_Group
{
    public int Group_Index = -1;
    /// <summary>
    /// Groups hold Unit references, while Data_StageMonster entries store only indices.
    /// </summary>
    public List<Unit> List_GroupUnits = new List<Unit>();
}

[Serializable]
public class Team_Information
{
    public int Team_Index = -1;
    public Unit_Camp Camp = Unit_Camp.None;
    public List<Unit> List_TeamUnits = new List<Unit>();
}

[Serializable]
public class Enemy_Infomation
{
    public Unit_Base Enemy;
    public float Distance;
    public float Aggressive;
    public float Last_AggroTime;
    public bool IsForce;
}
