/// <summary>
/// Three display settings numbered 0 to 2, plus None at -1.
/// </summary>
public enum UI_Interface_Top
{
    None = -1,
    UI_Show_All = 0,
    UI_Hide_Energy = 1,
    UI_Hide_All = 2,
}
