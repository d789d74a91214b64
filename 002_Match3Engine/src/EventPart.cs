/*
 * Base for event nodes: OnInit(eventItem, eventPart) stores the owning EventItem, which is
 * NonSerialized and so must be set again after loading; the update, save and load hooks are empty.
 */
using System;
using Assets.Scripts.Cutscene;

[System.Serializable]
[NodeGroup("Event")]
public class EventPart : Node
{
    [System.NonSerialized]
    public EventItem EventItem;

    [System.Obsolete]
    new public virtual void OnInit()
    {
    }

    public virtual void OnInit(EventItem eventItem, EventPart eventPart)
    {
        EventItem = eventItem;
    }

    public virtual void UpdateEvent()
    {
    }

    public virtual void Save(EventData.SEvent sEvent)
    {
    }

    public virtual void Load(EventData.SEvent sEvent)
    {
    }
}
