/// <summary>
/// Marker for the abilities that AbilityCardIncreaseAllDamage.GetCardAllDamageMultiplier sums.
/// </summary>
public interface IAbilityCardIncreaseAllDamage : IPercentAbility
{
}
