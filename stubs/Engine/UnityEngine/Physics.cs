// Stand-in for the Unity engine's physics queries, renderers and primitives: a Collider is the box
// of its transform (a unit cube scaled by the object's scale, flat for a Quad or Plane), and
// Physics.Raycast finds the nearest one on the mask's layers. Renderers draw nothing.
using System;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }

    public class Collider : Component
    {
        public PrimitiveType shape = PrimitiveType.Cube;

        internal bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            var flat = shape == PrimitiveType.Quad || shape == PrimitiveType.Plane;
            // Every shape is hit as a box, so a Sphere, Capsule or Cylinder is tested as its
            // scaled cube, unlike the engine's rounded colliders.
            var half = Vector3.Scale(transform.lossyScale, flat ? new Vector3(0.5f, 0f, 0.5f) : Vector3.one * 0.5f);
            if (shape == PrimitiveType.Plane)
                half = half * 10f;
            var local = Quaternion.Inverse(transform.rotation);
            var origin = local * (ray.origin - transform.position);
            var direction = local * ray.direction;
            float near = float.MinValue, far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                var o = axis == 0 ? origin.x : (axis == 1 ? origin.y : origin.z);
                var d = axis == 0 ? direction.x : (axis == 1 ? direction.y : direction.z);
                var h = axis == 0 ? half.x : (axis == 1 ? half.y : half.z);
                if (Math.Abs(d) < 1e-6f)
                {
                    if (Math.Abs(o) > h + 1e-4f)
                        return false;
                    continue;
                }
                var t1 = (-h - o) / d;
                var t2 = (h - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0f)
                return false;
            // An origin inside the box gives a near value below zero and a hit at distance 0. The
            // engine's Raycast does not detect a collider that the ray starts inside.
            distance = Math.Max(near, 0f);
            return true;
        }

        internal override void CopyFrom(Component original)
        {
            shape = ((Collider)original).shape;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var best = maxDistance;
            var found = false;
            foreach (var root in PlayerLoop.rootObjects)
                found |= Raycast(root, ray, layerMask, ref best, ref hitInfo);
            return found;
        }

        private static bool Raycast(GameObject go, Ray ray, int layerMask, ref float best, ref RaycastHit hitInfo)
        {
            if (!go.activeInHierarchy)
                return false;
            var found = false;
            var collider = go.GetComponent<Collider>();
            float distance;
            if (collider != null && (layerMask & (1 << go.layer)) != 0 && collider.Intersect(ray, out distance) && distance <= best)
            {
                best = distance;
                hitInfo = new RaycastHit { point = ray.GetPoint(distance), collider = collider };
                found = true;
            }
            foreach (var child in go.transform.children.ToArray())
                found |= Raycast(child.gameObject, ray, layerMask, ref best, ref hitInfo);
            return found;
        }
    }

    public class Renderer : Component
    {
        public Material material;

        internal override void CopyFrom(Component original)
        {
            material = ((Renderer)original).material;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
