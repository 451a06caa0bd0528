/// <summary>
/// A battle pairs one enemy camp with one tap attacker.
/// </summary>
public interface IBattle
{
    IEnemyCamp EnemyCamp { get; }

    ITapAttacker TapAttacker { get; }
}
