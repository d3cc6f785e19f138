/// <summary>
/// My_Team and two friends take 0 to 2, enemy teams take 10 to 13, and Max is 14.
/// </summary>
public enum Unit_Team_Type
{
    None = -1,
    My_Team = 0,
    Friend_00 = 1,
    Friend_01 = 2,
    EnemyTeam_00 = 10,
    EnemyTeam_01 = 11,
    EnemyTeam_02 = 12,
    EnemyTeam_03 = 13,
    Max = 14,
}
