/*
 * Picks one interstitial network per run once all four remote percentages have loaded, and
 * activates its GameObject so AutoDestroyInterstitial can hook it. Non-Japanese devices choose
 * between Chartboost and Google, Japanese ones between Nend and i-mobile. Each choice rests on a
 * single 0–99 roll against the first network's share.
 */
using System.Collections;
using ObdeNex.AttributeLoader;
using UnityEngine;

public class PercentageAdInterstitial : AttributeLoaderBaseBehaviour
{
	[SerializeField]
	GameObject google;
	
	[SerializeField]
	GameObject chartboost;

	[SerializeField]
	GameObject nend;

	[SerializeField]
	GameObject imobile;

	[TagComponent("RemoteAdPercentageChartboostInterstitial", "")]
	RemoteAdPercentageChecker chartboostPercentage;

	[TagComponent("RemoteAdPercentageGoogleInterstitial", "")]
	RemoteAdPercentageChecker googlePercentage;

	[TagComponent("RemoteAdPercentageIMobileInterstitial", "")]
	RemoteAdPercentageChecker imobilePercentage;

	[TagComponent("RemoteAdPercentageNendInterstitial", "")]
	RemoteAdPercentageChecker nendPercentage;

	IEnumerator Start()
	{
		while (
				!chartboostPercentage.Initialized ||
				!imobilePercentage.Initialized ||
				!nendPercentage.Initialized ||
				!googlePercentage.Initialized
			)
		{
			yield return null;
		}

		var percent = Random.Range(0, 100);
		var min = 0;
		
		Debug.Log("PercentageAdInterstitial Percent: " + percent);
		
		if (Application.systemLanguage != SystemLanguage.Japanese)
		{
			// Example: with Chartboost at 40, rolls 0–39 activate Chartboost and 40–99 activate
			// Google. At 0, Google is always chosen.
			if (Check(percent, ref min, chartboostPercentage))
			{
				Active(chartboost, "chartboost");
				yield break;
			}
			Active(google, "google");
			yield break;
		}

		// min is still 0 here because the non-Japanese branch has returned, so Nend's share starts
		// at zero.
		if (Check(percent, ref min, nendPercentage))
		{
			Active(nend, "nend");
			yield break;
		}
		Active(imobile, "imobile");
	}

	void Active(GameObject target, string typeName)
	{
		Debug.Log("@@@ PercentageAdInterstitial " + typeName);
		target.SetActive(true);
	}

	bool Check(int percent, ref int min, RemoteAdPercentageChecker rapc)
	{
		var result = false;
		// A percentage of 100 or more covers every roll. min is updated so a later Check would
		// start where this one ended.
		var max = min + rapc.Percentage;
		if (min <= percent && percent < max)
		{
			result = true;
		}
		Debug.Log("PercentageAdInterstitial Check " + percent + " " + min + " " + max);
		min = max;
		return result;
	}
}
