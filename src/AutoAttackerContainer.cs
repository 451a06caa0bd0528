using System.Collections.Generic;

/// <summary>
/// The auto attackers now running (for example a Lightning Bind skill's); owners add and remove
/// them and dispose them themselves.
/// </summary>
public class AutoAttackerContainer : DisposableBase
{
    private readonly List<AutoAttacker> autoAttackers = new List<AutoAttacker>();

    public IEnumerable<AutoAttacker> AutoAttackers
    {
        get { return autoAttackers; }
    }

    public void Add(IEnumerable<AutoAttacker> attackers)
    {
        autoAttackers.AddRange(attackers);
    }

    public void Remove(IEnumerable<AutoAttacker> attackers)
    {
        foreach (var attacker in attackers)
        {
            autoAttackers.Remove(attacker);
        }
    }
}
