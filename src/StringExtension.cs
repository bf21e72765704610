/*
 * String helpers to find all match positions, slice between two indexes, split on one character
 * and test several endings.
 */
using System.Collections.Generic;

namespace RalveZa {
    public static class StringExtension {
        public static int[] IndexesOf(this string source, string value) {
            List<int> indexes = new List<int>();

            // An empty value would match at the same index forever without advancing, so no
            // indexes are returned.
            if (string.IsNullOrEmpty(value)) {
                return indexes.ToArray();
            }

            int newStartIndex = 0;
            while ((newStartIndex = source.IndexOf(value, newStartIndex)) != -1) {
                indexes.Add(newStartIndex);
                // Jumping past each match keeps matches non-overlapping: "aaaa" searched for "aa"
                // gives 0 and 2, not 0, 1, 2.
                newStartIndex = newStartIndex + value.Length;
            }

            return indexes.ToArray();
        }

        public static string Slice(this string source, int startIndex, int endIndex) {
            // A negative end counts back from the length: "abcdef".Slice(1, -1) makes the end 5
            // and the length 4, giving "bcde".
            if (endIndex < 0) {
                endIndex = source.Length + endIndex;
            }

            int len = endIndex - startIndex;

            return source.Substring(startIndex, len);
        }

        public static string[] Split(this string source, char separator) {
            return source.Split(new char[] { separator });
        }

        public static bool EndsWith(this string source, string[] values) {
            foreach (var item in values) {
                if (source.EndsWith(item)) {
                    return true;
                } // of if
            } // of foreach

            return false; // If we got this far, none of the passed in values where found as the ending terms of the source
        }
    }
}
