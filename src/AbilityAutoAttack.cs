/*
 * Builds auto-attack abilities from delegates and reads them back. Create wraps the delegates in a
 * private class whose properties call them on each read. GetDpsAbilities picks such abilities out
 * of an owner, and GetDps turns one into damage per second with BigInteger.Multiply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;

public static class AbilityAutoAttack
{
    /// <summary>
    /// An attack of Damage every Cooldown seconds. The delegates are read on every access, so the
    /// ability follows level changes.
    /// </summary>
    public static IAbilityAutoAttack Create(object damageSource, Func<BigInteger> damage, Func<float> cooldown, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityAutoAttack(damageSource, damage, cooldown, abilityChanged);
    }

    public static IEnumerable<IAbilityAutoAttack> GetDpsAbilities(IAbilityOwner abilityOwner)
    {
        // The filter is lazy: the owner's Abilities are enumerated only when the result is, and
        // their order is kept.
        return abilityOwner.Abilities.OfType<IAbilityAutoAttack>();
    }

    /// <summary>
    /// Damage per second: Damage over Cooldown, e.g. 100 every 2 seconds gives 50.
    /// </summary>
    public static BigInteger GetDps(IAbilityAutoAttack ability)
    {
        // Multiply truncates toward zero, so 100 every 3 seconds gives 33, not 33.3.
        return ability.Damage.Multiply(1.0 / ability.Cooldown);
    }

    private class AnonymousAbilityAutoAttack : IAbilityAutoAttack
    {
        private readonly Func<BigInteger> damage;
        private readonly Func<float> cooldown;
        private readonly Func<IObservable<Unit>> abilityChanged;

        public AnonymousAbilityAutoAttack(object damageSource, Func<BigInteger> damage, Func<float> cooldown, Func<IObservable<Unit>> abilityChanged)
        {
            // A null delegate fails here, at creation, rather than on first read; damageSource is
            // not checked.
            if (damage == null)
            {
                throw new ArgumentNullException("damage");
            }
            if (cooldown == null)
            {
                throw new ArgumentNullException("cooldown");
            }
            if (abilityChanged == null)
            {
                throw new ArgumentNullException("abilityChanged");
            }
            DamageSource = damageSource;
            this.damage = damage;
            this.cooldown = cooldown;
            this.abilityChanged = abilityChanged;
        }

        public object DamageSource { get; private set; }

        public BigInteger Damage
        {
            get { return damage(); }
        }

        public float Cooldown
        {
            get { return cooldown(); }
        }

        /// <summary>
        /// The delegate is called on every call, so each caller gets whatever observable it returns
        /// at that moment.
        /// </summary>
        public IObservable<Unit> AbilityChanged()
        {
            return abilityChanged();
        }

        public override string ToString()
        {
            // Each call invokes the damage and cooldown delegates again.
            return string.Format("AutoAttack {0}: {1} dmg/{2} sec", DamageSource, Damage, Cooldown);
        }
    }
}
