/// <summary>
/// Activate returns a SkillTimer, and descriptions take an optional ratio flag.
/// </summary>
public interface ISkill
{
    SkillTimer Activate();

    string GetActivateDescription(bool ratio = false);
}
