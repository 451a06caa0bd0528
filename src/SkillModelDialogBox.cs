using UnityEngine;

/// <summary>
/// Skill detail dialog (dialog_skill): icon, name, description, level and what the skill does now.
/// Needs two text boxes.
/// </summary>
public class SkillModelDialogBox : DialogBox
{
    public void Init(SkillModel skillModel)
    {
        var skillType = skillModel.SkillType;
        LoadSprite("playerScreen");
        iCon.sprite = IconSprite[skillType.Icon];
        textBox[0].title.text = skillType.GetName();
        textBox[0].description.text = skillType.GetDescription();
        textBox[1].title.text = "LV." + skillModel.Level.Value;
        textBox[1].description.text = skillModel.Skill != null ? skillModel.Skill.GetActivateDescription(true) : string.Empty;
    }
}
