/*
 * Wraps the Camera on its own GameObject so callers can place it, set its field of view and shake
 * it via iTween.
 */
using Framework.Common;
using UnityEngine;

namespace ClientFramework.App
{
    public class CameraController : PumpBehaviour
    {
        public Camera camera { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            _dontDestroyOnDispose = true;

            camera = GetComponent<Camera>();
        }

        public void Setup(Vector3 pos, Quaternion rotation, float fov)
        {
            // Does nothing when the GameObject has no Camera component.
            if (camera == null) return;
            camera.transform.position = pos;
            camera.transform.rotation = rotation;
            camera.fieldOfView = fov;
        }

		public void Shake(float shakePower = 0.5f, float shakeTime = 0.5f)
		{
			// Shakes the whole GameObject by shakePower on every axis for shakeTime seconds.
			iTween.ShakePosition(gameObject, Vector3.one *shakePower, shakeTime);
		}

        protected override void Update()
        {
	        // Releasing the space key triggers a default shake before the base update runs.
	        if (Input.GetKeyUp(KeyCode.Space))
	        {
		        Shake();
	        }
            base.Update();
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            camera = null;

            base.Dispose();
        }
    }
}
