/*
 * Splits a sequence lazily into lists of batchSize items. A new list starts after each full one,
 * so batches already yielded are not altered. The last batch may be shorter: 7 items in batches of
 * 3 give 3, 3 and 1.
 */
using System.Collections.Generic;

namespace ALTEVEL.Common.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> collection, int batchSize)
        {
            var batch = new List<T>(batchSize);
            foreach (var item in collection)
            {
                batch.Add(item);
                if (batch.Count == batchSize)
                {
                    yield return batch;
                    batch = new List<T>(batchSize);
                }
            }

            if (batch.Count > 0)
            {
                yield return batch;
            }
        }
    }
}
