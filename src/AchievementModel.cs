/*
 * Holds one achievement's saved state and decides when it can be completed. Both constructors go
 * through Initialize, which keeps the save dictionary and binds the completed flag to its
 * 'is_completed' key. It also builds CanComplete, which goes true when the type's condition
 * reports fulfilled and false once the achievement is marked completed. CompleteAsDryRunnable
 * checks both and, unless dry-running, calls ForceComplete, which pays the reward and sets the
 * flag. Serialize hands back the same dictionary Initialize stored.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

[StaticCustomSerializable]
public class AchievementModel : ChangeObservableModelBase, ICustomSerializable
{
    public class DeserializationContext
    {
        public DeserializationContext(AchievementTypeContainer achievementTypeContainer)
        {
            AchievementTypeContainer = achievementTypeContainer;
        }

        public AchievementTypeContainer AchievementTypeContainer { get; private set; }
    }

    public AchievementType AchievementType { get; private set; }

    IDictionary<string, object> source;

    IReactiveProperty<bool> isCompleted;

    public IReadOnlyReactiveProperty<bool> IsCompleted
    {
        get { return isCompleted; }
    }

    IReadOnlyReactiveProperty<bool> canComplete;

    public IReadOnlyReactiveProperty<bool> CanComplete
    {
        get { return canComplete; }
    }

    public AchievementModel(AchievementType achievementType)
    {
        Initialize(new Dictionary<string, object>(), achievementType);
        // The id is written after Initialize because AchievementType is only assigned there.
        source["id"] = AchievementType.Id;
    }

    public AchievementModel(IDictionary<string, object> value, DeserializationContext context)
    {
        var achievementType = default(AchievementType);
        // Searches the boxes in order and keeps the first non-null match; once one is found, later
        // boxes are skipped. With no match the type stays null.
        context.AchievementTypeContainer.Box.ForEach(box =>
        {
            if (achievementType != null)
            {
                return;
            }

            achievementType = box.Get(value.GetString("id"));
        });
        Initialize(value, achievementType);
    }

    public void ForceComplete()
    {
        // This guard keeps the reward from being paid twice; the reward is applied before the flag
        // flips, so CanComplete's false follows the payout.
        if (isCompleted.Value == true)
        {
            return;
        }

        AchievementType.Reward.Apply();

        isCompleted.Value = true;
    }

    public IDryRunnable CompleteAsDryRunnable()
    {
        return DryRunnable.Create(dryRun =>
        {
            if (isCompleted.Value == true)
            {
                return DryRunResult.Failure("COMPLETED");
            }

            // The checks are ordered: a completed achievement reports COMPLETED even if its
            // condition is false. A dry run stops after both checks with Success and changes
            // nothing.
            if (Condition.IsFulfilled(AchievementType.Condition) == false)
            {
                return DryRunResult.Failure("CONDITION_IS_FALSE", AchievementType.Condition);
            }

            if (dryRun == false)
            {
                ForceComplete();
            }

            return DryRunResult.Success();
        });
    }

    public object Serialize(object context)
    {
        return source;
    }

    void Initialize(IDictionary<string, object> source, AchievementType achievementType)
    {
        this.source = source;
        AchievementType = achievementType;

        isCompleted = new ReactiveProperty<bool>(false);

        Constants.Serializer.BindWithDefault(isCompleted, source, "is_completed");
        ObserveChanges(isCompleted);

        var subject = new Subject<bool>();

        // Already completed achievements, and saved ones whose id no box holds any more, never become
        // completable, so they never count towards the inventory's completable total.
        if (isCompleted.Value == true || AchievementType == null)
        {
            canComplete = Observable.Never<bool>().ToReadOnlyReactiveProperty();

            return;
        }

        canComplete = subject.ToReadOnlyReactiveProperty();
        // Both subscriptions go into Disposables so they end with the model; Take(1) makes the
        // false signal fire at most once.
        AchievementType.Condition.Fulfilled().Subscribe(_ =>
        {
            subject.OnNext(true);
        })
        .AddTo(Disposables);

        isCompleted
            .Where(x => x == true)
            .Take(1)
            .Subscribe(_ => subject.OnNext(false))
            .AddTo(Disposables);
    }
}
