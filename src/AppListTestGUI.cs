/*
 * Debug screen with one button that opens the linked AppList.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppListTestGUI : MonoBehaviour {
	[SerializeField]
	private AppList appList;

	void OnGUI ()
	{
		if (GUI.Button (new Rect (100, 100, 200, 100), "Open")) {
			appList.Show ();
		}
	}
}
