/*
 * Implements the main stage's enemy camp. It loads or creates a "progress" dictionary (round 1,
 * wave 1, no boss), advances one wave on each enemy kill, mirrors progress.Boss into IsLeave, and
 * offers 100 Gold as its next reward. BossBattle runs a countdown from a coroutine over a
 * GameTimer and publishes the time left. When the time runs out it sets its Leave flag to true and
 * disposes its timer and subscriptions. TimerContReactive is a GameTimer that publishes its own
 * remaining time each frame until it is disposed.
 */
using System;
using System.Collections.Generic;
using ScottGarland;
using UniRx;
using UnityEngine;

/// <summary>
/// メインステージの敵キャンプ。
/// </summary>
public class MainBattleCamp : EnemyCampBase
{
    MainBattleProgress progress;

    /// <summary>
    /// ダンジョン進捗。
    /// </summary>
    public MainBattleProgress Progress {
        get { return progress; }
    }

    /// <summary>
    /// 敵タイプの格納先。
    /// </summary>
    public  EnemyTypeContainer EnemyTypeContainer { get; private set; }

    /// <summary>
    /// データソースを指定して、インスタンスを初期化する。
    /// </summary>
    public MainBattleCamp(IDictionary<string, object> source, EnemyTypeContainer enemyTypeContainer, ref bool isChanged) : base(source)
    {
        // progressが無かったら
        this.progress = new MainBattleProgress(source.SetDefaultDictionary("progress", () => new Dictionary<string, object>
        {
            { "round", 1 },
            { "wave", 1 },
            { "boss", false },
        }, ref isChanged));
        // Forwards progress changes as changes of this camp, so observers of the camp also see
        // round, wave and boss updates.
        this.ObserveChanges(progress.Changed());

        this.EnemyTypeContainer = enemyTypeContainer;

        EnemyKilled()
            .Subscribe(_ =>
            {
                // NextWave returns early while progress.Boss is true or CanOperation is false, so
                // such kills do not advance the wave.
                progress.NextWave();
            })
            .AddTo(Disposables);

        // A UniRx ReactiveProperty sends its current value on subscribe, so IsLeave takes the
        // loaded boss flag immediately.
        progress.Boss
            .Subscribe(BossHandler);
    }

    public override IEnumerable<RewardBase> NextRewards()
    {
        // A fixed 100 Gold, whatever the round or wave.
        yield return new RewardGold(new Gold(100));
    }

    /// <summary>
    /// ボス管理
    /// </summary>
    public IReactiveProperty<BossBattle> BossBattleReactive
    {
        get
        {
            return progress.BossBattleReactive;
        }
    }

    private void BossHandler(bool b)
    {
        // IsLeave is written only when it differs from b, and it ends equal to b.
        if(b != IsLeave.Value)
        {
            IsLeave.Value = b;
        }
    }
}

/// <summary>
/// ボス戦系。MainBattleCampが持ってる
/// </summary>
public class BossBattle
{
    /// <summary>
    /// Created inside TimerCont, so it is null until the countdown coroutine has started.
    /// </summary>
    GameTimer timer;
    DoubleReactiveProperty timeReactive;
    List<IDisposable> disposableList;
    /// <summary>
    /// The base countdown in seconds; MainBattleProgress passes 30.
    /// </summary>
    double bossCooldown;
    public BossBattle(double timer, IReactiveProperty<bool> leave = null)
    {
        bossCooldown = timer;

        //MainBattleCampのprogress.Bossバインドしてる 
        Leave = leave;
    }

    /// <summary>
    /// ボスの残り時間計算関係
    /// </summary>
    public double BossCooldown
    {
        get { return bossCooldown; }
    }

    public double TotalBossCooldown
    {
        // For example, 30 base and 5 temporary give 35 seconds. TimerCont reads this only when it
        // starts, so later changes do not affect a running countdown.
        get { return BossCooldown + TemporaryBossCooldown; }
    }

    public double TemporaryBossCooldown
    {
        get;
        set;
    }

    /// <summary>
    /// MainBattleCampのprogress.Bossの置き替えにしか使われない
    /// 
    /// IReactiveProperty<Trueとか入れると呼び出しとかわけわからんのでせめて確実に分かるように
    ///
    /// </summary>
    public IReactiveProperty<bool> Leave { get; private set; }

    public bool LeaveBattle
    {
        // Both accessors go straight through Leave, so they depend on a leave property having been
        // passed to the constructor.
        set { Leave.Value = value; }
        get { return Leave.Value; }
    }

