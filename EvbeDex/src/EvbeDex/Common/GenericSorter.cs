using System;
using System.Collections.Generic;

namespace EvbeDex.Common
{
    /// <summary>
    /// Gives the value of item that a GenericSorter compares on.
    /// </summary>
    public delegate TKey GenericSorterFunc<T, TKey>(T item);

    /// <summary>
    /// Compares items by a list of keys in turn: the second key decides only between items whose
    /// first keys are equal, and so on. Each key sorts in ascending order; null sorts first.
    /// </summary>
    public class GenericSorter<T> : IComparer<T>
    {
        private readonly GenericSorterFunc<T, IComparable>[] keys;

        public GenericSorter(params GenericSorterFunc<T, IComparable>[] keys)
        {
            this.keys = keys ?? new GenericSorterFunc<T, IComparable>[0];
        }

        public int Compare(T x, T y)
        {
            foreach (var key in keys)
            {
                IComparable a = key(x);
                IComparable b = key(y);
                int result;
                if (a == null)
                    result = b == null ? 0 : -1;
                else if (b == null)
                    result = 1;
                else
                    result = a.CompareTo(b);
                if (result != 0)
                    return result;
            }
            return 0;
        }
    }
}
