/// <summary>
/// Max at 3 equals the count of the three members before it, numbered 0 to 2.
/// </summary>
public enum Unit_Race
{
    인간 = 0,
    아인종 = 1,
    몬스터 = 2,
    Max = 3,
}
