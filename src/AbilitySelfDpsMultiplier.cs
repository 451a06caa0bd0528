/*
 * Turns the integer "ratio" entry into an ability for this single member, handing over the member
 * model and Ratio as delegates rather than copied values.
 */
using System.Collections.Generic;

public class AbilitySelfDpsMultiplier : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilitySelfDpsMultiplier(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        return AbilitySkill.Create(new MemberAbilitySelfDps(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        // The label shows Ratio as a whole-number percentage.
        return $"このキャラクターのDPSが{Ratio}%上昇";
    }
}
