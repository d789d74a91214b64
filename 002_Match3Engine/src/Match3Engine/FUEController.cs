/*
 * Runs a first-use tutorial as a chain of scripted steps on the match-3 board. StartTutor finds
 * the tutorial window and its mask, then starts the step coroutine only when stored progress shows
 * this tutorial is not done or a repeat is requested. TutorRoutine waits until the field camera
 * reports the board shown. For each action it sets up the scene, plays it, waits for its finish
 * condition and restores the scene, sending analytics around each step. After the last step
 * SaveTutor marks the tutorial completed, and the static fueInProgress points at the running
 * controller while it plays.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Match3Engine.FUE;

namespace Match3Engine
{
	public partial class FUEController : MonoBehaviour
	{
		public static FUEController fueInProgress;
		public static bool IsFUEPlaying { 
			// Uses Unity's object bool test, so a destroyed controller also reads as no tutorial
			// playing.
			get { return fueInProgress ? true : false; }
		}

		private string currentFUE;
		
		public UIMatch3FUEWindow popup;
		public UIFUEMaskController mask;

		public virtual void StartTutor(string currentFUE, FUEMechanic fueMechanic, bool shouldRepeatFUE)
		{
			popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3FUEWindow>("Match3FUE");
			if (popup)
			{
				mask = popup.mask;
			}

			// Cleared first so that a skipped tutorial leaves no controller marked as running.
			fueInProgress = null;
			this.currentFUE = currentFUE;
			if (!MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.fueData.IsFueCompleted(currentFUE) || shouldRepeatFUE)
			{
				fueInProgress = this;
				StartCoroutine(TutorRoutine(fueMechanic));
			}
		}

		IEnumerator TutorRoutine(FUEMechanic fueMechanic)
        {
			yield return new WaitUntil(() => MonoSingleton<FieldCamera>.Instance.IsFieldShown);
			
			popup.raycastBlocker.SetActive(false);
			// Steps run strictly in order, and each starts only after the previous step's scene
			// reset has completed.
			for (int i = 0; i < fueMechanic.actions.Count; i++)
			{
				var action = fueMechanic.actions[i];
				action.SetSceneBeforAction();
				SendAnalitycsEventTutorStep(action.tutorialStepStartId);
				
				// So, i already do that before, but i put it here once again, because of to much functions in cutscene after
				action.SetSceneBeforAction();
				yield return StartCoroutine(action.PlayAction());
				MonoSingleton<SessionAssistant>.Instance.logic.AnalyticsCollector.OnTutorStepSeen(fueMechanic, i);
				yield return StartCoroutine(action.GetActionFinishCondition().Wait());
				
				// From here, input is blocked while the step's scene is restored.
				popup.raycastBlocker.SetActive(true);
				SendAnalitycsEventTutorStep(action.tutorialStepFinishId);
				yield return StartCoroutine(action.SetSceneDefault(0.5f));
			}

			popup.raycastBlocker.SetActive(false);
			SaveTutor();
        }

		private void SendAnalitycsEventTutorStep(int tutorStepId)
		{
			// A step id of 0 means no analytics event for that step.
			if (MonoSingleton<AnalyticsController>.HasInstance && tutorStepId != 0)
			{
				MonoSingleton <AnalyticsController>.Instance.TutorialStep (tutorStepId);
			}
		}

		/// <summary>
		/// Records the key as completed in storage and clears the running flag; an override that
		/// skips the base call leaves IsFUEPlaying true.
		/// </summary>
		protected virtual void SaveTutor()
		{
			MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.data.fueData.SaveFue(currentFUE);
			fueInProgress = null;
		}
	}
}
