/*
 * Activates exactly one banner network once the remote percentages have loaded: Google on
 * non-Japanese devices, otherwise Nend when a random roll falls inside its share, and i-mobile for
 * all other rolls.
 */
using System.Collections;
using UnityEngine;

public class PercentageAd : MonoBehaviour
{
	public GameObject google;
	public GameObject nend;
	public GameObject imobile;

	[SerializeField]
	RemoteAdPercentageChecker nendPercentage;

	[SerializeField]
	RemoteAdPercentageChecker imobilePercentage;

	IEnumerator Start()
	{
		while (
				!nendPercentage.Initialized ||
				!imobilePercentage.Initialized
			)
		{
			yield return null;
		}
		// The roll is 0–99. Example: with a Nend percentage of 30, rolls 0–29 pick Nend and 30–99
		// fall through to i-mobile.
		var percent = Random.Range(0, 100);
		var min = 0;

		
		
		Debug.Log("PercentageAd Percent: " + percent);
		
		if (Application.systemLanguage != SystemLanguage.Japanese)
		{
			google.SetActive(true);
			yield break;
		}

		if (Check(percent, ref min, nendPercentage))
		{
			nend.SetActive(true);
			yield break;
		}
		imobile.SetActive(true);
	}

	bool Check(int percent, ref int min, RemoteAdPercentageChecker rapc)
	{
		var result = false;
		// Half-open range [min, max). min advances to max so that consecutive calls carve out
		// adjacent slices.
		var max = min + rapc.Percentage;
		if (min <= percent && percent < max)
		{
			result = true;
		}
		min = max;
		return result;
	}
}
