/*
 * Counts time down by each frame's delta and disposes itself once time reaches zero; a starting
 * time of zero or less disposes on the first Update.
 */
using ClientFramework;
using UnityEngine;

namespace GameVis.TR {     
    public class DelayedDestroy : PumpBehaviour {
        public float time;

        public DelayedDestroy() {
        }

        protected override void Update() {
            time -= Time.deltaTime;
            if(time <= 0) {
                Dispose();
            }
        }
    }
}
