/*
 * Gives the string dictionary base a serializable storage: a public list of ObjectKvp entries. The
 * base class reads pairs through KeyValuePairs and writes single entries through SetKeyValuePair.
 * The two Convert methods translate between the stored type and the base pair type.
 */
using System;
using System.Collections.Generic;

namespace Soomla.Traceback
{
	[Serializable]
	public class ObjectDictionary : UnityEngine.Soomla.Traceback.UnityDictionary<string>
	{
		public List<ObjectKvp> values;

		/// <summary>
		/// The getter builds a fresh list of converted pairs on every call, so editing the returned
		/// list does not change values.
		/// </summary>
		protected override List<UnityEngine.Soomla.Traceback.UnityKeyValuePair<string, string>> KeyValuePairs {
            get {
                // A null list is replaced by an empty one, so the getter returns an empty list
                // rather than failing.
                if (values == null)
                    values = new List<ObjectKvp>();
                List<UnityEngine.Soomla.Traceback.UnityKeyValuePair<string, string>> vkvps = new List<UnityEngine.Soomla.Traceback.UnityKeyValuePair<string,string>>();
                foreach (ObjectKvp okvp in values)
                    vkvps.Add(ConvertOkvp(okvp));
                return vkvps;
            }
            set{
                // A null value resets storage to an empty list; otherwise the converted pairs are
                // appended after the existing entries.
                if (value == null)
                    values = new List<ObjectKvp>();
                else
                    foreach (UnityEngine.Soomla.Traceback.UnityKeyValuePair<string, string> ukvp in value)
                        values.Add(ConvertUkvp(ukvp));
            }
        }

        public ObjectKvp ConvertUkvp(UnityEngine.Soomla.Traceback.UnityKeyValuePair<string, string> ukvp){
            return new ObjectKvp(ukvp.Key, ukvp.Value);
        }

        public UnityEngine.Soomla.Traceback.UnityKeyValuePair<string, string> ConvertOkvp(ObjectKvp okvp){
            return new UnityEngine.Soomla.Traceback.UnityKeyValuePair<string, string>(okvp.Key, okvp.Value);
        }

        protected override void SetKeyValuePair(string k, string v) {
            // Looks up the first entry whose key matches, using ordinal string equality.
            int i = values.FindIndex(x => x.Key == k);
            if (i != -1) {
                // A null value deletes an existing key; any other value replaces the entry in
                // place, keeping its position.
                if (v == null) {
                    values.RemoveAt(i);
                } else {
					values[i] = new ObjectKvp(k, v);
                }
            } else {
				// A key not yet present is appended at the end.
				values.Add(new ObjectKvp(k, v));
            }
        }
	}
}
