/// <summary>
/// Empty type carrying no data; its constructor does nothing.
/// </summary>
public class EnemyKilledEvent
{
    public EnemyKilledEvent()
    {
    }
}
