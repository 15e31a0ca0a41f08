// Stand-in for the Unity engine's GameObject: a named object with a Transform, components added
// with AddComponent (Awake and OnEnable run inside it when the object is active) and found with
// GetComponent, and SetActive with activeSelf and activeInHierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        internal GameObject(string name, bool isAsset, bool useRectTransform)
        {
            this.name = name;
            this.isAsset = isAsset;
            var t = useRectTransform ? new RectTransform() : new Transform();
            t.gameObject = this;
            _components.Add(t);
            if (!isAsset)
                PlayerLoop.roots.Add(this);
        }

        /// <summary>
        /// A prefab loaded by Resources: it is not in the scene and its scripts do not run.
        /// </summary>
        internal bool isAsset { get; private set; }

        /// <summary>
        /// Kept when Application.LoadLevel ends the other objects (DontDestroyOnLoad).
        /// </summary>
        internal bool keepOnLoad;

        public int layer;

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !isAsset && !isDestroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal IEnumerable<Component> components
        {
            get { return _components; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;

            var wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy)
                PlayerLoop.OnActiveChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = AddComponentSilently(type);
            if (activeInHierarchy)
                PlayerLoop.Awaken(component);
            return component;
        }

        /// <summary>
        /// Adds the component without running its scripts, as a prefab or a clone being built.
        /// </summary>
        internal Component AddComponentSilently(Type type)
        {
            if (type == typeof(Transform))
                return transform;
            if (type == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(type) || type == typeof(Button) || type == typeof(Canvas))
                UseRectTransform();
            if (type == typeof(RectTransform))
                return transform;

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        private void UseRectTransform()
        {
            if (transform is RectTransform)
                return;
            var rect = new RectTransform();
            rect.gameObject = this;
            rect.TakeOver(transform);
            _components[0] = rect;
        }

        internal void RemoveComponent(Component component)
        {
            _components.Remove(component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return _components.FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));
        }

        public T GetComponentInParent<T>()
        {
            // Unlike the engine, whose GetComponentInParent returns only components on active
            // objects, this walk up the parents also returns components of inactive objects.
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.gameObject.GetComponent(typeof(T));
                if (component != null)
                    return (T)(object)component;
            }
            return default(T);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            // The engine gives a primitive a MeshFilter and a collider of the matching class, such
            // as a BoxCollider for a Cube or a SphereCollider for a Sphere. This stub adds only a
            // MeshRenderer and a base Collider whose shape records the type.
            go.AddComponent<Collider>().shape = type;
            return go;
        }

        /// <summary>
        /// A copy of this object's tree, named "...(Clone)", with new components of the same
        /// types; prepare places the copy's root before its scripts wake.
        /// </summary>
        internal GameObject Clone(Action<Transform> prepare)
        {
            var clone = CloneTree(null);
            clone.name = name + "(Clone)";
            if (prepare != null)
                prepare(clone.transform);
            if (clone.activeInHierarchy)
                PlayerLoop.OnActiveChanged(clone, true);
            return clone;
        }

        private GameObject CloneTree(Transform parent)
        {
            var clone = new GameObject(name, false, transform is RectTransform);
            clone._activeSelf = _activeSelf;
            clone.layer = layer;
            if (parent != null)
                clone.transform.SetParent(parent, false);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (var component in _components.Skip(1))
            {
                // Only engine components that override CopyFrom keep their values. A script is a
                // fresh instance with just its field initializers, unlike the engine, which copies
                // a script's serialized fields into the clone.
                clone.AddComponentSilently(component.GetType()).CopyFrom(component);
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CloneTree(clone.transform);
            }
            return clone;
        }
    }
}
