/*
 * Enemy camp contract: it respawns by EnemyType and deals BigInteger damage. IsLeave and IsActive
 * are writable, while the enemy type and HP are read-only.
 */
using UniRx;

public interface IEnemyCamp
{
    void RespawnEnemy(EnemyType enemyType);

    bool DealDamageToEnemy(ScottGarland.BigInteger damage);

    IReactiveProperty<bool> IsLeave { get; }

    IReactiveProperty<bool> IsActive { get; }

    IReadOnlyReactiveProperty<EnemyType> CurrentEnemyType { get; }

    IReadOnlyReactiveProperty<ScottGarland.BigInteger> EnemyHP { get; }
}
