/*
 * Keyed by fragment id, UpdateContainer adds unseen fragments, then refreshes every element held,
 * including ones added earlier; none are removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPhotoFragmentsContainer : UIContainer<UIPhotoFragment, PhotoFragment, string>
{
	protected override string GetKey(PhotoFragment origin)
	{
		return origin.Id;
	}

	public void UpdateContainer(IEnumerable<PhotoFragment> fragments)
	{
		foreach (var fragment in fragments)
		{
			if (!Contains(fragment))
			{
				Add(fragment);
			}
		}
		
		Foreach(x => x.UpdateFragment());
	}
}
