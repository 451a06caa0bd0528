/*
 * Runs a pooled coin on a UI canvas. Init and ShowerInit first call PoolInit, then start the
 * coin's entry tween. A coin can be picked up only while its BoxCollider2D is enabled, and
 * ItemCheck claims it by matching names. MoveToAsync and ShowerCoinMoveToAsync fly the coin to a
 * target transform, hide it, emit once after a 0.1 s pause and return it to the "Items" pool.
 * poolDisposable holds the tweens and timers of the current spawn. Whenever
 * GameModel.Current.rebirthActive is true, a flight is cancelled.
 */
using UnityEngine;
using RxTween;
using UniRx;
using System;
using ScottGarland;
using UnityEngine.UI;
using PathologicalGames;

public class CoinUI : MonoBehaviour
{
    public string targetName;
    /// <summary>
    /// Set only by a successful ItemCheck and cleared by PoolInit. While it is set, ShowerInit's
    /// delayed flight does not start.
    /// </summary>
    public bool stopCountDown = false;

    public Image image;

    BoxCollider2D boxCollider2D;

    public AudioSource audio;

    /// <summary>
    /// Owned per spawn. PoolInit disposes it and replaces it, which cancels every tween and timer
    /// left over from the coin's previous use.
    /// </summary>
    CompositeDisposable poolDisposable = null;

