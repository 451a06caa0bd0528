// The start: builds in code the objects of the "Main" scene with the components and references a
// scene file would hold, and registers the prefabs and assets the game loads.
public static class MainScene
{
    public static void Build()
    {
    }
}
