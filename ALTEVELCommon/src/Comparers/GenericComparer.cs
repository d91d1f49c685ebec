/*
 * Equality comparer whose equality test and optional hash come from delegates passed in at
 * construction.
 */
using System;
using System.Collections.Generic;

namespace ALTEVEL.Common.Comparers
{
    public class GenericComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _compareFunc;
        private readonly bool _checkForNulls;
        private readonly Func<T, int> _hashFunc;

        public GenericComparer(Func<T, T, bool> compareFunc, bool checkForNulls = true, Func<T, int> hashFunc = null)
        {
            _compareFunc = compareFunc;
            _checkForNulls = checkForNulls;
            _hashFunc = hashFunc;
        }

        public bool Equals(T x, T y)
        {
            // With null checking on, a null argument ends the comparison: the result is equal only
            // if both are null, and compareFunc never sees null.
            if (_checkForNulls && ((x == null) || (y == null)))
            {
                return (x == null && y == null);
            }

            return _compareFunc(x, y);
        }

        public int GetHashCode(T obj)
        {
            // Uses the object's own GetHashCode when no hashFunc is given.
            return _hashFunc != null ? _hashFunc(obj) : obj.GetHashCode();
        }
    }
}
