/*
 * Equality comparer for sequences: each side is ordered with a caller-supplied function, then
 * elements are compared pairwise with a caller-supplied predicate. The hash comes from an optional
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALTEVEL.Common.Comparers
{
    public class EnumerableComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        private readonly Func<IEnumerable<T>, IEnumerable<T>> _sortFunc;
        private readonly Func<T, T, bool> _valueCompareFunc;
        private readonly Func<IEnumerable<T>, int> _hashFunc;

        public EnumerableComparer(
            Func<IEnumerable<T>, IEnumerable<T>> sortFunc,
            Func<T, T, bool> valueCompareFunc,
            Func<IEnumerable<T>, int> hashFunc = null)
        {
            _sortFunc = sortFunc;
            _valueCompareFunc = valueCompareFunc;
            _hashFunc = hashFunc;
        }

        public bool Equals(IEnumerable<T> x, IEnumerable<T> y)
        {
            // Two nulls are equal; a single null is unequal.
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Both sides are sorted and materialized, so when sortFunc sorts, order does not
            // matter: {3,1} and {1,3} both become {1,3} and match.
            var xValues = _sortFunc(x).ToList();
            var yValues = _sortFunc(y).ToList();

            // Sequences of different length fail before any element is compared.
            if (xValues.Count != yValues.Count)
            {
                return false;
            }

            for (var index = 0; index < xValues.Count; index++)
            {
                var xValue = xValues[index];
                var yValue = yValues[index];

                if (!_valueCompareFunc(xValue, yValue))
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHashCode(IEnumerable<T> obj)
        {
            // Without hashFunc this uses the sequence object's own GetHashCode, so hashed lookups
            // that must match equal contents need hashFunc.
            return _hashFunc != null ? _hashFunc(obj) : obj.GetHashCode();
        }
    }
}
