/// <summary>
/// Single-bit layer values from 1 to 64, with Nothing at zero. EveryThing is -1, whose
/// two's-complement form has every bit set.
/// </summary>
public enum Walkable_Layer
{
    Nothing = 0,
    EveryThing = -1,
    BuiltIn_00 = 1,
    BuiltIn_01 = 2,
    BuiltIn_02 = 4,
    Walk_00 = 8,
    Walk_01 = 16,
    Walk_02 = 32,
    Walk_03 = 64,
}
