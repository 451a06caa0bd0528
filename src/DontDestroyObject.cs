/*
 * Keeps this GameObject alive across scene loads once Start runs.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour {

	void Start () {
        Object.DontDestroyOnLoad(this.gameObject);
    }
}
