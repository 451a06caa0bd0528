/*
 * Gives shared access to several sprite dictionaries. The instance registers itself as Current in
 * Awake, and each property loads its dictionary from SpriteContainers on first access and caches
 * it.
 */
using UnityEngine;

public class SpriteContainerBox : MonoBehaviour
{
    RxTween.SpriteDictionary commonSprite;
    RxTween.SpriteDictionary memberDialogSprite;
    RxTween.SpriteDictionary memberSkillSprite;
    RxTween.SpriteDictionary memberImageSprite;
    RxTween.SpriteDictionary adImageSprite;
    RxTween.SpriteDictionary playerSkillSprite;

    /// <summary>
    /// Holds whichever instance ran Awake last; callers such as the dialog Init methods need an
    /// instance to have awakened first.
    /// </summary>
    public static SpriteContainerBox Current { get; private set; }

    private void Awake()
    {
        Current = this;
    }

    public RxTween.SpriteDictionary CommonSprite
    {
        get
        {
            // If the asset is missing, Load returns null and nothing is cached, so the next access
            // tries to load again.
            return commonSprite ??
                (commonSprite = Load("temporaryIcons"));
        }
    }

    public RxTween.SpriteDictionary AdImageSprite
    {
        get
        {
            return adImageSprite ??
                    (adImageSprite = Load("adIcons"));
        }
    }

    public RxTween.SpriteDictionary MemberDialogSprite
    {
        get
        {
            return memberDialogSprite ??
                    (memberDialogSprite = Load("memberDialogMainBGIcons"));
        }
    }

    public RxTween.SpriteDictionary MemberSkillSprite
    {
        get
        {
            return memberSkillSprite ??
                    (memberSkillSprite = Load("memberDialogAbilityIcons"));
        }
    }

    public RxTween.SpriteDictionary MemberImageSprite
    {
        get
        {
            return memberImageSprite ??
                    (memberImageSprite = Load("characterMainIcons"));
        }
    }

    public RxTween.SpriteDictionary PlayerSkillSprite
    {
        get
        {
            return playerSkillSprite ??
                    (playerSkillSprite = Load("playerScreenIcons"));
        }
    }

    RxTween.SpriteDictionary Load(string path)
    {
        // Unlike DialogBox.LoadSprite, no "Icons" suffix is added, so the path is exactly
        // "SpriteContainers/" plus the given name.
        RxTween.SpriteDictionary sprite = Resources.Load<RxTween.SpriteDictionary>("SpriteContainers/" + path);

        return sprite;
    }
}
