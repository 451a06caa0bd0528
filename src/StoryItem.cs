/*
 * Holds the UI references for one story list entry, carries its Id through IIdInfo, and has an
 * empty Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryItem : MonoBehaviour, IIdInfo
{
    public Text tileText;
    public Text descriptionText;
    public Button clickButton;
    public GameObject newStoryHintObj;
    public GameObject lockStoryHintObj;
    public Text lockText;

    public string Id { get; set; }

    void Start()
    {

    }
}
