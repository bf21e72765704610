/*
 * List helpers that treat the end of an IList as a stack top, plus an in-place shuffle.
 */
using System.Collections.Generic;

namespace RalveZa {
    public static class ListExtension{
        /// <summary>
        /// Reads the last slot, so the list must not be empty.
        /// </summary>
        public static T Pop<T>(this IList<T> list) {
            T item = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return item;
        }

        public static void Push<T>(this IList<T> list,T item) {
            list.Add(item);
        }
		
		// Implementing Fisher-Yates shuffle
		public static void Shuffle<T>(this IList<T> list) {

			int n = list.Count;
			while (n > 1) {
				n--;
				// k runs from 0 to n inclusive, so an item may keep its place.
				int k = ThreadSafe.Random.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
		}
    }
}
