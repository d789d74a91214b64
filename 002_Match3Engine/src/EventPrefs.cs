/*
 * Keeps string values under string keys as a list of key/value structs, which Unity can serialize.
 * Every lookup is a linear scan by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventPrefs
{
	[Serializable]
	public struct EventPrefData
	{
		public string k;

		public string v;

		public EventPrefData(string key, string value)
		{
			this.k = key;
			this.v = value;
		}
	}

	[SerializeField]
	private List<EventPrefs.EventPrefData> d = new List<EventPrefs.EventPrefData>();

	public void SetString(string key, string value)
	{
		int index = this.d.FindIndex((EventPrefs.EventPrefData x) => x.k == key);
		if (index == -1)
		{
			this.d.Add(new EventPrefs.EventPrefData(key, value));
		}
		else
		{
			// The entry is a struct, so it is copied out, changed, and written back into the list.
			EventPrefs.EventPrefData data = this.d[index];
			data.v = value;
			this.d[index] = data;
		}
	}

	public string GetString(string key)
	{
		// When the key is absent, Find returns a default struct whose v is null.
		return this.d.Find((EventPrefs.EventPrefData x) => x.k == key).v;
	}

	public bool HasString(string key)
	{
		// A key stored with an empty string counts as missing.
		return !string.IsNullOrEmpty(this.GetString(key));
	}
}
