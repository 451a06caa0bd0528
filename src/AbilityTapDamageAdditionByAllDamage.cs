/*
 * Reads "ratio" as a float, unlike the integer siblings, exposes it read-only, and builds a member
 * ability that reads it through a delegate.
 */
using System.Collections.Generic;

public class AbilityTapDamageAdditionByAllDamage : MemberAbilityTypeBase
{
    public float Ratio
    {
        get; private set;
    }

    public AbilityTapDamageAdditionByAllDamage(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetSingle("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        return AbilitySkill.Create(new MemberAbilityTapDamageByAllDamage(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        // The f1 format always shows one decimal place: 2.5 prints as 2.5, 3 as 3.0.
        return $"タップ攻撃力がメンバー攻撃力の{Ratio:f1}%分上昇";
    }
}
