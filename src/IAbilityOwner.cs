/*
 * Owners list their abilities as an enumerable of IAbility.
 */
using System.Collections.Generic;

public interface IAbilityOwner
{
    IEnumerable<IAbility> Abilities { get; }
}
