/// <summary>
/// A percent ability that also reports an int LeveL.
/// </summary>
public interface IAbilityCardIncreaseBossGoldRatio : IPercentAbility
{
    int LeveL { get; }
}
