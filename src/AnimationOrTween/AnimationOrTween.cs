/*
 * Three enums, each with a zero member: Toggle, DoNotDisable and DoNothing. A field of each type
 * holds that zero member until it is set.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// The signs match Direction: -1 goes with Reverse and 1 goes with Forward.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
