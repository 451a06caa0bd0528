/*
 * Loads the named scene on Start, then destroys its own GameObject.
 */
using UnityEngine;

public class NextScene : MonoBehaviour {

	public string sceneName;

	void Start () {
		Application.LoadLevel(sceneName);
		Destroy (this.gameObject);
	}
}
