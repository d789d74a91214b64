/*
 * Displays a chapter reward. On first access it loads the chapter sprite from the asset bundle
 * named by bundleName at fullPath and caches it. Origin passes straight through to the base.
 */
using UnityEngine;

public class UIChapterRewardProduct : UIBaseProduct
{
    public string bundleName;

    public string fullPath;

    private Sprite chapterImage;

    public override Products.BaseProduct Origin
    {
        get
        {
            return base.Origin;
        }
        set
        {
            base.Origin = value;
        }
    }

    public Sprite ChapterImage
    {
        get
        {
            // Unity's null check means a failed load is retried on the next access.
            if (!chapterImage)
            {
                chapterImage = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<Sprite>(bundleName, fullPath, true);
            }
            return chapterImage;
        }
    }
}
