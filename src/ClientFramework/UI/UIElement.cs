using System;
using System.Linq;
using System.Reflection;
using ClientFramework.App;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows;
using UnityEngine;

namespace ClientFramework.UI
{
    /// <summary>
    /// Base of the UI's views: an instance of a prefab under a parent, by default the layer of its
    /// kind on the application's canvas.
    /// </summary>
    public class UIElement : PumpBehaviour
    {
        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        /// <summary>
        /// Instantiates the prefab at resourcePath under parent, with a T on its root. A T that
        /// has an Initialize with arguments is initialized by its creator; any other is initialized
        /// here.
        /// </summary>
        public static T Create<T>(string resourcePath, Transform parent = null, bool worldPositionStays = false, bool active = true) where T : UIElement
        {
            var prefab = PrefabCache.Instance.GetPrefab(resourcePath);
            if (prefab == null) throw new Exception("No UI prefab " + resourcePath);

            var gameObject = (GameObject)Instantiate(prefab);
            gameObject.name = prefab.name;
            gameObject.transform.SetParent(parent != null ? parent : AppUI.instance.GetLayer(DefaultLayer(typeof(T))), worldPositionStays);
            gameObject.SetActive(active);

            var element = gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
            var hasArguments = typeof(T).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Any(m => m.Name == "Initialize" && m.GetParameters().Length > 0);
            if (!hasArguments) element.Initialize();
            return element;
        }

        private static AppUI.Layers DefaultLayer(Type type)
        {
            if (typeof(ScreenUIElement).IsAssignableFrom(type)) return AppUI.Layers.Screens;
            if (typeof(ModalWindow).IsAssignableFrom(type)) return AppUI.Layers.Windows;
            return AppUI.Layers.AboveAll;
        }
    }
}
