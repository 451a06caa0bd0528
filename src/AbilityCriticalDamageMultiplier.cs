/*
 * Takes an integer percentage from the "ratio" entry and builds the matching member ability from
 * it when ToAbility is called.
 */
using System.Collections.Generic;

public class AbilityCriticalDamageMultiplier : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilityCriticalDamageMultiplier(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        // Ratio is passed through a delegate rather than as a value, so the ability reads it on
        // demand instead of holding its own copy.
        return AbilitySkill.Create(new MemberAbilityCriticalDamageMultiplier(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        return $"クリティカル攻撃の倍率が{Ratio}%上昇";
    }
}