    void Awake()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// 一人プレイ用　関数
    /// </summary>
    public bool ItemCheck(Collider2D[] takeItems)
    {
        // An already claimed coin returns false on the first element, before any name test. An
        // empty array also returns false.
        foreach (var item in takeItems)
        {
            if (stopCountDown)
            {
                return false;
            }
            // The match is by GameObject name. The first match claims the coin and disables its
            // collider, so later checks cannot claim it again.
            if (item.name == name)
            {
                Debug.Log("this.name   : " + name);
                stopCountDown = true;
                boxCollider2D.enabled = false;
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The visibility and collider changes happen when this method is called. The flight itself
    /// starts only on subscription. It emits a single Unit and then completes about 0.5 s later
    /// (0.4 s tween plus 0.1 s timer).
    /// </summary>
    public IObservable<Unit> MoveToAsync(Transform target)
    {
        if (!image.enabled) image.enabled = true;
        // A coin that never went through PoolInit still gets a container here, so the AddTo calls
        // below have somewhere to go.
        if (poolDisposable == null) poolDisposable = new CompositeDisposable();
        if (boxCollider2D.enabled) boxCollider2D.enabled = false;
        return Observable.Create<Unit>(observer =>
        {
            var disposables = new CompositeDisposable();

            // If rebirth is already active at subscription, both containers are disposed up front.
            // UniRx then disposes each subscription added to them right away, so the flight ends
            // at once.
            if (GameModel.Current.rebirthActive.Value)
            {
                disposables.Dispose();
                poolDisposable.Dispose();
            }

            var canvis = GetComponentInParent<Canvas>();

            // Both control points sit on the straight line at 1/3 and 2/3. Each is pushed right by
            // 100 times the canvas's world x scale, so the arc bulges 100 canvas units at any
            // canvas scale. For example, a scale of 0.01 gives a 1 world-unit offset.
            var c = new BezierCurve(
                transform.position,
                Vector3.Lerp(transform.position, target.position, 1f / 3f) + Vector3.right * canvis.transform.lossyScale.x * 100f,
                Vector3.Lerp(transform.position, target.position, 2f / 3f) + Vector3.right * canvis.transform.lossyScale.x * 100f,
                target.position
                );

            // Only x and y come from the curve. The coin keeps its current z.
            var t = Tweenable.Create<Vector2>(v =>
            {
                var p = transform.position;
                p.x = v.x;
                p.y = v.y;
                transform.position = p;
            }).ToTween(c.ToCurve<Vector2>(v => v)).AddTo(poolDisposable);

            // こうすればコルーチン使わなくて済む
            t.Duration = 0.4f;

            // Checked every tween frame, so a rebirth started mid-flight cancels the flight and
            // the observer never receives OnNext.
            t.Updated().Subscribe(_=> 
            {
                if (GameModel.Current.rebirthActive.Value)
                {
                    disposables.Dispose();
                    poolDisposable.Dispose();
                }
            }
                ).AddTo(disposables);


            // On arrival the coin plays its sound and hides its image. After 0.1 s it emits,
            // completes, disposes its own subscriptions and despawns.
            t.Done().Subscribe(_ =>
            {
                SoundContainer.Instance.GetEventEffect("coin");
                if (image.enabled)
                {
                    image.enabled = false;
                }

                Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(__ =>
                {
                    if (disposables.IsDisposed)
                    {
                        Debug.Log("Disposed call");
                    }

                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    disposables.Dispose();
                    var pool = PoolManager.Pools["Items"];
                    // The despawn happens only while the pool still counts this transform as
                    // spawned.
                    if (pool.IsSpawned(transform))
                        pool.Despawn(transform);
                }).AddTo(disposables);

            }).AddTo(poolDisposable);
            t.StartImmediately();
            // Unsubscribing cancels the per-frame rebirth check and the pending 0.1 s timer. The
            // tween and its Done handler stay in poolDisposable.
            return disposables;
        });
    }



    /// <summary>
    /// Resets the coin for reuse. The collider is switched off until the entry tween ends, the
    /// image is shown again, the claim is cleared, and the previous spawn's subscriptions are
    /// disposed.
    /// </summary>
    void PoolInit()
    {
        if (boxCollider2D.enabled)
        {
            boxCollider2D.enabled = false;
        }

        if (!image.enabled)
        {
            image.enabled = true;
        }

        if (stopCountDown)
        {
            stopCountDown = false;
        }

        if(poolDisposable != null)
        {
            poolDisposable.Dispose();
        }

        poolDisposable = new CompositeDisposable();
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Bounces the coin from local (x, 150, 5) to a random x in -350..350 and y = 55 + r × 20, with
    /// z kept at 5. For example, r = 0.5 gives y = 65. The collider is enabled only when the 1 s
    /// tween finishes, so the coin cannot be picked up in mid-air.
    /// </summary>
    public void Init(Transform target, float x = 0)
    {
        PoolInit();
        SoundContainer.Instance.GetEventEffect("coin");
        targetName = target.name;
        var multiplyNum = (float)MTRandom.Default.NextDouble();
        var startPosy = 55f + multiplyNum * 20f;
        var c = new BounceCurve(new Vector3(x, 150f, 5f), new Vector3(MTRandom.Default.Range(-350f, 350f), startPosy, 5 + 0 * multiplyNum),
            Vector3.up * 400, 2, 0.1f);
        var t = transform.TweenableLocalPosition().ToTween(c).AddTo(poolDisposable);

        t.Duration = 1;

        t.Updated().Where(e => e.X >= 0.5f).Take(1).Subscribe(_ =>
        {
        }).AddTo(poolDisposable);

        t.Updated().Where(e => e.X >= 1f).Take(1).Subscribe(_ =>
        {
        }).AddTo(poolDisposable);

        t.Done().Subscribe(_ => boxCollider2D.enabled = true).AddTo(poolDisposable);
        t.StartImmediately();
    }

    /// <summary>
    /// The bounce starts and ends at the same x and y, (-300 × num, -150 × num), so only z moves,
    /// from 1 to 1 + 4r. With num = 2 the coin sits at (-600, -300).
    /// </summary>
    public void ShowerInit(Transform target, int num = 1)
    {
        PoolInit();
        targetName = target.name;

        var multiplyNum = (float)MTRandom.Default.NextDouble();
        var c1 = new BounceCurve(new Vector3(-300 * num, -150 * num, 1f), new Vector3(-300 * num, -150 * num, 1f + 4 * multiplyNum),
            2, 0.1f);
        var t1 = transform.TweenableLocalPosition().ToTween(c1).AddTo(poolDisposable);

        t1.Duration = 1;
        t1.StartImmediately();

        // After a random delay of 1 to 2 s, the coin flies to the target and grants its reward,
        // unless ItemCheck has claimed it first.
        var ran = MTRandom.Default.Range(1f, 2f);
        Observable.Timer(TimeSpan.FromSeconds(ran)).Subscribe(_ =>
        {
            if (!stopCountDown) ShowerCoinMoveToAsync(target).Subscribe(__ =>
            {
                SoundContainer.Instance.GetEventEffect("coin");
                GetComponent<RewardValueBase>().GiveReward();
            }).AddTo(poolDisposable);
        }).AddTo(poolDisposable);
    }

    /// <summary>
    /// Works like MoveToAsync, with these differences: a quadratic curve with one control point at
    /// 2/3, a 0.6 s tween, the first child Image hidden instead of the image field, and no sound,
    /// since ShowerInit plays it.
    /// </summary>
    IObservable<Unit> ShowerCoinMoveToAsync(Transform target)
    {
        return Observable.Create<Unit>(observer =>
        {
            // The collider is disabled at subscription time, so the coin cannot be claimed once it
            // is flying.
            boxCollider2D.enabled = false;
            var disposables = new CompositeDisposable();

            if (GameModel.Current.rebirthActive.Value)
            {
                disposables.Dispose();
                poolDisposable.Dispose();
            }


            var canvis = GetComponentInParent<Canvas>();

            var c = new BezierCurve(
                transform.position,
                Vector3.Lerp(transform.position, target.position, 2f / 3f) + Vector3.right * canvis.transform.lossyScale.x * 100f,
                target.position
                );

            var t = Tweenable.Create<Vector2>(v =>
            {
                var p = transform.position;
                p.x = v.x;
                p.y = v.y;
                transform.position = p;
            }).ToTween(c.ToCurve<Vector2>(v => v)).AddTo(poolDisposable);
            // こうすればコルーチン使わなくて済む
            t.Duration = 0.6f;

            t.Updated().Subscribe(_ =>
            {
                if (GameModel.Current.rebirthActive.Value)
                {
                    disposables.Dispose();
                    poolDisposable.Dispose();
                }
            }).AddTo(disposables);

            t.Done().Subscribe(_ =>
            {
                GetComponentInChildren<Image>().enabled = false;
                Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(__ =>
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    disposables.Dispose();
                    var pool = PoolManager.Pools["Items"];
                    if (pool.IsSpawned(transform))
                        pool.Despawn(transform);
                }).AddTo(disposables);
            }).AddTo(poolDisposable);

            t.StartImmediately();
            return disposables;
        });

    }
}
