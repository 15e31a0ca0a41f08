/*
 * On its first Update, spawns the App/App prefab as App and destroys itself, so it fires once;
 * Restart relies on it.
 */
using ClientFramework;
using ClientFramework.App;
using UnityEngine;

namespace App
{
    public class TRAppLauncher: MonoBehaviour
    {
        private void Update()
        {
            GameObject go = (GameObject)Instantiate(PrefabCache.Instance.GetPrefab("App/App"));
            go.name = "App";
            GameObject.Destroy(gameObject);
        }
    }
}
