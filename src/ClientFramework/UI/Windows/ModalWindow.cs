namespace ClientFramework.UI.Windows
{
    /// <summary>
    /// A window over the screens; while it is open only the top window takes the pointer. Created
    /// with Create&lt;T&gt;(path), it opens when initialized and closes when disposed.
    /// </summary>
    public class ModalWindow : UIElement
    {
        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;
            ModalWindowsManager.instance.Add(this);
            return true;
        }

        /// <summary>
        /// Escape (the Android back button) while this is the top window: it closes.
        /// </summary>
        public virtual void OnNativeBackButton()
        {
            Dispose();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            base.Dispose();
            ModalWindowsManager.instance.Remove(this);
        }
    }
}
