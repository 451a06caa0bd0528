// Stand-in for the Facebook SDK for Unity (6.x API): nobody is logged in, so every Graph API call
// is logged and answered with an error. Nothing reaches a network.
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { POST }
}

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }

    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }
}

public static class FB
{
    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData = null)
    {
        Debug.Log("FB.API " + method + " " + query);
        if (callback != null) callback(new FBResult("", "Not logged in"));
    }
}
