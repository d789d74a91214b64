using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Container that builds itself.
/// </summary>
public abstract class UIContainerLayout<T, TOrigin, TKey> : UIContainer<T, TOrigin, TKey>
                                                                            where T : UIObject<TOrigin>
{
    /// <summary>
    /// Marks that the layout is out of date; it is only acted on when the object is next enabled or
    /// when CalculateLayout runs.
    /// </summary>
    private bool m_dirty;

    /// <summary>
    /// Create element and add to container
    /// </summary>
    /// <param name="origin">Original</param>
    /// <returns>Create element</returns>
    protected override T Add(TOrigin origin)
    {
        // Every mutation sets the dirty flag before delegating, so a change made while the object
        // is disabled is laid out when it becomes enabled again.
        SetDirty();
        return base.Add(origin);
    }

    /// <summary>
    /// Add component to container
    /// </summary>
    /// <param name="uiObject">Component object</param>
    public override void AddToElemens(TKey originKey, T uiObject)
    {
        SetDirty();
        base.AddToElemens(originKey, uiObject);
    }

    /// <summary>
    /// Destroy all elemnts in container
    /// </summary>
    protected override void DestroyAllInstances()
    {
        SetDirty();
        base.DestroyAllInstances();
    }

    /// <summary>
    /// Clear all elements
    /// </summary>
    protected override void Clear()
    {
        SetDirty();
        base.Clear();
    }

    /// <summary>
    /// Clear container only
    /// </summary>
    protected override void OnlyClear()
    {
        SetDirty();
        base.OnlyClear();
    }

    /// <summary>
    /// Destroy element
    /// </summary>
    /// <param name="uiObject">Element that need destoy</param>
    protected override void DestroyInstance(T uiObject)
    {
        SetDirty();
        base.DestroyInstance(uiObject);
    }

    /// <summary>
    /// Initialize container
    /// </summary>
    /// <param name="origins">Original elements</param>
    protected override void Init(IEnumerable<TOrigin> origins)
    {
        SetDirty();
        base.Init(origins);
    }

    /// <summary>
    /// Mark container as need to calculate new layout.
    /// </summary>
    public void SetDirty()
    {
        m_dirty = true;
    }

    private void OnEnable()
    {
        // Recalculates on enable only when something has changed, so reopening an unchanged
        // container skips layout work.
        if (m_dirty)
        {
            CalculateLayout();
        }
    }

    /// <summary>
    /// Calculate layout.
    /// </summary>
    [ContextMenu("Calculate Layout")]
    public virtual void CalculateLayout()
    {
        // Overrides must call this base, or the flag stays set and layout repeats on every enable.
        m_dirty = false;
    }

    /// <summary>
    /// Set all childs
    /// </summary>
    [ContextMenu("Set All Childs")]
    public virtual void SetAllChilds()
    {
        // Existing entries are cleared without destroying them, because the same children are
        // collected again and re-added.
        OnlyClear();
        Init(GetComponentsInChildren<TOrigin>());
        CalculateLayout();
    }
}
