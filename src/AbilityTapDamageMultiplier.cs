/*
 * Holds a tap-damage percentage read from the "ratio" key and turns it into a per-member skill.
 * ToAbility wraps a MemberAbilityTapDamageMultiplier whose closures read the member and Ratio only
 * when called, and Serialize writes nothing back.
 */
using System.Collections.Generic;

/// <summary>
/// Tap攻撃力（UniRx版）
/// </summary>
public class AbilityTapDamageMultiplier : MemberAbilityTypeBase
{
    private int Ratio { get; set; }

    // 明示的デシリアライザに対応するには、context\serializer を含んだコンストラクタが提供されている必要があります
    public AbilityTapDamageMultiplier(IDictionary<string, object> source, object context)
    {
        this.Ratio = source.GetInt32("ratio");
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(NervMemberModel memberModel)
    {
        return AbilitySkill.Create(new MemberAbilityTapDamageMultiplier(() => memberModel, () => this.Ratio));
    }

    public override string ToString()
    {
        // A Ratio of 25 yields タップ攻撃力が25%上昇.
        return "タップ攻撃力が" + this.Ratio + "%上昇";
    }
}
