/*
 * Asset describing one puzzle: its key, cutscene, icon, background, cells and items, plus an
 * upgrade that gates playing it. PlayAction plays the upgrade's level and makes this the current
 * puzzle through a callback. PlayPuzzle starts the minigame at once. PlayCutscene loads and starts
 * the named cutscene from Puzzle/Cutscenes and marks it finished.
 */
using Assets.Scripts.Cutscene;
using Puzzle;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

namespace Puzzle
{
    [CreateAssetMenu(menuName = "Puzzle/Item")]
    public class PuzzleItemData : ScriptableObject
    {
        public string key;
        public string cutsceneName;
        public Sprite icon;
        public string backgroundSpriteName;
        public bool isCompleted;
        public List<PuzzleItemSettings> cells = new List<PuzzleItemSettings>();
        public List<PuzzleItemSettings> items = new List<PuzzleItemSettings>();

        [HideInInspector] public List<ConditionNode> conditions = new List<ConditionNode>();
        public UpgradableItemWithPrice upgrade;
        /// <summary>
        /// Not serialized into the asset; PuzzleData restores its value from save data.
        /// </summary>
        [System.NonSerialized]
        public CutsceneState cutsceneState;

        public void Init(List<PuzzleItemSettings> cells, List<PuzzleItemSettings> items, string backgroundSpriteName)
        {
            this.cells.Clear();
            this.items.Clear();
            // After this call the asset holds the passed lists themselves, not copies.
            this.cells = cells;
            this.items = items;
            this.backgroundSpriteName = backgroundSpriteName;
        }

        public virtual void PlayAction()
        {
            UnityAction onPlay = null;
            onPlay = () =>
            {
                MonoSingleton<PuzzleController>.Instance.currentPuzzle = this;
                onPlay = null;
            };

            upgrade.upgrade.PlayLevel(onPlay);
        }

        public void PlayPuzzle()
        {
            MonoSingleton<PuzzleController>.Instance.PlayPuzzle(this);
        }

        public void PlayCutscene()
        {
            MonoSingleton<PuzzleController>.Instance.currentPuzzle = this;
            MonoSingleton<ActionManager>.Instance.ReadFromScriptableObject("Puzzle/Cutscenes", cutsceneName, new Assets.Scripts.Quests.Quest(), true);
            MonoSingleton<ActionManager>.Instance.Start();
            // The state is set right after the cutscene is started, not when it ends.
            cutsceneState = CutsceneState.Finished;
        }
    }
}
