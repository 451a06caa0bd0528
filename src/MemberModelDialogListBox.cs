/*
 * Builds the member detail list. Init stores the model and the member dialog sprite set, then
 * Refresh sets the team background and adds one skill row per member skill type under content.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemberModelDialogListBox : DialogListBox {

	NervMemberModel nervMemberModel;

    public MemberSkillItemBox itemBoxPrefab;


	public void Init(NervMemberModel nervMemberModel){
		this.nervMemberModel = nervMemberModel;
        // MemberDialogCharacterCenter reads the public property, while Refresh uses the private
        // field.
        this.NervMemberModel = nervMemberModel;

        IconSprite = SpriteContainerBox.Current.MemberDialogSprite;
		Refresh ();
	}

    public NervMemberModel NervMemberModel { get; private set; }

	private void Refresh(){

		// The background key embeds the team type's text between the fixed prefix and the "_bg"
		// suffix.
		iCon.sprite = IconSprite["character_page_"+nervMemberModel.NervMemberType.TeamType+"_bg"];
		iCon.SetNativeSize ();

		MemberSkillType[] memberSkillTypes = nervMemberModel.NervMemberType.MemberSkillType;

		foreach(MemberSkillType memberSkillType in memberSkillTypes){
			MemberSkillItemBox memberSkillItemBox
                = Instantiate (this.itemBoxPrefab);

            memberSkillItemBox.transform.SetParent(this.content.transform, false);

			memberSkillItemBox.Init (memberSkillType);
		}

		// The template stays active until the loop ends so that its clones start active; then the
		// template itself is hidden.
		itemBoxPrefab.gameObject.SetActive (false);
    }


}
