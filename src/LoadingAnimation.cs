/*
 * Drives the loading screen. Every 0.2 seconds it extends the text and, on a separate counter,
 * plays an attack animation, until isDestory is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour
{
    public Text loadingText;
    char[] loadingDefaultText = { 'g', '.', '.', '.', '0' };
    const int minNum = 0;

    public bool isDestory { get; set; }

    static int num;

    public static LoadingAnimation Current { get; private set; }

    float waiteSpeed = 2;
    float atkTimer = 1.8f;
    float countTimer = 0;

    public AnimationBase animationBase;

    // Use this for initialization
    void Awake ()
    {
        Current = this;
        isDestory = false;
        loadingText.text = "Loadin";
    }

    IEnumerator Start ()
    {
        GameCenterManager.Init ();

        yield return null;

        UnityUtility.SingletonMonoBehaviour<GoogleAnalytics>.SharedInstance.Analytics.TrackAppview("Lauch");

        while (true) {
            if (isDestory) {
                Destroy (gameObject);
            }

            // The '0' marks the end of a cycle, so the text runs Loading, Loading., Loading..,
            // Loading..., then starts over. The static num carries across instances.
            char text = loadingDefaultText[num];

            if (text == '0') {
                loadingText.text = "Loadin";
                num = minNum;
            }

            loadingText.text += loadingDefaultText[num++];

            float speed = 0.2f * waiteSpeed;

            if (countTimer >= atkTimer) {
                animationBase.PlayAttack ();
                countTimer = 0f;
            }

            // Each tick adds 0.4, so the counter reaches 2.0 after five ticks and the attack plays
            // on the sixth, then every five ticks.
            countTimer += speed;

            yield return new WaitForSeconds (0.2f);
        }
    }
}
