/*
 * Holds the popup's preset views and a settings asset of presets, and applies a preset by matching
 * each of its data entries to the views with the same id, calling Init and then Set on each match.
 * A preset can be picked by index, at random or from the editor context menu. Clearing runs on
 * every view at once, or one view at a time, waiting for each view to report ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Presets
{
    public class UIPresetManager : MonoBehaviour
    {
        public List<UIPreset> uiPresets = new List<UIPreset>();
        public PresetSettings presets;

        public bool IsReady
        {
            get
            {
                // TrueForAll on an empty list gives true, so a manager with no views counts as
                // ready.
                return uiPresets.TrueForAll(x => x.IsReady);
            }
        }
        public void SetPreset(Preset preset)
        {
            if(preset == null)
            {
                return;
            }

            // Views without a matching data entry keep their current state, and a view matched by
            // several entries is initialised and set again for each entry.
            for (int i = 0; i < preset.data.Count; i++)
            {
                var data = preset.data[i];
                for (int j = 0; j < uiPresets.Count; j++)
                {
                    var uiPreset = uiPresets[j];
                    if(data.id == uiPreset.id)
                    {
                        // Init has to run before Set, because Set reads the data that Init stores.
                        uiPreset.Init(data);
                        uiPreset.Set();
                    }
                }
            }
        }

        public void SetRandomPreset()
        {
            // Random.Range with int arguments excludes the upper bound, so the index stays inside
            // the list.
            var preset = presets.presets[UnityEngine.Random.Range(0, presets.presets.Count)];
            SetPreset(preset);
        }

        [ContextMenu("Load presets")]
        public void SetPreset()
        {
            SetPreset(0);
        }

        public void SetPreset(int index)
        {
            // Out-of-range indices are ignored: with three presets, index 3 gives 2 < 3 and
            // returns.
            if (presets.presets.Count - 1 < index)
            {
                return;
            }
            var preset = presets.presets[index];
            SetPreset(preset);
        }

        public int GetPresetSize()
        {
            if (presets == null)
            {
                return 0;
            }

            return presets.presets.Count;
        }

        [ContextMenu("Clear")]
        public void ClearPreset()
        {
            for (int i = 0; i < uiPresets.Count; i++)
            {
                uiPresets[i].Clear();
            }
        }

        public IEnumerator ClearStepByStepCoroutine()
        {
            for (int i = 0; i < uiPresets.Count; i++)
            {
                var preset = uiPresets[i];
                preset.Clear();
                // Each view must finish clearing before the next one starts.
                yield return new WaitUntil(() => preset.IsReady);
            }
        }
    }
}
