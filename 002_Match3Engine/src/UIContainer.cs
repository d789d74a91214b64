/*
 * Base for UI lists that map each origin object to one view instance by a key. Add creates the
 * view, parents it under elementsRoot, registers it with the layout when one is set, assigns its
 * origin and stores it in the dictionary; Remove and Clear undo this. Subclasses supply the key
 * and may override how instances are created and destroyed, as the pooled variant does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ControlledLayout;
using UnityEngine;

public abstract class UIContainer<T, TOrigin, TKey> : MonoBehaviour where T : UIObject<TOrigin>
{
    public T elementTemplate;
    public RectTransform elementsRoot;
    public Canvas canvas;
    public UIControlledLayout layout;

    protected Dictionary<TKey, T> _elements = new Dictionary<TKey, T>();

    protected abstract TKey GetKey(TOrigin origin);

    public void Foreach(Action<T> action)
    {
        foreach (var keyValuePair in _elements)
        {
            action.Invoke(keyValuePair.Value);
        }
    }

    public virtual int Count()
    {
        return _elements.Count();
    }

    protected virtual void Init(IEnumerable<TOrigin> origins)
    {
        foreach (var origin in origins)
        {
            Add(origin);
        }
    }

    protected virtual bool Contains(TOrigin origin)
    {
        return _elements.ContainsKey(GetKey(origin));
    }

    protected virtual T GetByOrigin(TOrigin origin)
    {
        // Throws KeyNotFoundException when no element has this origin's key, so callers check
        // Contains first.
        return _elements[GetKey(origin)];
    }

    public virtual Dictionary<TKey, T> GetAllItems()
    {
        // Returns the live dictionary, so changes made through it affect the container.
        return _elements;
    }

    protected virtual T Add(TOrigin origin)
    {
        var item = GetInstance(origin);
        item.transform.SetParent(elementsRoot, false);

        if (layout)
        {
            layout.AddChild(item.transform as RectTransform);
        }

        item.Origin = origin;
        item.gameObject.SetActive(true);
        // Dictionary.Add throws on a duplicate key, and by then the instance has already been
        // parented and activated.
        _elements.Add(GetKey(origin), item);
        return item;
    }

    protected virtual T GetInstance(TOrigin origin)
    {
        return Instantiate(elementTemplate.gameObject).GetComponent<T>();
    }

    public virtual void Remove(T uiObject)
    {
        if (uiObject != null)
        {
            // The key is rebuilt from the view's current Origin, so it must still match the key
            // used when the view was added.
            _elements.Remove(GetKey(uiObject.Origin));
            if (layout)
            {
                layout.RemoveChild(uiObject.transform as RectTransform);
            }

            DestroyInstance(uiObject);
        }
    }

    protected virtual void Remove(TOrigin origin)
    {
        Remove(GetByOrigin(origin));
    }

    protected virtual void DestroyInstance(T uiObject)
    {
        Destroy(uiObject.gameObject);
    }

    protected virtual void Clear()
    {
        DestroyAllInstances();
        _elements.Clear();
    }
    
    protected virtual void OnlyClear()
    {
        _elements.Clear();
    }
    
    protected virtual void DestroyAllInstances()
    {
        // The base version destroys the tracked elements.
        foreach (var element in _elements.Values)
        {
            element.gameObject.SetActive(false);
            Destroy(element.gameObject);
        }

        _elements.Clear();
    }

    public virtual bool IsEmpty() => _elements.Count == 0;

    public virtual KeyValuePair<TKey, T> FirstOrDefault()
    {
        return _elements.FirstOrDefault();
    }
    
    /// <summary>
    /// Stores a view without parenting, layout or origin setup; the caller owns those steps.
    /// </summary>
    public virtual void AddToElemens(TKey originKey, T uiObject)
    {
        _elements.Add(originKey, uiObject);
    }

    public void RebuildCanvas()
    {
        // Turning the canvas off and on makes it rebuild its contents.
        canvas.enabled = false;
        canvas.enabled = true;
    }

    public virtual void UpdateContainer()
    {
        if (layout)
            layout.CalculateLayout();
    }
}
