// Stand-in for the Unity engine's Transform and RectTransform: the object tree (parent,
// children, Find by a slash path), local and world position, rotation and scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// With worldPositionStays the object keeps its place in the world; otherwise it keeps its
        /// local values under the new parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            var wasActive = gameObject.activeInHierarchy;

            if (_parent != null)
                _parent.children.Remove(this);
            else if (!gameObject.isAsset)
                PlayerLoop.roots.Remove(gameObject);

            _parent = newParent;
            if (_parent != null)
                _parent.children.Add(this);
            else if (!gameObject.isAsset)
                PlayerLoop.roots.Add(gameObject);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }

            if (wasActive != gameObject.activeInHierarchy)
                PlayerLoop.OnActiveChanged(gameObject, !wasActive);
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                var scale = _parent.lossyScale;
                var local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>
        /// The descendant at a path of child names such as "Chests/ChargeTime", active or not; null
        /// when a name is missing.
        /// </summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var childName in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => !c.gameObject.isDestroyed && c.gameObject.name == childName);
                if (current == null)
                    return null;
            }
            return current;
        }

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 0f)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        /// <summary>
        /// Takes the place of another transform of the same object in the tree.
        /// </summary>
        internal void TakeOver(Transform old)
        {
            _parent = old._parent;
            if (_parent != null)
                _parent.children[_parent.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var child in children)
                child._parent = this;
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
        }
    }

    /// <summary>
    /// The transform of a UI object; no layout is computed.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}
