/*
 * On enable, shows the zebra hat once the cutscene of the puzzle at index 1 is finished, either in
 * the assets or in the saved data.
 */
using UnityEngine;
using Puzzle;

public class ZebraHatActivator : MonoBehaviour
{
	[SerializeField] GameObject zebraHat;

	bool GetConditionState()
	{
		return MonoSingleton <PuzzleController>.Instance.settings.puzzles[1].cutsceneState == CutsceneState.Finished ||
			MonoSingleton <Assets.Scripts.Core.StorageController>.Instance.data.puzzleData.puzzlesData[1].cutsceneState == CutsceneState.Finished;
	}

	void OnEnable ()
	{
		zebraHat.SetActive(GetConditionState());
	}
}
