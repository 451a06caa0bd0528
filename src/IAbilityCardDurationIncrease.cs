/// <summary>
/// Marker for the abilities that AbilityCardDurationIncrease.GetCardDurationMultiplier sums.
/// </summary>
public interface IAbilityCardDurationIncrease : IPercentAbility
{
}
