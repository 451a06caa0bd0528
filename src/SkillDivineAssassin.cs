/*
 * Timed skill that adds a temporary critical-chance ability sized by the skill model's Ratio and
 * sets the Divine Assassin effect flag. When its SkillTimer of ActionTime plus addActionTimer
 * ends, it removes that same ability and clears the flag.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;

public class SkillDivineAssassin : SkillBase
{
    private SkillModel skillModel;

    private float time = 30f;

    public SkillDivineAssassin(SkillModel skillModel, float time)
    {
        this.skillModel = skillModel;
        this.time = time;
    }

    public SkillDivineAssassin(SkillModel skillModel)
    {
        this.skillModel = skillModel;
        this.time = skillModel.SkillType.ActionTime;
    }

    /// <summary>
    /// Reads nothing from source, matching Serialize, which writes an empty dictionary.
    /// </summary>
    public SkillDivineAssassin(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        GameModel mainModel = GameModel.Current;

        // The Ratio value is passed in at activation, and the callback removes this same instance
        // from TemporaryAbilities.
        ISkillIncreaseCriticalChance ability = SkillIncreaseCriticalChance.Create(skillModel.Ratio);
        mainModel.TemporaryAbilities.Add(ability);
        mainModel.SkillEffectEventService.SkillDivineAssassin.Value = true;

        return new SkillTimer(time + AddActionTimer, () =>
        {
            mainModel.TemporaryAbilities.Remove(ability);
            mainModel.SkillEffectEventService.SkillDivineAssassin.Value = false;
        });
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Divine Assassin";
    }

    public override string GetActivateDescription(bool ratio = false)
    {
        var str = Localization.Current.Get("SkillDivineAssassin.activate.description");
        // Ratio is cut to an int for the localized text.
        return string.Format(str, (int)skillModel.Ratio);
    }

    private float AddActionTimer { get { return (float)skillModel.addActionTimer; } }
}
