/*
 * Turns a tap into damage on the current target. It rolls a critical hit, scales crits by the
 * multiplier and the card bonus, and applies the damage. Damage the target accepts is recorded in
 * the game's damage service and published as an attacked event.
 */
#region

using ScottGarland;
using System;
using UniRx;
using UniRx.Diagnostics;

#endregion

public class TapAttacker : DisposableBase, ITapAttacker
{
    private static readonly Logger logger = new Logger("TapAttacker");
    private readonly IAttackTarget target;
    private readonly ITapDamageProvider tapDamageProvider;
    private readonly ICriticalHitDice criticalHitDice;
    private Subject<AttackedEvent> attacked;
    private IAbilityOwner abilityOwner;
    private GameModel gameModel;

    public TapAttacker(IAbilityOwner abilityOwner, IAttackTarget target, ITapDamageProvider tapDamageProvider,
        ICriticalHitDice criticalHitDice)
    {
        this.target = target;
        this.tapDamageProvider = tapDamageProvider;
        this.criticalHitDice = criticalHitDice;
        this.abilityOwner = abilityOwner;
    }

    public IObservable<AttackedEvent> Attacked()
    {
        // The subject is created only when first requested, and taps made before that publish no
        // event.
        return attacked ?? (attacked = new Subject<AttackedEvent>());
    }




    public BigInteger TapDamage
    {
        get { return this.tapDamageProvider.TapDamage; }
    }

    public void OnTap()
    {
        // Taps on an inactive target are ignored: no roll, no damage, no event.
        if (!target.IsActive.Value)
        {
            return;
        }

        // GameModel.Current is read on the first effective tap and reused afterwards.
        if (gameModel == null)
        {
            gameModel = GameModel.Current;
        }
        var damage0 = tapDamageProvider.TapDamage;
        var hit = Dice.Roll<bool>(criticalHitDice);
        if (hit)
        {
           var cardIncreaseCriticalDamage = AbilityCardIncreaseCriticalDamage.GetCardCriticalHitDamage(abilityOwner);
           damage0 = CalculatorContainer.CriticalTapDamage(damage0, criticalHitDice.Multiplier,
                cardIncreaseCriticalDamage);
        }

        // Recording and the event happen only when TakeDamage returns true. The recorded value is
        // the final damage, crit included.
        if (target.TakeDamage(damage0))
        {
            gameModel.CurrentAllDamageService.CurrentTapDamage.Value = damage0;
            gameModel.CurrentAllDamageService.AddAndRemove(() => damage0);

            if (attacked != null)
            {
                attacked.OnNext(new AttackedEvent(damage0, hit));
            }
        }
    }

    /// <summary>
    /// Immutable record of one tap's final damage and whether it was a critical hit.
    /// </summary>
    public class AttackedEvent
    {
        public AttackedEvent(BigInteger damage, bool isCriticalHit)
        {
            Damage = damage;
            IsCriticalHit = isCriticalHit;
        }

        public BigInteger Damage { get; private set; }
        public bool IsCriticalHit { get; private set; }
    }
}
