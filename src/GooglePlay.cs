/*
 * Connects to Google Play Games if it is not already connected. It then waits frame by frame for
 * the connection and for the game model to finish loading. Next it reveals and unlocks every
 * completed achievement by its Google id. The behaviour disconnects on destroy and offers a debug
 * hook that opens the achievements UI.
 */
using UnityEngine;
using System.Collections;
using UniRx;

/// <summary>
/// Google play.
/// </summary>
public class GooglePlay : MonoBehaviour
{
	IEnumerator Start ()
	{
		Debug.Log ("GooglePlay Start");

		// When a connection already exists, the achievement sync is skipped entirely.
		if (!SA_Singleton<GooglePlayConnection>.instance.IsConnected) {
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
			
			while (!SA_Singleton<GooglePlayConnection>.Instance.IsConnected) {
				yield return null;
			}

			while (GameModel.Current == null || !GameModel.Current.IsLoaded.Value) {
				yield return null;
			}

			GameModel.Current.AchievementInventory.Items.ForEach(achievement => {
				if (achievement.IsCompleted.Value) {
					Debug.Log ("GooglePlay Completead Reveal and Unlock: " + achievement.AchievementType.GoogleId);
					SA_Singleton<GooglePlayManager>.Instance.RevealAchievement(achievement.AchievementType.GoogleId);
					SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(achievement.AchievementType.GoogleId);
				}
			});
		}

		Debug.Log ("GooglePlay Connected");
	}
	
	void OnDestroy ()
	{
		if (SA_Singleton<GooglePlayConnection>.Instance && SA_Singleton<GooglePlayConnection>.Instance.IsConnected) {
			SA_Singleton<GooglePlayConnection>.Instance.Disconnect();
		}
	}
	
	public void DebugShowAchievement ()
	{
		Debug.Log ("ShowAchievementsUI " + GooglePlayConnection.CheckState ());
		if (SA_Singleton<GooglePlayManager>.Instance) {
			SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
		}
	}
}
