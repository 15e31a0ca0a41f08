/*
 * Moves an object along an arc from one point to another over a fixed time, scaling it between two
 * sizes, and disposes it when the time is up. The position is a straight lerp plus a sine hump
 * that peaks at maxHeight halfway. For example, with time 2 and maxHeight 3, at 1 second the
 * object is at the midpoint raised by 3.
 */
using ClientFramework;
using UnityEngine;

namespace GameVis.TR
{
    public class Projectile : PumpBehaviour
    {
        Vector3 _from;
        Vector3 _to;
        float _fromScale;
        float _toScale;

        float _maxHeight;

        float _time;
        float _maxTime;

        public Projectile()
        {
        }

        public void Initialize(Vector3 from, Vector3 to, float time, float maxHeight,  float fromScale, float toScale)
        {
            if (!Initialize())
                return;

            _from = from;
            _to = to;

            _fromScale = fromScale;
            _toScale = toScale;

            _maxHeight = maxHeight;

            _time = 0f;
            _maxTime = time;

            transform.position = _from;
        }

        protected override void Update()
        {
            _time += Time.deltaTime;
            if (_time >= _maxTime)
            {
                Dispose();
                return;
            }

            transform.position = Vector3.Lerp(_from, _to, _time/ _maxTime) + new Vector3(0f, _maxHeight * Mathf.Sin(_time* Mathf.PI/_maxTime), 0f);
            transform.localScale = Vector3.one * Mathf.Lerp(_fromScale, _toScale, _time / _maxTime);
        }
    }
}
