/*
 * Sizes the background RectTransform to keep the sprite's aspect ratio while filling the canvas.
 * It matches the canvas width when the screen is at least as wide in proportion as the sprite, and
 * the canvas height otherwise. Screen size is read in Awake and the sprite in Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Art root component for resized image
/// </summary>
public class ArtRootImage : MonoBehaviour
{
	[SerializeField]
	protected Sprite _sprite;
	public RectTransform background;
	public RectTransform canvasRect;

	private float width = 0;
	private float height = 0;

	private Vector2 imageSize;

	void Awake()
	{
		width = Screen.width;
		height = Screen.height;
	}

	protected virtual void Start()
	{
		if (!_sprite)
		{
			_sprite = this.GetComponent<Image>().sprite;
		}
		RecalculateSize();
	}

	/// <summary>
	/// Changing image size by canvasSize
	/// </summary>
	private void RecalculateSize()
	{
		// Example: a 1920x1080 screen (1.78) and sprite bounds of 10x8 (1.25) take this branch,
		// and a canvas width of 1920 gives a height of 1536.
		if (CheckProportions())
		{
			imageSize = new Vector2();
			imageSize.x = canvasRect.rect.width;
			imageSize.y = imageSize.x * _sprite.bounds.size.y / _sprite.bounds.size.x;
			background.sizeDelta = imageSize;
		}
		else
		{
			imageSize = new Vector2();
			imageSize.y = canvasRect.rect.height;
			imageSize.x = imageSize.y * _sprite.bounds.size.x / _sprite.bounds.size.y;
			background.sizeDelta = imageSize;
		}
	}

	// image view sprite mode by width/height
	private bool CheckProportions()
	{
		return (width / (height) >= _sprite.bounds.size.x / _sprite.bounds.size.y);
	}
}
