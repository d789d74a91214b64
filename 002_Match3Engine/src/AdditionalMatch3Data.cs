using System;

/// <summary>
/// Stored level and fails of one extra match-3 track.
/// </summary>
[Serializable]
public class AdditionalMatch3Data : Match3EventData
{
	public int level;

	public int fails;
}
