// The start: the part of the Main scene that holds the debug overlay and the framework components, and its prefabs.
public static class DebugScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
    }
}
