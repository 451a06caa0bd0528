// The start: the part of the Main scene that holds BattleCameraPresenter and what it uses, and its prefabs.
public static class BattleScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
    }
}
