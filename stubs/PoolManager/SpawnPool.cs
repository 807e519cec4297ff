// Stand-in for PathologicalGames SpawnPool: pools of prefab copies under this object; Spawn reuses an idle copy or clones a new one (DespawnAll2 and Clear are the game's own additions).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = string.Empty;
        public Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        // The number of copies spawned and not yet despawned.
        public int Count
        {
            get
            {
                int count = 0;
                foreach (PrefabPool pool in prefabPools.Values)
                {
                    count += pool.spawned.Count;
                }
                return count;
            }
        }

        private void Awake()
        {
            PoolManager.Pools.Add(this);
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPools.ContainsKey(prefabPool.prefab.gameObject.name))
            {
                return;
            }
            prefabPool.spawnPool = this;
            prefabPools[prefabPool.prefab.gameObject.name] = prefabPool;
            prefabPool.Preload();
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return prefabPools[prefabName].Spawn(pos, rot);
        }

        public bool IsSpawned(Transform instance)
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                if (pool.spawned.Contains(instance))
                {
                    return true;
                }
            }
            return false;
        }

        public void Despawn(Transform instance, Transform parent)
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                if (pool.spawned.Contains(instance))
                {
                    pool.Despawn(instance, parent);
                    return;
                }
            }
        }

        // Takes back every copy of the common (isCommon) pools. The other copies (the enemies, which
        // the game's own model cache keeps and reuses) stay spawned, so they are neither handed out
        // again nor culled; they are only switched off until the cache switches them on.
        public void DespawnAll2()
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                Transform[] list = pool.spawned.ToArray();
                for (int i = 0; i < list.Length; i++)
                {
                    if (list[i] == null)
                    {
                        pool.spawned.Remove(list[i]);
                    }
                    else if (pool.isCommon)
                    {
                        pool.Despawn(list[i], transform);
                    }
                    else
                    {
                        list[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        // Destroys the copies still spawned; the pools stay and clone anew when asked.
        public void Clear()
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                for (int i = 0; i < pool.spawned.Count; i++)
                {
                    if (pool.spawned[i] != null)
                    {
                        Destroy(pool.spawned[i].gameObject);
                    }
                }
                pool.spawned.Clear();
            }
        }

        private void Update()
        {
            foreach (PrefabPool pool in prefabPools.Values)
            {
                pool.Cull();
            }
        }
    }
}
