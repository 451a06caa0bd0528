using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the owner's Felice La Stella flag on for the given seconds, then clears it (unless another
/// timer on the same object still runs) and removes itself.
/// </summary>
public class ScriptLifeTimer : MonoBehaviour
{
    SkillEventContainer owner;
    float lifeTimer;

    public void SetLifeTimer(SkillEventContainer owner, float seconds)
    {
        this.owner = owner;
        this.lifeTimer = seconds;
        owner.skillFelicelastellaCheck = true;
    }

    void Update()
    {
        lifeTimer -= Time.deltaTime;
        if (lifeTimer <= 0f)
        {
            owner.skillFelicelastellaCheck = GetComponents<ScriptLifeTimer>().Any(t => t != this && t.lifeTimer > 0f);
            Destroy(this);
        }
    }
}
