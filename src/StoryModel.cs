/*
 * Tracks one story entry: whether it is completed, whether its unlock dialog should show, and
 * whether it can be completed now. Completion and the dialog flag are saved in the entry's
 * dictionary, while IsShow lives only in memory. CanComplete is built once in Initialize from the
 * story type's unlock condition and the completion flag.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

[StaticCustomSerializable]
public class StoryModel : ChangeObservableModelBase, ICustomSerializable
{
    /// <summary>
    /// Carries the story type container that the loading constructor needs to find a story's type
    /// from its saved id.
    /// </summary>
    public class DeserializationContext
    {
        public DeserializationContext(StoryTypeContainer storyTypeContainer)
        {
            this.StoryTypeContainer = storyTypeContainer;
        }

        public StoryTypeContainer StoryTypeContainer { get; private set; }
    }

    public StoryModel(StoryType storyType)
    {
        Initialize(new Dictionary<string, object>(), storyType);
        source["id"] = StoryType.Id;
    }

    public StoryModel(IDictionary<string, object> value, DeserializationContext context)
    {
        var storyType = context.StoryTypeContainer.Get(value.GetString("id"));
        Initialize(value, storyType);
    }

    IDictionary<string, object> source;
    IAbilityAutoAttack autoAttackAbiilty;


    public StoryType StoryType { get; private set; }

    public IReactiveProperty<bool> IsShow { get; private set; }


    IReactiveProperty<bool> isCompleted;
    public IReadOnlyReactiveProperty<bool> IsCompleted { get { return isCompleted; } }

    public IReadOnlyReactiveProperty<bool> CanComplete
    {
        get
        {
            return canComplete;
        }
    }


    IReadOnlyReactiveProperty<bool> canComplete;
    public ReactiveProperty<bool> showUnlockDialog;




    /// <summary>
    /// Setting the flag also pushes false into CanComplete, through the subscription made in
    /// Initialize.
    /// </summary>
    public void ForceComplete()
    {
        if (isCompleted.Value)
            return;

        isCompleted.Value = true;
    }


    public object Serialize(object context)
    {
        // Returns the live dictionary that the bound properties write into.
        return source;
    }

    public override string ToString()
    {
        return StoryType.Id;
    }

    private void Initialize(IDictionary<string, object> source, StoryType storyType)
    {
        this.source = source;
        this.StoryType = storyType;


        // isCompleted must be bound before the check below, so that a story saved as completed
        // takes the first branch.
        isCompleted = new ReactiveProperty<bool>(false);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, isCompleted, source, "is_completed");
        ObserveChanges(isCompleted);


        showUnlockDialog = new ReactiveProperty<bool>(false);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, showUnlockDialog, source, "show_unlock_dialog");
        ObserveChanges(showUnlockDialog);

        IsShow = new ReactiveProperty<bool>(false);

        if (isCompleted.Value)
        {
            // A story that is already completed when loaded never becomes completable, and its
            // property keeps the default value false.
            canComplete = Observable.Never<bool>().ToReadOnlyReactiveProperty();
        }
        else
        {

            // The subject starts with no value, so CanComplete reads false until the unlock
            // condition or completion pushes one.
            var canCompleteSubject = new UniRx.Subject<bool>();

            // アンロック条件が満たされたら canCompleteSubject に true を流し込む
            StoryType.UnlockCondition.Fulfilled().Subscribe(_ =>
            {
                canCompleteSubject.OnNext(true);
            }).AddTo(Disposables);


            // isCompleted が true になったら canCompleteSubject に false を流し込んで終わる
            isCompleted.Where(x => x).Take(1).Subscribe(_ =>
            {
                canCompleteSubject.OnNext(false);
            }).AddTo(Disposables);

            // CanComplete turns true when the condition is met and false again once the story
            // completes. For example, an unlock followed by ForceComplete reads false, then true,
            // then false.
            canComplete = canCompleteSubject.ToReadOnlyReactiveProperty();
        }
    }
}
