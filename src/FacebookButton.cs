/*
 * Posts through the Facebook service of the shared SocialServices singleton.
 */
using UnityUtility;

public class FacebookButton : SNSButton {
    protected override ISocialService GetSocialService() {
        return SingletonMonoBehaviour<SocialServices>.SharedInstance.Facebook;
    }
}
