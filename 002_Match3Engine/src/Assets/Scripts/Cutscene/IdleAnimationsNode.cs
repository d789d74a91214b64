/*
 * Character step that edits a character's AI action stages, adding those in ToAdd and then
 * removing those in ToRemove. It sets DoNotWaitForFinish and finishes at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[Serializable]
	[NodeGroup("Character")]
	public class IdleAnimationsNode : ActionNode
	{
		public string Character;

		public List<string> ToAdd = new List<string>();
		public List<string> ToRemove = new List<string>();

		public override void Start()
		{
			base.Start();
			DoNotWaitForFinish = true;
			var main = GameController.Instance.GetCharacterByName(Character).CharacterAI;
			foreach (var toAdd in ToAdd)
			{
				main.AddActionStage(toAdd);
			}
			// Removals run after additions, so for a name in both lists the removal is applied
			// last.
			foreach (var toRemove in ToRemove)
			{
				main.RemoveActionsStage(toRemove);
			}
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			// Force-finishing re-runs Start, which reapplies the edits and finishes again.
			Start();
		}
	}
}
