using UnityEngine.UI;

/// <summary>
/// Floating text (the battle damage number) that fades in and out like FadeInOutBase, keeping the
/// text's own colour.
/// </summary>
public class TextFadeInOutBase : FadeInOutBase
{
    public Text target;

    protected override void SetAlpha(float rate)
    {
        var c = target.color;
        c.a = colorAlpha * rate;
        target.color = c;
    }
}
