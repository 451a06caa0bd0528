/*
 * On Awake, reports the loaded scene's name as an app view.
 */
using UnityEngine;

public class GoogleAnalyticsTrackScene : MonoBehaviour
{
  void Awake()
  {
    GoogleAnalytics.SharedInstance.Analytics.TrackAppview(Application.loadedLevelName);
  }
}
