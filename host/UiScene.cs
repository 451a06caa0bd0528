// The start: the part of the Main scene that holds UICameraPresenter and what it and its screens use, and its prefabs.
public static class UiScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
    }
}
