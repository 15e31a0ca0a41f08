// Stand-in for the Unity engine's UnityEngine.Object: names, Instantiate, Destroy and
// DontDestroyOnLoad, and the engine's rule that a destroyed object compares equal to null.

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Set once Destroy has been carried out; from then on the object equals null.
        /// </summary>
        internal bool isDestroyed;

        public static void Destroy(Object obj)
        {
            if (obj != null)
                PlayerLoop.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            var go = original as GameObject;
            if (go != null)
                return go.Clone(null);
            var component = (Component)original;
            return component.gameObject.Clone(null).GetComponent(component.GetType());
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The cast throws for a component, whereas the engine's overload also clones a
            // component's object and returns the copy of that component.
            var go = (GameObject)original;
            var clone = go.Clone(t =>
            {
                t.localPosition = position;
                t.localRotation = rotation;
            });
            return clone;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && this == null);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // The engine writes the full type name, as in "Cube (UnityEngine.GameObject)"; this
            // stub writes only the short name.
            return name + " (" + GetType().Name + ")";
        }
    }
}
