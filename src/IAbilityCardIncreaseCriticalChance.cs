/// <summary>
/// A percent ability for cards that also reports an int LeveL.
/// </summary>
public interface IAbilityCardIncreaseCriticalChance : IPercentAbility
{
    int LeveL { get; }
}
