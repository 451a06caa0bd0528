/*
 * Closes a splash view a set time after it starts by raising its base class's close event, which
 * hands the view itself to the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightGameViewControllerBase : MonoBehaviour
{
    public event Action<LightGameViewControllerBase> OnViewFinish;

    public void CloseView()
    {
        if (OnViewFinish != null) {
            this.OnViewFinish(this);
        } else {
            Debug.Log("I want to close, but nobody is listening ;_;", this);
        }
    }
}

public class SplashScreenViewController : LightGameViewControllerBase
{
    /// <summary>
    /// The default is five seconds. A value set in the Inspector replaces it.
    /// </summary>
    [SerializeField]
    private float delay = 5.0f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        CloseView();
    }
}
