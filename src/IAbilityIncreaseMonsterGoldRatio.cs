/// <summary>
/// Marker for the abilities that AbilityIncreaseMonsterGoldRatio.GetMonsterGoldRatioMultiplier sums.
/// </summary>
public interface IAbilityIncreaseMonsterGoldRatio : IPercentAbility
{
}
