/*
 * Picks random elements from collections by drawing an index in [0, count) from
 * MathHelper.GetRandom or from a supplied withRandom function, whose upper bound is exclusive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Seagulls.Generic
{
    public static class ExtensionMethods
    {
        public static T PickOne<T>(this ICollection<T> collection) 
        {
            // On an empty collection, First throws InvalidOperationException.
            return collection.Skip(MathHelper.GetRandom(0, collection.Count)).First();              
        }
        
        public static T PickOne<T>(this IEnumerable<T> collection, Func<int, int, int> withRandom)
        {
            // withRandom receives 0 and the length and must return an index below the length;
            // otherwise the indexing throws.
            var enumerableCollection = collection.ToArray();
            return enumerableCollection[withRandom(0, enumerableCollection.Length)];
        }
        
        public static T PickOne<T>(this IEnumerable<T> collection) 
        {
            var enumerableCollection = collection.ToArray();
            return enumerableCollection[MathHelper.GetRandom(0, enumerableCollection.Length)];
        }
        
        public static T PickOneExcluding<T>(this IEnumerable<T> collection, T exclude) 
        {
            // Items equal to exclude under object.Equals are removed; if every item matches, the
            // filtered array is empty and the pick throws IndexOutOfRangeException.
            var enumerableCollection = collection.Where(x => !Equals(x, exclude)).ToArray();
            // When exclude is null, nothing is excluded.
            return exclude == null ? collection.PickOne() : enumerableCollection[MathHelper.GetRandom(0, enumerableCollection.Length)];
        }
        
        public static T PickOneExcluding<T>(this IEnumerable<T> collection, T exclude, Func<int, int, int> withRandom) 
        {
            var enumerableCollection = collection.Where(x => !Equals(x, exclude)).ToArray();
            return exclude == null ? collection.PickOne(withRandom) : enumerableCollection[withRandom(0, enumerableCollection.Length)];
        }
    }
}
