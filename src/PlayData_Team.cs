using System;
using System.Collections.Generic;
// 구조체나 Class를 정의합니다.

/// <summary>
/// 영웅 팀 배치 정보
/// </summary>
[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Team
{
    /// <summary>
    /// Team name and hero IDs are read from DBData, so it must be set before either is used.
    /// </summary>
    public TableItem_Team DBData;

    public int ID = -1;

    public string TeamName
    {
        get
        {
            return DBData.TeamName;
        }
    }

    public List<int> List_HeroID
    {
        get
        {
            // Returns the DB record's own list, so changes made to it also change DBData.
            return DBData.List_HeroIDs;
        }
    }
}
