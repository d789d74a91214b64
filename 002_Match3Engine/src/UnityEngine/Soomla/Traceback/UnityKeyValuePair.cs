/*
 * Mutable key/value pair. Key and Value are virtual so subclasses can redirect where each is
 * stored. The parameterless constructor sets both to their defaults.
 */
namespace UnityEngine.Soomla.Traceback {
	public class UnityKeyValuePair<K, V> {

		public UnityKeyValuePair() {
			Key = default(K);
			Value = default(V);
		}

		/// <summary>
		/// Assignments go through the virtual properties, so a subclass override receives these
		/// values during construction.
		/// </summary>
		public UnityKeyValuePair(K key, V value) {
			Key = key;
			Value = value;
		}

		public virtual K Key {
            get;
            set;
        }
        public virtual V Value {
            get;
            set;
        }
		
	}
	
}
