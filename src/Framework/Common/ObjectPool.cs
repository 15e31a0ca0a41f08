using System;
using System.Collections.Generic;

namespace Framework.Common
{
    /// <summary>
    /// Reuses released objects: Take gives a released one, or a new one from create, and Release
    /// hands one back after onRelease.
    /// </summary>
    public class ObjectPool<T>
    {
        private readonly Stack<T> _released = new Stack<T>();
        private readonly Func<T> _create;
        private readonly Action<T> _onRelease;

        public ObjectPool(Func<T> create, Action<T> onRelease = null)
        {
            _create = create;
            _onRelease = onRelease;
        }

        public T Take()
        {
            return _released.Count > 0 ? _released.Pop() : _create();
        }

        public void Release(T obj)
        {
            if (_onRelease != null)
            {
                _onRelease(obj);
            }
            _released.Push(obj);
        }
    }
}
