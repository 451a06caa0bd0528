/*
 * Auto-attack ability that gives a damage source, BigInteger damage and a float cooldown.
 */
using ScottGarland;

public interface IAbilityAutoAttack : IAbility
{
    object DamageSource { get; }

    BigInteger Damage { get; }

    float Cooldown { get; }
}
