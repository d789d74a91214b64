/*
 * Places a photo fragment at its stored point, assigns its sprite and sizes the image to the
 * sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPhotoFragment : UIObject<PhotoFragment>
{
	#region Unity

	public Image fragmentImage;
	
	#endregion

	public void UpdateFragment()
	{
		var rect = transform as RectTransform;
		rect.anchoredPosition = new Vector2(Origin.PointX, Origin.PointY);

		fragmentImage.sprite = Origin.Sprite;

		fragmentImage.SetNativeSize();
	}
}
