/*
 * Exposes a prefab as a GameObject.
 */
using UnityEngine;

public interface IGameobjectPrefab {
    GameObject Prefab { get; }
}
