/*
 * Starts skill event effects. One method adds a ScriptLifeTimer to this object with a duration;
 * the rebirth method loads a prefab and passes the callback to its RebirthControl.
 */
using UnityEngine;

public class SkillEventContainer : MonoBehaviour
{
    public SkillTimerBox SkillTimerBox;

    private GameModel GameModel { get; set; }

    private void Awake()
    {
    }

    public void Init(GameModel gameModel)
    {
        this.GameModel = gameModel;
    }

    /// <summary>
    /// フェリチスラストエラ発動中
    /// </summary>
    public bool skillFelicelastellaCheck = false;
    public GameObject SkillEventFelicelaStellaStart(float timer)
    {
        // The duration and this container go to the new timer component; the method itself returns
        // null.
        ScriptLifeTimer star = this.gameObject.AddComponent<ScriptLifeTimer>();
        star.SetLifeTimer(this, timer);

        return null;
    }

    public void SkillEventRebirthStart(System.Action action)
    {
        GameObject ob = CreateSkillEventItem("RebirthEventObj");
        // The loaded prefab must carry a RebirthControl component.
        ob.GetComponent<RebirthControl>().InitAction(action);
    }

    GameObject CreateSkillEventItem(string name)
    {
        // Loads the prefab by name on every call and instantiates it without a parent.
        GameObject gameOb = Resources.Load("Prefabs/SkillEvent/" + name) as GameObject;
        return Instantiate(gameOb);
    }
}
