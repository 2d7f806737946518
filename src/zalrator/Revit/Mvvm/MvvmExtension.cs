using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace zalrator.Revit.Mvvm
{
    /// <summary>
    /// MvvmExtension
    /// </summary>
    public static class MvvmExtension
    {
        /// <summary>
        /// Sort
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="comparison"></param>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            // Sorts a copy, then moves items in the existing collection, so bindings keep the same
            // instance and receive Move notifications.
            var sortableList = new List<T>(collection);
            // List.Sort is not stable, so items that compare equal may swap places; the OrderBy
            // variants keep their current order.
            sortableList.Sort(comparison);

            ApplySort(collection, sortableList);
        }

        /// <summary>
        /// OrderBy
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="collection"></param>
        /// <param name="keySelector"></param>
        public static void OrderBy<TSource, TKey>(this ObservableCollection<TSource> collection, Func<TSource, TKey> keySelector)
        {
            var sortableList = new List<TSource>(collection);
            // OrderBy is stable, so items with equal keys keep their current relative order.
            sortableList = sortableList.OrderBy(keySelector).ToList();

            ApplySort(collection, sortableList);
        }

        /// <summary>
        /// OrderByDescending
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="collection"></param>
        /// <param name="keySelector"></param>
        public static void OrderByDescending<TSource, TKey>(this ObservableCollection<TSource> collection, Func<TSource, TKey> keySelector)
        {
            var sortableList = new List<TSource>(collection);
            sortableList = sortableList.OrderByDescending(keySelector).ToList();

            ApplySort(collection, sortableList);
        }

        /// <summary>
        /// ApplySort
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="sortableList"></param>
        private static void ApplySort<T>(this ObservableCollection<T> collection, List<T> sortableList)
        {
            // After step i, positions 0 to i hold the sorted prefix, so each later item is looked
            // for past it, not at an equal item already placed.
            for (var i = 0; i < sortableList.Count; i++)
            {
                // Each item gets one Move call, even if already in place; the copy and IndexOf
                // inside the loop make this quadratic in count.
                collection.Move(Array.IndexOf(collection.ToArray(), sortableList[i], i), i);
            }
        }
    }
}
