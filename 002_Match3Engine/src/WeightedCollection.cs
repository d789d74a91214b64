/*
 * Serializable list of weighted items with random picks. Weighted picks sample an index from a
 * cached array of item weights, and plain picks choose uniformly by count. The cache is built
 * lazily on first use and is not serialized.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WeightedCollection<T> where T : IWeightObject
{
    public List<T> Collection
    {
        get { return _collection; }
        protected set { _collection = value; }
    }
 
    [System.NonSerialized]
    private float[] _weights;
 
    [SerializeField] private List<T> _collection = new List<T>();
 
    private void Init()
    {
        _weights = new float[Collection.Count];
        for (int i = 0; i < Collection.Count; i++)
        {
            _weights[i] = Collection[i].Weight;
        }
    }
 
    public T GetRandomWeightedItem()
    {
        // The cache is rebuilt when it is missing, empty or sized differently from the list;
        // editing a weight while the count stays the same keeps the old cached value.
        if (_weights == null || _weights.Length == 0 || _weights.Length != Collection.Count)
        {
            Init();
        }
 
        return Collection[RandFuncs.Sample(_weights)];
    }
 
    public T GetRandomItem()
    {
        // These checks leave out the size comparison, but uniform picks read only
        // Collection.Count.
        if (_weights == null || _weights.Length == 0)
        {
            Init();    
        }
 
        return Collection[RandFuncs.RndRange(Collection.Count)];
    }

    public T GetRandomWeightedItem(out int index)
    {
        if (_weights == null || _weights.Length == 0 || _weights.Length != Collection.Count)
        {
            Init();
        }

        index = RandFuncs.Sample(_weights);
        return Collection[index];
    }

    public T GetRandomItem(out int index)
    {
        if (_weights == null || _weights.Length == 0)
        {
            Init();
        }

        index = RandFuncs.RndRange(Collection.Count);
        return Collection[index];
    }
}
