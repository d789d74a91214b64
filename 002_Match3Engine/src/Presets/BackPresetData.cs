/*
 * Background preset asset holding a serialized back sprite and decor sprites. OnEnable builds
 * non-serialized deep copies of them, and the properties return those copies, so runtime edits
 * leave the serialized values untouched. Each copy gets its own RectTransformData through
 * SpriteObjectData.Clone.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Presets
{
    [Serializable]
    [CreateAssetMenu(menuName = "Presets/BackPresetData")]
    public class BackPresetData : PresetData
    {
        [SerializeField]
        private SpriteObjectData back;
        [NonSerialized]
        private SpriteObjectData m_Back;
        public SpriteObjectData Back
        {
            get
            {
                // Null until OnEnable has run.
                return m_Back;
            }
        }

        [SerializeField]
        private List<SpriteObjectData> decorItems = new List<SpriteObjectData>();
        [NonSerialized]
        private List<SpriteObjectData> m_DecorItems;
        public List<SpriteObjectData> DecorItems
        {
            get
            {
                return m_DecorItems;
            }
        }


        private void OnEnable()
        {
            m_Back = (SpriteObjectData)back.Clone();

            m_DecorItems = new List<SpriteObjectData>();
            for (int i = 0; i < decorItems.Count; i++)
            {
                SpriteObjectData decorSprite = decorItems[i];
                SpriteObjectData copy = (SpriteObjectData)decorSprite.Clone();
                m_DecorItems.Add(copy);
            }
        }
    }
}
