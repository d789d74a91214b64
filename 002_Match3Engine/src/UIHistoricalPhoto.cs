/*
 * Shows a historical photo in one of three states: locked, fully unlocked with the whole image, or
 * partly unlocked with only the unlocked fragments in the fragments container.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHistoricalPhoto : UIObject<HistoricalPhoto>
{
	#region Unity

	public GameObject goLock;
	public Image imageUnlocked;
	public UIPhotoFragmentsContainer fragmentsContainer;

	#endregion
	
	public void UpdateImage()
	{
		if (Origin.IsAllFragmentsLocked())
		{
			goLock.SetActive(true);
			imageUnlocked.gameObject.SetActive(false);
			fragmentsContainer.elementsRoot.gameObject.SetActive(false);
		}
		else if (Origin.IsAllFragmentsUnlocked())
		{
			goLock.SetActive(false);
			imageUnlocked.gameObject.SetActive(true);
			// The asset path repeats the id, so id p1 loads p1/p1 from the HistoricalPhotos
			// folder.
			imageUnlocked.sprite = AssetBundlesLoader.Instance.GetResourceAsset<Sprite>("commonresources", "HistoricalPhotos", Origin.Id + "/" + Origin.Id, "png");
			fragmentsContainer.elementsRoot.gameObject.SetActive(false);
		}
		else
		{
			goLock.SetActive(false);
			imageUnlocked.gameObject.SetActive(false);
			fragmentsContainer.elementsRoot.gameObject.SetActive(true);
			fragmentsContainer.UpdateContainer(Origin.GetUnlockedFragments());
		}
	}
}
