/*
 * Adds nothing to PresetData; it only gives the type a Presets/TitlePresetData create-menu entry.
 */
using System;
using UnityEngine;

namespace Presets
{
    [Serializable]
    [CreateAssetMenu(menuName = "Presets/TitlePresetData")]
    public class TitlePresetData : PresetData
    {
    }
}
