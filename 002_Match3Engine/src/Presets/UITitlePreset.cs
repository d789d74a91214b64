/*
 * Drives the title block of a preset. Set loads any text asset references that still need loading,
 * and Clear destroys the decor item objects and forgets the data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Presets
{
    public class UITitlePreset : UIPreset
    {
        public TitlePresetData data;
        public List<UITextMeshAssetRef> textAssetReferences = new List<UITextMeshAssetRef>();
        public ImageAssetReference decorItemReferenceTemplate;
        public List<ImageAssetReference> decorItems = new List<ImageAssetReference>();

        public override void Init(PresetData data)
        {
            this.data = data as TitlePresetData;
        }

        public override void Set()
        {
            for (int i = 0; i < textAssetReferences.Count; i++)
            {
                // Only references that report NeedLoad are loaded, so repeated Set calls skip the
                // ones already loaded.
                if (textAssetReferences[i].NeedLoad())
                {
                    textAssetReferences[i].LoadObject();
                }
            }
        }

        public override void Clear()
        {
            for (int i = 0; i < decorItems.Count; i++)
            {
                var item = decorItems[i];
                // DestroyImmediate removes each decor object at once, before the list is cleared
                // below.
                GameObject.DestroyImmediate(item.gameObject);
            }

            decorItems.Clear();
            data = null;
        }
    }
}
