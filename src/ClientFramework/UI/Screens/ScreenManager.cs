namespace ClientFramework.UI.Screens
{
    /// <summary>
    /// Shows one screen at a time: going to a screen hides the current one and shows the new one,
    /// so its OnEnable runs each time.
    /// </summary>
    public class ScreenManager
    {
        private static ScreenManager _instance;

        public static ScreenManager instance
        {
            get
            {
                if (_instance == null) _instance = new ScreenManager();
                return _instance;
            }
        }

        public ScreenUIElement currentScreen { get; private set; }

        public void GotoScreen(ScreenUIElement screen)
        {
            if (currentScreen == screen) return;
            if (currentScreen != null) currentScreen.gameObject.SetActive(false);
            currentScreen = screen;
            if (screen != null) screen.gameObject.SetActive(true);
        }
    }
}
