/// <summary>
/// Three members numbered 0 to 2, with no None or Max entry.
/// </summary>
public enum Unit_Separator
{
    꼬꼬마 = 0,
    청년 = 1,
    어른 = 2,
}
