/// <summary>
/// Marker for the abilities that AbilityCardBerserkChariotDuration.GetCardBerserkChariotDuration sums.
/// </summary>
public interface IAbilityCardBerserkChariotDuration : IPercentAbility
{
}
