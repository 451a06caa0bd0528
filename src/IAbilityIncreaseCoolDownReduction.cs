/// <summary>
/// Marker for the abilities that AbilityIncreaseCoolDownReduction.GetCoolDownReductionMultiplier sums.
/// </summary>
public interface IAbilityIncreaseCoolDownReduction : IPercentAbility
{
}
