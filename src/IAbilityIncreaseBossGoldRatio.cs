/// <summary>
/// Marker for the abilities that AbilityIncreaseBossGoldRatio.GetBossGoldRatioMultiplier sums.
/// </summary>
public interface IAbilityIncreaseBossGoldRatio : IPercentAbility
{
}
