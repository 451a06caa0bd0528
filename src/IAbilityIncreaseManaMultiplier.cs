/// <summary>
/// Marker for the abilities that AbilityIncreaseManaMultiplier.GetManaMultiplier sums.
/// </summary>
public interface IAbilityIncreaseManaMultiplier : IPercentAbility
{
}
