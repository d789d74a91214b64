/*
 * Non-generic sprite database class, which lets Unity create and serialize it as an asset.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "Scriptable Objects/Sprite DataBase")]
public class SpriteDataBase : AssetDataBase<Sprite, AssetBundleSprite>
{
}
