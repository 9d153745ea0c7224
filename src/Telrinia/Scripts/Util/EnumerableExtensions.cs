/*
 * Extension helpers over sequences and UniRx streams: indexed iteration, dropping nulls, keeping
 * the first of equal elements, lookups that give null instead of failing, and k-element
 * combinations. The helpers share no state. IgnoreNull and IgnoreNullValue are lazy,
 * DistinctForIEquatable walks the whole source when called, and Combination copies the source only
 * once it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UniRx;

namespace Telrinia
{
    /// <summary>
    /// コレクションとストリームに対する共通の拡張メソッド。
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 各要素について、0 から始まる番号と要素を渡して action を実行します。
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<int, T> action)
        {
            // The index counts the elements already passed to action, starting at 0.
            var index = 0;
            foreach (var element in source)
            {
                action(index, element);
                index++;
            }
        }

        /// <summary>
        /// null の要素を除きます。
        /// </summary>
        public static IEnumerable<T> IgnoreNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(element => element != null);
        }

        /// <summary>
        /// null の値を流さないストリームにします。
        /// </summary>
        public static IObservable<T> IgnoreNull<T>(this IObservable<T> source) where T : class
        {
            return source.Where(element => element != null);
        }

        /// <summary>
        /// 値を持たない要素を除き、値そのものを列挙します。
        /// </summary>
        public static IEnumerable<T> IgnoreNullValue<T>(this IEnumerable<T?> source) where T : struct
        {
            return source
                .Where(element => element.HasValue)
                .Select(element => element.Value);
        }

        /// <summary>
        /// IEquatable の Equals で等しい要素を、最初に現れたものだけ残して除きます。
        /// </summary>
        public static IEnumerable<T> DistinctForIEquatable<T>(this IEnumerable<T> source) where T : IEquatable<T>
        {
            var distinct = new List<T>();
            foreach (var element in source)
            {
                // Equals is never called on null: a kept null matches only a null element. Each
                // element is compared with every kept one, so n distinct elements take about n²/2
                // comparisons.
                var exists = distinct.Any(kept =>
                    kept == null ? element == null : element != null && kept.Equals(element));
                if (!exists)
                {
                    distinct.Add(element);
                }
            }

            return distinct;
        }

        /// <summary>
        /// 条件に合う最初の要素を返します。見つからない場合は null を返します。
        /// </summary>
        [CanBeNull]
        public static T FindObjectOrNull<T>(this IEnumerable<T> source, Func<T, bool> predicate) where T : class
        {
            return source.FirstOrDefault(predicate);
        }

        /// <summary>
        /// キーに対応する値を返します。キーがない場合は null を返します。
        /// </summary>
        [CanBeNull]
        public static TValue GetObjectOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
            where TValue : class
        {
            TValue value;
            // A null key returns null instead of reaching TryGetValue, which throws
            // ArgumentNullException for a Dictionary.
            if (key != null && dictionary.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// 要素から k 個を選ぶすべての組み合わせを、元の並び順のまま列挙します。
        /// </summary>
        public static IEnumerable<List<T>> Combination<T>(this IEnumerable<T> source, int k)
        {
            var elements = source.ToList();
            // A k outside 0 to the element count yields nothing, while k = 0 yields one empty
            // list.
            if (k < 0 || k > elements.Count)
            {
                yield break;
            }

            // Indices 0 to k-1 are the first combination in source order.
            var indices = Enumerable.Range(0, k).ToArray();
            while (true)
            {
                // A new list every time, so a caller may keep or change it.
                yield return indices.Select(index => elements[index]).ToList();

                var position = k - 1;
                // Finds the rightmost index below its highest value, which is count - k +
                // position. For four elements and k = 2, after [0,3] the second index is at its
                // highest (3), the first moves to 1 and the second follows at 2, giving [1,2].
                while (position >= 0 && indices[position] == elements.Count - k + position)
                {
                    position--;
                }

                // Every index is at its highest, so the last combination has been yielded.
                if (position < 0)
                {
                    yield break;
                }

                indices[position]++;
                for (var next = position + 1; next < k; next++)
                {
                    // Indices to the right restart just after the advanced one, keeping them
                    // increasing.
                    indices[next] = indices[next - 1] + 1;
                }
            }
        }
    }
}
