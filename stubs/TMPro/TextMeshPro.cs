// Replacement for TextMesh Pro: the game only imports its namespace, which holds the text
// component's base type (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
    }
}
