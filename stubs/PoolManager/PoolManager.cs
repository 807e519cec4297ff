// Stand-in for PathologicalGames PoolManager: the pools by name (a pool asked for by a name nobody created is made on first use).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (m_pools.TryGetValue(poolName, out pool) && pool != null)
                {
                    return pool;
                }
                // An unknown name makes a new pool here, where PoolManager's indexer throws
                // KeyNotFoundException. A destroyed pool compares equal to null, so it is replaced
                // the same way.
                GameObject go = new GameObject(poolName + "Pool");
                pool = go.AddComponent<SpawnPool>();
                pool.poolName = poolName;
                m_pools[poolName] = pool;
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            if (!string.IsNullOrEmpty(pool.poolName) && !m_pools.ContainsKey(pool.poolName))
            {
                m_pools[pool.poolName] = pool;
            }
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool known;
            if (!string.IsNullOrEmpty(pool.poolName) && m_pools.TryGetValue(pool.poolName, out known) && known == pool)
            {
                m_pools.Remove(pool.poolName);
            }
        }
    }
}
