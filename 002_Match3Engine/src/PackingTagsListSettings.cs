using UnityEngine;

/// <summary>
/// Asset listing the tag names that are available, created from the Packing menu.
/// </summary>
[CreateAssetMenu(menuName = "Packing/PackingPagsListSettings")]
public class PackingTagsListSettings : ScriptableObject
{
	public string[] AviableTags;
}
