/*
 * On Awake, destroys its own GameObject unless exactly one T is found.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	void Awake ()
	{
		if (FindObjectsOfType<T>().Length != 1) {
			Destroy (gameObject);
		}
	}
}
