/*
 * Serializable list of PresetData entries that together make one preset.
 */
using System;
using System.Collections.Generic;

namespace Presets
{
    [Serializable]
    public class Preset
    {
        public List<PresetData> data = new List<PresetData>();
    }
}
