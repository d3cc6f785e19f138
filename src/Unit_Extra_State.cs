/// <summary>
/// Max at 3 equals the count of Idle, Move and Action, which run 0 to 2.
/// </summary>
public enum Unit_Extra_State
{
    None = -1,
    Idle = 0,
    Move = 1,
    Action = 2,
    Max = 3,
}
