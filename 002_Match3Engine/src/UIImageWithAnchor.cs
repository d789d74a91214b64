/*
 * Swaps an Image's sprite, sizes it to the sprite's native pixels and shifts the rect by the
 * sprite's pivot so the pivot lands on the anchor, on each axis unless that axis is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIImageWithAnchor : MonoBehaviour
{
    public bool ignoreX;
    public bool ignoreY;

	// Reposition and resize image to be according to new sprite.
    public void SetSprite(Sprite sprite)
    {
        Image image = GetComponent<Image>();
        image.sprite = sprite;
        image.SetNativeSize();

        RectTransform uiSprite = transform as RectTransform;
        float coefficient = UIConstants.REFERENCE_PIXELS_PER_UNIT / sprite.pixelsPerUnit;
        // Example: a pivot x of 32 px at 50 pixels per unit gives a coefficient of 2 and a newX of
        // -64; a mirrored, negative x scale flips it to +64.
        float newX = ignoreX == false? -Mathf.Sign(uiSprite.localScale.x) * sprite.pivot.x * coefficient : uiSprite.anchoredPosition.x;
        float newY = ignoreY == false ? -Mathf.Sign(uiSprite.localScale.y) * sprite.pivot.y * coefficient : uiSprite.anchoredPosition.y;

        uiSprite.anchoredPosition = new Vector2(newX, newY);
    }
}
