/*
 * Defines a skill whose activation only sets the game's rebirthActive flag and returns null
 * instead of a timer, and an ability type that wraps a new instance of it.
 */
using System.Collections.Generic;

public class SkillRebirth : SkillBase
{
    public SkillRebirth()
    {
    }

    public SkillRebirth(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var instance = GameModel.Current;
        instance.rebirthActive.Value = true;
        return null;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Skill Rebirth";
    }
}

public class SkillRebirtshRefresh : SkillAbilityTypeBase
{
    public SkillRebirtshRefresh(IDictionary<string, object> source, object context)
    {
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(SkillModel skillModel)
    {
        // Unlike the other skill ability types, nothing on skillModel is read or subscribed here.
        return AbilitySkill.Create(new SkillRebirth());
    }
}
