using System;

/// <summary>
/// Members are powers of two, and All combines every member. Keep new members on that scale.
/// </summary>
[Flags]
public enum Udpate_PlayDataType
{
    None = 0,
    User = 1,
    Hero = 2,
    Team = 4,
    EquipItem = 8,
    Item = 16,
    Mail = 32,
    All = User | Hero | Team | EquipItem | Item | Mail,
}
