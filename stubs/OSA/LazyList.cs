// Stand-in for the grid plug-in's LazyList (Optimized ScrollView Adapter): a list of a given
// count whose items are made by a function the first time they are read, then kept.
using System;
using System.Collections.Generic;

namespace frame8.ScrollRectItemsAdapter.Util
{
    public class LazyList<T>
    {
        private readonly Func<int, T> NewValueCreator;
        private readonly Dictionary<int, T> Made = new Dictionary<int, T>();

        public LazyList(Func<int, T> newValueCreator, int initialCount = 0)
        {
            NewValueCreator = newValueCreator;
            Count = initialCount;
        }

        public int Count { get; private set; }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException(nameof(index));
                if (!Made.TryGetValue(index, out var Value))
                    Made[index] = Value = NewValueCreator(index);
                return Value;
            }
        }

        /// <summary>Adds as many items, still unmade, at the end.</summary>
        public void Add(int count) => Count += count;
    }
}
