/*
 * Treats a list of ArtRootComponent children as one: setters pass the value to every child, and
 * getters report the first child's value, falling back to the last value set when the list is
 * empty.
 */
using System.Collections.Generic;
using Match3Engine.Core;
using UnityEngine;


public class ArtRootComposite : ArtRootComponent
{
    [SerializeField] public List<ArtRootComponent> compositeList;

    string _defaultLayer;
    int _defaultOrderLayer;

    public override string GetLayer()
    {
        return (0 < compositeList.Count) ? 
            compositeList[0].GetLayer() :
            _defaultLayer;
    }

    public override int GetOrderLayer()
    {
        return (0 < compositeList.Count) ? 
            compositeList[0].GetOrderLayer() :
            _defaultOrderLayer;
    }

    public override void SetLayer(string layer)
    {
        _defaultLayer = layer;
        
        for (int i = 0; i < compositeList.Count; ++i)
        {
            compositeList[i].SetLayer(layer);
        }
    }

    public override void SetOrderLayer(int layer)
    {
        _defaultOrderLayer = layer;

        int nextLayer = layer;
        
        // Goes from last to first, and each child starts one above the order the previous child
        // reports. A base of 10 over three plain children gives 10, 11 and 12, so the first child,
        // which GetOrderLayer reports, sits on top.
        for (int i = compositeList.Count - 1; 0 <= i; --i)
        {
            compositeList[i].SetOrderLayer(nextLayer);
            nextLayer = compositeList[i].GetOrderLayer() + 1;
        }
    }
}
