/*
 * A historical photo is a set of fragments. Saved progress lists the fragment ids to unlock, and
 * each fragment loads its sprite from the commonresources bundle under its photo's folder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public struct FragmentSize
{
    public int Width { get; set; }

    public int Height { get; set; }

    public int FragmentType
    {
        // Width 2 and height 1 give 100 * 3 + 1 = 301, the same as width 1 and height 2, so
        // orientation does not change the type.
        get { return 100 * (Width + Height) + Mathf.Abs(Width - Height); }
    }
}

public class HistoricalPhoto
{
    public List<PhotoFragment> fragments = new List<PhotoFragment>();

    public string Id { get; set; }

    public IEnumerable<PhotoFragment> GetUnlockedFragments()
    {
        return fragments.Where(x => x.Unlocked);
    }

    /// <summary>
    /// This check and the next both return true for a photo with no fragments.
    /// </summary>
    public bool IsAllFragmentsUnlocked()
    {
        return fragments.All(x => x.Unlocked);
    }

    public bool IsAllFragmentsLocked()
    {
        return fragments.All(x => !x.Unlocked);
    }

    /// <summary>
    /// Only sets Unlocked and never clears it; ids that match no fragment are ignored.
    /// </summary>
    public void ApplyProgress(List<string> list)
    {
        foreach (var id in list)
        {
            foreach (var item in fragments)
            {
                if (item.Id == id)
                    item.Unlocked = true;
            }
        }
    }
}

public class PhotoFragment
{
    public string Id { get; set; }

    public FragmentSize Size { get; set; }

    public int PointX { get; set; }

    public int PointY { get; set; }

    public bool Rotated { get; set; }

    public bool Unlocked { get; set; }

    public string HistoricalPhotoId { get; set; }
    
    public string SpriteName { get; set; }

    public Sprite Sprite {
        get
        {
            return
                MonoSingleton<AssetBundlesLoader>.Instance
                .GetResourceAsset<Sprite>(
                    "commonresources", 
                    "HistoricalPhotos/" + HistoricalPhotoId,
                    SpriteName,
                    "png",
                    true
                );
        }
    }
}
