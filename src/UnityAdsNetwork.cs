/*
 * Initializes Unity Ads when its object awakes, using the game ID from the Android settings. It
 * throws if ads are unsupported or the settings are missing or empty. On start it logs an error if
 * the scene contains a GameObject named "UnityAds".
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsNetwork : MonoBehaviour
{
    [Serializable]
    public class Settings
    {
        public string gameId;

        public bool isValid
        {
            get
            {
                return !String.IsNullOrEmpty(gameId);
            }
        }
    }

    public Settings iosSettings;
    public Settings androidSettings;

    [Header("Common")]
    public bool isDebug;

    public Settings currentSettings
    {
        get
        {
            // Returns the Android settings on every platform.
            return androidSettings;
        }
    }

    void Awake()
    {
        // Throwing here ends Awake early, so Initialize is never reached when ads are unsupported
        // or the settings fail the checks below.
        if (!Advertisement.isSupported)
        {
            throw new Exception("Not Supported: " + Application.platform);
        }

        if (currentSettings == null)
        {
            throw new Exception("Empty Settings: " + Application.platform);
        }
        else if (!currentSettings.isValid)
        {
            throw new Exception("Invalid Settings: " + Application.platform);
        }

        Advertisement.allowPrecache = true;
        Advertisement.Initialize(currentSettings.gameId, isDebug);
    }

    void Start()
    {
        EnsureNotExistsGameObjectNamedUnityAds();
    }

    void EnsureNotExistsGameObjectNamedUnityAds()
    {
        var unityAds = GameObject.Find("UnityAds");
        if (unityAds)
        {
            Debug.LogError("Should be deleted the 'UnityAds' GameObject!", unityAds);
        }
    }
}
