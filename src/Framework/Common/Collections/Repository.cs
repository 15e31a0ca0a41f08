using System;
using System.Collections.Generic;

namespace Framework.Common.Collections
{
    /// <summary>
    /// The collections that belong to one owner, disposed with it.
    /// </summary>
    public class Repository : IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();

        public bool isDisposed { get; private set; }

        public void AddItem(IDisposable item)
        {
            _items.Add(item);
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            foreach (var item in _items)
            {
                item.Dispose();
            }
            _items.Clear();
        }
    }
}
