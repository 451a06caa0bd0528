/*
 * Asks a remote endpoint, once at start, whether ads should be shown for this app name, version
 * and type. It also offers a fallback page link. The answer arrives asynchronously, so callers
 * should check Initialized before they rely on Status.
 */
using UnityEngine;
using System.Collections;

public class RemoteAdVisibleChecker : MonoBehaviour {
    const string urlformat = "http://adcontroller.example/wadctrl.php?name={0}&version={1}&type={2}";
    const string defaultFallBackUrl = "http://studio.example/works.html";

    [SerializeField]
    string appName;
    [SerializeField]
    string version;
    [SerializeField]
    string type;
    [SerializeField]
    string fallBackURL;
    [SerializeField]
    bool statusForceTrueForAndroid;

    bool status;
    public bool Status { 
        // The Android flag forces true before any reply and whatever the reply says.
        get { if(statusForceTrueForAndroid) { return true; } return status; } 
        private set { status = value; } 
    }

    public bool Initialized { get; private set; }

    void Awake() {
        Initialized = false;
    }

    IEnumerator Start() {
        string accessurl = string.Format(urlformat , appName , version , type );

        WWW www = new WWW(accessurl);
        // The coroutine waits one frame at a time until the request finishes.
        while ( !www.isDone ) { yield return null; }

        // Any reply other than the exact text 0 counts as visible.
        Status = www.text != "0";
        Initialized = true;

        Debug.Log( "RemoteAdVisibleChecker " + appName + " " + version + " " + type + " " + Status + " " + fallBackURL);
    }

    public void OpenFallBackURL() {
        if(!string.IsNullOrEmpty(fallBackURL)) {
            Application.OpenURL(fallBackURL);
        }
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which fills in the
    /// default version, type and fallback page.
    /// </summary>
    void Reset() {
        appName = string.Empty;
        version = "1.0";
        type = "wall";
        Initialized = false;

        fallBackURL = defaultFallBackUrl;
    }
}
