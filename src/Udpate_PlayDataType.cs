using System;

/// <summary>
/// Members are powers of ten, and All is 11111111. Keep new members on that scale.
/// </summary>
[Flags]
public enum Udpate_PlayDataType
{
    None = 0,
    User = 1,
    Hero = 10,
    Team = 100,
    EquipItem = 1000,
    Item = 10000,
    Mail = 100000,
    All = 11111111,
}
