/*
 * Hands out scroll cells from the shared pool named prefabName. The pool is created with poolSize
 * and doubling inflation on the first GetObject call.
 */
using UnityEngine;
using RENNOTIA;

namespace UnityEngine.UI
{
    [System.Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        public GameObject prefab;
        public int poolSize = 5;
        bool inited = false;

        public virtual GameObject GetObject()
        {
            if (!inited)
            {
                ResourcesManager.Instance.InitPool(prefabName, poolSize, PoolInflationType.DOUBLE, prefab);
                inited = true;
            }
            return ResourcesManager.Instance.GetObjectFromPool(prefabName, true, 0);
        }

        public virtual void ReturnObject(Transform go)
        {
            // Cells that have no ScrollCellReturn handler are still returned without error.
            go.SendMessage("ScrollCellReturn", SendMessageOptions.DontRequireReceiver);
            ResourcesManager.Instance.ReturnObjectToPool(go.gameObject);
        }
    }
}
