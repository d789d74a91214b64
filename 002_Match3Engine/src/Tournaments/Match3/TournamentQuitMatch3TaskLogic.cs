/*
 * Quit-popup handler that relies on the event's TournamentLoseStreakMatch3TaskLogic for
 * eligibility and the rank it computes. CanShow recomputes that rank, and the popup is then shown
 * with it. A second exit attempt after the popup was set up passes straight to the retry.
 */
using Assets.Scripts.Cutscene;
using Match3Engine.Core.EventSystem;
using System;

namespace Tournaments.Match3
{
    [NodeGroup("Tournament")]
    public class TournamentQuitMatch3TaskLogic : Match3TaskLogicEventPart, ITryAgainHandler
    {
        [UnityEngine.SerializeField] protected string pointPopupId;

        protected TournamentEventItem tournamentEventItem;
        protected TournamentLoseStreakMatch3TaskLogic mainTaskLogic;

        public override void OnInit()
        {
            tournamentEventItem = EventItem as TournamentEventItem;
            // The lose-streak part must exist on the same event item, since both CanShow and Exit
            // use it without a check.
            mainTaskLogic = tournamentEventItem.GetPart<TournamentLoseStreakMatch3TaskLogic>();
        }

        public bool CanShow()
        {
            // Called for its side effect: it refreshes the sibling's LocalRank, which Exit later
            // passes to the popup.
            mainTaskLogic.CalculateLocalRank();
            // The popup is skipped at the last streak step, where the score cannot drop any
            // further.
            return mainTaskLogic.IsAvailable &&
                   !mainTaskLogic.LastLoseStreakScore();
        }

        public void Exit(Action tryAgain, Action exit, UIBaseWindow dependentWindow = null)
        {
            // Checks this part's own IsAvailable, while CanShow checks the sibling's.
            if (!IsAvailable)
            {
                EventHelper.SafeCall(tryAgain);
                return;
            }

            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UITournamentPointPopup>(pointPopupId);

            // Same one-shot rule as the lose-streak part: a popup already set up is cleared and
            // the retry runs.
            if (window.inited)
            {
                window.inited = false;
                EventHelper.SafeCall(tryAgain);
                return;
            }

            window.ParentWindow = dependentWindow;
            window.Init(tournamentEventItem, mainTaskLogic.LocalRank);

            window.OpenWindow();
        }
    }
}
