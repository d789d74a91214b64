/*
 * Collects tournament points during a match-3 level from booster events (bombs, rainbows, rockets)
 * and from moves left unused when rewards are skipped. Each booster handler adds to CurrentScores
 * and, apart from OnRainbow(Slot), records the triggering slot's world position in SlotPosition.
 * StartLevel resets the total, and SendRewardsAfterConvert adds it to the tournament event item.
 * When the player tries to leave with points on the board, Exit shows the point popup; accepting
 * it discards the points and retries.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Match3Engine.Explosions;
using Tournaments;
using UnityEngine;

namespace Tournaments.Match3
{
    [NodeGroup("Tournament")]
    public class TournamentMatch3TaskLogicPart : Match3TaskLogicEventPart, IBombDestroyHandler, IRainbowHandler,
        IRocketDestroyHandler, ISkipRewardEventHandler, ITryAgainHandler
    {
        protected TournamentEventItem m_TournamentEventItem;

        protected ChangingValue<int> m_CurrentScores;
        protected ChangingValue<Vector3> m_SlotPosition;
        [SerializeField] protected string pointPopup;


        public ChangingValue<int> CurrentScores => m_CurrentScores;

        public ChangingValue<Vector3> SlotPosition => m_SlotPosition;

        public override void OnInit()
        {
            m_TournamentEventItem = (TournamentEventItem)EventItem;
            // Both values are created here, so OnInit must run before any handler touches them.
            m_CurrentScores = new ChangingValue<int>(0);
            m_SlotPosition = new ChangingValue<Vector3>(Vector3.zero);
        }

        public override void StartLevel()
        {
            // Cleared before the base start so a new level never carries points over from the
            // previous attempt.
            m_CurrentScores.Value = 0;
            base.StartLevel();
        }

        public virtual void OnBomb(int radius, IExplosion explosion, Slot slot)
        {
            m_SlotPosition.Value = slot.transform.position;
            if (explosion is MixExplosion)
            {
                MixExplosion mixExplosion = explosion as MixExplosion;
                ExplosionRadius explosionRadius = mixExplosion.GetExplosionRadius();
                // Mixed bombs score both radii and double the sum: radii 1 and 3 give (20 + 40) *
                // 2 = 120. Each radius must be a valid index, 0 to 3.
                m_CurrentScores.Value += (TournamentConstants.SCORES_BY_BOMB[explosionRadius.radiusA] +
                                          TournamentConstants.SCORES_BY_BOMB[explosionRadius.radiusB]) * 2;
            }
            else
            {
                OnBomb(radius);
            }
        }

        public virtual void OnBomb(int radius)
        {
            // Radius indexes SCORES_BY_BOMB directly, so only 0 to 3 is valid; radius 2 adds 30.
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_BOMB[radius];
        }

        public virtual void OnRainbow(bool isMix, Slot slot)
        {
            m_SlotPosition.Value = slot.transform.position;
            // A plain rainbow adds 25 and a mixed one adds 100.
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_RAINBOW[isMix ? 1 : 0];
        }

        public virtual void OnRainbow(Slot slot)
        {
            // Adds the plain rainbow score without moving SlotPosition.
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_RAINBOW[0];
        }

        public virtual void OnRainbowActivation(Slot slot, List<Slot> activatedSlots)
        {
        }

        public virtual void OnRocket(Slot slot)
        {
            m_SlotPosition.Value = slot.transform.position;
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_ROCKET;
        }

        public override void SendRewardsAfterConvert(List<Match3Level.LevelReward> rewards)
        {
            base.SendRewardsAfterConvert(rewards);
            // The level's whole total is added in one call after rewards are converted.
            m_TournamentEventItem.AddScores(m_CurrentScores.Value);
        }

        public void OnSkipReward()
        {
            // Each remaining move adds SCORES_BY_LEFT_MOVE: 5 moves left add 50.
            for (int i = 0; i < SessionAssistant.Instance.MovesCount; i++)
            {
                m_CurrentScores.Value += TournamentConstants.SCORES_BY_LEFT_MOVE;
            }
        }

        public bool CanShow()
        {
            // The popup is offered only when an id is configured and the player would lose at
            // least one point.
            return !string.IsNullOrEmpty(pointPopup) 
                   && m_CurrentScores.Value > 0 ;
        }
        public void Exit(Action tryAgain, Action exit, UIBaseWindow parentWindow)
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UITournamentPointPopup>(pointPopup);
            window.ScoreText.text = m_CurrentScores.Value.ToString();
            window.Init(EventItem);
            // Accepting with a retry callback clears the points before retrying; any other result
            // leaves the score and calls neither callback.
            window.OpenPopup(x =>
            {
                if (x.CallbackType == PopupCallbackType.Accepted && tryAgain != null)
                {
                    m_CurrentScores.Value = 0;
                    EventHelper.SafeCall(tryAgain);
                }
            }, false);
        }
    }
}
