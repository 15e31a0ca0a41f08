/*
 * Lazily created singleton that loads prefabs from Resources by path and keeps each result for
 * later calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ClientFramework.App
{
    public class PrefabCache
    {
        private static PrefabCache _instance;

        private PrefabCache()
        {
        }

        private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public static PrefabCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrefabCache();
                }
                return _instance;
            }
        }

        public GameObject GetPrefab(string path)
        {
            // A path is loaded at most once. A failed load is stored as null and returned as null
            // from then on.
            if (_prefabs.ContainsKey(path)) return _prefabs[path];
            GameObject prefab = Resources.Load<GameObject>(path);
            _prefabs[path] = prefab;
            return prefab;
        }
    }
}
