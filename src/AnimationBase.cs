/*
 * Wraps the SmoothMoves BoneAnimation on the same object to play named clips. Attack and damage
 * reactions cross-fade into their clip and then queue a cross-fade back to Idle. Both reactions
 * are skipped while the game's rebirth flag is set.
 */
using UnityEngine;
using UniRx;

public class AnimationBase : MonoBehaviour
{
    public SmoothMoves.BoneAnimation boneAnimation;
    public Transform center;
    public Transform top;

    private void Awake()
    {
        boneAnimation = GetComponent<SmoothMoves.BoneAnimation>();
    }

    public void Play(string name)
    {
        boneAnimation.Play(name);
    }

    public void PlayAttack()
    {
        // PlayAttack first checks that a current game model exists before it reads the rebirth
        // flag.
        if (GameModel.Current != null)
        {
            if (GameModel.Current.rebirthActive.Value)
            {
                return;
            }
        }
        boneAnimation.CrossFade("Attack");
        boneAnimation.CrossFade("Idle",15);
    }

    public void PlayDamage()
    {
        if (GameModel.Current.rebirthActive.Value)
        {
            return;
        }
        boneAnimation.CrossFade("Damage");
        boneAnimation.CrossFade("Idle",10);
    }

    public void Stop()
    {
        boneAnimation.Stop();
    }
}
