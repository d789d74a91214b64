// Stand-in for the Soomla Traceback SDK's serializable dictionary base (UnityEngine.Soomla.Traceback.UnityDictionary<K,V>);
// the game's one-argument UnityDictionary<V> and ObjectDictionary build on it.
using System.Collections.Generic;

namespace UnityEngine.Soomla.Traceback
{
    public abstract class UnityDictionary<K, V>
    {
        protected abstract List<UnityKeyValuePair<K, V>> KeyValuePairs { get; set; }

        protected abstract void SetKeyValuePair(K k, V v);

        public V this[K key]
        {
            get
            {
                V value;
                if (!TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException(key.ToString());
                }
                return value;
            }
            set { SetKeyValuePair(key, value); }
        }

        public bool TryGetValue(K key, out V value)
        {
            foreach (var pair in KeyValuePairs)
            {
                if (EqualityComparer<K>.Default.Equals(pair.Key, key))
                {
                    value = pair.Value;
                    return true;
                }
            }
            value = default(V);
            return false;
        }
    }
}
