/*
 * Loads translation tables from JSON text assets into one map from key to per-language strings and
 * answers lookups for the current language. Awake starts a coroutine that sets Current and the
 * default language, merges one asset per frame and finally activates step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Localization : MonoBehaviour
{
    public TextAsset[] jsons;
    public static Localization Current { get; private set; } // Singleton
    public string defaultLanguage;
    public GameObject step;

    private string language;
    public string Language
    {
        get { return language; }
        set { language = value; }
    }

    private Dictionary<string, object> dict;


    /// <summary>
    /// Falls back to the key itself: for {"title": {"en": "Hi"}}, Get("title") gives "Hi" with
    /// language "en" but "title" with "fr".
    /// </summary>
    public string Get(string key)
    {
        object value;
        if (dict.TryGetValue(key, out value))
        {
            object p;
            if (((Dictionary<string, object>)value).TryGetValue(language, out p))
            {
                return Convert.ToString(p);
            }
            return key;
        }

        return key;
    }


    void Awake()
    {
        StartCoroutine("Load");
    }

    IEnumerator Load()
    {
        Current = this;
        language = defaultLanguage;
        dict = new Dictionary<string, object>();

        foreach (var json in jsons)
        {
            foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)Json.Deserialize(json.text))
            {
                // A key repeated across assets makes Add throw, which stops the coroutine.
                dict.Add(pair.Key, pair.Value);
            }
            yield return null;
        }

        if (step != null)
        {
            step.SetActive(true);
        }
    }
}
