/*
 * Timed skill that raises all-member damage by the skill model's Ratio and sets the Berserk
 * Chariot effect flag. Both are undone when its SkillTimer ends, and the timer lasts ActionTime
 * plus addActionTimer.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;

public class SkillBerserkChariot : SkillBase
{
    private SkillModel skillModel;

    private float time = 30f;

    public SkillBerserkChariot(SkillModel skillModel, float time)
    {
        this.skillModel = skillModel;
        this.time = time;
    }

    /// <summary>
    /// The duration comes from the skill type; SkillBerserkChariotInceaseDamage builds the skill
    /// through this constructor.
    /// </summary>
    public SkillBerserkChariot(SkillModel skillModel)
    {
        this.skillModel = skillModel;

        time = skillModel.SkillType.ActionTime;

    }

    /// <summary>
    /// Reads nothing from source, matching Serialize, which writes an empty dictionary.
    /// </summary>
    public SkillBerserkChariot(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        GameModel mainModel = GameModel.Current;

        // The ratio is kept, so a level change while the skill is active takes back what was added.
        var ratio = skillModel.Ratio;
        mainModel.AbilityLogicService.memberAbilityAllDamage.Value += ratio;
        mainModel.SkillEffectEventService.SkillBerserkChariot.Value = true;

        // Example: ActionTime 30 and addActionTimer 15 give a 45-second timer, and the callback
        // runs when it ends.
        return new SkillTimer(time + AddActionTimer, () =>
        {
            mainModel.AbilityLogicService.memberAbilityAllDamage.Value -= ratio;
            mainModel.SkillEffectEventService.SkillBerserkChariot.Value = false;
        });
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Skill Berserk Chariot";
    }
    public override string GetActivateDescription(bool ratio = false)
    {
        var str = Localization.Current.Get("SkillBerserkChariot.activate.description");
        // Ratio is cut to an int for the localized text, e.g. 180.0 shows as 180.
        return string.Format(str, (int)skillModel.Ratio);
    }

    /// <summary>
    /// Reads the extra seconds that SkillCooldownService writes from its duration percent.
    /// </summary>
    private float AddActionTimer { get { return (float)skillModel.addActionTimer; } }
}
