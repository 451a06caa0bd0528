/// <summary>
/// Marker for the abilities that AbilityIncreaseTapDamageByAllDamage.GetTapDamageByAllDamage sums.
/// </summary>
public interface IAbilityIncreaseTapDamageByAllDamage : IPercentAbility
{
}
