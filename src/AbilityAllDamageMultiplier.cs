/*
 * Reads an integer percentage from the "ratio" key of a source dictionary and turns it into a
 * member ability wrapped by AbilitySkill.
 */
using System.Collections.Generic;

public class AbilityAllDamageMultiplier : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilityAllDamageMultiplier(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        // Both arguments are delegates, so the ability reads the member model and Ratio when it
        // needs them, not at creation.
        return AbilitySkill.Create(new MemberAbilityAllDamageMultiplier(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        return $"メンバー攻撃力が{Ratio}%上昇";
    }
}
