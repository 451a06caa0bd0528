/*
 * Timed skill that adds a temporary tap-damage ability and sets the Laevateinn effect flag. Both
 * are removed when its SkillTimer of ActionTime plus addActionTimer ends.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;

public class SkillLaevateinn : SkillBase
{
    private SkillModel skillModel;

    private float time = 30f;

    public SkillLaevateinn(SkillModel skillModel, float time)
    {
        this.skillModel = skillModel;
        this.time = time;
    }

    public SkillLaevateinn(SkillModel skillModel)
    {
        this.skillModel = skillModel;

        time = skillModel.SkillType.ActionTime;
    }

    public SkillLaevateinn(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        GameModel mainModel = GameModel.Current;

        // Unlike the other skills, Ratio is passed as a function that reads it on each call, not
        // as a value fixed at activation. The second function returns an observable that never
        // emits.
        ISkillIncreaseTapDamage ability = SkillIncreaseTapDamage.Create(() => skillModel.Ratio, () => Observable.Never<Unit>());
        mainModel.TemporaryAbilities.Add(ability);
        mainModel.SkillEffectEventService.SkillLaevateinn.Value = true;

        return new SkillTimer(time + AddActionTimer, () =>
        {
            // The same ability instance that was added is removed here.
            mainModel.TemporaryAbilities.Remove(ability);
            mainModel.SkillEffectEventService.SkillLaevateinn.Value = false;
        });
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Skill Lævateinn";
    }

    public override string GetActivateDescription(bool ratio = false)
    {
        var str = Localization.Current.Get("SkillLaevateinn.activate.description");
        // Ratio is cut to an int for the localized text.
        return string.Format(str, (int)skillModel.Ratio);
    }

    private float AddActionTimer { get { return (float)skillModel.addActionTimer; } }
}
