// Stand-in for the Unity engine's Camera, Canvas, CanvasGroup and RectTransformUtility. The
// camera is a plain perspective projection onto Screen's pixels (origin at the bottom left);
// nothing is rendered. Camera.main is the first active camera of the scene.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return PlayerLoop.rootObjects.Select(FindCamera).FirstOrDefault(c => c != null); }
        }

        private static Camera FindCamera(GameObject go)
        {
            if (!go.activeInHierarchy)
                return null;
            var camera = go.GetComponent<Camera>();
            if (camera != null && camera.enabled)
                return camera;
            return go.transform.children.Select(c => FindCamera(c.gameObject)).FirstOrDefault(c => c != null);
        }

        private float tanHalfFov
        {
            get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); }
        }

        private float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var x = (position.x / Screen.width * 2f - 1f) * tanHalfFov * aspect;
            var y = (position.y / Screen.height * 2f - 1f) * tanHalfFov;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        /// <summary>
        /// Screen pixels of a world point; z is its depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z <= 0f)
                return new Vector3(-1f, -1f, local.z);
            var x = (local.x / (local.z * tanHalfFov * aspect) + 1f) * 0.5f * Screen.width;
            var y = (local.y / (local.z * tanHalfFov) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        internal override void CopyFrom(Component original)
        {
            fieldOfView = ((Camera)original).fieldOfView;
        }
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// With blocksRaycasts or interactable false, no pointer reaches the objects below it.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// No layout is computed: a rect is sizeDelta pixels around its position.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            var position = rect.position;
            return Math.Abs(screenPoint.x - position.x) <= rect.sizeDelta.x * 0.5f
                && Math.Abs(screenPoint.y - position.y) <= rect.sizeDelta.y * 0.5f;
        }

        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint)
        {
            return camera.WorldToScreenPoint(worldPoint);
        }
    }
}
