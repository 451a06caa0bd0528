/*
 * Member skill with no effect: Activate changes nothing and returns null, Serialize yields an
 * empty dictionary, and ToString gives a fixed label.
 */
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分進化（UniRx版）
/// </summary>
public class MemberAbilityEvolve : SkillBase
{
    public MemberAbilityEvolve()
    { }

    public MemberAbilityEvolve(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        return null;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Member Ability Evolve";
    }
}
