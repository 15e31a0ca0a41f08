namespace ClientFramework.UI.Screens
{
    /// <summary>
    /// A full screen; it stays hidden until ScreenManager goes to it.
    /// </summary>
    public class ScreenUIElement : UIElement
    {
        protected override bool Initialize()
        {
            if (!base.Initialize()) return false;
            if (ScreenManager.instance.currentScreen != this) gameObject.SetActive(false);
            return true;
        }

        /// <summary>
        /// Escape (the Android back button) while this screen is current and no window is open.
        /// </summary>
        public virtual void OnNativeBackButton()
        {
        }
    }
}
