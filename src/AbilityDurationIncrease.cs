/*
 * Defines eight percent-based ability kinds, each as a static class pairing a factory with an
 * aggregation extension method. Create hands a percent delegate and a change-notification delegate
 * to a private PercentAbilityBase subclass, so callers only see the interface. The matching Get
 * extension later walks an IAbilityOwner's Abilities, picks out entries of that interface by type
 * test, and adds up their PercentValue. The eight classes differ only in interface, method names
 * and label text.
 */
using System;
using UniRx;

public static class AbilityDurationIncrease
{
    /// <summary>
    /// Both delegates go straight to the base constructor; the returned object is what
    /// GetDurationMultiplier later finds by its interface.
    /// </summary>
    public static IAbilityDurationIncrease Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityDurationIncrease(percentValue, abilityChanged);
    }

    /// <summary>
    /// Returns the summed percent as a fraction, not one plus it: abilities at 20 and 35 give 0.55,
    /// and an owner with no matching abilities gives 0.0. A null owner throws when Abilities is
    /// read.
    /// </summary>
    public static double GetDurationMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            // The as-cast yields null for other ability kinds, which are skipped, so an owner can
            // hold mixed types.
            var value = ability as IAbilityDurationIncrease;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    /// <summary>
    /// Nested and private so instances come only from Create; apart from ToString, its behaviour
    /// comes from PercentAbilityBase.
    /// </summary>
    private class AnonymousAbilityDurationIncrease : PercentAbilityBase, IAbilityDurationIncrease
    {
        public AnonymousAbilityDurationIncrease(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            // The #0 format rounds to a whole number with at least one digit: 12.6 prints as +13%,
            // 0.4 as +0%.
            return string.Format("DurationIncrease +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseBossBattleTime
{
    /// <summary>
    /// The result is found later by GetBattleTimeMultiplier through IAbilityIncreaseBossBattleTime.
    /// </summary>
    public static IAbilityIncreaseBossBattleTime Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseBossBattleTime(percentValue, abilityChanged);
    }

    /// <summary>
    /// Sums matching percents and divides by 100: a single 50 percent ability yields 0.5.
    /// </summary>
    public static double GetBattleTimeMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseBossBattleTime;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseBossBattleTime : PercentAbilityBase, IAbilityIncreaseBossBattleTime
    {
        public AnonymousAbilityIncreaseBossBattleTime(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseBossBattleTime +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseBossGoldRatio
{
    /// <summary>
    /// Same factory shape; the returned object is counted only by GetBossGoldRatioMultiplier.
    /// </summary>
    public static IAbilityIncreaseBossGoldRatio Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseBossGoldRatio(percentValue, abilityChanged);
    }

    /// <summary>
    /// Abilities at 10, 10 and 5 give 0.25.
    /// </summary>
    public static double GetBossGoldRatioMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseBossGoldRatio;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseBossGoldRatio : PercentAbilityBase, IAbilityIncreaseBossGoldRatio
    {
        public AnonymousAbilityIncreaseBossGoldRatio(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseBossGoldRatio +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseBossHpReduction
{
    public static IAbilityIncreaseBossHpReduction Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseBossHpReduction(percentValue, abilityChanged);
    }

    /// <summary>
    /// The total is not clamped: matching abilities summing to 150 give 1.5.
    /// </summary>
    public static double GetHpReductionMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseBossHpReduction;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseBossHpReduction : PercentAbilityBase, IAbilityIncreaseBossHpReduction
    {
        public AnonymousAbilityIncreaseBossHpReduction(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseBossHpReduction +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseCoolDownReduction
{
    public static IAbilityIncreaseCoolDownReduction Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseCoolDownReduction(percentValue, abilityChanged);
    }

    /// <summary>
    /// Negative percents are added as they are, so 40 and -10 give 0.3.
    /// </summary>
    public static double GetCoolDownReductionMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseCoolDownReduction;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseCoolDownReduction : PercentAbilityBase, IAbilityIncreaseCoolDownReduction
    {
        public AnonymousAbilityIncreaseCoolDownReduction(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseCoolDownReduction +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseManaMultiplier
{
    public static IAbilityIncreaseManaMultiplier Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseManaMultiplier(percentValue, abilityChanged);
    }

    /// <summary>
    /// Three matching abilities of 5 percent each give 0.15.
    /// </summary>
    public static double GetManaMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseManaMultiplier;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseManaMultiplier : PercentAbilityBase, IAbilityIncreaseManaMultiplier
    {
        public AnonymousAbilityIncreaseManaMultiplier(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseManaMultiplier +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseMonsterGoldRatio
{
    public static IAbilityIncreaseMonsterGoldRatio Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseMonsterGoldRatio(percentValue, abilityChanged);
    }

    /// <summary>
    /// Kinds are counted separately: an IAbilityIncreaseBossGoldRatio entry adds nothing here
    /// unless it also implements IAbilityIncreaseMonsterGoldRatio.
    /// </summary>
    public static double GetMonsterGoldRatioMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseMonsterGoldRatio;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseMonsterGoldRatio : PercentAbilityBase, IAbilityIncreaseMonsterGoldRatio
    {
        public AnonymousAbilityIncreaseMonsterGoldRatio(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseMonsterGoldRatio +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseTapDamage
{
    public static IAbilityIncreaseTapDamage Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseTapDamage(percentValue, abilityChanged);
    }

    /// <summary>
    /// Each matching ability counts once per appearance in Abilities, so a duplicate entry doubles
    /// its share.
    /// </summary>
    public static double GetTapDamageMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseTapDamage;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseTapDamage : PercentAbilityBase, IAbilityIncreaseTapDamage
    {
        public AnonymousAbilityIncreaseTapDamage(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseTapDamage +{0:#0}%", PercentValue);
        }
    }
}

public static class AbilityIncreaseTapDamageByAllDamage
{
    public static IAbilityIncreaseTapDamageByAllDamage Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseTapDamageByAllDamage(percentValue, abilityChanged);
    }

    /// <summary>
    /// Without a Multiplier suffix in its name, it still returns the same percent-over-100 fraction
    /// as its siblings.
    /// </summary>
    public static double GetTapDamageByAllDamage(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseTapDamageByAllDamage;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseTapDamageByAllDamage : PercentAbilityBase, IAbilityIncreaseTapDamageByAllDamage
    {
        public AnonymousAbilityIncreaseTapDamageByAllDamage(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseTapDamageByAllDamage +{0:#0}%", PercentValue);
        }
    }
}
