/*
 * Move step that starts several characters toward their own points in the same frame and finishes
 * only when none of them is still moving.
 */
using System;
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	public class GoToCharacterData
	{
		public string CharacterName;
		public int DirectionToLookAfter;
		public float x;
		public float y;
		public float Speed;

		/// <summary>
		/// x and y map to world X and Z on the ground plane. For example, x=3 and y=5 give (3, 0,
		/// 5).
		/// </summary>
		public Vector3 Target => new Vector3(x, 0.0f, y);
	}

	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToCharactersNode : ActionNode
	{
		public List<GoToCharacterData> characterDatas = new List<GoToCharacterData>();

		[NonSerialized] private List<BaseCharacter> _characters = new List<BaseCharacter>();

		public override void Start()
		{
			base.Start();

			Dictionary<string, BaseCharacter> allCharacters = GameController.Instance.GetAllCharacters();

			_characters.Clear();
			foreach (var characterData in characterDatas)
			{
				// Every CharacterName must be a key of the dictionary; the indexer throws for an
				// absent one.
				BaseCharacter _character = allCharacters[characterData.CharacterName];
				_characters.Add(_character);
				_character.MovementController.MoveToTarget(characterData.Target, characterData.Speed,
					characterData.DirectionToLookAfter);
			}
		}

		public override void Update()
		{
			for (int i = 0; i < _characters.Count; i++)
			{
				BaseCharacter character = _characters[i];
				if (character == null) continue;
				// A single moving character, or one without a controller, returns early, so Finish
				// is left for a later frame.
				if (character.MovementController == null || character.MovementController.IsMoving) return;
			}

			Finish();
		}
	}
}
