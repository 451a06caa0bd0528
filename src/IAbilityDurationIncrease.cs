/// <summary>
/// Marker for the abilities that AbilityDurationIncrease.GetDurationMultiplier sums.
/// </summary>
public interface IAbilityDurationIncrease : IPercentAbility
{
}
