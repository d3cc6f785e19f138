/*
 * Holds an identity comparison interface, enums for color actions and blend modes, and progress
 * structs that carry a fraction and a message.
 */
namespace Valkyrie.VPaint
{
    public interface IVPaintIdentifier
    {
        bool IsEqualTo(IVPaintIdentifier obj);
    }

    public enum VPaintActionType
    {
        HueShift = 0,
        Saturation = 1,
        Brightness = 2,
        OpacityAdjustment = 3,
        Contrast = 4,
        TintColor = 5,
    }

    public enum VPaintBlendMode
    {
        Opaque = 0,
        Additive = 1,
        Multiply = 2,
        Overlay = 3,
    }

    /// <summary>
    /// VPaintLayerProgress holds the same fields as VPaintProgress plus a result layer.
    /// </summary>
    public struct VPaintLayerProgress
    {
        public float progress;
        public string message;
        public VPaintLayer result;
    }

    public struct VPaintProgress
    {
        public float progress;
        public string message;
    }
}
