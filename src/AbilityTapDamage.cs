using System;
using ScottGarland;
using UniRx;

public static class AbilityTapDamage
{
    /// <summary>
    /// The damage and the change stream are read through their delegates on every access.
    /// </summary>
    public static IAbilityTapDamage Create(Func<BigInteger> tapDamage, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityTapDamage(tapDamage, abilityChanged);
    }

    /// <summary>
    /// Sums the tap damage of every tap-damage ability; 0 when there is none.
    /// </summary>
    public static BigInteger GetTapDamage(this IAbilityOwner abilityOwner)
    {
        BigInteger total = 0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityTapDamage;
            if (value != null)
            {
                total += value.TapDamage;
            }
        }
        return total;
    }

    private class AnonymousAbilityTapDamage : DelegateAbilityBase<BigInteger>, IAbilityTapDamage
    {
        public AnonymousAbilityTapDamage(Func<BigInteger> tapDamage, Func<IObservable<Unit>> abilityChanged)
            : base(tapDamage, abilityChanged, "tapDamage")
        {
        }

        public BigInteger TapDamage
        {
            get { return Value; }
        }

        public override string ToString()
        {
            return string.Format("TapDamage {0}", TapDamage);
        }
    }
}
