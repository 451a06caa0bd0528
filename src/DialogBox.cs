/*
 * Base for dialog panels that hold an icon image, a close button and text boxes; subclasses set
 * IconSprite, from LoadSprite or a shared container, before looking up icons.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class DialogBox : MonoBehaviour {

    protected RxTween.SpriteDictionary IconSprite;

    public Image iCon;
    public Button closeButton;
    public TextItemBox[] textBox;

	// Use this for initialization
	void Awake () {
        // The close button is optional; when it is set, clicking it runs Close, which subclasses
        // may override.
        if (closeButton != null)
        {
            closeButton.OnClickAsObservable().Subscribe(_ =>
            {
                this.Close();
            }).AddTo(this);
        }
	}

    public virtual void Close()
    {
		SoundContainer.Instance.GetEventEffect ("button_common");
        Destroy(this.gameObject);
    }

    public void LoadSprite(string name)
    {
        // The path is SpriteContainers/<name>Icons; a missing asset leaves IconSprite null and is
        // only logged.
        IconSprite = Resources.Load<RxTween.SpriteDictionary>("SpriteContainers/" + name + "Icons");

       if(IconSprite == null)
        {
            Debug.Log("SpriteContainers/" + name + "Icons is null!");
        }
    }
}
