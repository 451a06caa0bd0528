/*
 * An ability that contributes a BigInteger tap damage value.
 */
using ScottGarland;

public interface IAbilityTapDamage : IAbility
{
    BigInteger TapDamage { get; }
}
