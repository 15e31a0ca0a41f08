/*
 * Keeps the UI Canvas scaled to a fixed design height whenever the screen size changes, and tests
 * whether the mouse is over a UI rectangle.
 */
using System;
using Framework.Common;
using UnityEngine;
using UnityEngine.UI;

namespace ClientFramework.App
{
    public class CanvasController : PumpBehaviour
    {
        public Canvas canvas { get; private set; }

        public CanvasScaler canvasScaler
        {
            get { return _canvasScaler; }
        }

        public int designWidth = 1536;
        public int designHeight = 2048;

        private CanvasScaler _canvasScaler;

        protected override void Awake()
        {
            base.Awake();

            _dontDestroyOnDispose = true;

            canvas = GetComponent<Canvas>();
            _canvasScaler = GetComponent<CanvasScaler>();

            // A CanvasScaler is required; without one, Awake throws.
            if (_canvasScaler == null) throw new Exception();
        }

        private int _lastScreenWidth;
        private int _lastScreenHeight;

        protected override void Update()
        {
            // Width is tracked only to detect a resize; the scale factor depends on height alone.
            if (_lastScreenWidth != Screen.width || _lastScreenHeight != Screen.height)
            {
                _lastScreenWidth = Screen.width;
                _lastScreenHeight = Screen.height;
                // Example: a 1024-pixel-high screen against the 2048 design height gives a scale
                // factor of 0.5.
                _canvasScaler.scaleFactor = (float) _lastScreenHeight/designHeight;
            }
        }

        public bool IsRectTransformUnderMouse(RectTransform rectTransform)
        {
            // No camera is passed, which fits a screen-space overlay canvas.
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition);
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            canvas = null;

            base.Dispose();
        }
    }
}
