// Stand-in for the MaterialChartReboot library: the game only imports its namespace and calls
// nothing in it, so the namespace holds a single empty marker type (a namespace with no type does
// not reach another assembly).
namespace MaterialChartReboot
{
    internal static class Namespace
    {
    }
}
