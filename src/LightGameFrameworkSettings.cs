/*
 * Holds project-wide Twitter API credentials and a media id in one singleton ScriptableObject
 * asset.
 */
using UnityUtility;

public class LightGameFrameworkSettings : SingletonScriptableObject<LightGameFrameworkSettings> {
    public string twitterAPIKey = "YOUR_TWITTER_API_KEY";
    public string twitterAPISecret = "YOUR_TWITTER_API_SECRET";
    public string gameFeatMediaId = "media_id";
}
