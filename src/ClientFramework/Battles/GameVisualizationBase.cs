/*
 * Base for battle visualizations, which expose a screen and an event messenger; Battle listens on
 * that messenger for BATTLE_FINISHED.
 */
using ClientFramework.Server;
using ClientFramework.UI.Screens;
using Framework.Common;

namespace ClientFramework.Battles
{
    public abstract class GameVisualizationBase:PumpBehaviour
    {
        public EventMessenger eventMessenger { get; private set; }

        public abstract ScreenUIElement screen { get; }

        protected override void Awake()
        {
            base.Awake();
            // Created in Awake, so it exists only once the component has been added.
            eventMessenger = new EventMessenger();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            // The messenger is disposed after base disposal.
            base.Dispose();
            if (eventMessenger != null)
            {
                eventMessenger.Dispose();
                eventMessenger = null;
            }
        }
    }
}
