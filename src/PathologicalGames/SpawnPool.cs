// Replacement for the missing part of Path-o-logical's PoolManager: SpawnPool, a scene object that
// hands out instances of its prefabs and takes them back for reuse, and SpawnPoolsDict, the pools
// by name (PoolManager.Pools). Here in the game's assembly because it creates instances through
// the game's InstanceHandler.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Pools by poolName; a name maps to the pool added last under it.
    /// </summary>
    public sealed class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                // A destroyed pool that is still in the map compares equal to null, so it counts
                // as absent and the lookup throws rather than hand back a dead object.
                if (pools.TryGetValue(poolName, out pool) && pool != null) return pool;
                throw new KeyNotFoundException("PoolManager.Pools has no pool named '" + poolName + "'");
            }
        }

        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }
        internal void Remove(SpawnPool pool)
        {
            SpawnPool found;
            // Removes the entry only when it is this very pool, so destroying a pool that a later
            // same-named pool replaced leaves the newer entry registered.
            if (pools.TryGetValue(pool.poolName, out found) && ReferenceEquals(found, pool)) pools.Remove(pool.poolName);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        // The name in PoolManager.Pools; the GameObject's name when left empty.
        public string poolName = "";
        // Prefabs by name, for Spawn(string): filled by the scene; every prefab spawned is added.
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        /// <summary>
        /// Per prefab: the instances currently handed out, and the inactive ones parked for reuse.
        /// </summary>
        class PrefabPool { public readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>(); }
        readonly Dictionary<Transform, PrefabPool> byPrefab = new Dictionary<Transform, PrefabPool>();
        /// <summary>
        /// Every instance this pool created, mapped to its prefab's lists; entries are never
        /// removed, so this also tells which pool owns an instance.
        /// </summary>
        readonly Dictionary<Transform, PrefabPool> byInstance = new Dictionary<Transform, PrefabPool>();
        /// <summary>
        /// At most one timed despawn per instance; scheduling a new one stops the old.
        /// </summary>
        readonly Dictionary<Transform, Coroutine> pendingDespawns = new Dictionary<Transform, Coroutine>();
        /// <summary>
        /// Counts creations across all prefabs, for instance names: if "Hit" is the third instance
        /// created, it is named "Hit003".
        /// </summary>
        int created;

        void Awake()
        {
            // Has to run before registering, because Add keys the pool by poolName.
            if (string.IsNullOrEmpty(poolName)) poolName = name;
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        public Transform Spawn(string prefabName)
        {
            Transform prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab)) throw new KeyNotFoundException("SpawnPool " + poolName + " has no prefab named '" + prefabName + "'");
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot); }

        // Plays the particles and despawns them when they are done (a looping system when it is stopped).
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            var particles = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
            particles.Play();
            DespawnAfter(particles.transform, WaitParticles(particles));
            return particles;
        }

        // Plays the sound and despawns it when the clip has played (a looping sound when it is stopped).
        public AudioSource Spawn(AudioSource prefab)
        {
            var source = Spawn(prefab.transform, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>();
            source.Play();
            DespawnAfter(source.transform, WaitAudio(source));
            return source;
        }

        Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            PrefabPool pool;
            // A prefab's first spawn also registers it by name for Spawn(string), without
            // replacing a prefab already listed under that name.
            if (!byPrefab.TryGetValue(prefab, out pool))
            {
                byPrefab[prefab] = pool = new PrefabPool();
                if (!prefabs.ContainsKey(prefab.name)) prefabs[prefab.name] = prefab;
            }
            // Drops parked instances that were destroyed elsewhere, so a dead Transform is never
            // handed out.
            pool.despawned.RemoveAll(t => t == null);
            Transform instance;
            if (pool.despawned.Count > 0)
            {
                // Reuse takes the oldest parked instance first; it keeps its earlier name and
                // stays parented under the pool.
                instance = pool.despawned[0];
                pool.despawned.RemoveAt(0);
                instance.position = pos;
                instance.rotation = rot;
            }
            else
            {
                instance = InstanceHandler.InstantiatePrefab(prefab.gameObject, pos, rot).transform;
                instance.name = prefab.name + (++created).ToString("000");
                // With worldPositionStays set to true, the instance keeps the given world pos and
                // rot under the pool.
                instance.SetParent(transform, true);
                byInstance[instance] = pool;
            }
            pool.spawned.Add(instance);
            // Activated only after it is placed, so its enable handlers see the final position.
            instance.gameObject.SetActive(true);
            return instance;
        }

        public bool IsSpawned(Transform instance)
        {
            PrefabPool pool;
            return instance != null && byInstance.TryGetValue(instance, out pool) && pool.spawned.Contains(instance);
        }

        // Deactivates the instance and keeps it for the next Spawn of its prefab.
        public void Despawn(Transform instance)
        {
            if (!IsSpawned(instance))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not spawned from this pool");
                return;
            }
            Coroutine pending;
            // A direct despawn cancels any pending timed one, so that coroutine cannot despawn the
            // instance again after it is spawned anew.
            if (pendingDespawns.TryGetValue(instance, out pending)) { pendingDespawns.Remove(instance); StopCoroutine(pending); }
            var pool = byInstance[instance];
            pool.spawned.Remove(instance);
            pool.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            // Re-parents under the pool in case the caller moved the instance elsewhere while it
            // was out.
            instance.SetParent(transform, true);
        }

        public void Despawn(Transform instance, float seconds) { DespawnAfter(instance, Wait(seconds)); }

        void DespawnAfter(Transform instance, IEnumerator wait)
        {
            Coroutine pending;
            if (pendingDespawns.TryGetValue(instance, out pending)) StopCoroutine(pending);
            pendingDespawns[instance] = StartCoroutine(DespawnWhenDone(instance, wait));
        }

        IEnumerator DespawnWhenDone(Transform instance, IEnumerator wait)
        {
            // Waits one frame before the wait starts, so DespawnAfter stores this coroutine before
            // it can finish; otherwise a wait that ends at once would run the Remove below first
            // and leave a finished coroutine in pendingDespawns.
            yield return null;
            yield return wait;
            pendingDespawns.Remove(instance);
            // Skips an instance that is destroyed or already despawned, which would only log the
            // warning.
            if (IsSpawned(instance)) Despawn(instance);
        }

        static IEnumerator Wait(float seconds) { yield return new WaitForSeconds(seconds); }

        static IEnumerator WaitParticles(ParticleSystem particles)
        {
            // A non-looping system is despawned once its duration has passed; a looping one waits
            // after that until it is stopped and has no live particles.
            yield return new WaitForSeconds(particles.duration);
            while (particles != null && particles.loop && particles.IsAlive(true)) yield return null;
        }

        static IEnumerator WaitAudio(AudioSource source)
        {
            // Without a clip, a non-looping source is despawned on the next frame.
            if (source.clip != null) yield return new WaitForSeconds(source.clip.length);
            while (source != null && source.loop && source.isPlaying) yield return null;
        }
    }
}
