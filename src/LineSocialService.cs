/*
 * Shares text through LINE by opening its message URL with the text URL-escaped, and reports
 * success right after the URL is opened.
 */
using System;
using UnityEngine;

public class LineSocialService : ISocialService {
    const string URL_BASE = "http://line.me/R/msg/text/?";
    
    #region implemented abstract members of SocialService

    public void PostText(string text, Action<ISN_Result> callback) {
        Application.OpenURL(URL_BASE + WWW.EscapeURL(text));

        callback(new ISN_Result(true));
    }
    
    #endregion
}
