/*
 * Works out the critical hit multiplier and critical chance for one ability owner and hands them
 * out as a dice for rolling hits. Both values are held in lazy properties built from ability
 * lookups, and the subscriptions made in the constructor flag them as changed whenever the owner's
 * abilities or the card critical chance change. The subscriptions sit in Disposables, so disposing
 * the service stops them.
 */
#region

using System;
using UniRx;

#endregion

public class CriticalHitService : DisposableBase
{
    private LazyProperty<double> multiplier;
    private LazyProperty<double> probability;
    private IAbilityOwner abilityOwner;
    private AbilityLogicService abilityLogicService;
    /// <summary>
    /// Base critical chance. It is combined with the ability and card bonuses each time the
    /// probability is recomputed.
    /// </summary>
    private double criticalbase = 0.02;

    public CriticalHitService(IAbilityOwner abilityOwner, AbilityLogicService abilityLogicService)
    {
        this.abilityOwner = abilityOwner;
        this.abilityLogicService = abilityLogicService;

        multiplier = new LazyProperty<double>(
            () => AbilityIncreaseCriticalDamage.GetCriticalHitMultiplier(abilityOwner));
        // Only the ability change feeds the multiplier; card chance changes do not touch it.
        AbilityOwner.AbilityChanged(abilityOwner)
            .Subscribe(x => multiplier.SetChanged())
            .AddTo(Disposables);

        probability = new LazyProperty<double>(() =>
        {
            var val1 = AbilityIncreaseCriticalChance.GetCriticalChance(abilityOwner);
            var val2 = AbilityCardIncreaseCriticalChance.GetCardCriticalChance(abilityOwner);
            return CalculatorContainer.CriticalChance(criticalbase, val1, val2);
        });
        AbilityOwner.AbilityChanged(abilityOwner)
            .Subscribe(x => probability.SetChanged())
            .AddTo(Disposables);
        // Card chance changes flag only the probability, since the multiplier does not read the
        // card chance.
        abilityLogicService.cardAbilityCriticalChance
            .Subscribe(_ => probability.SetChanged())
            .AddTo(Disposables);
    }

    public IReadOnlyReactiveProperty<double> Multiplier
    {
        get { return multiplier; }
    }

    public IReadOnlyReactiveProperty<double> Probability
    {
        get { return probability; }
    }

    /// <summary>
    /// Both values are passed as lambdas, so each roll reads them fresh. The skill chance is added
    /// outside the cached probability, which is why skill changes need no invalidation here.
    /// </summary>
    public ICriticalHitDice ToCriticalHitDice()
    {
        return CriticalHitDice.Create(() => multiplier.Value,
            () => probability.Value + SkillIncreaseCriticalChance.GetSkillCriticalChance(abilityOwner));
    }
}
