/*
 * Shows a one-button message. Create<T> runs the parameterless Initialize, which finds the OK
 * button and routes its clicks through the same close path as Escape. Create then fills in the
 * texts and stores the callback.
 */
using System;
using TMPro;
using UnityEngine.UI;

namespace ClientFramework.UI.Windows.Default
{
    /// <summary>
    /// A caption and a text with an OK button, which closes the window and then calls onOk.
    /// </summary>
    public class MessageWindow : ModalWindow
    {
        private Button _okButton;
        private Action _onOk;

        public static MessageWindow Create(string caption, string description, Action onOk)
        {
            var window = Create<MessageWindow>("UI/Windows/MessageWindow");
            window.rectTransform.Find("Caption").GetComponent<TextMeshProUGUI>().text = caption;
            window.rectTransform.Find("Description").GetComponent<TextMeshProUGUI>().text = description;
            // The callback is stored after Create<T> has already run Initialize, so the button is
            // wired before onOk exists.
            window._onOk = onOk;
            return window;
        }

        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;
            _okButton = rectTransform.Find("OkButton").GetComponent<Button>();
            _okButton.onClick.AddListener(OnNativeBackButton);
            return true;
        }

        public override void OnNativeBackButton()
        {
            // The callback is copied before Dispose clears _onOk. It still runs, but only after
            // the window has left the window stack.
            var onOk = _onOk;
            Dispose();
            if (onOk != null) onOk();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            // The listener is unhooked here, so a click that comes late can't run the close path a
            // second time.
            _okButton.onClick.RemoveListener(OnNativeBackButton);
            _onOk = null;
            base.Dispose();
        }
    }
}
