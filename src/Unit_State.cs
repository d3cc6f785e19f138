/// <summary>
/// Unit states from -1 to 23. Only Fear, Stun and Freezing lie strictly between Status_Debuff_Start
/// at 16 and Status_Debuff_End at 20.
/// </summary>
public enum Unit_State
{
    None = -1,
    MapInOut = 0,
    Idle = 1,
    Follow_Leader = 2,
    Move_Manual = 3,
    Move_Enemy = 4,
    Fight = 5,
    Attack = 6,
    Attack_Combo = 7,
    Attack_Manual = 8,
    Skill = 9,
    Damage = 10,
    Trigger = 11,
    Move_MapWarp = 12,
    Move_Touch = 13,
    RunAway = 14,
    Release_RunAway = 15,
    Status_Debuff_Start = 16,
    Fear = 17,
    Stun = 18,
    Freezing = 19,
    Status_Debuff_End = 20,
    WinPos = 21,
    Dead = 22,
    Dead_End = 23,
}
