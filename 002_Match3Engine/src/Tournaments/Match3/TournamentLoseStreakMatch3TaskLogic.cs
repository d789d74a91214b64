/*
 * Scores a tournament level by the player's losing streak and shows a point popup when the player
 * tries to leave. CalculateLocalRank clamps the streak into the table's index range, and that rank
 * selects the score. SendRewardsBeforeConvert adds the score to the tournament and reports rank
 * progress through IPlaceHandler. FinishLevelRoutine completes the level and waits until the
 * sub-part window has fully closed. StartLevel clears the rank and resets the streak for a player
 * who can join but has not joined yet.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using Tournaments;
using UnityEngine;

namespace Tournaments.Match3
{
    [NodeGroup("Tournament")]
    public class TournamentLoseStreakMatch3TaskLogic : Match3TaskLogicEventPart
    {
        [SerializeField] protected string subPartWindowId;
        [SerializeField] protected string pointPopupId;

        protected UIBaseWindow subPartWindow;
        protected TournamentEventItem tournamentEventItem;

        private int localRank;
        private int scores;
        private const int RANK_REVARD = 1;
        /// <summary>
        /// Index is the clamped losing-streak value: a streak of 0 scores 100, a streak of 2 scores
        /// 50, and a streak of 7 or more is clamped to 3 and scores 25.
        /// </summary>
        private readonly int[] SCORES_BY_SNAIL_LOSESTREAK = { 100, 75, 50, 25 };


        public int Scores => scores;

        public int LocalRank => localRank;

        /// <summary>
        /// Requires the tournament logic to be active and the player to be joined or able to join.
        /// </summary>
        public override bool IsAvailable => (tournamentEventItem.Joined || tournamentEventItem.CanJoinTournament()) &&
                                            tournamentEventItem.IsLogicActive;

        public override void OnInit()
        {
            tournamentEventItem = EventItem as TournamentEventItem;
        }


        public override void StartLevel()
        {
            base.StartLevel();

            localRank = 0;

            // Resetting here means a player's streak counts only from the first level played while
            // eligible for the tournament.
            if (IsAvailable && !tournamentEventItem.Joined)
                MonoSingleton<GameController>.Instance.ResetLosingStreakValue();
        }

        public override void TryExitFromLevel(Action doTryAgain, Action doExit, UIBaseWindow parentWindow)
        {
            if (!IsAvailable)
            {
                EventHelper.SafeCall(doTryAgain);
                return;
            }

            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UITournamentPointPopup>(pointPopupId);
            // The inited flag means the popup was already set up for this exit, so this second
            // call clears it and lets the retry go through instead of reopening.
            if (window.inited)
            {
                window.inited = false;
                EventHelper.SafeCall(doTryAgain);
                return;
            }

            // ParentWindow must be set before Init, which subscribes to that window's state
            // changes.
            window.ParentWindow = parentWindow;
            window.Init(tournamentEventItem, localRank);

            window.OpenWindow();
        }

        public override void SendRewardsBeforeConvert(System.Collections.Generic.List<Match3Level.LevelReward> rewards)
        {
            if (!IsAvailable)
                return;

            scores = GetScoresForLevel();
            tournamentEventItem.AddScores(scores);
            // Each scored level reports one unit of progress for the current rank to every
            // IPlaceHandler.
            Match3Engine.Core.EventSystem.EventManager.Notify<Match3Engine.Core.EventSystem.IPlaceHandler>(x => x.AddProgress(localRank, RANK_REVARD));
        }

        public override IEnumerator FinishLevelRoutine()
        {
            if (!IsAvailable)
                yield break;

            subPartWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseWindow>(subPartWindowId);
            CompleteLevel();
            // Level finishing is held back until the sub-part window reports that it is completely
            // closed.
            yield return new WaitUntil(subPartWindow.IsWindowCompletelyClosed);
        }

        public int CalculateLocalRank()
        {
            // Stores the clamped value in localRank as well as returning it, so LocalRank and
            // LastLoseStreakScore show the latest result.
            localRank = Mathf.Clamp(MonoSingleton<GameController>.Instance.GetLosingStreakValue(), 0,
                SCORES_BY_SNAIL_LOSESTREAK.Length - 1);
            return localRank;
        }

        public bool LastLoseStreakScore()
        {
            // True at the lowest-scoring step of the table, index 3.
            return localRank.Equals(SCORES_BY_SNAIL_LOSESTREAK.Length - 1);
        }

        private int GetScoresForLevel()
        {
            CalculateLocalRank();
            return SCORES_BY_SNAIL_LOSESTREAK[localRank];
        }
    }
}
