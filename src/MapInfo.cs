/*
 * Holds per-map settings on a scene object: battle type, level, world and stage indexes, a tower
 * floor variation, saved data, and lists of pattern names and wave values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


public class MapInfo : MonoBehaviour
{
    public Battle_Type BattleType = Battle_Type.None;
    public Stage_Level Leveing;
    public int World_Index;
    public int Stage_Index;
    public int Tower_Floor_Variation = 0;
    public Test_Save_Data SaveData = new Test_Save_Data();
      
    public int 보스_강제_공격 = -1;
    public List<string> List_PatternDatas = new List<string>();
    public List<int> List_Waves = new List<int>();
}
