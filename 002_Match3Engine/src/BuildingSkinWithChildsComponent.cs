/*
 * Forwards a skin change to nested skin components and stays active while they run. OnComplete
 * applies the stored state, but SetSkin itself does not call it.
 */
using UnityEngine;
using DG.Tweening;

public class BuildingSkinWithChildsComponent : BuildingSkinComponent
{
	[Tooltip("Components type of BuildingSkinChildItem (BuildingSkinHideChildItem etc.)")]
	public BuildingSkinComponent[] buildingSkinChildItems;

	private bool _value;

	public override void ForceSetSkin(bool value)
	{
		_value = value;
		base.ForceSetSkin(value);
	}

	public override void SetSkin(bool value)
	{
		_value = value;
		gameObject.SetActive(true);
		for (int i = 0, count = buildingSkinChildItems.Length; i < count; i++)
		{
			buildingSkinChildItems[i].SetSkin(value);
		}
	}

	public override void OnComplete()
	{
		gameObject.SetActive(_value);
	}
}
