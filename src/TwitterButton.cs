/*
 * Posts through the Twitter service of the shared SocialServices singleton.
 */
using UnityUtility;

public class TwitterButton : SNSButton {
    protected override ISocialService GetSocialService() {
        return SingletonMonoBehaviour<SocialServices>.SharedInstance.Twitter;
    }
}
