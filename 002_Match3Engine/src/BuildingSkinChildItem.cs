/*
 * Skin component that shows or hides each listed child object, bypassing the base revert handling
 * and self-activation.
 */
using UnityEngine;

public class BuildingSkinChildItem : BuildingSkinComponent
{
	[Tooltip("Childs of current object")]
	public GameObject[] childs;

	public override void SetSkin(bool value)
	{
		for (int i = 0, count = childs.Length; i < count; i++)
		{
			childs[i].SetActive(value);
		}
	}

	public override void OnComplete() { }
}
