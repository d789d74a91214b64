using System;

/// <summary>
/// An event's match-3 track, picked by type and key.
/// </summary>
[Serializable]
public class Match3EventData
{
	public string key;

	public Match3Engine.Match3Type type;
}
