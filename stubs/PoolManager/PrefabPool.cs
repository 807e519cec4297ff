// Stand-in for PathologicalGames PrefabPool: the copies of one prefab, spawned and despawned, with preloading and culling of idle copies (isCommon is the game's own flag).
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        // Set by the game on the pools it preloads in `loading` (not on enemy pools).
        public bool isCommon;

        internal SpawnPool spawnPool;
        internal List<Transform> spawned = new List<Transform>();
        internal List<Transform> despawned = new List<Transform>();
        internal float lastDespawnTime;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal void Preload()
        {
            while (spawned.Count + despawned.Count < preloadAmount)
            {
                Transform t = NewInstance(Vector3.zero, Quaternion.identity);
                t.gameObject.SetActive(false);
                despawned.Add(t);
            }
        }

        private Transform NewInstance(Vector3 pos, Quaternion rot)
        {
            Transform t = (Transform)Object.Instantiate(prefab, pos, rot);
            t.SetParent(spawnPool.transform);
            return t;
        }

        internal Transform Spawn(Vector3 pos, Quaternion rot)
        {
            Transform t = null;
            while (despawned.Count > 0 && t == null)
            {
                t = despawned[0];
                despawned.RemoveAt(0);
            }
            if (t == null)
            {
                t = NewInstance(pos, rot);
            }
            else
            {
                t.position = pos;
                t.rotation = rot;
            }
            spawned.Add(t);
            t.gameObject.SetActive(true);
            return t;
        }

        internal void Despawn(Transform t, Transform parent)
        {
            spawned.Remove(t);
            despawned.Add(t);
            t.SetParent(parent);
            t.gameObject.SetActive(false);
            lastDespawnTime = Time.time;
        }

        // Destroys idle copies beyond cullAbove once cullDelay seconds have passed since the last despawn.
        internal void Cull()
        {
            if (!cullDespawned || Time.time - lastDespawnTime < cullDelay)
            {
                return;
            }
            while (despawned.Count > 0 && spawned.Count + despawned.Count > cullAbove)
            {
                Transform t = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
                if (t != null)
                {
                    Object.Destroy(t.gameObject);
                }
            }
        }
    }
}
