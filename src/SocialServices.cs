/*
 * Creates one sharing service each for LINE, Twitter and Facebook when the singleton wakes, and
 * exposes them read-only. LINE is exposed only through the plainer ISocialService interface.
 */
using UnityEngine;
using UnityUtility;

public class SocialServices : SingletonMonoBehaviour<SocialServices>
{
    private ISocialServiceWithImageSupport facebook;
    private ISocialServiceWithImageSupport twitter;
    private ISocialService line;

    public ISocialServiceWithImageSupport Facebook { get { return facebook; } }
    public ISocialServiceWithImageSupport Twitter { get { return twitter; } }
    public ISocialService Line { get { return line; } }

    /// <summary>
    /// The properties return null until this has run, so other objects should not read them from
    /// their own Awake.
    /// </summary>
    private void Awake()
    {
        line = new LineSocialService();
        twitter = new TwitterSocialServiceAndroid();
        facebook = new FacebookSocialServiceAndroid();
    }
}
