/*
 * Plain data record holding an effect id, a tick, a lifetime, and shake power and time.
 */
using Games.TR.Data;
using UnityEngine;

namespace GameVis.TR
{
    public class TextEffectDescription
    {
        public string effectId;
        public int tick;
        public float lifetime;
        public float shakePower;
        public float shakeTime;
    }
}
