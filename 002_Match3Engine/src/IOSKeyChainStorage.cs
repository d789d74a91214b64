/*
 * Key-value store kept as one JSON object in the keychain: the first Get or Set loads and parses
 * the whole blob into a cache, later reads come from the cache, and a Set that changes a value
 * rewrites the full JSON.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class IOSKeyChainStorage
{
    private const string FY_APP_KEY = "fyappkey";
    private JSONClass _cachedData;

    public string GetData(string key)
    {
        if (_cachedData == null)
        {
            _cachedData = GetAllData();
        }

        return _cachedData[key];
    }

    public void SetData(string key, string data)
    {
        if (_cachedData == null)
        {
            _cachedData = GetAllData();
        }

        // An unchanged value skips the keychain write.
        if (!data.Equals(_cachedData[key]))
        {
            _cachedData[key] = data;
            SaveAllData();
        }
    }

    public void RemoveAllData()
    {
        // Dropping the cache makes the next access reload from the keychain.
        _cachedData = null;
        KeyChainBinding.DeleteKeyChainData();
    }

    private JSONClass GetAllData()
    {
        JSONClass root = new JSONClass();
        string appKey;
        string keyChainData;

        KeyChainBinding.GetKeyChainData(out appKey, out keyChainData);
        Debug.LogFormat("appKey = {0}", appKey);

        // With no app key, or when parsing throws, the empty object created above is returned, so
        // the cache starts empty.
        if (appKey != null)
        {
            try
            {
                var json = JSON.Parse(keyChainData);
                root = json.AsObject;
            }
            catch (Exception ex)
            {
                Debug.LogError("Cant parse keychain json! " + ex.Message);
            }
        }

        return root;
    }

    private void SaveAllData()
    {
        KeyChainBinding.SetKeyChainData(FY_APP_KEY, _cachedData.ToString());
    }
}
