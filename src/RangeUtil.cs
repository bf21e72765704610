/*
 * Turns strings like "1,3,5-7" into a sequence of integers, expanding each range with the
 * inclusive integer overload; Logger uses it to fill its level lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace RalveZa
{
    public static class RangeUtil
    {
        /// <summary>
        /// Yields every integer from start to end inclusive, counting down when start is larger:
        /// (3, 1) yields 3, 2, 1, and (4, 4) yields only 4.
        /// </summary>
        public static IEnumerable<int> GetRange(int start, int end)
        {
            var dir = start > end ? -1 : 1;
            int i = start;
            while (true) {
                yield return i;
                if (i == end) break;
                i += dir;
            }
        }

        public static IEnumerable<int> GetRange(string numbers)
        {
            var items = numbers.Split(new char[]{','});
            Regex rangeMatcher = new Regex(@"(-?\d+)-(-?\d+)");
            foreach (var item in items)
            {
                if(string.IsNullOrEmpty(item))
                    continue;

                int value;
                // Plain numbers, including negative ones like "-5", are tried first, so only the
                // remaining items reach the range pattern.
                if(int.TryParse(item, out value))
                {
                    yield return value;
                    continue;
                }

                // Either bound may be negative: "-3--1" yields -3, -2, -1.
                if(rangeMatcher.IsMatch(item))
                {
                    var mtch = rangeMatcher.Match(item);
                    foreach(var v in GetRange(int.Parse(mtch.Groups[1].Value), int.Parse(mtch.Groups[2].Value)))
                        yield return v;
                    continue;
                }
                // Because the method is lazy, this throws during enumeration, after earlier items
                // have already been yielded.
                throw new InvalidCastException(String.Format("Unable to cast \"{0}\" to an int", item));
            }
            yield break;
        }
    }
}
