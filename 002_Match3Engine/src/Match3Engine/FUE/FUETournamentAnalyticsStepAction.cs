/*
 * A tutorial action with no effect: PlayAction ends at once, it supplies no step data, and it
 * finishes through the serialized FUEEmptyCondition.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;
using UnityEngine;


namespace Match3Engine.FUE
{
	public class FUETournamentAnalyticsStepAction : FUEAction
	{
		[SerializeField] private int tutorialStepId;
		[SerializeField] protected FUEEmptyCondition condition;

		public override IEnumerator PlayAction()
		{
			yield break;
		}

		public override FUEBaseStepData GetActionData()
		{
			return null;
		}

		public override FUECondition GetActionFinishCondition()
		{
			return condition;
		}
	}
}
