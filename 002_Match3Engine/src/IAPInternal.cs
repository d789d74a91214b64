using System;
using System.Collections.Generic;

/// <summary>
/// Internal transaction ids, one per product key, that tie the store's transaction to the
/// server's events about it.
/// </summary>
public class IAPInternal
{
    private readonly Dictionary<string, string> _internalIds = new Dictionary<string, string>();

    public string GetInternalId(string productKey)
    {
        string id;
        if (!_internalIds.TryGetValue(productKey, out id))
        {
            id = Guid.NewGuid().ToString("N");
            _internalIds.Add(productKey, id);
        }
        return id;
    }
}
