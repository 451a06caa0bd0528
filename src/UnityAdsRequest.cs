using System;
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
	

public class UnityAdsRequest : MonoBehaviour
{
    public class CloseEventArgs : EventArgs
    {
        public bool isCompleted;
        public bool isSkipped;
        public string error;
    }

    public string zoneId;

    CloseEventArgs _closeEventArgs;

    /// <summary>
    /// Both events start with empty handlers, so they can be raised without a null check when
    /// nobody subscribed.
    /// </summary>
    public event EventHandler<CloseEventArgs> onClose = (a, b) => { };
    public event EventHandler onShow = (a, b) => { };

    /// <summary>
    /// Every call makes a new GameObject, and each request is used once because Close destroys that
    /// object.
    /// </summary>
    public static UnityAdsRequest Create(string zoneId = null)
    {
        var go = new GameObject("UnityAds Request");
        var self = go.AddComponent<UnityAdsRequest>();
        self.zoneId = zoneId;
        return self;
    }

    IEnumerator Start()
    {
        // Fresh arguments per run mean exactly one of isCompleted, isSkipped or error is set when
        // onClose fires.
        _closeEventArgs = new CloseEventArgs();

        // Polls every 0.1 seconds for up to 50 waits, about 5 seconds. If the ad is still not
        // ready when the count reaches 0, the request ends through Error.
        var retryCount = 50;
        while (!Advertisement.isReady())
        {
            if (retryCount == 0)
            {
                Error();
                yield break;
            }
            yield return new WaitForSeconds(0.1f);
            retryCount--;
        }
        onShow(this, EventArgs.Empty);
        Advertisement.Show(zoneId, new ShowOptions
        {
            pause = true,

            resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    AdFinished();
                }
                else if (result == ShowResult.Skipped)
                {
                    AdSkipped();
                }
                else
                {
                    // Any result other than Finished or Skipped is reported as an error.
                    Error();
                }
            }
        });
    }

    void AdSkipped()
    {
        _closeEventArgs.isSkipped = true;
        Close();
    }

    void AdFinished()
    {
        _closeEventArgs.isCompleted = true;
        Close();
    }

    void Error()
    {
        _closeEventArgs.error = "Ad Error";
        Close();
    }

    void Close()
    {
        onClose(this, _closeEventArgs);
        // onClose runs before the object is destroyed, so handlers can still read the arguments
        // and the sender.
        Destroy(gameObject);
    }
}
