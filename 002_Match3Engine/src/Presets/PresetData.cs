/*
 * Base ScriptableObject for presets, giving each one an integer id.
 */
using UnityEngine;

namespace Presets
{
    public abstract class PresetData : ScriptableObject
    {
        public int id;
    }
}
