/*
 * Animates three thinking dots in an endless coroutine. All three hide, dots 1, 2 and 3 appear one
 * per waitTime, and the full row stays for waitLastTime before the next pass hides them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using ObdeNex.AttributeLoader;

public class StoryBalloonThinking : AttributeLoaderBaseBehaviour
{
    [ChildComponent("1", false)] Image dot1;
    [ChildComponent("2", false)] Image dot2;
    [ChildComponent("3", false)] Image dot3;
    [SerializeField] float waitTime = 0.5f;
    [SerializeField] float waitLastTime = 1f;

    IEnumerator Start()
    {
        // With the defaults one cycle lasts 0.5 + 0.5 + 0.5 + 1 = 2.5 seconds; the loop stops only
        // when the coroutine does.
        while ( true )
        {
            dot1.enabled = false;
            dot2.enabled = false;
            dot3.enabled = false;
            yield return new WaitForSeconds( waitTime );
            
            dot1.enabled = true;
            yield return new WaitForSeconds( waitTime );

            dot2.enabled = true;
            yield return new WaitForSeconds( waitTime );

            dot3.enabled = true;
            yield return new WaitForSeconds( waitLastTime );
        }
    }   
}
