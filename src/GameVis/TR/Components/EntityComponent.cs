/*
 * Shared base for entity components. It sets the _dontDestroyOnDispose flag before PumpBehaviour's
 * Awake runs, and then defers to the base initialization. Subclasses call this Awake and then set
 * their own type code.
 */
using ClientFramework;

namespace GameVis.TR.Components {
    public class EntityComponent : PumpBehaviour {
        public EntityComponent() {         
        }

        public byte type { get; protected set; }

        protected override void Awake() {
            _dontDestroyOnDispose = true;
            base.Awake();
        }

        protected override bool Initialize() {
            if(!base.Initialize()) {
                return false;
            }

            return true;
        }
    }
}
