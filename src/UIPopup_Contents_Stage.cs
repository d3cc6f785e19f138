/*
 * Holds the scene references for a world's stage view: a monster scroll view, the world name
 * label, a background map, the world data, stage items, monster objects and their positions, and
 * the stage objects.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIPopup_Contents_Stage : UIPopup_Contents
{
    public UIScrollView Scroll_Monster;

    public UILabel Text_WorldName;
    public UITexture BG_Map;

    public Data_World DataWorld;
    public List<UIControl_StageItem> List_StageItems = new List<UIControl_StageItem>();
    public List<GameObject> List_MonsterTransform = new List<GameObject>();
    public List<UIItem_Unit> List_MonsterObjs = new List<UIItem_Unit>();
    public List<Vector3> List_WorldPositions = new List<Vector3>();
    public List<GameObject> List_WorldStages = new List<GameObject>();
}
