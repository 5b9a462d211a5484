// Stand-in for the framework's collection helpers (ListUtils, ArrayUtils, EnumerableUtils, DictionaryUtils).
// A null list, array or enumerable counts as empty.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ace
{
    public static class ListUtils
    {
        public static bool IsNullOrEmpty(ICollection list)
        {
            return GetCount(list) == 0;
        }

        public static int GetCount(ICollection list)
        {
            return list == null ? 0 : list.Count;
        }

        /// <summary>
        /// Copies the list into a new array of the list's element type.
        /// </summary>
        public static T[] CastToArray<T>(List<T> list)
        {
            return list == null ? new T[0] : list.ToArray();
        }
    }

    public static class ArrayUtils
    {
        public static int GetLength(Array array)
        {
            return array == null ? 0 : array.Length;
        }
    }

    public static class EnumerableUtils
    {
        /// <summary>
        /// Copies the strings into a new array, so that the source may change afterwards.
        /// </summary>
        public static string[] CastEnumerableOfStringToArray(IEnumerable<string> enumerable)
        {
            return enumerable == null ? new string[0] : new List<string>(enumerable).ToArray();
        }
    }

    public static class DictionaryUtils
    {
        /// <summary>
        /// A new dictionary with the same keys and the same value objects.
        /// </summary>
        public static Dictionary<TKey, TValue> ShallowClone<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
        {
            return new Dictionary<TKey, TValue>(dictionary);
        }
    }
}
