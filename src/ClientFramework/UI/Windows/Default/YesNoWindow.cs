/*
 * Asks a yes-or-no question. Create<T> runs Initialize, which wires Yes to OnYesButtonClick and
 * wires No to the same handler as Escape. Create then sets the caption, the description, the
 * button labels and both callbacks. Either answer disposes the window first and then calls its own
 * callback, if one was given.
 */
using System;
using TMPro;
using UnityEngine.UI;

namespace ClientFramework.UI.Windows.Default
{
    /// <summary>
    /// A question with Yes and No buttons; either one closes the window and then calls its action.
    /// Escape answers No.
    /// </summary>
    public class YesNoWindow : ModalWindow
    {
        private Button _yesButton;
        private Button _noButton;
        private Action _onYes;
        private Action _onNo;

        public static YesNoWindow Create(string caption, string description, Action onYes = null, Action onNo = null, string yesText = null, string noText = null)
        {
            var window = Create<YesNoWindow>("UI/Windows/YesNoWindow");
            window.rectTransform.Find("Caption").GetComponent<TextMeshProUGUI>().text = caption;
            window.rectTransform.Find("Description").GetComponent<TextMeshProUGUI>().text = description;
            // A null label falls back to the English word, so callers pass text only to override
            // it.
            window.rectTransform.Find("YesButton/Text").GetComponent<TextMeshProUGUI>().text = yesText ?? "Yes";
            window.rectTransform.Find("NoButton/Text").GetComponent<TextMeshProUGUI>().text = noText ?? "No";
            // Both callbacks may stay null, and then either button just closes the window.
            window._onYes = onYes;
            window._onNo = onNo;
            return window;
        }

        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;
            _yesButton = rectTransform.Find("YesButton").GetComponent<Button>();
            // Yes has its own handler, while No shares OnNativeBackButton, so Escape and No always
            // behave alike.
            _yesButton.onClick.AddListener(OnYesButtonClick);
            _noButton = rectTransform.Find("NoButton").GetComponent<Button>();
            _noButton.onClick.AddListener(OnNativeBackButton);
            return true;
        }

        private void OnYesButtonClick()
        {
            // The callback is copied first because Dispose sets _onYes to null; the callback then
            // runs once the window is off the stack.
            var onYes = _onYes;
            Dispose();
            if (onYes != null) onYes();
        }

        public override void OnNativeBackButton()
        {
            var onNo = _onNo;
            Dispose();
            if (onNo != null) onNo();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            // Both listeners are removed before base.Dispose, so no click can reach a window that
            // has already been disposed.
            _yesButton.onClick.RemoveListener(OnYesButtonClick);
            _noButton.onClick.RemoveListener(OnNativeBackButton);
            _onYes = null;
            _onNo = null;
            base.Dispose();
        }
    }
}
