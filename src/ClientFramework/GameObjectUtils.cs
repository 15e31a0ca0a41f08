using UnityEngine;

namespace ClientFramework
{
    public static class GameObjectUtils
    {
        /// <summary>
        /// A new object of that name under parent, holding a new T.
        /// </summary>
        public static T CreateObject<T>(string name, Transform parent) where T : Component
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent, false);
            return gameObject.AddComponent<T>();
        }
    }
}
