/*
 * Keeps a name-to-version map of downloaded items, read once from downloadedVersions.json in the
 * persistent data path and written back by Save. Load must run before the lookup methods, since
 * versions stays null until then. Start calls it, and later calls return at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using MiniJSON;

public class LocalVersionJson : MonoBehaviour
{
    [HideInInspector]
    public Dictionary<string, string> versions;
    /// <summary>
    /// When set, IsMatch reports a mismatch for every name, while the other lookups still read the
    /// map.
    /// </summary>
    [SerializeField] bool forceNotMatch = false;

    string JsonPath
    {
        get { return Application.persistentDataPath + "/downloadedVersions.json"; }
    }

    public bool IsInitialized { get; private set; }
    
    void Start()
    {
        Debug.LogWarning("LocalVersionJson: dontLoad flag is true!");
        Load();
    }

    public void Load()
    {
        if ( IsInitialized )
        {
            return;
        }

        versions = new Dictionary<string, string>();

        if ( File.Exists( JsonPath ) )
        {
            var text = File.ReadAllText(JsonPath);
            // Each value is cast to string, so a stored non-string value throws here.
            var dict = (Dictionary<string, object>)Json.Deserialize(text);

            foreach (var kv in dict)
            {
                versions.Add(kv.Key, (string)kv.Value);
            }
        }

        IsInitialized = true;
    }

    public void Save()
    {
        if ( versions != null )
        {
            File.WriteAllText(JsonPath, Json.Serialize(versions));
        }
    }

    public bool IsMatch(string name, string version)
    {
        if ( forceNotMatch )
        {
            return false;
        }

        return (versions.ContainsKey(name) && versions[name] == version);
    }

    public bool IsAnyDownloaded(string name)
    {
        return versions.ContainsKey(name);
    }

    public string Get(string name)
    {
        if ( IsAnyDownloaded(name) )
        {
            return versions[name];
        }
        else
        {
            // An unknown name gives an empty string rather than null.
            return string.Empty;
        }
    }

    public void Remove(string name)
    {
        versions.Remove(name);
    }
}
