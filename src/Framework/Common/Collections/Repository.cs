using System;

namespace Framework.Common.Collections
{
    /// <summary>
    /// The collections that belong to one owner, disposed with it.
    /// </summary>
    public class Repository : MassDisposer
    {
        public void AddItem(IDisposable item)
        {
            AddObject(item);
        }
    }
}
