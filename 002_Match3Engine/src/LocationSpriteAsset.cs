/*
 * Location asset that loads a sprite by path and shows it with saved sorting and flip settings.
 * FillFieldsBySpriteRenderer captures those settings from a renderer. PutObject later receives the
 * loaded object, ensures a SpriteRenderer exists and applies the sprite and settings. ClearObject
 * drops only the sprite.
 */
using UnityEngine;

public class LocationSpriteAsset : BaseLocationAsset
{
    public SpriteRenderer spriteRenderer;

    public string spriteAtlasName;

    public string spritePath;

    public string sortingLayerName;

    public int sortingOrder;

    public bool flipX;

    public bool flipY;

    public void FillFieldsBySpriteRenderer(SpriteRenderer sr)
    {
        sortingLayerName = sr.sortingLayerName;
        sortingOrder = sr.sortingOrder;
        flipX = sr.flipX;
        flipY = sr.flipY;
    }

    public void FillSpriteRendererFields(SpriteRenderer sr)
    {
        sr.sortingLayerName = sortingLayerName;
        sr.sortingOrder = sortingOrder;
        sr.flipX = flipX;
        sr.flipY = flipY;
    }

    public override string GetAssetName()
    {
        return spritePath;
    }

    public string GetAtlasName()
    {
        return spriteAtlasName;
    }

    /// <summary>
    /// Always reports that loading is needed.
    /// </summary>
    public override bool NeedLoad()
    {
        return true;
    }

    public override void PutObject(Object obj)
    {
        // Any object that is not a Sprite, null included, is logged and ignored.
        Sprite sprite = obj as Sprite;
        if (sprite == null)
        {
            Debug.LogError("sprite not found at path: " + spritePath, gameObject);
            return;
        }

        // Reuses a renderer already on the object before adding one, so a second PutObject does
        // not add another component.
        if (spriteRenderer == null)
        {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }
        }

        spriteRenderer.sprite = sprite;
        // Settings are reapplied after each load, overwriting whatever the renderer had.
        FillSpriteRendererFields(spriteRenderer);
    }

    public override string GetFullPath()
    {
        return spritePath;
    }

    public override LoadAssetType GetLoadAssetType()
    {
        return LoadAssetType.Sprite;
    }

    public override void ClearObject()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = null;
        }
    }
}
