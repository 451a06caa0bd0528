/*
 * Base for info boxes: holds the shared button, cost, icon, name and description widgets and
 * exposes the icon's sprite and color. InitText fills name and description from localization for a
 * given IIdInfo.
 */
using DG.Tweening;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using ScottGarland;

public class UIInfoBase : MonoBehaviour
{
    public Button clickButton;
    public Text costText;
    public Image iconImage;
    public Text idText;
    public Text description;

    public Sprite IconSprite
    {
        get
        {
            return iconImage.sprite;
        }
        set
        {
            iconImage.sprite = value;
        }
    }

    public Color SetColor
    {
        set
        {
            iconImage.color = value;
        }
    }

    /// <summary>
    /// Forwards to OnAwake so subclasses can add setup without hiding Awake.
    /// </summary>
    void Awake()
    {
        OnAwake();
    }

    public virtual void OnAwake()
    { }

    public virtual void InitText(IIdInfo info)
    {
        idText.text = ButtonContainerLocalization.GetName(info);
        description.text = ButtonContainerLocalization.GetDescription(info);
    }
}
