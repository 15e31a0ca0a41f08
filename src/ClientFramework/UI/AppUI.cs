using System.Collections.Generic;
using ClientFramework.App;
using UnityEngine;

namespace ClientFramework.UI
{
    /// <summary>
    /// The layers of the application's canvas, drawn in the order of their numbers: HUDs below the
    /// screens (negative numbers), then the screens, the modal windows, and what must stay above
    /// all. A layer is made when it is first asked for.
    /// </summary>
    public class AppUI : PumpBehaviour
    {
        public enum Layers
        {
            Screens = 0,
            Windows = 10,
            AboveAll = 20
        }

        private static AppUI _instance;

        /// <summary>
        /// Null while no application is running.
        /// </summary>
        public static AppUI instance
        {
            get
            {
                if (_instance == null && ClientApplication.instance != null)
                {
                    _instance = ClientApplication.instance.canvasController.gameObject.AddComponent<AppUI>();
                }
                return _instance;
            }
        }

        private readonly SortedDictionary<int, Transform> _layers = new SortedDictionary<int, Transform>();

        public Transform GetLayer(Layers layer)
        {
            return GetLayer((int)layer);
        }

        public Transform GetLayer(int layer)
        {
            Transform result;
            if (_layers.TryGetValue(layer, out result)) return result;

            var name = System.Enum.IsDefined(typeof(Layers), layer) ? ((Layers)layer).ToString() : "Layer " + layer;
            var layerObject = new GameObject(name);
            layerObject.AddComponent<RectTransform>();
            result = layerObject.transform;
            _layers.Add(layer, result);
            // Children are drawn in their order, so every layer is put back in place.
            foreach (var existing in _layers.Values)
            {
                existing.SetParent(transform, false);
            }
            return result;
        }
    }
}
