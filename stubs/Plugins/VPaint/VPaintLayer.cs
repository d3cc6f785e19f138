// Stand-in for the VPaint plug-in: the layer type that src/Valkyrie's progress struct carries.
namespace Valkyrie.VPaint
{
    public class VPaintLayer { }
}
