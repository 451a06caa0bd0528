// Stand-in for Stan's Mobile Social plug-in: Facebook (SPFacebook) and Twitter
// (AndroidTwitterManager). There is no sign-in service: nobody is logged in, a login or
// authentication is answered at once as failed, and so is any post. Calls are logged; nothing
// reaches a network.
using System;
using UnityEngine;

public class FBPostResult
{
    public bool IsSucceeded { get; private set; }
    public FBPostResult(bool succeeded) { IsSucceeded = succeeded; }
}

public class TWResult
{
    public bool IsSucceeded { get; private set; }
    public TWResult(bool succeeded) { IsSucceeded = succeeded; }
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
    public event Action<FBResult> OnAuthCompleteAction = delegate { };
    public event Action<FBPostResult> OnPostingCompleteAction = delegate { };

    public bool IsLoggedIn { get { return false; } }

    public void Init() { Debug.Log("SPFacebook Init"); }

    public void Login(string scopes)
    {
        Debug.Log("SPFacebook Login " + scopes);
        OnAuthCompleteAction(new FBResult("", "Login unavailable"));
    }

    public void PostImage(string caption, Texture2D image)
    {
        Debug.Log("SPFacebook PostImage " + caption);
        OnPostingCompleteAction(new FBPostResult(false));
    }
}

public class AndroidTwitterManager : SA_Singleton<AndroidTwitterManager>
{
    public event Action<TWResult> OnAuthCompleteAction = delegate { };
    public event Action<TWResult> OnPostingCompleteAction = delegate { };

    public bool IsAuthed { get { return false; } }

    public void Init() { Debug.Log("AndroidTwitterManager Init"); }

    public void AuthenticateUser()
    {
        Debug.Log("AndroidTwitterManager AuthenticateUser");
        OnAuthCompleteAction(new TWResult(false));
    }

    public void Post(string status) { Post(status, null); }

    public void Post(string status, Texture2D texture)
    {
        Debug.Log("AndroidTwitterManager Post " + status);
        OnPostingCompleteAction(new TWResult(false));
    }
}
