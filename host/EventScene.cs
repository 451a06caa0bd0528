// The start: the part of the Main scene that holds EventCameraPresenter and what it uses, and its prefabs.
public static class EventScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
    }
}
