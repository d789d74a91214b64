/*
 * A list of weighted items that picks entries at random, caching their weights in a non-serialized
 * array built on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeightedList<T> : List<T> where T : IWeightObject
{
    [NonSerialized]
    private float[] _weights;

    private void Init()
    {
        _weights = new float[Count];
        for (int i = 0; i < Count; i++)
        {
            _weights[i] = this[i].Weight;
        }
    }

    public T GetRandomWeightedItem()
    {
        // The cache is rebuilt when it is missing, empty or its length no longer matches Count; a
        // weight changed in place without a change in Count keeps the old cached value.
        if (_weights == null || _weights.Length == 0 || _weights.Length != Count)
        {
            Init();
        }

        return this[RandFuncs.Sample(_weights)];
    }

    public T GetRandomItem()
    {
        if (_weights == null || _weights.Length == 0)
        {
            Init();
        }

        // This pick passes only Count, not the cached weights.
        return this[RandFuncs.RndRange(Count)];
    }

    public T GetRandomWeightedItem(out int index)
    {
        if (_weights == null || _weights.Length == 0 || _weights.Length != Count)
        {
            Init();
        }

        index = RandFuncs.Sample(_weights);

        return this[index];
    }

    public T GetRandomItem(out int index)
    {
        if (_weights == null || _weights.Length == 0)
        {
            Init();
        }

        index = RandFuncs.RndRange(Count);

        return this[index];
    }
}
