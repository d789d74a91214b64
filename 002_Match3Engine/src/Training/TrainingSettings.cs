/*
 * Editor asset listing animal trainings, with an on/off switch, test mode, the unlock quest id, a
 * group option and the FUE name for opening training.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Training
{
	[CreateAssetMenu(menuName = "Training/Settings")]
	public class TrainingSettings : ScriptableObject
	{
		public List<TrainingAnimal> trainings = new List<TrainingAnimal>();
		public bool isOn;
		public bool testModeEnabled;
		public string questIDToUnlockTraining;
		public bool useDifferentGroups;
		public string trainingFUEName = "open_training";
	}
}
