/// <summary>
/// Marker for the abilities that AbilityCardDivineAssassinCoolDown.GetCardDivineAssassinCoolDown sums.
/// </summary>
public interface IAbilityCardDivineAssassinCoolDown : IPercentAbility
{
}
