/*
 * Component that puts a Sprite from its asset onto the attached SpriteRenderer when loading. When
 * clearing, it passes the current sprite to AddSource and empties the renderer.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRendererAssetReference : BaseAssetReference
{
    public override bool NeedLoad()
    {
        return true;
    }

    /// <summary>
    /// If the renderer or the resolved sprite is missing, it logs an error and leaves the renderer
    /// unchanged.
    /// </summary>
    public override void LoadObject()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            Debug.LogError("image component is null");
            return;
        }

        Sprite sprite = GetAssetObject<Sprite>();
        if (sprite == null)
        {
            Debug.LogError("sprite is null", gameObject);
            return;
        }

        spriteRenderer.sprite = sprite;
    }

    public override void Clear()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && spriteRenderer.sprite != null)
        {
            // The sprite is handed to AddSource before the renderer's reference to it is dropped.
            AddSource(spriteRenderer.sprite);
            spriteRenderer.sprite = null;
        }
    }

    public override AssetType GetAssetType()
    {
        return AssetType.Sprite;
    }
}
