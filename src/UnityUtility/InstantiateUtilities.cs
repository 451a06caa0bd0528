/*
 * Instantiates a prefab as a child of a parent, keeping the prefab's local position, rotation and
 * scale.
 */
using UnityEngine;

namespace UnityUtility
{
    public static class InstantiateUtilities
    {
        public static GameObject InstantiateInside(GameObject prefab, Transform parent)
        {
            return Object.Instantiate(prefab, parent, false);
        }
    }
}
