/*
 * Pair with a string key that is stored in the public name field. Because Key is overridden, the
 * base constructor's key assignment writes to name.
 */
namespace UnityEngine.Soomla.Traceback{
	public class UnityNameValuePair<V> : UnityKeyValuePair<string, V>
	{
		public string name;

	    public UnityNameValuePair() {
	    }

	    public UnityNameValuePair(string key, V value) : base(key, value)  {}

		public override string Key {
            get { return name; }
            set { name = value; }
        }

	}

}
