/*
 * Holds the screen button prefab, a label and a sprite dictionary, with an indexer for sprite
 * lookup by key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using RxTween;

public class UIStateSwitchingBox : MonoBehaviour
{
    public GameObject content;
    public Button buttonPrefab;
    public Text buttonLocalization;
    [SerializeField]
    public SpriteDictionary buttonSprites;

    /// <summary>
    /// Loads the dictionary from Resources only when none is assigned; the indexer needs it set
    /// first.
    /// </summary>
    public void LoadSprite()
    {
        if (buttonSprites == null)
        {
            buttonSprites = Resources.Load<SpriteDictionary>("SpriteContainers/screenButtonIcons");
        }
    }

    public Sprite this[string s]
    {
        get
        {
            return buttonSprites[s];
        }
    }

    private void Start()
    {
        
    }
        
}
