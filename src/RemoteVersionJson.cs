/*
 * Fetches versions.json from the remote base with no version or folder segment and appends each
 * entry's "version" string to versions. Start waits for that first fetch and then sets
 * IsInitialized whether or not it succeeded. A failed fetch is only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RemoteVersionJson : MonoBehaviour
{
    [HideInInspector]
    public List<string> versions;

    public bool IsInitialized { get; private set; }

    IEnumerator Start()
    {
        yield return Retry();
        IsInitialized = true;
    }

    /// <summary>
    /// Returns the started coroutine so a caller can yield on it until the fetch ends.
    /// </summary>
    public Coroutine Retry()
    {
        return StartCoroutine( RetryCoroutine() );
    }

    public IEnumerator RetryCoroutine()
    {
        var url = DownloadURL.CreateRemote(string.Empty, string.Empty, "versions.json");
        var www = new WWW( url );
        yield return www;

        if ( string.IsNullOrEmpty( www.error ) )
        {
            Debug.Log("RemoteVersionJson succeeded " + www.text);
            var json = (Dictionary<string, object>)MiniJSON.Json.Deserialize(www.text);

            foreach ( var dict in (List<object>)json["versions"] )
            {
                var _dict = (Dictionary<string, object>)dict;
                versions.Add((string)_dict["version"]);
                Debug.Log(_dict["version"]);
            }
        }
        else
        {
            Debug.Log("RemoteVersionJson failed " + www.error);
        }
    }
}
