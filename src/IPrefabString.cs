/*
 * Exposes a prefab as a string rather than as a GameObject reference.
 */
using UnityEngine;

public interface IPrefabString
{
    string Prefab { get; }
}
