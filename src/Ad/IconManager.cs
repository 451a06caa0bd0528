/*
 * Shows a Nend icon ad only when a remote flag allows it, sizing and placing the icon from a
 * reference UI rectangle. Start waits for the remote checker, scales the layout, activates the
 * Android icon and stores it as the icon that Show and Hide drive. Until then, or while the flag
 * is off, Show and Hide do nothing.
 */
using System.Collections;
using ObdeNex.AttributeLoader;
using NendUnityPlugin.AD;
using UnityEngine;

namespace Ad
{
	public class IconManager : AttributeLoaderBaseBehaviour
	{
		[ChildComponent("NendIconAndroid", true)]
		NendAdIcon android;

		[ChildComponent("Icon", true)]
		RectTransform iconTransform;

		[ChildComponent("Canvas", true)]
		RectTransform canvasTransform;

		[TagComponent("RemoteAdIcon", "")]
		RemoteAdVisibleChecker remoteAdIcon;

		NendAdIcon decide;

		/// <summary>
		/// False both while the remote checker is still loading and when it reports off.
		/// </summary>
		bool RemoteStatus
		{
			get
			{
				if (!remoteAdIcon.Initialized)
				{
					Debug.Log("IconManager: RemoteAdVisibleChecker not initialize");
					return false;
				}
				if (remoteAdIcon.Status)
				{
					return true;
				}
				Debug.Log("IconManager: RemoteAdVisibleChecker status false");
				return false;
			}
		}

		protected override void Awake()
		{
			base.Awake();
		}

		IEnumerator Start()
		{
			while(!remoteAdIcon.Initialized)
			{
				yield return null;
			}

			if (!RemoteStatus)
			{
				yield break;
			}
			Debug.Log("@@@ IconManager Android " + android);

			CustomSetting();
			decide = android;

			if (decide != null)
			{
				decide.gameObject.SetActive(true);
			}
		}

		public void Show()
		{
			if (!RemoteStatus)
			{
				return ;
			}
			if (decide != null)
			{
				decide.Show();
			}
			Debug.Log ("IconManager: Show");
		}
		
		public void Hide()
		{
			if (!RemoteStatus)
			{
				return ;
			}
			if (decide != null)
			{
				decide.Hide();
			}
			Debug.Log("IconManager: Hide");
		}

		void CustomSetting()
		{
			Debug.Log("*** " + Screen.width + " " +  Screen.height + " " + DisplayMetricsAndroid.Density + " " + DisplayMetricsAndroid.DensityDPI + " " + DisplayMetricsAndroid.ScaledDensity);
			// Converts the layout from a 1334-pixel-tall design to screen pixels, then divides by
			// ScaledDensity. Example: on a 2668-pixel-tall screen with ScaledDensity 2, size = 2 ×
			// 0.5 = 1, so a 100-unit icon stays 100.
			var scale = Screen.height / 1334f;
			var fixDensity = 1f / DisplayMetricsAndroid.ScaledDensity;
			var size = scale * fixDensity;
			var width = iconTransform.sizeDelta.x * size;
			var height = iconTransform.sizeDelta.y * size;
			var left = iconTransform.anchoredPosition.x * size;
			// Negated so that a downward, negative anchored y becomes a positive top margin.
			var top = iconTransform.anchoredPosition.y * size * -1;
			Debug.Log("*** " + width + " " + height + " " + left + " " + top);
			android.margin.left = left;
			android.margin.top = top;
			// Only the first icon entry is resized, and its width is truncated to a whole number.
			android.icon[0].size = (int)width;
		}
	}
}
