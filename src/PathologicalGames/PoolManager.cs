/*
 * Gives one static access point to the shared spawn pools, plus hooks that replace how pooled
 * objects are created and destroyed. When no hook is assigned, creation uses Unity's Instantiate
 * and destruction uses Object.Destroy.
 */
using System;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public static class InstanceHandler
    {
        public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);
        public delegate void DestroyDelegate(GameObject instance);

        public static InstantiateDelegate InstantiateDelegates;
        public static DestroyDelegate DestroyDelegates;

        internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            // These are multicast delegate fields, so with several handlers every handler runs but
            // only the last return value is used.
            if (InstantiateDelegates != null) return InstantiateDelegates(prefab, pos, rot);
            else return Component.Instantiate(prefab, pos, rot);
        }
        internal static void DestroyInstance(GameObject instance)
        {
            if (DestroyDelegates != null) DestroyDelegates(instance);
            else UnityEngine.Object.Destroy(instance);
        }
    }
}
