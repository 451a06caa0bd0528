/*
 * Static cache of prefabs loaded from Resources by path. The dictionary is created on first use,
 * each path is loaded once, and the same GameObject is returned afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PrefabDictionary {

    private static Dictionary<string, GameObject> cache;

    public static GameObject Load(string path) {
        if (cache == null) {
            cache = new Dictionary<string, GameObject>();
        }
        if (!cache.ContainsKey(path)) {
            GameObject prefabValue = Resources.Load(path) as GameObject;
            if (prefabValue == null) {
                // Failed loads are not cached, so a missing path, or an asset that is not a
                // GameObject, goes through Resources.Load again on every call.
                return null;
            }
            cache[path] = prefabValue;
        }
        return cache[path];
    }
}
