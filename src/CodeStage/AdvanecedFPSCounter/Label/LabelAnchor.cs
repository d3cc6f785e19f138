/*
 * Four anchor values stored as a byte, numbered 0 to 3.
 */
namespace CodeStage.AdvanecedFPSCounter.Label
{
    public enum LabelAnchor : byte
    {
        UpperLeft = 0,
        UpperRight = 1,
        LowerLeft = 2,
        LowerRight = 3,
    }
}
