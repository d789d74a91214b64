/*
 * Serializable description of a UI image: id, layout, image type, fill method, aspect flag and
 * tint. Static helpers copy these onto an ImageAssetReference or read them back, and Clone
 * deep-copies the layout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Presets
{
    [Serializable]
    public class SpriteObjectData : ICloneable
    {
        public string id;
        [RectTransformData]
        public RectTransformData position;
        public Image.Type imageType;
        public Image.FillMethod fillMethod;
        public bool preserveAspect;
        public Color color = Color.white;

        /// <summary>
        /// Sets only the object name and the Image settings; position is not applied here, and a
        /// null argument makes the method do nothing.
        /// </summary>
        public static void CopySpriteReferenceFromData(ImageAssetReference uiReference, SpriteObjectData data)
        {
            if (uiReference == null || data == null)
            {
                return;
            }
            uiReference.name = data.id;
            uiReference.Image.color = data.color;
            uiReference.Image.type = data.imageType;
            uiReference.Image.fillMethod = data.fillMethod;
            uiReference.Image.preserveAspect = data.preserveAspect;
        }
        
        /// <summary>
        /// The reverse of CopySpriteReferenceFromData: it reads the same five values back and
        /// leaves the layout as it is.
        /// </summary>
        public static void CopyDataFromSpriteReference(ImageAssetReference uiReference, SpriteObjectData data)
        {
            if (uiReference == null || data == null)
            {
                return;
            }
            data.id = uiReference.name;
            data.color = uiReference.Image.color;
            data.imageType = uiReference.Image.type;
            data.fillMethod = uiReference.Image.fillMethod;
            data.preserveAspect = uiReference.Image.preserveAspect;
        }

        public object Clone()
        {
            SpriteObjectData spriteObjectData = new SpriteObjectData();
            spriteObjectData.id = this.id;
            // Position goes through its own Clone, so the copy can be edited without affecting the
            // source.
            spriteObjectData.position = (RectTransformData)this.position.Clone();
            spriteObjectData.color = this.color;
            spriteObjectData.imageType = this.imageType;
            spriteObjectData.fillMethod = this.fillMethod;
            spriteObjectData.preserveAspect = this.preserveAspect;

            return spriteObjectData;
        }
    }
}
