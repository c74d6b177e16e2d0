/*
 * Generic key-value map contract where Get and Remove return Maybe values, so an absent key can be
 * reported as an empty result rather than null.
 */
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Collections
{
    public interface Map<K, V>
    {
        bool IsEmpty();

        bool ContainsKey(K key);

        Maybe<V> Get(K key);

        void Put(K key, V value);

        V this[K key] { get; set; }

        Maybe<V> Remove(K key);

        int Size();

        IEnumerable<K> Keys { get; }
    }
}
