using System;
using System.Collections.Generic;

namespace Framework.Common
{
    /// <summary>
    /// Holds objects that are disposed together, in the order they were added.
    /// </summary>
    public class MassDisposer : IDisposable
    {
        private readonly List<IDisposable> _objects = new List<IDisposable>();

        public void AddObject(IDisposable obj)
        {
            _objects.Add(obj);
        }

        public void Dispose()
        {
            var objects = _objects.ToArray();
            _objects.Clear();
            foreach (var obj in objects)
            {
                obj.Dispose();
            }
        }
    }
}
