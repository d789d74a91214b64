/*
 * Event-argument types for pointer interactions: the base carries the source GameObject, fixed at
 * construction, and optional pointer data; the click and press types each add a duration.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractArgs
{
	public InteractArgs( GameObject source )
	{
		Source = source;
	}

	public GameObject Source { get; private set;}
	public PointerEventData PointerData { get; set; }
}

public class InteractClickArgs : InteractArgs
{
	public InteractClickArgs( GameObject source ) : base( source )
	{}

	public float ClickDuration { get; set; }
}

public class InteractPressArgs : InteractArgs
{
	public InteractPressArgs( GameObject source ) : base( source )
	{}

	public float PressDuration { get; set; }
}
