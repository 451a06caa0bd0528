/// <summary>
/// Marker for the abilities that AbilityIncreaseBossBattleTime.GetBattleTimeMultiplier sums.
/// </summary>
public interface IAbilityIncreaseBossBattleTime : IPercentAbility
{
}
