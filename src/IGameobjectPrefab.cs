/*
 * Exposes a GameObject through a property named IsObject.
 */
using UnityEngine;

public interface IGameobjectPrefab {
    GameObject IsObject { get; }
}
