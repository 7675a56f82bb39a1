// Stands in for the PathologicalGames pooling library: named pools that reuse despawned instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    // A scene's pool: its name and the prefabs it spawns by name (set up by the scene).
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<GameObject> prefabs = new List<GameObject>();

        readonly Dictionary<Transform, string> m_spawned = new Dictionary<Transform, string>();
        readonly Dictionary<string, List<Transform>> m_free = new Dictionary<string, List<Transform>>();

        void Awake()
        {
            if (poolName == "") poolName = name;
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && p == this) PoolManager.Pools.Remove(poolName);
        }

        // Reuses a despawned instance of the prefab, else makes one; a prefab the pool doesn't
        // list is loaded from Resources.
        public Transform Spawn(string prefabName)
        {
            Transform inst = null;
            if (m_free.TryGetValue(prefabName, out List<Transform> free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0) { inst = free[free.Count - 1]; free.RemoveAt(free.Count - 1); }
            }
            if (inst == null)
            {
                GameObject prefab = prefabs.Find(p => p != null && p.name == prefabName);
                if (prefab == null)
                {
                    prefab = Resources.Load<GameObject>(prefabName);
                    prefabs.Add(prefab);
                }
                inst = Instantiate(prefab, transform).transform;
            }
            m_spawned[inst] = prefabName;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!m_spawned.Remove(instance, out string prefabName)) return;
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            if (!m_free.TryGetValue(prefabName, out List<Transform> free)) m_free[prefabName] = free = new List<Transform>();
            free.Add(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform t in new List<Transform>(m_spawned.Keys)) Despawn(t);
        }
    }
}
