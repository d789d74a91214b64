/*
 * Pairs a level with a nested product pack. Received is NonSerialized and starts as false after
 * deserialisation.
 */
using System;
using Products;

[Serializable]
public class RewardEventDataWithLevel
{
    public int level;
    public NestedProductsPackWithLevel pack;

    [NonSerialized] bool _received;


    public bool Received
    {
        get { return _received; }
        set { _received = value; }
    }
}
