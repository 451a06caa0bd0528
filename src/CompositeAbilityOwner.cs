using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The abilities of all the owners added, in the order they were added, read anew each time.
/// </summary>
public class CompositeAbilityOwner : IAbilityOwner
{
    readonly List<IAbilityOwner> owners = new List<IAbilityOwner>();

    public void Add(IAbilityOwner owner)
    {
        owners.Add(owner);
    }

    public IEnumerable<IAbility> Abilities
    {
        get { return owners.SelectMany(x => x.Abilities); }
    }
}
