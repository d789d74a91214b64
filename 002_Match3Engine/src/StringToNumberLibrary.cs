/*
 * Asset holding key–id string pairs, looked up in both directions through two dictionaries built
 * from the list on first use. Input with no match is returned unchanged. For example, with a pair
 * ("a", "7"), KeyToId("a") gives "7" and IdToKey("7") gives "a", while KeyToId("b") gives "b". The
 * maps are not rebuilt, so changes to list after the first lookup are not seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
[CreateAssetMenu(menuName = "Settings/StringToNumberLibrary")]
public class StringToNumberLibrary : ScriptableObject
{
    [Serializable] public struct KeyIdPair
    {
        public string key;
        public string id;

        public KeyIdPair(string key, string id)
        {
            this.key = key;
            this.id = id;
        }
    }
    
    public List<KeyIdPair> list;

    private Dictionary<string, string> keys;
    private Dictionary<string, string> ids;


    public string KeyToId(string key)
    {
        if (keys == null) InitMap();

        if (keys.ContainsKey(key))
        {
            return keys[key];
        }
        return key;
    }
    
    
    public string IdToKey(string id)
    {
        if (ids == null) InitMap();
        
        if (ids.ContainsKey(id))
        {
            return ids[id];
        }
        return id;
    }

    void InitMap()
    {
        keys = new Dictionary<string, string>();
        ids = new Dictionary<string, string>();
        foreach (var pair in list)
        {
            // Dictionary.Add throws on a repeated key, so each key and each id in list must be
            // unique and non-null.
            keys.Add(pair.key, pair.id);
            ids.Add(pair.id, pair.key);
        }  
    }

}
