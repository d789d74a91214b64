using System;

/// <summary>
/// Stored level and fails of one extra match-3 track, picked by type and key.
/// </summary>
[Serializable]
public class AdditionalMatch3Data
{
	public string key;

	public Match3Engine.Match3Type type;

	public int level;

	public int fails;
}
