/*
 * Lets a List act as a first-in-first-out queue. Enqueue appends, Peek returns the first item or
 * null when the list is empty, and Dequeue removes index 0 only when that item is not null.
 */
using System.Collections.Generic;

namespace Match3Engine.Utility
{
    public static class ListToQueueExtension
    {
        public static T Dequeue<T>(this List<T> list) where T : class
        {
            T result = list.Peek();
            if (result != null)
            {
                list.RemoveAt(0);
            }

            return result;
        }

        public static void Enqueue<T>(this List<T> list, T item) where T : class
        {
            list.Add(item);
        }

        public static T Peek<T>(this List<T> list) where T : class
        {
            return list.Count <= 0 ? null : list[0];
        }
    }
}
