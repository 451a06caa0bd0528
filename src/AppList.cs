using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens a web list of other apps, built from the serialized key and the device language, in the
/// system browser.
/// </summary>
public class AppList : MonoBehaviour {
	[SerializeField]
	private string key;

	const string urlformat = "http://ads.example/ad/{0}?lang={1}";

	[DllImport("__Internal")]
	private static extern void OpenAppList (string url);

	private string Language {
		get {
			// First two letters of the lowercased language name, e.g. English gives en, Japanese
			// gives ja.
			return Application.systemLanguage.ToString ().ToLower ().Substring (0, 2);
		}
	}

	private string URL {
		get {
			return string.Format (urlformat, key, Language);
		}
	}

	public void Show ()
	{
		Debug.Log ("@@@ AppList Show non iOS: " + URL);
		Application.OpenURL (URL);
	}
}
