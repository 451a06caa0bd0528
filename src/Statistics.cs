using System;
using System.Collections.Generic;
using ScottGarland;
using UniRx;

/// <summary>
/// The player's saved counters and flags, each kept in its own key of the "statistics" section.
/// </summary>
public class Statistics : ChangeObservableModelBase
{
    public Statistics(IDictionary<string, object> source)
    {
        TapCount = Bind(source, "tap_count", 0);
        CriticalHitCount = Bind(source, "critical_hit_count", 0);
        MonsterDefeatCount = Bind(source, "monster_defeat_count", 0);
        StageTotalCount = Bind(source, "stage_total_count", 0);
        RebirthCount = Bind(source, "rebirth_count", 0);
        CardCount = Bind(source, "card_count", 0);
        SupplyCount = Bind(source, "supply_count", 0);
        GoldTotalCount = Bind(source, "gold_total_count", new BigInteger(0));
        GoldWhenResumeCount = Bind(source, "gold_when_resume_count", new BigInteger(0));
        ManaCount = Bind(source, "mana_count", 0);
        RebirthCheck = Bind(source, "rebirth_check", false);
        StageManaTake = Bind(source, "stage_mana_take", false);
        ComeBackTime = Bind(source, "come_back_time", (DateTime?)null);
        PlayTime = Bind(source, "play_time", TimeSpan.Zero);
    }

    public IReactiveProperty<int> TapCount { get; private set; }

    public IReactiveProperty<int> CriticalHitCount { get; private set; }

    public IReactiveProperty<int> MonsterDefeatCount { get; private set; }

    /// <summary>
    /// The highest stage reached.
    /// </summary>
    public IReactiveProperty<int> StageTotalCount { get; private set; }

    public IReactiveProperty<int> RebirthCount { get; private set; }

    public IReactiveProperty<int> CardCount { get; private set; }

    public IReactiveProperty<int> SupplyCount { get; private set; }

    public IReactiveProperty<BigInteger> GoldTotalCount { get; private set; }

    /// <summary>
    /// Gold earned while away and not yet collected.
    /// </summary>
    public IReactiveProperty<BigInteger> GoldWhenResumeCount { get; private set; }

    /// <summary>
    /// Mana the last rebirth earned, still to be handed out.
    /// </summary>
    public IReactiveProperty<int> ManaCount { get; private set; }

    /// <summary>
    /// True from a rebirth until the battle screen has been built again.
    /// </summary>
    public IReactiveProperty<bool> RebirthCheck { get; private set; }

    public IReactiveProperty<bool> StageManaTake { get; private set; }

    /// <summary>
    /// When (UTC) the player left the game; null when there is no absence to pay for.
    /// </summary>
    public IReactiveProperty<DateTime?> ComeBackTime { get; private set; }

    public IReactiveProperty<TimeSpan> PlayTime { get; private set; }
}
