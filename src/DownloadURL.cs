using System.Text;
using UnityEngine;

public static class DownloadURL
{
    /// <summary>
    /// Counts down once per CreateRemote call: the first URL ends ?query=2147483647, the next
    /// ?query=2147483646.
    /// </summary>
    static int query = int.MaxValue;

    public static string CreateRemote(string version, string folder, string name)
    {
        var sb = new StringBuilder();
        sb.Append("https://downloads.example/story-assets");
        sb.Append("/Android/");
        
        if ( !string.IsNullOrEmpty(version) )
        {
            sb.Append(version+"/");
        }

        if ( !string.IsNullOrEmpty(folder) )
        {
            sb.Append(folder+"/");
        }
        
        sb.Append(name);
        sb.Append(string.Format("?query={0}", query--));
        return sb.ToString();
    }

    public static string CreateLocal(string name)
    {
        var sb = new StringBuilder();
        sb.Append("file://" + Application.persistentDataPath + "/" + name);
        return sb.ToString();
    }
}
