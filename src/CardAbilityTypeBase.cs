/*
 * Declares the contract every card ability type fills: its localized text, its runtime ability and
 * its serialized form.
 */
using System.Runtime.CompilerServices;
using UniRx;

[DynamicCustomSerializable]
public abstract class CardAbilityTypeBase : DisposableBase, ICardAbilityType, ICustomSerializable
{
	public abstract string GetLocalization();

	public abstract IAbility ToAbility(CardModel cardModel);

	public abstract object Serialize(object context);
}
