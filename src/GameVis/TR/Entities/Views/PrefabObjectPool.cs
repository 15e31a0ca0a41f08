/*
 * Keeps one object pool per prefab path for view instances. Take creates the pool for a path on
 * first use and activates the instance it returns. Release hands an instance back, which reparents
 * it under a shared container and deactivates it. The container is created lazily and kept across
 * scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using ClientFramework.App;
using Framework.Common;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.TR.Entities.Views
{
    public static class PrefabObjectPool
    {
        static Transform _poolContainer;

        static Transform poolContainer
        {
            get
            {
                // Unity's null check also catches a destroyed container, so a new one is created
                // in that case.
                if (_poolContainer == null)
                {
                    var poolGameObject = new GameObject("ObjectPool");
                    GameObject.DontDestroyOnLoad(poolGameObject);
                    _poolContainer = poolGameObject.transform;
                }

                return _poolContainer;
            }
        }

        private static Dictionary<string, ObjectPool<GameObject>> viewsPools =
            new Dictionary<string, ObjectPool<GameObject>>();

        static ObjectPool<GameObject> CreatePool(string prefabPath)
        {
            return new ObjectPool<GameObject>(
                () => Pool_CreateViewGO(prefabPath),
                Pool_ReleaseViewGO
            );
        }

        static GameObject Pool_CreateViewGO(string prefabPath)
        {
            var pumpGO = GameObject.Instantiate(PrefabCache.Instance.GetPrefab(prefabPath));
            pumpGO.name = "Prefab";
            pumpGO.transform.SetParent(poolContainer, false);

            return pumpGO;
        }

        static void Pool_ReleaseViewGO(GameObject viewGo)
        {
            viewGo.transform.SetParent(poolContainer, false);
            viewGo.SetActive(false);
        }

        public static GameObject Take(string prefabPath)
        {
            // Take must be called for a path before Release is, because Release indexes the
            // dictionary directly and throws KeyNotFoundException for an unknown path.
            if (!viewsPools.ContainsKey(prefabPath)) viewsPools[prefabPath] = CreatePool(prefabPath);

            var viewGO = viewsPools[prefabPath].Take();
            viewGO.SetActive(true);

            return viewGO;
        }

        public static void Release(string prefabPath, GameObject go)
        {
            viewsPools[prefabPath].Release(go);
        }
    }
}
