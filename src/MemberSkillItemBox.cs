/*
 * Shows one row of a member's skill list: icon, ability name and first ability. If the unlock
 * condition is met, the unlock text is hidden; otherwise the required level is shown.
 */
using UnityEngine;

public class MemberSkillItemBox : DialogBox {
	MemberSkillType memberSkillType;


	public void Init(MemberSkillType memberSkillType){
		this.memberSkillType = memberSkillType;
		IconSprite = SpriteContainerBox.Current.MemberSkillSprite;
		Refresh ();
	}

	private void Refresh(){
		
		iCon.sprite = IconSprite [memberSkillType.Icon];

		textBox [0].title.text = ButtonContainerLocalization.GetMemberAbilityName (memberSkillType, memberSkillType.Icon);
		// A skill with no ability types shows an empty description.
		textBox [0].description.text = memberSkillType.AbilityTypes.Length > 0 ? memberSkillType.AbilityTypes [0].ToString() : string.Empty;
		// Only unlocked skills reset the icon color to white; locked ones keep their current
		// color.
		if (Condition.IsFulfilled (memberSkillType.UnlockCondition)) {
			iCon.color = Color.white;
			textBox[1].title.gameObject.SetActive (false);
			textBox[1].description.gameObject.SetActive (false);
		} else {
			textBox[1].title.text = Localization.Current.Get("skill.common.release.description");
            // Displayed as "Lv." followed by the level, for example "Lv.10".
            textBox[1].description.text = "Lv." + memberSkillType.UnlockCondition.GetLevel();
		}
	}
    
}
