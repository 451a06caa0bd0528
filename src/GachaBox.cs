/// <summary>
/// Draw-box view whose empty Start hook adds nothing to UIInfoBase.
/// </summary>
public class GachaBox : UIInfoBase {
    private void Start() {
    }
}
