using UnityEngine;

namespace Presets
{
    /// <summary>
    /// Part of a screen that takes the preset data with the same id.
    /// </summary>
    public abstract class UIPreset : MonoBehaviour
    {
        public int id;

        public virtual bool IsReady
        {
            get { return true; }
        }

        public abstract void Init(PresetData data);

        public abstract void Set();

        public abstract void Clear();
    }
}
