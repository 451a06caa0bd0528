/// <summary>
/// Marker for the abilities that AbilityIncreaseTapDamage.GetTapDamageMultiplier sums.
/// </summary>
public interface IAbilityIncreaseTapDamage : IPercentAbility
{
}
