using System;
using System.Collections.Generic;

namespace Framework.Common
{
    public static class RandomUtils
    {
        /// <summary>
        /// The one generator the game draws from; a test replaces it with a seeded one to make a
        /// run repeatable.
        /// </summary>
        public static Random SharedRandom = new Random();

        public static T RandomListElement<T>(IList<T> list)
        {
            return list[SharedRandom.Next(list.Count)];
        }
    }
}
