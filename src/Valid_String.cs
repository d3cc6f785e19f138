/// <summary>
/// Only OK is zero. The three other results are negative, from -100 to -98.
/// </summary>
public enum Valid_String
{
    SpecialCharacter = -100,
    Space = -99,
    NumberStart = -98,
    OK = 0,
}
