/*
 * Builds one auto attacker per DPS ability in the member inventory. All of them hit the same
 * target and share one pause controller, and each is tied to this army's lifetime.
 */
#region

using System.Collections.Generic;
using System.Linq;
using UniRx;

#endregion

public class NervArmy : DisposableBase
{
    private readonly AutoAttacker[] autoAttackers;

    public NervArmy(IAttackTarget target, NervMemberInventory nervMemberInventory,
        PauseController pauseController)
    {
        autoAttackers =
            AbilityAutoAttack.GetDpsAbilities(nervMemberInventory)
                .Select(x => new AutoAttacker(x, target, pauseController)).ToArray();
        foreach (var autoAttacker in autoAttackers)
        {
            // Disposing the army disposes every attacker it created.
            autoAttacker.AddTo(Disposables);
        }
    }

    public IEnumerable<AutoAttacker> AutoAttackers
    {
        get { return autoAttackers; }
    }
}
