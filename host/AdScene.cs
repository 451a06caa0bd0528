// The start: the part of the Main scene that holds the ad, supply, store, review, sharing and notification objects, and its prefabs.
public static class AdScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
    }
}
