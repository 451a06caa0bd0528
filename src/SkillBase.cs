/*
 * Base for activatable skills; subclasses supply Activate and Serialize, and may override the
 * empty activation description.
 */
using ScottGarland;

[DynamicCustomSerializable]
public abstract class SkillBase : ISkill
{
    public abstract SkillTimer Activate();
    public abstract object Serialize(object context);

    protected SkillBase()
    {
    }

    public virtual string GetActivateDescription(bool ratio = false)
    {
        return string.Empty;
    }
}
