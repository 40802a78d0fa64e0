// Stand-in for UniLinq (a LINQ-to-objects clone): the operators the game calls, handed on to System.Linq.
using System;
using System.Collections.Generic;
using Linq = System.Linq.Enumerable;

namespace UniLinq
{
    public static class Enumerable
    {
        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.Where(source, predicate); }
        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, int, bool> predicate) { return Linq.Where(source, predicate); }
        public static bool Any<T>(this IEnumerable<T> source) { return Linq.Any(source); }
        public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.Any(source, predicate); }
        public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.All(source, predicate); }
        public static int Count<T>(this IEnumerable<T> source) { return Linq.Count(source); }
        public static T First<T>(this IEnumerable<T> source) { return Linq.First(source); }
        public static T First<T>(this IEnumerable<T> source, Func<T, bool> predicate) { return Linq.First(source, predicate); }
        public static List<T> ToList<T>(this IEnumerable<T> source) { return Linq.ToList(source); }
        public static TAccumulate Aggregate<T, TAccumulate>(this IEnumerable<T> source, TAccumulate seed, Func<TAccumulate, T, TAccumulate> func) { return Linq.Aggregate(source, seed, func); }
        /// <summary>
        /// Hands back System.Linq's IOrderedEnumerable, where UniLinq has an IOrderedEnumerable
        /// type of its own.
        /// </summary>
        public static System.Linq.IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) { return Linq.OrderBy(source, keySelector); }
    }
}
