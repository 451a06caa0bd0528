/// <summary>
/// Marker for the abilities that AbilityIncreaseBossHpReduction.GetHpReductionMultiplier sums.
/// </summary>
public interface IAbilityIncreaseBossHpReduction : IPercentAbility
{
}
