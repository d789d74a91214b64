/*
 * Asset list of popup windows looked up by name and cast to the requested window type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PopupDatabase", menuName = "Scriptable Objects/References/PopupDatabase")]
public class PopupDatabase : ScriptableObject
{
	public const string NAME = "PopupDatabase";

	[Expanded(true)]
	public List<ReferenceSO.ReferenceWindow> popups;

	public T GetWindow<T>(string name, out int index) where T : UIBaseWindow
	{
		index = popups.FindIndex(delegate(ReferenceSO.ReferenceWindow x)
		{
			if (x != null)
			{
				return x.name == name;
			}
			return false;
		});
		if (index != -1)
		{
			// index stays set even when the source is not a T and null is returned.
			return popups[index].GetSource() as T;
		}
		return null;
	}
}
