using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Makes pools of copies of a prefab object.
    /// </summary>
    public class ObjectPoolManager
    {
        /// <summary>
        /// The given object becomes the pool's hidden template; count copies are made at once.
        /// </summary>
        public GameObjectPool CreatePool(string name, int count, int max, GameObject prefab)
        {
            return new GameObjectPool(name, count, max, prefab);
        }
    }

    /// <summary>
    /// Keeps up to max inactive copies of its template. NextAvailableObject hands one out
    /// active, making a new copy when none is free; returned objects beyond max, or after
    /// DisposePool, are destroyed.
    /// </summary>
    public class GameObjectPool
    {
        private string poolName;
        private int maxCount;
        private GameObject template;
        private Stack<GameObject> available = new Stack<GameObject>();
        private bool disposed;

        public GameObjectPool(string name, int count, int max, GameObject prefab)
        {
            poolName = name;
            maxCount = max;
            template = prefab;
            template.SetActive(false);
            for (int i = 0; i < count; i++)
            {
                GameObject go = Object.Instantiate(template);
                available.Push(go);
            }
        }

        public GameObject NextAvailableObject()
        {
            GameObject go = null;
            while (go == null && available.Count > 0)
            {
                go = available.Pop();
            }
            if (go == null)
            {
                go = Object.Instantiate(template);
            }
            go.SetActive(true);
            return go;
        }

        public void ReturnObjectToPool(string name, GameObject go)
        {
            if (disposed || name != poolName || available.Count >= maxCount)
            {
                Object.Destroy(go);
                return;
            }
            go.SetActive(false);
            available.Push(go);
        }

        public void DisposePool()
        {
            disposed = true;
            foreach (var go in available)
            {
                Object.Destroy(go);
            }
            available.Clear();
            Object.Destroy(template);
        }
    }
}
