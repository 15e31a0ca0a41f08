/*
 * Keeps the open modal windows as a stack in which the last one added is the top. After every Add
 * or Remove, Refresh gives only the top window the pointer and turns the screens layer off while
 * any window is open. Example: with windows A then B open, only B takes input; close B and A takes
 * it; close A and the screens take it again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ClientFramework.UI.Windows
{
    /// <summary>
    /// The open modal windows, the last opened on top. Only the top window takes the pointer, and
    /// the screens take it only while no window is open.
    /// </summary>
    public class ModalWindowsManager
    {
        private static ModalWindowsManager _instance;

        public static ModalWindowsManager instance
        {
            get
            {
                if (_instance == null) _instance = new ModalWindowsManager();
                return _instance;
            }
        }

        private readonly List<ModalWindow> _windows = new List<ModalWindow>();

        public ModalWindow currentWindow
        {
            get
            {
                // Unity objects that have been destroyed compare equal to null, so windows
                // destroyed without Remove are dropped here.
                _windows.RemoveAll(w => w == null);
                return _windows.LastOrDefault();
            }
        }

        public void Add(ModalWindow window)
        {
            _windows.Add(window);
            Refresh();
        }

        public void Remove(ModalWindow window)
        {
            _windows.Remove(window);
            Refresh();
        }

        private void Refresh()
        {
            // Reading currentWindow first also purges destroyed windows, so the loop touches only
            // windows that are still alive.
            var top = currentWindow;
            foreach (var window in _windows)
            {
                SetBlocksRaycasts(window.gameObject, window == top);
            }
            // AppUI.instance is null while no application is running, and then only the windows
            // are updated.
            if (AppUI.instance != null) SetBlocksRaycasts(AppUI.instance.GetLayer(AppUI.Layers.Screens).gameObject, top == null);
        }

        private static void SetBlocksRaycasts(GameObject gameObject, bool value)
        {
            // A window or layer without a CanvasGroup gets one, so the flag can always be set.
            var canvasGroup = gameObject.GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
            canvasGroup.blocksRaycasts = value;
        }
    }
}
