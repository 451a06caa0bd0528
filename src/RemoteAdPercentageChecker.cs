/*
 * Fetches one integer ad share for a network from a remote endpoint built from the serialized app
 * name, version and type. It publishes the value through Percentage and then sets Initialized.
 * Until then Percentage reads 0, so readers should wait for Initialized. A stored fallback link
 * can also be opened on request.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using ObdeNex.AttributeLoader;

public class RemoteAdPercentageChecker : MonoBehaviour
{
	const string defaultFallBackUrl = "http://www.game-studio.example/works.html";
	const string urlformat = "http://adcontroller.example/rapc.php?name={0}&version={1}&type={2}";

	[SerializeField]
	string appName;
	[SerializeField]
	string version;
	[SerializeField]
	string type;
	[SerializeField]
	string fallBackURL;

	public int Percentage { get; private set; }
	public bool Initialized { get; private set; }

	void Awake ()
	{
		Initialized = false;
	}

	IEnumerator Start ()
	{
		var accessurl = string.Format (urlformat, appName, version, type);
		var percentage = 0;
		using (WWW www = new WWW(accessurl)) {
			yield return www;
			// A failed request or a body that is not a plain integer leaves percentage at 0, so
			// that network gets no share.
			int.TryParse(www.text, out percentage);
		}
		Percentage = percentage;
		Initialized = true;

		Debug.Log ("RemoteAdPercentageChecker " + appName + " " + version + " " + type + " " + Percentage + " " + fallBackURL);
	}

	public void OpenFallBackURL ()
	{
		if (!string.IsNullOrEmpty (fallBackURL)) {
			Application.OpenURL (fallBackURL);
		}
	}
		
	void Reset ()
	{
		appName = string.Empty;
		version = "1.0.0";
		type = string.Empty;
		Initialized = false;
		fallBackURL = defaultFallBackUrl;
	}
}
