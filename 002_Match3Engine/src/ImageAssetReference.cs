/*
 * Puts a Sprite resolved through GetAssetObject onto the Image on the same object; Clear passes
 * the current sprite to AddSource and then removes it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageAssetReference : BaseAssetReference
{
    private Image m_Image;
    public Image Image
    {
        get
        {
            if (m_Image == null)
            {
                m_Image = GetComponent<Image>();
            }
            return m_Image;
        }
    }

    public override bool NeedLoad()
	{
		return true;
	}

	public override void LoadObject()
	{
		// Reads the Image through GetComponent rather than the cached Image property; if the
		// sprite lookup fails, this logs and keeps the current sprite.
		var image = GetComponent<Image>();
		if (image == null)
		{
			Debug.LogError("image component is null");
			return;
		}

		var sprite = GetAssetObject<Sprite>();
	    if (sprite == null)
	    {
	        Debug.LogError("sprite is null", gameObject);
            return;
        }
        image.sprite = sprite;
	}

	public override void Clear()
	{
		var image = GetComponent<Image>();
		if (image != null && image.sprite)
		{
			AddSource(image.sprite);
			image.sprite = null;
        }
	}

    public override AssetType GetAssetType()
    {
        return AssetType.Sprite;
    }
}
