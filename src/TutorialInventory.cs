/*
 * Holds seven tutorial flags. Each is bound through Bind to its own key of the given dictionary,
 * with false as its default. The fields are readonly, so after construction only their Value
 * changes.
 */
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Which tutorial steps the player has been through, saved in the "tutorial_inventory" section.
/// </summary>
public class TutorialInventory : ChangeObservableModelBase
{
    public readonly IReactiveProperty<bool> story;
    public readonly IReactiveProperty<bool> firstDialog;
    public readonly IReactiveProperty<bool> tapDamage;
    public readonly IReactiveProperty<bool> megu;
    public readonly IReactiveProperty<bool> mana;
    public readonly IReactiveProperty<bool> bossFailedDialog;
    public readonly IReactiveProperty<bool> bossFailedAddDiamond;

    public TutorialInventory(IDictionary<string, object> source)
    {
        // Changing a key string here points that flag at a different entry of the source
        // dictionary.
        story = Bind(source, "story", false);
        firstDialog = Bind(source, "first_dialog", false);
        tapDamage = Bind(source, "tap_damage", false);
        megu = Bind(source, "megu", false);
        mana = Bind(source, "mana", false);
        bossFailedDialog = Bind(source, "boss_failed_dialog", false);
        bossFailedAddDiamond = Bind(source, "boss_failed_add_diamond", false);
    }
}
