/*
 * Holds one skill's saved state (level, bought flag and apply-timer end time) in a dictionary that
 * Serialize returns as is. It builds the skill's abilities from its type, sells level-ups for
 * gold, and runs activation followed by cooldown. Activation and the restore of a saved cooldown
 * both go through two subjects. A TimerContReactive pushed on SkillTimerActiveCheck leads, when it
 * is disposed, to a cooldown timer on SkillCooldownTimerCheck. The disposal of that cooldown timer
 * re-enables the skill and disposes everything in disposableList. Subscriptions in Disposables are
 * kept apart and outlive those resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using ScottGarland;
using System.Collections;

[StaticCustomSerializable]
public class SkillModel : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    IDictionary<string, object> source;

    IAbility[] abilities;
    IReactiveProperty<bool> isBuyCompleted;
    IReadOnlyReactiveProperty<bool> canComplete;
    ReactiveProperty<bool> skillRefresh = new ReactiveProperty<bool> (false);
    /// <summary>
    /// Holds the timers and subscriptions of a single activation or restored cooldown, and is
    /// disposed and emptied when that cooldown ends.
    /// </summary>
    public List<IDisposable> disposableList = new List<IDisposable>();
    /// <summary>
    /// Read when LevelUpAsBuyable is called, so it must be set to the next level's price
    /// beforehand.
    /// </summary>
    public BigInteger Cost = 0; 
    //==============================================================================
    public SkillModel(SkillType skillType, int level)
    {
        Initialize(new Dictionary<string, object>(), skillType, level); 
        // Writes the id after Initialize has bound the other keys, so a new model serializes with
        // its type id.
        source["id"] = SkillType.Id;
    }

    public SkillModel(IDictionary<string, object> value, DeserializationContext context)
    {
        var skillType = context.SkillTypeContainer.Get(value.GetString("id"));
        // Passes 1 as the starting level value before Level is bound to the "level" key in source.
        Initialize(value, skillType, 1);
    }
    //==============================================================================
    public ISubject<TimerContReactive> SkillTimerActiveCheck { get {return skillTimerActiveCheck = skillTimerActiveCheck ?? new Subject<TimerContReactive>();} }
    private Subject<TimerContReactive> skillTimerActiveCheck;
    public ISubject<TimerContReactive> SkillCooldownTimerCheck { get {return skillCooldownTimerCheck = skillCooldownTimerCheck ?? new Subject<TimerContReactive>();} }
    private Subject<TimerContReactive> skillCooldownTimerCheck;
    public IReactiveProperty<bool> SkillCanActive { get {return skillCanActive = skillCanActive ?? new ReactiveProperty<bool>(true);} }
    private ReactiveProperty<bool> skillCanActive;

    /// <summary>
    /// Holds the current cooldown timer while one runs, and is reset to null when it is disposed.
    /// </summary>
    private TimerContReactive coolTimercount;
    public BigInteger Damage { get; set; }
    public double Ratio { get; set; }
    public IReactiveProperty<DateTime?> SkillApplytimer { get; private set; }
    public GameTimer SkillCooldownTimer { get; private set; }
    /// <summary>
    /// Seconds of cooldown, copied from SkillType.CoolDown in Initialize.
    /// </summary>
    public double coolDownTimer = 0;
    public double addActionTimer = 0;
    public SkillTimer SkillTimer { get; private set; }
    public ISkill Skill { get; private set; }
    public SkillType SkillType { get; private set; }
    public IReactiveProperty<int> Level  { get; private set; }
    public IReadOnlyReactiveProperty<bool> IsBuyCompleted { get { return isBuyCompleted; } }
    public IReadOnlyReactiveProperty<bool> CanComplete { get { return canComplete; } }
    public IReactiveProperty<bool> SkillRefresh { get { return skillRefresh; } }
    public IReactiveProperty<bool> MaxLevel { get; private set; }
    public IEnumerable<IAbility> Abilities { get { return abilities; } }

    public IBuyable<Gold> LevelUpAsBuyable()                 //技能升級
    {
        // The price is captured at creation, so a later change to Cost does not affect this
        // buyable.
        var cost = new Gold(Cost);
        return Buyable.Create<Gold>(cost, (wallet, dryRun) => {
            if (MaxLevel.Value)
            {
                return BuyingResult.Failure("LEVEL_MAX");
            }
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    Level.Value += 1;
                    // A MaxLevel of -1 means no cap. With a cap of 10, buying at level 9 gives
                    // level 10, 10 <= 10 sets MaxLevel, and later attempts fail with LEVEL_MAX.
                    if (SkillType.MaxLevel != -1 && SkillType.MaxLevel <= Level.Value)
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

        var toLv = lv;
        var cost_two = cost_;
        // A MaxLevel of -1 means no cap, so nothing is clamped.
        if (SkillType.MaxLevel != -1 && lv > SkillType.MaxLevel)
        {
            // Re-prices the buy with Cost1 over the levels from Level + 1 up to the cap. For
            // example, with a cap of 50, level 40 and a request for 60, the cost covers 41 to 50
            // and toLv becomes 50.
            cost_two = CalculatorContainer.HeroToLevelCost(SkillType.Cost1, Level.Value + 1, SkillType.MaxLevel);
            toLv = SkillType.MaxLevel;
        }
        var cost = new Gold(cost_two);
        return Buyable.Create<Gold>(cost, (wallet, dryRun) => {
            if (MaxLevel.Value)
            {
                return BuyingResult.Failure("LEVEL_MAX");
            }
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {

                    // Sets the level outright instead of adding to it, so cost_ is trusted to
                    // match the jump from the current level to lv.
                    Level.Value = toLv;
                    if (SkillType.MaxLevel != -1 && SkillType.MaxLevel <= Level.Value)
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
        // Returns the live dictionary that the reactive properties are bound to, not a snapshot.
        return source;
    }

    /// <summary>
    /// Only the persisted fields, and MaxLevel with the level, are reset. Any running timers and
    /// subscriptions in disposableList are left as they are.
    /// </summary>
    public void ModelReset()
    {
        isBuyCompleted.Value = false;
        Level.Value = 1;
        // At level 1 this is true only for a skill whose cap is 1.
        MaxLevel.Value = SkillType.MaxLevel != -1 && SkillType.MaxLevel <= Level.Value;
        if(SkillApplytimer.Value != null)
            SkillApplytimer.Value = null; //時間歸0
    }
    public void ForceComplete()
    {
        // Leaves an already bought skill alone, so the true value is written only once.
        if (isBuyCompleted.Value)
        {
            return;
        }
        isBuyCompleted.Value = true;
    }

    public IDryRunnable ActivateSkillAsDryRunnable(PauseController pauseController = null)  //激活技能
    {
        return DryRunnable.Create(dryRun => {
            // The checks run in a fixed order (no skill, still active, cooling down), and the
            // first one that fails is reported with its remaining time.
            if (Skill == null)
            {
                return DryRunResult.Failure("NO_SKILL");
            }
            if (SkillTimer != null && SkillTimer.TimeRemaining > 0f)
            {
                return DryRunResult.Failure("ACTIVE", SkillTimer.TimeRemaining);
            }
            if (SkillCooldownTimer != null && SkillCooldownTimer.TimeRemaining > 0f)
            {
                return DryRunResult.Failure("COOLDOWN", SkillCooldownTimer.TimeRemaining);
            }
            // A dry run returns right after the checks and changes no state.
            if (!dryRun)
            {
                SkillTimer = Skill.Activate().AddTo(disposableList);
                // The saved end time covers the active time plus the cooldown: 5 s active and 30 s
                // cooldown give now + 35 s, and SkillCooldownTimer gets the same 35 s.
                var endTime = DateTime.UtcNow.AddSeconds(SkillTimer.TimeRemaining + coolDownTimer);
                SkillApplytimer.Value = endTime;
                SkillCooldownTimer =  new GameTimer(SkillTimer.TimeRemaining + (float)coolDownTimer).AddTo(disposableList);
                SkillCanActive.Value = false;

                 // Subscribed before the OnNext below, because a Subject does not replay values to
                 // later subscribers.
                 SkillTimerActiveCheck.Subscribe(active =>
                {
                    active.Disposed.Subscribe(_ => {
                        
                        // The cooldown timer starts only when the active timer is disposed, and it
                        // runs for the full cooldown.
                        coolTimercount = new TimerContReactive((float)coolDownTimer);
                        
                        SkillCooldownTimerCheck.OnNext(coolTimercount);
                        return;
                    }).AddTo(disposableList);
                }).AddTo(disposableList);



                SkillTimerActiveCheck.OnNext(new TimerContReactive(SkillTimer.TimeRemaining));

                 SkillCooldownTimerCheck.Subscribe(cool =>
                {
                    // A ReactiveProperty sends its current value on subscribe, so a refresh flag
                    // that is already true ends the cooldown at once. The saved end time is set to
                    // now, so a restore finds no time left.
                    SkillRefresh.Subscribe(refresh=>{
                        if (refresh)
                        {
                   
                            cool.ResetTimeRemaining = 0f;
                            SkillCooldownTimer.ResetTimeRemaining = 0f;
                            SkillApplytimer.Value = DateTime.UtcNow;//時間Reset
                        }
                    }).AddTo(disposableList);

                    cool.Disposed.Subscribe(_ => {
                        SkillCooldownTimer.ResetTimeRemaining = 0f;
                        SkillCanActive.Value = true;
                        skillRefresh.Value = false;
                        coolTimercount = null;
                        // Disposes this activation's timers and subscriptions, including the ones
                        // that led here, so the next activation starts from an empty list.
                        DisposeListToClear();
                        //　ＳＫＩＬＬ倒數時間歸０
                    }).AddTo(disposableList);

                }).AddTo(disposableList);
            }
            return DryRunResult.Success();
        });
    }
    //==============================================================================
    void Initialize(IDictionary<string, object> source, SkillType skillType, int level)
    {
        this.source = source;
        this.SkillType = skillType;
        Level = new ReactiveProperty<int>(level);
        // Each persisted property is bound to its key in source and passed to ObserveChanges.
        // MaxLevel is not bound and is worked out from the level instead.
        source.BindWithDefault(Constants.Serializer, Level, "level");
        ObserveChanges(Level);
        SkillApplytimer = new ReactiveProperty<DateTime?>();
        source.BindWithDefault(Constants.Serializer, SkillApplytimer, "skillApplytimer");
        ObserveChanges(SkillApplytimer);
        isBuyCompleted = new ReactiveProperty<bool>(false);
        source.BindWithDefault(Constants.Serializer, isBuyCompleted, "isBuyCompleted");
        ObserveChanges(IsBuyCompleted);
        MaxLevel = new ReactiveProperty<bool>(false);
        coolDownTimer = SkillType.CoolDown;
        if (SkillType.MaxLevel != -1 && SkillType.MaxLevel <= Level.Value)
        {
            MaxLevel.Value = true;
        }
        

        // A skill that is already bought gets a property that never emits. Otherwise the property
        // turns true when the unlock condition is fulfilled and false once the skill is bought.
        if (isBuyCompleted.Value)
        {
            canComplete = Observable.Never<bool>().ToReadOnlyReactiveProperty();
        }
        else
        {
            var canCompleteSubject = new Subject<bool>();
             this.SkillType.UnlockCondition.Fulfilled().Subscribe(_ => {
                canCompleteSubject.OnNext(true);
            }).AddTo(Disposables);
            // Take(1) limits this to the first purchase. The subscription goes to Disposables, so
            // DisposeListToClear does not end it.
            isBuyCompleted.Where(x => x).Take(1).Subscribe(_ => {
                canCompleteSubject.OnNext(false);
            }).AddTo(Disposables);
            canComplete = canCompleteSubject.ToReadOnlyReactiveProperty();
        }
        Damage = 0;

        abilities = SkillType.AbilityTypes.Select(x => x.ToAbility(this)).ToArray();                    //宣告ｓｋｉｌｌ模式表
        // Only the first ability that provides a skill is used. With none, Skill stays null and
        // activation fails with NO_SKILL.
        var skill = abilities.OfType<IAbilitySkill>().FirstOrDefault();
        if (skill != null)
        {
            Skill = skill.Skill;
        }
        else
        {
            Skill = null;
        }
    }

    public void InitSkillCooldownActive(Func<CompositeDisposable> action)
    {
      
        if(SkillApplytimer.Value!= null)
        {
            // Rebuilds a cooldown from the saved end time. Saved at now + 35 s and restored 2 s
            // later, it gives 33 s, which is capped to a 30 s cooldown. A result of zero or less
            // starts nothing.
            var newCoolDownTimer = SkillApplytimer.Value.Value  - DateTime.UtcNow;
            var newCoolDownTimerDouber = newCoolDownTimer.TotalSeconds;

            if(newCoolDownTimerDouber > coolDownTimer)
            {
                newCoolDownTimerDouber = coolDownTimer;
            }
            if(newCoolDownTimerDouber > 0)
            {
                SkillCanActive.Value = false;
                SkillCooldownTimer =  new GameTimer((float)newCoolDownTimerDouber).AddTo(disposableList);
                
                // Does the same as the cooldown handling in activation, but here
                // SkillCooldownTimer is also set to null when the timer is disposed.
                SkillCooldownTimerCheck.Subscribe(coold =>
                {
                    SkillRefresh.Subscribe(refresh=>{
                        if (refresh)
                        {
                            
                            coold.ResetTimeRemaining = 0f;
                            SkillCooldownTimer.ResetTimeRemaining = 0f;
                            SkillApplytimer.Value = DateTime.UtcNow;//時間Reset
                        }
                    }).AddTo(disposableList);
                

                    coold.Disposed.Subscribe(_ => {
                        SkillCooldownTimer.ResetTimeRemaining = 0f;
                        SkillCooldownTimer = null;
                        SkillCanActive.Value = true;
                        skillRefresh.Value = false;
                        coolTimercount = null;
                        DisposeListToClear();
                    }).AddTo(disposableList);
                }).AddTo(disposableList);

                // The caller's disposables join disposableList, so they end together with the
                // restored cooldown.
                action().AddTo(disposableList);
                coolTimercount = new TimerContReactive((float)newCoolDownTimerDouber);
                // Emitted after the subscription above, so the handlers see this timer.
                SkillCooldownTimerCheck.OnNext(coolTimercount);
            }
        }
            
        
    }
   
    /// <summary>
    /// Null whenever no cooldown is running.
    /// </summary>
    public TimerContReactive CoolTimerContReactive {get { return coolTimercount;} }
     void DisposeListToClear()
    {
        disposableList.ForEach(d =>
        {
            d.Dispose();
        });
        disposableList.Clear();
    }
    //==============================================================================
    public class DeserializationContext
    {
        /// <summary>
        /// Carries the container that the deserializing constructor uses to turn a saved id back
        /// into a SkillType.
        /// </summary>
        public DeserializationContext (SkillTypeContainer skillTypeContainer)
        {
            SkillTypeContainer = skillTypeContainer;
        }

        public SkillTypeContainer SkillTypeContainer { get; private set; }
    }
}
