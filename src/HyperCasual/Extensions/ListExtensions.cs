/*
 * List helpers for emptiness checks, removal by position and random order, all using
 * UnityEngine.Random for their random indices. Pop is the base for the first, last and random
 * variants, so each of them removes and returns one element. Shuffle changes the list in place,
 * while GetSortedClone leaves it as it is.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class ListExtensions
    {
        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static bool IsEmpty<T>(this List<T> list)
        {
            return list.Count == 0;
        }

        public static T GetLast<T>(this List<T> list)
        {
            // On an empty list the index is -1, and the indexer throws.
            return list[list.Count - 1];
        }

        /// <summary>
        /// Removes the item at index and returns it.
        /// </summary>
        public static T Pop<T>(this List<T> list, int index)
        {
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }

        public static T PopFirst<T>(this List<T> list)
        {
            return list.Pop(0);
        }

        public static T PopLast<T>(this List<T> list)
        {
            return list.Pop(list.Count - 1);
        }

        public static T PopRandom<T>(this List<T> list)
        {
            // The int overload excludes its upper bound, so the index lies between 0 and Count -
            // 1; on an empty list index 0 is out of range.
            return list.Pop(Random.Range(0, list.Count));
        }

        /// <summary>
        /// Shuffles in place (Fisher-Yates) and returns the same list.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j is drawn from 0 to i inclusive; for 3 items, i = 2 picks from 0..2, then i = 1
                // picks from 0..1.
                int j = Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
            return list;
        }

        /// <summary>
        /// A sorted copy; the list itself keeps its order.
        /// </summary>
        public static List<T> GetSortedClone<T>(this List<T> list)
        {
            var clone = new List<T>(list);
            clone.Sort();
            return clone;
        }
    }
}
