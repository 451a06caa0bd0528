/*
 * Indexer that loads an enemy prefab from Resources under Prefabs/Enemy by name, keeping the
 * latest result in a field.
 */
using UnityEngine;

public class EnemyCampUI : MonoBehaviour
{
	private GameObject enemyPrefabs;

	private void Awake ()
	{
		enemyPrefabs = null;
	}

	public GameObject this [string name] {
		get {
			enemyPrefabs = Resources.Load ("Prefabs/Enemy/" + name) as GameObject;
			return enemyPrefabs;
		}
	}
}
