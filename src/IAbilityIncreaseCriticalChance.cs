/// <summary>
/// Marker for the abilities that AbilityIncreaseCriticalChance.GetCriticalChance sums.
/// </summary>
public interface IAbilityIncreaseCriticalChance : IPercentAbility
{
}
