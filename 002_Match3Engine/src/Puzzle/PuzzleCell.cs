/*
 * Represents one target slot of the puzzle. Init places it from its settings and stores the index
 * of the item that belongs in it. SetItem records a placed item and raises onItemSet, which
 * PuzzleMinigameLogic wires to its completion check.
 */
using UnityEngine;

namespace Puzzle
{
    public class PuzzleCell : MonoBehaviour
    {
        public PuzzleItem currentItem;
        public int correctItemIndex;

        public System.Action onItemSet;

        public bool IsCorrectItem()
        {
            // An empty cell is never correct.
            return currentItem != null && currentItem.itemIndex == correctItemIndex;
        }

        public void SetItem(PuzzleItem item)
        {
            currentItem = item;
            InvokeHelper.Invoke(onItemSet, 0f);
        }

        public void Init(PuzzleItemSettings cellSettings)
        {
            transform.localPosition = cellSettings.localPosition;
            transform.localRotation = cellSettings.localRotation;
            transform.localScale = cellSettings.localScale;
            correctItemIndex = cellSettings.index;
        }
    }
}
