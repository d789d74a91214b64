/*
 * Per-level task logic with a settable Prior that compares to its peers, so several can be
 * ordered. It offers routines for finishing a level, running out of time or moves and adding extra
 * boosters, as well as hooks for level start, quit, exit and first move, and reward steps before
 * and after conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Core.EventSystem;
using Match3Level;
using UnityEngine;

namespace Match3Engine 
{
	public interface IMatch3TaskLogic : IEventHandler, IComparable<IMatch3TaskLogic>
	{
		#region public properties
		int Prior { get; set; }
		bool CanShowRestartLevelPopup { get; }
		#endregion

		#region public voids
		/// <summary>
		/// Each routine returns IEnumerator, so a caller can step it or run it as a Unity
		/// coroutine.
		/// </summary>
		IEnumerator FinishLevelRoutine();
		IEnumerator NoTimeRoutine();
		IEnumerator NoMovesRoutine();
		IEnumerator UnshuffleFinishLevelRoutine();
		void StartLevel();
		void QuitLevel();
		void TryExitFromLevel(Action doTryAgain, Action doExit, UIBaseWindow parentWindow);
		IEnumerator SetExtraBoosters();
		void FirstMove();
		void CalculateRewardsAfterFinish(List<LevelReward> rewards);
		void SendRewardsAfterConvert(List<LevelReward> rewards);
		void SendRewardsBeforeConvert(List<LevelReward> rewards);
		void ExplosiveChainEnd(Vector3 pos, int length);
		void AddCollectItem(int slotId, int count);
		void EndSession();
		#endregion
	}
}
