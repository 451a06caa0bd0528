/*
 * Builds one analytics client when the singleton wakes and marks a session start, then marks the
 * session end when the application quits.
 */
using UnityEngine;
using UnityUtility;

public class GoogleAnalytics : SingletonMonoBehaviour<GoogleAnalytics>
{
	public string appname;
	public string profileId;
	public string appversion = "0.0.1";

	private GoogleAnalyticsForApps analytics;
	public GoogleAnalyticsForApps Analytics
	{
		get{return this.analytics;}
	}

	void Awake()
	{
		// The client is built from the inspector fields, so they must be set before Awake runs.
		this.analytics = new GoogleAnalyticsForApps(this.profileId, this.appname, this.appversion, this);
		this.analytics.TrackSession(true);
	}
	
	void OnApplicationQuit()
	{
		this.analytics.TrackSession(false);
	}
}
