/*
 * A reward pack granted at a level. Received isn't serialized, so it starts as false again after
 * loading.
 */
using System;
using Products;

[Serializable]
public class RewardEventData 
{
    public int level;
    public ProductsPack pack;

    [NonSerialized]
    bool _received;


    public bool Received
    {
        get { return _received; }
        set { _received = value; }
    }

}
