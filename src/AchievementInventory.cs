/*
 * Keeps one saved achievement model per achievement type and a live count of achievements that can
 * currently be completed. The base class loads the 'achievements' list with a context holding the
 * type container. The constructor then adds models for types the save lacks and reports that
 * through isChanged. It also follows every item's CanComplete stream, raising the count on true
 * and lowering it on false.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class AchievementInventory : CollectionInventoryBase<AchievementModel>
{
    public AchievementTypeContainer AchievementTypeContainer { get; private set; }
    ReactiveProperty<int> completableAchievementCount;

    public IReadOnlyReactiveProperty<int> CompletableAchievementCount
    {
        get { return completableAchievementCount; }
    }

    public AchievementInventory(IDictionary<string, object> source, AchievementTypeContainer achievementTypeContainer, ref bool isChanged) : base(source, "achievements", new AchievementModel.DeserializationContext(achievementTypeContainer))
    {
        AchievementTypeContainer = achievementTypeContainer;

        // isChanged is only ever set here, never cleared, so a flag raised by earlier loading
        // steps survives.
        if (AddUnownedAchievements() == true)
        {
            isChanged = true;
        }

        completableAchievementCount = new ReactiveProperty<int>(0);

        AllItemsAsObservable()
            .SelectMany(x => x.CanComplete)
            .Subscribe(x =>
            {
                if (x == true)
                {
                    // Example: two achievements turn completable (count 2), then one is completed,
                    // which sends false and leaves 1.
                    completableAchievementCount.Value += 1;
                }
                else
                {
                    completableAchievementCount.Value -= 1;
                }
            });
    }

    bool AddUnownedAchievements()
    {
        var result = false;
        AchievementTypeContainer.Box.ForEach(achievementBox =>
        {
            achievementBox.All.ForEach(achievementType =>
            {
                if (Items.Any(item => item.AchievementType == achievementType) == false)
                {
                    Add(new AchievementModel(achievementType));
                    result = true;
                }
            });
        });

        return result;
    }
}
