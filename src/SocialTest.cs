/*
 * Debug hooks that post localized text through the shared social services and log each result.
 * Facebook and Twitter posts attach the serialized texture. The LINE post sends text only.
 */
using UnityEngine;

public class SocialTest : MonoBehaviour
{
	[SerializeField]
	Texture2D texture;

	public void DebugShowFaceBook ()
	{
		var text = Localization.Current.Get("sns.facebook");
		SocialServices.SharedInstance.Facebook.PostTextWithImage(text, texture, result => Debug.Log("Facebook result " + result));
	}

	public void DebugShowTwitter ()
	{
		var text = Localization.Current.Get("sns.twitter");
		SocialServices.SharedInstance.Twitter.PostTextWithImage(text, texture, result => Debug.Log("Twitter result " + result));
	}

	public void DebugShowLine ()
	{
		var text = Localization.Current.Get("sns.line");
		SocialServices.SharedInstance.Line.PostText(text, result => Debug.Log("Line result " + result));
	}
}
