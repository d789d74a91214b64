/*
 * Shows the journal's story photos as pooled UI entries keyed by photo id. The container adds an
 * entry for each photo not yet shown and then refreshes every entry. Each entry shows either the
 * loaded sprite or a lock overlay, depending on whether its photo is unlocked.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStoryPhoto : UIObject<StoryPhoto>
{
    public Image photoImage;
    public TMP_Text textElement;
    public GameObject goLocked;

    protected override void OnOriginSet()
    {
        UpdateImage();
    }

    public void UpdateImage()
    {
        if (Origin.Unlocked)
        {
            photoImage.enabled = true;
            // Unlocked photos load their png sprite by SpriteName from the common resources asset
            // bundle.
            photoImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "StoryPhotos", Origin.SpriteName, "png", true);
            goLocked.SetActive(false);
        }
        else
        {
            photoImage.enabled = false;
            goLocked.SetActive(true);
        }

        // The caption is optional; without a text element, only the image and lock state change.
        if (textElement != null)
        {
            textElement.text = Language.Get(Origin.TextKey, "Journal");
        }
    }
}

public class UIStoryPhotosContainer : UIContainerWithPool<UIStoryPhoto, StoryPhoto, string>
{
    protected override string GetKey(StoryPhoto origin)
    {
        return origin.Id;
    }

    public void UpdateContainer()
    {
        IEnumerable<StoryPhoto> stories = MonoSingleton<GameController>.Instance.Journal.GetAllStoryPhotos();

        foreach (StoryPhoto photo in stories)
        {
            if (!Contains(photo))
            {
                Add(photo);
            }

            // Entries already present are refreshed too, so a photo unlocked since the last call
            // now shows its image.
            UIStoryPhoto uiPhoto = GetByOrigin(photo);
            uiPhoto.UpdateImage();
        }
    }
}
