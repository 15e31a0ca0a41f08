using System;

namespace Framework.Common
{
    /// <summary>
    /// A weak reference kept in a struct, so a field of this type works without being assigned
    /// first. Obj is null until Set, and again once the target has been collected.
    /// </summary>
    public struct WeakRef<T> where T : class
    {
        private WeakReference<T> _reference;

        public T Obj
        {
            get
            {
                T target;
                return _reference != null && _reference.TryGetTarget(out target) ? target : null;
            }
        }

        public void Set(T obj)
        {
            _reference = obj != null ? new WeakReference<T>(obj) : null;
        }
    }
}
