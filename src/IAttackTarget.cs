/*
 * A target that takes BigInteger damage and returns a bool, with a writable IsActive flag.
 */
using UniRx;

public interface IAttackTarget
{
    bool TakeDamage(ScottGarland.BigInteger damage);

    IReactiveProperty<bool> IsActive { get; }
}
