/*
 * Tracks an entity's hit points and sends every change to its HUD. Values below zero are stored as
 * 0. Setting the current value again does nothing, and so does any call after disposal.
 */
using GameVis.TR.UI;

namespace GameVis.TR.Components {
    public class HealthComponent : EntityComponent {
        public int health { get; private set; }

        private EntityHud _entityHud;

        public HealthComponent() {
        }

        protected override void Awake() {
            base.Awake();
            type = 3;
        }

        public void Init(int hitpoints, EntityHud entityHud) {
            _entityHud = entityHud;
            // Must run before any other SetHealth call, because SetHealth writes to the HUD.
            // Starting at 0 hitpoints matches the default health, so the HUD is not updated.
            SetHealth(hitpoints);
        }

        public void SetHealth(int newHealth) {
            if(isDisposed) {
                return;
            }
            // The check comes before clamping: with health at 0, SetHealth(-5) still passes and
            // sends 0 to the HUD again.
            if(health == newHealth) {
                return;
            }

            health = newHealth;

            if(health < 0) {
                health = 0;
            }

            _entityHud.SetHealth(health);
        }

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            _entityHud = null;
            base.Dispose();
        }
    }  
}
