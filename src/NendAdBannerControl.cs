/*
 * Shows the Nend banner on the same GameObject whenever this component is enabled and hides it
 * when disabled.
 */
using NendUnityPlugin.AD;
using UnityEngine;

public class NendAdBannerControl : MonoBehaviour
{
	[ObdeNex.AttributeLoader.CurrentComponent]
	NendAdBanner banner;

	void Start()
	{
		// Fills banner here. OnEnable runs before Start, so the null checks cover the first
		// enable.
		ObdeNex.AttributeLoader.AttributeLoader.Load(this, true);
	}

	void OnEnable()
	{
		if (banner != null)
		{
			Debug.Log("NendAdBannerControl Enable");
			banner.Show();
		}
	}
	void OnDisable()
	{
		if (banner != null)
		{
			Debug.Log("NendAdBannerControl Disable");
			banner.Hide();
		}
	}
}
