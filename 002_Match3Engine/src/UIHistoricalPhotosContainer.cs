/*
 * Keyed by photo id, UpdateContainer adds any journal photo not yet shown and refreshes the image
 * of every returned photo; none are removed.
 */
using UnityEngine;

public class UIHistoricalPhotosContainer : UIContainerWithPool<UIHistoricalPhoto, HistoricalPhoto, string>
{

	protected override string GetKey(HistoricalPhoto origin)
	{
		return origin.Id;
	}

	public void UpdateContainer()
	{
		var photos = GameController.Instance.Journal.GetAllHistoricalPhotos();
		
		foreach (var photo in photos)
		{
			if (!Contains(photo))
			{
				Add(photo);
			}

			var uiPhoto = GetByOrigin(photo);
			uiPhoto.UpdateImage();
		}
	}
}
