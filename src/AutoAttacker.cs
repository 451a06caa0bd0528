using UniRx;

/// <summary>
/// Hits the target with the ability's Damage every Cooldown seconds until disposed. The timer
/// follows the pause controller; while the target is inactive the hits are skipped.
/// </summary>
public class AutoAttacker : DisposableBase
{
    private readonly IAttackTarget target;
    private readonly PauseController pauseController;
    private readonly SerialDisposable timerDisposable;
    private GameTimer timer;

    public AutoAttacker(IAbilityAutoAttack autoAttackAbility, IAttackTarget target, PauseController pauseController)
    {
        AutoAttackAbility = autoAttackAbility;
        this.target = target;
        this.pauseController = pauseController;
        timerDisposable = new SerialDisposable().AddTo(Disposables);
        StartTimer();
    }

    public IAbilityAutoAttack AutoAttackAbility { get; private set; }

    public float RemainingCooldown
    {
        get { return timer.TimeRemaining; }
    }

    private void StartTimer()
    {
        timer = new GameTimer(AutoAttackAbility.Cooldown);
        // A timer disposes itself when it runs out. The handler comes first, so disposing this
        // attacker unsubscribes it before the timer is disposed.
        timerDisposable.Disposable = new CompositeDisposable
        {
            timer.Disposed.Subscribe(_ => Attack()),
            pauseController.Bind(timer),
            timer,
        };
    }

    private void Attack()
    {
        if (target.IsActive.Value)
        {
            target.TakeDamage(AutoAttackAbility.Damage);
        }
        StartTimer();
    }
}
