/*
 * Base for screens that get the game model and an optional ButtonContainer through Init, show or
 * hide with a sound, and keep a badge count that drives the container's NewItem flag. Init must
 * run before HideModel hides the screen, because that path reads GameModel.
 */
using UnityEngine;

public class ScreenModelBase : HideModelBase, IUI
{
    protected IAbilityOwner abilityOwner;
    protected ButtonContainer buttonContainer;
    int showBadgeCount = 0;
    protected RxTween.SpriteDictionary ScreenSprite;

    public virtual void Refresh()
    {
    }

    public virtual void LoadSprite(string name)
    {
        // Sprites load only once. With name "Shop" the path is "SpriteContainers/ShopIcons", and a
        // failed load leaves the field null so a later call tries again.
        if (ScreenSprite)
        {
            return;
        }

        ScreenSprite = Resources.Load<RxTween.SpriteDictionary>("SpriteContainers/" + name + "Icons");

        if (ScreenSprite == null)
        {
            Debug.Log("SpriteContainers/" + name + "Icons is null!");
        }
    }

    public void Init(GameModel gameModel, ButtonContainer buttonContainer = null)
    {
        this.GameModel = gameModel;
        this.abilityOwner = gameModel;
        this.buttonContainer = buttonContainer;
    }

    public GameModel GameModel
    {
        get; private set;
    }

    public override void HideObject(bool hide)
    {
        base.HideObject(hide);
    }

    public override void HideModel(bool hide = true, bool sound = true)
    {
        // Hiding also tells the button container box to drop the current screen before this object
        // is deactivated.
        if (hide)
        {
            this.GameModel.ButtonContainerBox.HideCurrentScreen();
        }

        if (sound)
        {
            SoundContainer.Instance.GetEventEffect("switch_0");
        }

        base.HideModel(hide);
    }

    public void ShowBadge(bool show)
    {
        if (buttonContainer != null)
        {
            // Each call adds or removes one, so true, true, false leaves 1 and NewItem stays true.
            // The count can go below zero, and then more true calls are needed to bring it back
            // above zero.
            showBadgeCount += show ? 1 : -1;

            if (showBadgeCount > 0)
            {
                buttonContainer.NewItem = true;
            }
            else
            {
                buttonContainer.NewItem = false;
            }
        }
    }
}
