/*
 * Moves two cubes identically with DOTween, once through the shortcut and once through generic
 * DOTween.To.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{

    /// <summary>
    /// Each cube moves by (-2, 2, 0) from its start over one second and yoyos back forever.
    /// </summary>
    public Transform cubeA;
    public Transform cubeB;

    // Use this for initialization
    void Start()
    {
        // Example 1(using the via-DOTween route)
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Example 2
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // Example 3(equivalent to example 2)
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
               .SetRelative()
               .SetLoops(-1, LoopType.Yoyo);
    }
}