    /// <summary>
    /// メインキャンプがボス戦になった時に呼ばれる
    /// </summary>
    public void InitTimeAndContStart()
    {
        // Cleared first so a restarted fight begins with the flag false; when Leave is
        // progress.Boss, this sets Boss to false.
        LeaveBattle = false;
        var c = TimerCont().ToObservable();
        // The list is created before the AddTimeIDisposable calls because that setter adds to it
        // without a null check.
        if (disposableList == null)
        {
            disposableList = new List<IDisposable>();
        }

        // TimerCont creates timeReactive, which the next statement reads through TimeAsObservable,
        // so the coroutine must be subscribed first.
        AddTimeIDisposable = c.Subscribe();


        //disposes associated with time run out
        AddTimeIDisposable = TimeAsObservable().Subscribe(t =>
        {
            // Exactly 0 appears because CheckTimeReactiveValue clamps the last frame's remaining
            // time to 0.
            if (t == 0)
            {
                LeaveBattle = true;
                // Also disposes this subscription, since it sits in the same list.
                DisposableListForeach();
            }
        });
    }

    /// <summary>
    /// A repeated call disposes the timer again and then returns, because the list is already null.
    /// </summary>
    public void DisposableListForeach()
    {
        if (timer != null)
        {
            timer.Dispose();
        }
        if (disposableList == null)
            return;

        foreach (IDisposable d in disposableList)
        {
            d.Dispose();
        }
        disposableList.Clear();
        disposableList = null;
    }

    private double CheckTimeReactiveValue
    {
        set
        {
            // Any time left at or below one frame's deltaTime counts as zero. For example, 0.01 s
            // left in a 0.016 s frame publishes 0 and stops the countdown.
            if (value <= Time.deltaTime)
            {
                timeReactive.Value = (double)0;
                DisposableListForeach();
            }
            else
            {
                timeReactive.Value = value;
            }
        }
        get
        {
            return timeReactive.Value;
        }
    }

    System.Collections.IEnumerator TimerCont()
    {
        // Reactiveの初期化
        timeReactive = new DoubleReactiveProperty(TotalBossCooldown);
        // GameTimer takes a float, so the double total is narrowed here.
        timer = new GameTimer((float)TotalBossCooldown);

        while(true)
        {
            // Runs once per frame without end, and stops only when its subscription in the list is
            // disposed.
            CheckTimeReactiveValue = timer.TimeRemaining;
            yield return null;
        }
    }

    /// <summary>
    /// ビュー用
    /// </summary>
    public IObservable<double> TimeAsObservable()
    {
        return timeReactive.AsObservable();
    }

    /// <summary>
    /// Disposables-PresenterBaseを使おうとするとモデルがプレゼンター継承してしまってセーブを阻害するから
    /// </summary>
    public IDisposable AddTimeIDisposable
    {
        // Setter only: each assignment adds the value to the list instead of replacing anything.
        set
        {
            disposableList.Add(value);
        }
    }
}

/// <summary>
/// Starts publishing its remaining time as soon as it is constructed, and when the base timer's
/// Disposed fires it disposes the loop subscription and the time property.
/// </summary>
public class TimerContReactive : GameTimer
{
    FloatReactiveProperty timeReactive;
    List<IDisposable> disposableList;

    public TimerContReactive(float cooldown) : base(cooldown)
    {
        // CooldDown keeps the starting value, and the published time starts from it as well.
        CooldDown = cooldown;
        timeReactive = new FloatReactiveProperty(CooldDown);

        var c = TimerCont().ToObservable();
        AddTimeIDisposable = c.Subscribe();

        Disposed.Subscribe(_ =>
        {
            DisposableListForeach();
            timeReactive.Dispose();
        });
    }

    public float CooldDown
    {
        get;
        private set;
    }

    private void DisposableListForeach()
    {
        if (disposableList == null)
            return;

        foreach (IDisposable d in disposableList)
        {
            d.Dispose();
        }
        disposableList.Clear();
        disposableList = null;
    }
    System.Collections.IEnumerator TimerCont()
    {
        while (true)
        {
            timeReactive.Value = TimeRemaining;
            yield return null;
        }
    }

    /// <summary>
    /// Disposables-PresenterBaseを使おうとするとモデルがプレゼンター継承してしまってセーブを阻害するから
    /// </summary>
    public IDisposable AddTimeIDisposable
    {
        set
        {
            // The list is created on the first add, so the constructor's subscription always has
            // somewhere to go.
            if (disposableList == null)
            {
                disposableList = new List<IDisposable>();
            }
            disposableList.Add(value);
        }
    }


    public IObservable<float> TimeAsObservable()
    {
        return timeReactive.AsObservable();
    }
}
