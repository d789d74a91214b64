/*
 * Button preset asset whose Data property returns a deep copy of the serialized sprite data, made
 * in OnEnable so runtime changes stay off the serialized field.
 */
using UnityEngine;
using System;

namespace Presets
{
    [Serializable]
    [CreateAssetMenu(menuName = "Presets/ButtonPresetData")]
    public class ButtonPresetData : PresetData
    {
        [SerializeField]
        private SpriteObjectData data;
        [NonSerialized]
        private SpriteObjectData m_Data;
        public SpriteObjectData Data
        {
            get
            {
                return m_Data;
            }
        }

        private void OnEnable()
        {
            m_Data = (SpriteObjectData)data.Clone();
        }
    }
}
