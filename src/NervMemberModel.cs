/*
 * Keeps one member's level, bought flag and max-level flag as reactive properties, binds level and
 * bought to its save dictionary, and turns the member into attacks. Both constructors go through
 * Initialize, which derives CanComplete from the unlock condition and the bought flag and grants
 * skill abilities as their conditions fulfil. InitBuyCompletedActive must be called afterwards; it
 * runs AttackLoop while the member is bought and its target is active. Level-up buyables change
 * Level and MaxLevel only on non-dry runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;
using UnityEngine;

[StaticCustomSerializable]
public class NervMemberModel : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    /// <summary>
    /// Serialize returns this same dictionary, and Initialize binds "level" and "is_completed" to
    /// it.
    /// </summary>
    private IDictionary<string, object> source;

    /// <summary>
    /// Initialize sets this once from Cost1 for level 1, and LevelUpAsBuyable prices a level-up
    /// with the value it holds when called.
    /// </summary>
    public BigInteger Cost = 0;

	public BigInteger AddDamage = 0;
	/// <summary>
	/// The auto-attack ability reads this through a delegate, so a new value takes effect without
	/// rebuilding the ability.
	/// </summary>
	public BigInteger Damage = 0;
	public BigInteger LastDamage = 0;
    public ReactiveProperty<double> selfDpsRatio = new ReactiveProperty<double>(0);


    public NervMemberModel(NervMemberType nervMemberType, int level)
    {
        Initialize(new Dictionary<string, object>(), nervMemberType, level);

        // Initialize has already made source the new dictionary, so the id is written there, where
        // the deserializing constructor looks for it.
        source["id"] = NervMemberType.Id;
    }

    public NervMemberModel(IDictionary<string, object> value, DeserializationContext context)
    {
        var nervMemberType = context.NervMemberTypeContainer
            .Get(value.GetString("id"));
        // Here 1 is only the default level handed to the level binding in Initialize.
        Initialize(value, nervMemberType, 1);
    }

    /// <summary>
    /// 攻撃する相手
    /// </summary>
    public IAttackTarget Target { get; private set; }

    private IAbilityAutoAttack autoAttackAbiilty;

    private IReactiveProperty<bool> isBuyCompleted;
    public IReadOnlyReactiveProperty<bool> IsBuyCompleted { get { return isBuyCompleted; } }

    private AnimationBase animationBase;

    public AnimationBase AnimationBase
    {
        get
        {
            return animationBase;
        }

        set
        {
            // Assignments are ignored once a non-null value is held; setting null first leaves the
            // slot open for a later value.
            if (animationBase == null)
            {
                animationBase = value;
            }
        }
    }

    public NervMemberType NervMemberType { get; private set; }

    public IReactiveProperty<int> Level { get; private set; }

    private IReadOnlyReactiveProperty<bool> canComplete;
    public IReadOnlyReactiveProperty<bool> CanComplete { get { return canComplete; } }



    public IReactiveProperty<bool> MaxLevel { get; private set; }

    public IReactiveProperty<bool> IsShow { get; private set; }

    public void ForceComplete()
    {
        // A second call leaves the flag and its subscribers untouched.
        if (isBuyCompleted.Value)
        {
            return;
        }

        isBuyCompleted.Value = true;
    }

    public IAbilityAutoAttack AutoAttackAbility { get { return autoAttackAbiilty; } }
	
	private IAbility[] abilities;
	
    public IEnumerable<IAbility> Abilities
    {
        get
        {
            // The auto-attack ability always comes first; skill abilities follow only after some
            // skill's unlock condition has fired.
            yield return autoAttackAbiilty;

            if (abilities != null)
            {
                foreach (var ability in abilities)
                {
                    yield return ability;
                }
            }
        }
    }

    public IBuyable<Gold> LevelUpAsBuyable()
    {
        // The price is captured now, so the buyable keeps it even if Cost changes later.
        var cost = new Gold(Cost);

		return Buyable.Create(cost, (wallet, dryRun) =>
        {
            if (MaxLevel.Value)
            {
                return BuyingResult.Failure("LEVEL_MAX");
            }

            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    Level.Value += 1;
                    // A MaxLevel of -1 means no cap. For example, with a cap of 10 and level 9, a
                    // purchase makes the level 10, and since 10 <= 10 the MaxLevel flag turns
                    // true.
                    if (NervMemberType.MaxLevel != -1 && NervMemberType.MaxLevel <= Level.Value)
                    {
                        MaxLevel.Value = true;
                    }
                }
                return BuyingResult.Success();
            }

            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }

    public IBuyable<Gold> LevelUpAsBuyableToNum(int lv, BigInteger cost_)
    {
        int toLv = lv;
        BigInteger new_cost_ = cost_;
        // A requested level above the cap is clamped, and the given cost is replaced. For example,
        // with cap 50, level 40 and lv 60, toLv becomes 50 and the price is HeroToLevelCost(Cost1,
        // 41, 50).
        if (NervMemberType.MaxLevel != -1 && lv > NervMemberType.MaxLevel)
        {
            new_cost_ = CalculatorContainer.HeroToLevelCost(NervMemberType.Cost1, Level.Value + 1, NervMemberType.MaxLevel);
            toLv = NervMemberType.MaxLevel;
        }
        var cost = new Gold(new_cost_);

        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            if (MaxLevel.Value)
            {
                return BuyingResult.Failure("LEVEL_MAX");
            }

            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    // The level is assigned rather than added to, so buying the same buyable again
                    // does not raise it further.
                    Level.Value = toLv;
                    if (NervMemberType.MaxLevel != -1 && NervMemberType.MaxLevel <= Level.Value)
                    {
                        MaxLevel.Value = true;
                    }
                }
                return BuyingResult.Success();
            }

            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }

    public object Serialize(object context)
    {
        // This returns the live dictionary, not a copy.
        return source;
    }

    public override string ToString()
    {
        return NervMemberType.Id;
    }

    private void Initialize(IDictionary<string, object> source, NervMemberType nervMemberType, int level)
    {
        this.source = source;
        NervMemberType = nervMemberType;
        Level = new ReactiveProperty<int>(level);
        Constants.Serializer.BindWithDefault(Level, source, "level");
        this.ObserveChanges(Level);

        isBuyCompleted = new ReactiveProperty<bool>(false);
        Constants.Serializer.BindWithDefault(isBuyCompleted, source, "is_completed");
        this.ObserveChanges(isBuyCompleted);

        IsShow = new ReactiveProperty<bool>(false);

        MaxLevel = new ReactiveProperty<bool>(false);
        // MaxLevel is not bound to the save, so it is recomputed here from the loaded level.
        if (NervMemberType.MaxLevel != -1 && NervMemberType.MaxLevel <= Level.Value)
        {
            MaxLevel.Value = true;
        }

        if (isBuyCompleted.Value)
        {
            // 購入済みの場合は永遠にfalse
            canComplete = Observable.Never<bool>().ToReadOnlyReactiveProperty(false);
        }
        else
        {
            // This subject feeds CanComplete: it sends true when the unlock condition fulfils and
            // false once the member is bought, and CanComplete reads false until either happens.
            var canCompleteSubject = new Subject<bool>();

            // 解放は購入可能状態になる
            this.NervMemberType.UnlockCondition
                .Fulfilled()
                .Subscribe(_ => canCompleteSubject.OnNext(true))
                .AddTo(Disposables);

            // 購入すると購入不能状態になる
            isBuyCompleted
                .Where(x => x) // 解放
                .Take(1)
                .Subscribe(_ => canCompleteSubject.OnNext(false))
                .AddTo(Disposables);

            canComplete = canCompleteSubject
                .ToReadOnlyReactiveProperty(false);
        }

        // Always computed for level 1, whatever level was loaded.
        Cost = CalculatorContainer.MemberToNextOneLevelCost(NervMemberType.Cost1, 1);

        NervMemberType.MemberSkillType
            .ForEach(memberSkill =>
            {
                memberSkill.UnlockCondition
                    .Fulfilled()
                    .Subscribe(_ =>
                    {
                        // Each skill that fulfils replaces the whole abilities array, so Abilities
                        // then yields only the abilities of the latest skill to unlock.
                        abilities = memberSkill.AbilityTypes
                            .Select(x => x.ToAbility(this))
                            .ToArray();

                        var skill = abilities
                            .OfType<IAbilitySkill>()
                            .FirstOrDefault();
						
                        // When Activate returns a timer, it is tied to the model's Disposables so
                        // it ends with the model.
                        var timer = skill.Skill.Activate();

                        if (timer != null)
                        {
                            timer.AddTo(Disposables);
                        }
                    })
                    .AddTo(Disposables);
            });

        // Damage and Speed are passed as delegates so the ability reads current values, and
        // changes to Level are passed as a unit stream.
        autoAttackAbiilty = AbilityAutoAttack.Create(
            this,
            () => Damage,
            () => NervMemberType.Speed,
            () => Level.AsUnitObservable());
    }

    public void InitBuyCompletedActive(IAttackTarget target, GameObject targetPoint)
    {
        // Both fields are set before subscribing, because AttackLoop reads them.
        Target = target;
		this.targetPoint = targetPoint;

        // A SerialDisposable disposes its previous content when it is given a new one or null, so
        // at most one target subscription and one attack loop run at a time.
        var attackLoopDisposable = new SerialDisposable()
            .AddTo(Disposables);
        var targetActiveDisposable = new SerialDisposable()
            .AddTo(Disposables);

        isBuyCompleted
            .Subscribe(buy =>
            {
                if (buy)
                {
                    // The subscription to the target's activity is renewed each time the member
                    // becomes bought.
                    targetActiveDisposable.Disposable = Target.IsActive
                       .Subscribe(x =>
                       {
                           if (x)
                           {
                               // 敵のいるときに行ってほしいだけで、
                               // 敵がいないときでも止めたいわけではない
                               // せいぜい1秒周期なので避けようはないし、
                               // このフレームで攻撃がHITしないのは問題ない
                               attackLoopDisposable.Disposable = Observable.FromCoroutine(
                                    (CompositeDisposable disposables) => AttackLoop(disposables))
                                    .Subscribe();
                           }
                           else
                           {
                               // Disposing the coroutine subscription stops AttackLoop while the
                               // target is inactive.
                               attackLoopDisposable.Disposable = null;
                           }
                       });
                }
                else
                {
                    // A member no longer bought stops attacking until it is bought again.
                    targetActiveDisposable.Disposable = null;
                    attackLoopDisposable.Disposable = null;
                }
            })
            .AddTo(Disposables);
    }

    public void ModelReset()
    {
        // Setting isBuyCompleted to false stops attacks through the subscription made in
        // InitBuyCompletedActive.
        Level.Value = 1;
        // Recomputed the same way as in Initialize, so a type whose cap is 1 stays at max after a
        // reset.
        MaxLevel.Value = NervMemberType.MaxLevel != -1 && NervMemberType.MaxLevel <= Level.Value;
        isBuyCompleted.Value = false;
    }
    private GameTimer timer;
    private GameObject targetPoint;

    private IEnumerator AttackLoop(CompositeDisposable disposables)
    {
        // The effect prefab is looked up once, when the loop starts.
        GameObject effect = EffectContainer.Instance.GetMemberAtkEffect(NervMemberType.Prefab);

        GameModel gameModel = GameModel.Current;

        // Before the first cycle, the loop waits for a span rolled by Dice within the range 0 to
        // Cooldown.
        yield return Observable.Timer(TimeSpan.FromSeconds(Dice.Roll(Dice.Range(0f, AutoAttackAbility.Cooldown)))).StartAsCoroutine();

        while (true)
        {
            // Checking before the wait makes a loop that starts during a rebirth exit at once.
            if (GameModel.Current.rebirthActive.Value)
            {
                break;
            }
            // A new timer each cycle reads Cooldown afresh, so a changed cooldown applies from the
            // next attack.
            timer = new GameTimer(AutoAttackAbility.Cooldown);
            yield return timer.StartAsCoroutine();
            // A rebirth begun during the wait ends the loop too, as its camp is being torn down.
            if (GameModel.Current.rebirthActive.Value)
            {
                break;
            }
            animationBase.PlayAttack();
            GameObject go = UnityEngine.Object.Instantiate(effect);
            // The effect is parented next to the animation object, keeping its local transform
            // values.
            go.transform.SetParent(animationBase.transform.parent, false);

            var comp = go.GetComponent<MemberAttackBattleBase>();
            comp.target = Target;
            // Damage is read when the effect spawns, so each effect carries the DPS of that
            // moment.
            comp.damage = AbilityAutoAttack.GetDps(AutoAttackAbility);
			// An effect with this one name gets a cooldown of 0.2, and every other effect gets 1.
			if(go.name == "dami_atk(Clone)")
            {
                comp.cooldown = 0.2f;
            }
            else
            {
                comp.cooldown = 1f;
            }
            comp.speed = 0.8f;
            comp.targetPoint = targetPoint;
        }
    }

    /// <summary>
    /// Carries the type container that the deserializing constructor needs to turn the saved id
    /// into a type.
    /// </summary>
    public class DeserializationContext
    {
        public DeserializationContext(NervMemberTypeContainer nervMemberTypeContainer)
        {
            NervMemberTypeContainer = nervMemberTypeContainer;
        }

        public NervMemberTypeContainer NervMemberTypeContainer { get; private set; }
    }
}
