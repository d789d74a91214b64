/*
 * Serializable description of a gift prefab placed in the UI: an id, a layout and an asset
 * reference name. Clone copies the layout through RectTransformData.Clone, so the copy's layout is
 * independent.
 */
using System;
using UnityEngine;

namespace Presets
{
    [Serializable]
    public class GiftObjectData : ICloneable
    {
        public string id;
        [RectTransformData]
        public RectTransformData position;
        [AssetReference(type = typeof(GameObject))]
        public string prefabReferenceName;


        public object Clone()
        {
            GiftObjectData spriteObjectData = new GiftObjectData();
            spriteObjectData.id = this.id;
            spriteObjectData.position = (RectTransformData)this.position.Clone();
            spriteObjectData.prefabReferenceName = this.prefabReferenceName;
            return spriteObjectData;
        }
        public T GetPrefab<T>() where T : Component
        {
            // Looks up the prefab by reference name through ResourceManager and returns its
            // component of type T.
            GameObject reference = ResourceManager.GetAssetByReference<GameObject>(prefabReferenceName);
            return reference.GetComponent<T>();
        }
    }
}
