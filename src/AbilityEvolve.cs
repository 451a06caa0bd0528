/*
 * Parameterless ability type: the constructor ignores its source, Ratio is never set, and
 * ToAbility wraps a MemberAbilityEvolve built without the member model.
 */
using System.Collections.Generic;

public class AbilityEvolve : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilityEvolve(IDictionary<string, object> source, object context)
    {
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        return AbilitySkill.Create(new MemberAbilityEvolve());
    }

    public override string ToString()
    {
        return "秘められた真の力を解放する";
    }
}
