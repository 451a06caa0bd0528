/// <summary>
/// Marker for the abilities that AbilityIncreaseCriticalDamage.GetCriticalHitMultiplier sums.
/// </summary>
public interface IAbilityIncreaseCriticalDamage : IPercentAbility
{
}
