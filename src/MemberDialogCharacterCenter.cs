/*
 * Fills the character profile panel in Start from the member model held by the linked list dialog.
 * It sets the main image, level, damage, voice name and full name. Age, height and blood type are
 * each formatted into a localized template, and a descriptive text is added.
 */
using UnityEngine;
using UnityEngine.UI;

public class MemberDialogCharacterCenter : DialogBox {

    public Text name;
    public Text cvName;
    public Text dpsNumber;
    public Text lvNumber;
    public Text ageNumber;
    public Text heightNumber;
    public Text BloodType;
    public Text explain;

    public MemberModelDialogListBox memberDialog;

    // Use this for initialization
    void Start () {
        // Requires memberDialog's Init to have run before this Start, because NervMemberModel is
        // set only there.
        NervMemberModel nervMemberModel = memberDialog.NervMemberModel;
        this.IconSprite = SpriteContainerBox.Current.MemberImageSprite;
        this.iCon.sprite = this.IconSprite[nervMemberModel.NervMemberType.MainImage];

        this.lvNumber.text = nervMemberModel.Level.Value.ToString();
        // Damage goes through the same digit formatter used for gold amounts.
        this.dpsNumber.text = NumberDigitsController.GainShowNumbers(nervMemberModel.Damage);

        this.cvName.text = ButtonContainerLocalization.GetCharacterCVName(nervMemberModel.NervMemberType);
        this.name.text = ButtonContainerLocalization.GetFullName(nervMemberModel.NervMemberType);
        // Each localized template gets the raw value from the member type; for example, the height
        // template's placeholder receives Height.
        this.ageNumber.text = string.Format(ButtonContainerLocalization.GetCharacterAge(nervMemberModel.NervMemberType),nervMemberModel.NervMemberType.Age);
        this.heightNumber.text = string.Format(ButtonContainerLocalization.GetCharacterHeight(nervMemberModel.NervMemberType),nervMemberModel.NervMemberType.Height);
        this.BloodType.text = string.Format(ButtonContainerLocalization.GetCharacterBloodType(nervMemberModel.NervMemberType),nervMemberModel.NervMemberType.BloodType);
        this.explain.text = ButtonContainerLocalization.GetCharacteristic(nervMemberModel.NervMemberType);
    }
}
