/// <summary>
/// Marker for the abilities that AbilityCardBerserkChariotCoolDown.GetCardBerserkChariotCoolDown sums.
/// </summary>
public interface IAbilityCardBerserkChariotCoolDown : IPercentAbility
{
}
