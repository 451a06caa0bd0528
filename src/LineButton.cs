/*
 * Posts through the Line service of the shared SocialServices singleton.
 */
using UnityUtility;

public class LineButton : SNSButton {
    protected override ISocialService GetSocialService() {
        return SingletonMonoBehaviour<SocialServices>.SharedInstance.Line;
    }
}
