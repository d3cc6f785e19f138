/// <summary>
/// Three members valued 4 to 6. No member is zero, so a default value matches none of them.
/// </summary>
public enum TimeAttackLimit
{
    S이하도전가능 = 4,
    SS이하도전가능 = 5,
    SSS이하도전가능 = 6,
}
