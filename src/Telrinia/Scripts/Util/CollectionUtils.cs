/*
 * Checks any sequence for null or no elements; Any() pulls at most one element, so a lazy sequence
 * is started but not walked through.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Telrinia
{
    public static class CollectionUtils
    {
        /// <summary>
        /// コレクションが null か、要素が一つもない場合に true を返します。
        /// </summary>
        public static bool IsNullOrEmpty<T>([CanBeNull] IEnumerable<T> collection)
        {
            return collection == null || !collection.Any();
        }
    }
}
