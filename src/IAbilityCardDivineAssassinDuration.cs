/// <summary>
/// Marker for the abilities that AbilityCardDivineAssassinDuration.GetCardDivineAssassinDuration sums.
/// </summary>
public interface IAbilityCardDivineAssassinDuration : IPercentAbility
{
}
