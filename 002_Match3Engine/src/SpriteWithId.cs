/*
 * Pairs a bundle sprite with the id that UIReskinElement matches against its image targets.
 */
using UnityEngine;

[System.Serializable]
public class SpriteWithId
{
    public AssetBundleSprite spriteReference;
    public string spriteId = string.Empty;
}
