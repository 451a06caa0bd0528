/*
 * Holds one skill entry's Inspector-wired button, images, cooldown marker and timer text, plus the
 * skill id that Init sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillItem : MonoBehaviour
{
    public Button clickButton;
    public Image itemImage;
    public Image coolDownTimer;
    public GameObject coolDownTimerFlag;
    public Text timerText;

    public string SkillId
    {
        get;
        private set;
    }

    public void Init(string id)
    {
        SkillId = id;
    }

    void Start()
    {
    }
}
