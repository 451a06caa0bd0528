/*
 * Exposes an inspector-filled array of GameObjects; Start does nothing.
 */
using UnityEngine;

public class ChildGameObjects : MonoBehaviour {

	public GameObject[] childOb;

	void Start () {

	}
}
