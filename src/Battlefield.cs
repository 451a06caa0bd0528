using UniRx;

/// <summary>
/// Holds the main battle and the daily-quest battle. Only the current battle's camp is active,
/// so only it respawns enemies and takes taps and attacks. Starts on the main battle.
/// </summary>
public class Battlefield : DisposableBase
{
    private readonly IBattle main;
    private readonly IBattle dailyQuest;
    private readonly ReactiveProperty<IBattle> currentBattle;

    public Battlefield(IBattle main, IBattle dailyQuest)
    {
        this.main = main;
        this.dailyQuest = dailyQuest;
        currentBattle = new ReactiveProperty<IBattle>(main).AddTo(Disposables);
        // The other camp is deactivated before the current one is activated.
        currentBattle.Subscribe(battle =>
        {
            var other = battle == this.main ? this.dailyQuest : this.main;
            other.EnemyCamp.IsActive.Value = false;
            battle.EnemyCamp.IsActive.Value = true;
        }).AddTo(Disposables);
    }

    public IReadOnlyReactiveProperty<IBattle> CurrentBattle
    {
        get { return currentBattle; }
    }

    public void GoToMain()
    {
        currentBattle.Value = main;
    }

    public void GoToDailyQuest()
    {
        currentBattle.Value = dailyQuest;
    }

    /// <summary>
    /// The tap goes to the tap attacker of the current battle.
    /// </summary>
    public void OnTap()
    {
        currentBattle.Value.TapAttacker.OnTap();
    }
}
