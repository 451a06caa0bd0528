// The start: the part of the Main scene that holds the tutorial's story and the story screens' objects, and its prefabs.
public static class StoryScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
    }
}
