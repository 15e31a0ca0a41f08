using System;
using TMPro;
using UnityEngine.UI;

namespace ClientFramework.UI.Windows.Default
{
    /// <summary>
    /// A caption and a text while something is awaited. It closes when its owner disposes it;
    /// with onCancel it has a Cancel button (and Escape) that closes it and calls onCancel.
    /// </summary>
    public class WaitWindow : ModalWindow
    {
        private Button _cancelButton;
        private Action _onCancel;

        public static WaitWindow Create(string caption, string description, Action onCancel)
        {
            var window = Create<WaitWindow>("UI/Windows/WaitWindow");
            window.rectTransform.Find("Caption").GetComponent<TextMeshProUGUI>().text = caption;
            window.rectTransform.Find("Description").GetComponent<TextMeshProUGUI>().text = description;
            window._onCancel = onCancel;
            window._cancelButton.gameObject.SetActive(onCancel != null);
            return window;
        }

        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;
            _cancelButton = rectTransform.Find("CancelButton").GetComponent<Button>();
            _cancelButton.onClick.AddListener(OnNativeBackButton);
            return true;
        }

        public override void OnNativeBackButton()
        {
            var onCancel = _onCancel;
            if (onCancel == null) return;
            Dispose();
            onCancel();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            _cancelButton.onClick.RemoveListener(OnNativeBackButton);
            _onCancel = null;
            base.Dispose();
        }
    }
}
