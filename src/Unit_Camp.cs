/// <summary>
/// OurTeam is zero, three enemy camps take 1 to 3, and None is -1.
/// </summary>
public enum Unit_Camp
{
    None = -1,
    OurTeam = 0,
    EnemyTeam_01 = 1,
    EnemyTeam_02 = 2,
    EnemyTeam_03 = 3,
}
