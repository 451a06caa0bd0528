/// <summary>
/// Turns a CardModel into an IAbility for this card type.
/// </summary>
public interface ICardAbilityType
{
    IAbility ToAbility(CardModel cardModel);
}
