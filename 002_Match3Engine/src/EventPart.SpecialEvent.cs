using Assets.Scripts.Cutscene;
using System;
using UnityEngine;

/// <summary>
/// Base event part. 
/// </summary>
[Serializable]
public abstract class EventPart : Assets.Scripts.Cutscene.Node
{
    /// <summary>
    /// Loaded event item.
    /// </summary>
    public SpecialEventItem EventItem { get; set; }

    /// <summary>
    /// Call this method when EventItem has been loaded.
    /// </summary>
    public void Init(SpecialEventItem item)
    {
        // EventItem must be set before OnInit so subclasses can cast it.
        this.EventItem = item;

        this.OnInit();
    }
    
    /// <summary>
    /// Called when event part inited.
    /// </summary>
    public abstract void OnInit();

    /// <summary>
    /// Start event. Call this method when event has been started.
    /// </summary>
    public virtual void StartEvent(){}

    /// <summary>
    /// Called every frame if event is active.
    /// </summary>
    public virtual void UpdateEvent(){}

    /// <summary>
    /// Stop event. Call this method when event has been stopped.
    /// </summary>
    public virtual void EndEvent(){}

    /// <summary>
    /// Called when save event state.
    /// </summary>
    public virtual void Save(EventData.SEvent sEvent) { }

    /// <summary>
    /// Called when load event state.
    /// </summary>
    public virtual void Load(EventData.SEvent sEvent) { }

    /// <summary>
    /// Default parts never block an event from ending.
    /// </summary>
    public virtual bool IsEventEnd { get { return true; } }

    protected virtual void OnDisable()
    {

    }

    public virtual bool IsAvailable
    {
        get { return true; }
    }
}
