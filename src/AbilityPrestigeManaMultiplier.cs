/*
 * Reads an integer "ratio" percentage and builds a member ability of the matching kind, passing
 * the member model and Ratio as delegates that are read on demand.
 */
using System.Collections.Generic;

public class AbilityPrestigeManaMultiplier : MemberAbilityTypeBase
{
    private int Ratio
    {
        get; set;
    }
    public AbilityPrestigeManaMultiplier(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        return AbilitySkill.Create(new MemberAbilityPrestigeManaMultiplier(() => { return memberModel; }, () => { return Ratio; }));
    }

    public override string ToString()
    {
        // The label embeds Ratio as a whole number followed by a percent sign.
        return $"チャクラ解放時の獲得マナが{Ratio}%上昇";
    }
}
