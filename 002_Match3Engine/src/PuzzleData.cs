/*
 * Save record of each puzzle's cutscene state, matched by key. Update copies the states from the
 * puzzle assets into puzzlesData and adds an entry for each puzzle not yet saved. Apply copies the
 * saved states back onto the assets with the same key and ignores saved keys that have no asset.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class PuzzleData : BaseData
{
    public List<SPuzzle> puzzlesData = new List<SPuzzle>();

    public override void Apply()
    {
        List<Puzzle.PuzzleItemData> list = MonoSingleton<Puzzle.PuzzleController>.Instance.settings.puzzles;

        for (int i = 0; i < puzzlesData.Count; i++)
        {
            SPuzzle data = puzzlesData[i];
            var find = list.Find(x => x.key == data.key);

            if (find != null)
            {
                find.cutsceneState = data.cutsceneState;
            }
        }
    }

    public override void Update()
    {
        List<Puzzle.PuzzleItemData> list = MonoSingleton<Puzzle.PuzzleController>.Instance.settings.puzzles;

        for (int i = 0; i < list.Count; i++)
        {
            var puzzle = list[i];
            // Matching is by key string, so renaming a puzzle key leaves its old entry and adds a
            // new one.
            var find = puzzlesData.Find(x => x.key == puzzle.key);

            if (find != null)
            {
                find.cutsceneState = puzzle.cutsceneState;
            }
            else
            {
                var sPuzzle = new SPuzzle { key = puzzle.key, cutsceneState = puzzle.cutsceneState };
                puzzlesData.Add(sPuzzle);
            }
        }
    }

    [System.Serializable]
    public class SPuzzle
    {
        public string key;
        public Puzzle.CutsceneState cutsceneState;
    }
}
