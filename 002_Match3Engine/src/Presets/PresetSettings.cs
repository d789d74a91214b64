/*
 * A ScriptableObject asset, made from the Presets/PresetSettings menu, holding the list of
 * presets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Presets
{
    [CreateAssetMenu(menuName = "Presets/PresetSettings")]
    public class PresetSettings : ScriptableObject
    {
        public List<Preset> presets = new List<Preset>();
    }
}
