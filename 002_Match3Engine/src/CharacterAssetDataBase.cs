/*
 * Editor-creatable database of character GameObject assets, matched by the .prefab extension.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Location/CharacterAssetDataBase")]
public class CharacterAssetDataBase : AssetDataBase<GameObject, AssetBundleGameObject>
{
    public override string Extension
    {
        get
        {
            return ".prefab";
        }
    }
}
