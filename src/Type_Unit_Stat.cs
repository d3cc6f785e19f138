/// <summary>
/// Body through Server take 0 to 5, so Last at 6 equals their count and Sum follows at 7.
/// </summary>
public enum Type_Unit_Stat
{
    None = -1,
    Body = 0,
    Equip = 1,
    Passive = 2,
    MapBuff = 3,
    Buff = 4,
    Server = 5,
    Last = 6,
    Sum = 7,
}
