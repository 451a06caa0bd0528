/*
 * Card row view with a level-up button, its label and its level text.
 */
using UnityEngine.UI;

public class ArtifactItem : UIInfoBase {
    public Button levelUpButton;
    public Text lvUpText;
    public Text level;

    private void Start() {
    }
}
