using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A title and description pair of texts inside a dialog (DialogBox.textBox).
/// </summary>
public class TextItemBox : MonoBehaviour
{
    public Text title;
    public Text description;
}
