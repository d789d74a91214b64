using UnityEngine;

/// <summary>
/// Serializable class carrying a single private string identifier.
/// </summary>
[System.Serializable]
public class PackingTagElement
{
	string ID;
}
