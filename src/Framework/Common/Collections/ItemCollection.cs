/*
 * Stores items in a dictionary under their own id, so the id is taken from the item and not passed
 * separately. Adding checks for duplicates, reading returns null when the id is missing, and
 * removing can be strict or lenient. Dispose empties the store once; later calls return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Common.Collections
{
    /// <summary>
    /// Items kept by their own id. GetItem returns null for an unknown id.
    /// </summary>
    public class ItemCollection<TKey, TItem> : IDisposable
        where TItem : class, IHaveID<TKey>
    {
        private readonly Dictionary<TKey, TItem> _items = new Dictionary<TKey, TItem>();

        public ItemCollection()
        {
        }

        public ItemCollection(string name)
        {
            // The name only labels the KeyNotFoundException message of a strict RemoveItem.
            this.name = name;
        }

        public string name { get; private set; }
        public bool isDisposed { get; private set; }

        public void AddItem(TItem item)
        {
            // Dictionary.Add throws on a duplicate id rather than replacing the item already
            // stored.
            _items.Add(item.id, item);
        }

        public TItem GetItem(TKey key)
        {
            TItem item;
            return _items.TryGetValue(key, out item) ? item : null;
        }

        public bool HaveItem(TKey key)
        {
            return _items.ContainsKey(key);
        }

        /// <summary>
        /// With mustExist an unknown key throws; otherwise it is ignored.
        /// </summary>
        public void RemoveItem(TKey key, bool mustExist = false)
        {
            // Remove returns false for a missing key, which throws only when mustExist is set.
            if (!_items.Remove(key) && mustExist)
            {
                throw new KeyNotFoundException(name + " " + key);
            }
        }

        public List<TKey> GetKeys()
        {
            // The keys are returned as a copy, so callers may remove items while looping over
            // them.
            return _items.Keys.ToList();
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            _items.Clear();
        }
    }
}
