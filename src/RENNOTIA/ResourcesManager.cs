/*
 * Named pools of scene objects cloned from a prefab, for the scroll lists' cells. InitPool fills a
 * pool with size inactive clones; GetObjectFromPool hands one out, growing an empty pool by one or
 * by doubling as its inflation type says; ReturnObjectToPool deactivates an object and keeps it
 * under the manager for reuse. Each clone carries a PoolObject naming its pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA
{
    public enum PoolInflationType { INCREMENT, DOUBLE }

    public class ResourcesManager : MonoBehaviour
    {
        class Pool
        {
            public GameObject prefab;
            public PoolInflationType inflation;
            public int size;
            public readonly Stack<GameObject> free = new Stack<GameObject>();
        }

        static ResourcesManager instance;
        readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

        public static ResourcesManager Instance => instance ? instance : instance = new GameObject("ResourcesManager").AddComponent<ResourcesManager>();

        public void InitPool(string poolName, int size, PoolInflationType type, GameObject prefab)
        {
            if (pools.ContainsKey(poolName)) return;
            var pool = pools[poolName] = new Pool { prefab = prefab, inflation = type };
            Grow(poolName, pool, size);
        }

        /// <summary>An empty pool grows by autoCreate objects when that is positive.</summary>
        public GameObject GetObjectFromPool(string poolName, bool autoActive, int autoCreate)
        {
            var pool = pools[poolName];
            if (pool.free.Count == 0)
                Grow(poolName, pool, autoCreate > 0 ? autoCreate : pool.inflation == PoolInflationType.DOUBLE ? System.Math.Max(pool.size, 1) : 1);
            var go = pool.free.Pop();
            go.GetComponent<PoolObject>().isPooled = false;
            if (autoActive) go.SetActive(true);
            return go;
        }

        public void ReturnObjectToPool(GameObject go)
        {
            var poolObject = go.GetComponent<PoolObject>();
            poolObject.isPooled = true;
            go.SetActive(false);
            go.transform.SetParent(transform);
            pools[poolObject.poolName].free.Push(go);
        }

        void Grow(string poolName, Pool pool, int count)
        {
            for (int i = 0; i < count; i++)
            {
                var go = Instantiate(pool.prefab, transform);
                go.SetActive(false);
                var poolObject = go.AddComponent<PoolObject>();
                poolObject.poolName = poolName;
                poolObject.isPooled = true;
                pool.free.Push(go);
                pool.size++;
            }
        }
    }
}
