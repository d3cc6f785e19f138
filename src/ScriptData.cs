/*
 * Defines the serializable data model for scripted scenes. A Data_Script holds character names, a
 * summary and a list of parts. Each part is identified by episode, level, world, stage and part
 * type, and holds ordered lines with a run type and text fields. Data_Script finds parts by a
 * linear scan, and Get_Part creates and appends any part it does not find. Scrpit_Player carries
 * playback state for one line.
 */
using System.Collections.Generic;
using System;

public enum Script_Run_Type
{
    None,
    Chat,
    Effect,
    Counsel,
    // Manager_Script 의 연출 명령 (appended; the members above keep 0 to 3)
    선택,
    대사,
    설명,
    포커스설정,
    포커스설정2,
    포커스대기,
    등장,
    퇴장,
    배경선택,
    배경음재생,
    효과음재생,
    페이드화이트,
    페이드블랙,
    화면흔들기,
    캐릭터흔들기,
    용병선택,
    로드씬,
    메뉴막기,
}

public enum Script_Part_Type
{
    None,
    Before,
    After,
    Main,
    Sub,
    Final,
    // Manager_Script 가 찾는 구간 (appended; the members above keep 0 to 5)
    전투진입,
    전투종료,
    메뉴진입,
    튜토리얼,
}

[System.Serializable]
public class Scrpit_Player
{
    public bool IsEnd = false;
    public bool IsWait = false;
    public Data_Script_Line Line;
    public int TextProcess = 0;
}

[System.Serializable]
public class Data_Script
{
    public int Version = 1;
	public List<string>			    List_CharacterNames = new List<string>();
	public List<Data_Script_Part> 	List_ScirptPart = new List<Data_Script_Part>();
    public Data_Stage_Summary Summary = new Data_Stage_Summary();

    /// <summary>
    /// Matches on the four position values only, so it returns the first part in list order
    /// whatever its PartType, or null if none match.
    /// </summary>
    public Data_Script_Part Find_Part(int nEpisode, int nLevel, int nWorld, int nStage)
    {
        for (int i = 0; i < List_ScirptPart.Count; i++)
        {
            if (List_ScirptPart[i].Episode == nEpisode &&
                List_ScirptPart[i].Level == nLevel &&
                List_ScirptPart[i].World == nWorld && 
                List_ScirptPart[i].Stage == nStage )
            {
                return List_ScirptPart[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Same scan, but PartType must also match; returns null rather than creating a part.
    /// </summary>
    public Data_Script_Part Find_Part(int nEpisode, int nLevel, int nWorld, int nStage, Script_Part_Type type)
    {
        for (int i = 0; i < List_ScirptPart.Count; i++)
        {
            if (List_ScirptPart[i].Episode == nEpisode &&
                List_ScirptPart[i].Level == nLevel &&
                List_ScirptPart[i].World == nWorld &&
                List_ScirptPart[i].Stage == nStage &&
                List_ScirptPart[i].PartType == type)
            {
                return List_ScirptPart[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike Find_Part, this never returns null.
    /// </summary>
    public Data_Script_Part Get_Part(int nEpisode, int nLevel, int nWorld, int nStage, Script_Part_Type type)
    {
        Data_Script_Part part = null;
        for (int i = 0; i < List_ScirptPart.Count; i++)
        {
            if (List_ScirptPart[i].Episode == nEpisode &&
                List_ScirptPart[i].Level == nLevel &&
                List_ScirptPart[i].World == nWorld &&
                List_ScirptPart[i].Stage == nStage &&
                List_ScirptPart[i].PartType == type)
            {
                part = List_ScirptPart[i];
                break;
            }
        }

        if( part == null )
        {
            part = new Data_Script_Part();
            part.Episode = nEpisode;
            part.Level = nLevel;
            part.World = nWorld;
            part.Stage = nStage;
            part.PartType = type;
            // Index is set to the count before the add, so it equals the new part's position, e.g.
            // 3 when the list already held three parts.
            part.Index = List_ScirptPart.Count;
            List_ScirptPart.Add( part );
        }
        return part;
    }
}

[Serializable]
public class Data_Script_Part
{
    public int Episode = 0;
    public int Level = 0;
    public int World = 0;
    public int Stage = 0;
    /// <summary>
    /// Stays -1 until Get_Part assigns a position.
    /// </summary>
    public int Index = -1;
    public Script_Part_Type PartType = Script_Part_Type.None;
    public List<Data_Script_Line> List_Lines = new List<Data_Script_Line>();
}

[Serializable]
public class Data_Script_Line
{
    public int              Index           = 0;
    public Script_Run_Type  RunType         = Script_Run_Type.None;
    /// <summary>
    /// Text fields default to empty strings rather than null.
    /// </summary>
    public string           RunDetail       = string.Empty;
    public string           CharacterName   = string.Empty;
    public string           Description     = string.Empty;
}

[Serializable]
public class Data_Stage_Summary
{
    public List<Data_Stage_Summary_Detail> List_Summaries = new List<Data_Stage_Summary_Detail>();
}
[Serializable]
public class Data_Stage_Summary_Detail
{
    public int Episode = 0;
    public int Scenario = 0;
    public int Part = 0;
    public string Description = string.Empty;
}
