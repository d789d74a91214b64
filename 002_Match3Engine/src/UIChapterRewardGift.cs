/*
 * Chapter reward view whose sprite is loaded on the first read of ChapterImage, using bundleName
 * and the path fullPath plus chapterSpriteName.
 */
using Gifts;
using UnityEngine;

public class UIChapterRewardGift : UIBaseGift
{
    public string chapterSpriteName;
    public string bundleName;
    public string fullPath;
    
    Sprite chapterImage;
    
    public override GiftNode Origin
    {
        get => base.Origin;
        set
        {
            base.Origin   = value;
        }
    }
    
    public Sprite ChapterImage
    {
        get
        {
            // The loaded sprite is cached. A load that returns nothing leaves the field empty, so
            // the next read tries again.
            if (!chapterImage)
            {
                chapterImage =  MonoSingleton<AssetBundlesLoader>.Instance
                    .GetBundleAsset<Sprite>(bundleName, fullPath + chapterSpriteName, true);
            }

            return chapterImage;
        }
    }
}
