// Replacement for the MaterialChartReboot namespace, which CriticalHitDice.cs imports (nothing in it
// is called): MTRandom is its only member that the game uses, and it stays in the global namespace.
namespace MaterialChartReboot
{
    internal static class NamespaceAnchor { }
}
