/*
 * Converts a dictionary entry "ratio" into an integer percent and later into a member ability that
 * receives the member model and that percent through delegates.
 */
using System.Collections.Generic;

public class AbilityDroppedGoldMultiplier : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilityDroppedGoldMultiplier(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        return AbilitySkill.Create(new MemberAbilityDroppedGoldMultiplier(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        // Ratio is embedded as a plain integer followed by a percent sign.
        return $"敵がドロップするゴールドが{Ratio}%上昇";
    }
}
