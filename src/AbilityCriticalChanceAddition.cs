/*
 * Parses a whole-number "ratio" from source data and exposes it as a member ability, plus a
 * Japanese label containing the percentage.
 */
using System.Collections.Generic;

public class AbilityCriticalChanceAddition : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilityCriticalChanceAddition(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        // The lambdas capture memberModel and this, so the ability always sees the Ratio set by
        // the constructor.
        return AbilitySkill.Create(new MemberAbilityCriticalChanceAddition(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        return $"クリティカル発生率が{Ratio}%上昇";
    }
}
