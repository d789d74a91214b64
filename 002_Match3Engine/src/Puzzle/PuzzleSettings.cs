/*
 * Editor asset holding puzzle data, a test mode flag and the id of the quest tied to unlocking
 * puzzles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Puzzle
{
	[CreateAssetMenu(menuName = "Puzzle/Settings")]
	public class PuzzleSettings : ScriptableObject
	{
		public List<PuzzleItemData> puzzles = new List<PuzzleItemData>();
		public bool testModeEnabled;
		public string questIDToUnlockPuzzle;
	}
}
