/*
 * Base tournament notification that reads its time from the tournament part matching its type.
 * Each event update refreshes that part and then the timer, which starts only when a timer element
 * exists and time remains.
 */
using UnityEngine;


public class UITournamentNotification : UIEventNotification {
    public TournamentEventItem.TournamentType type;

    protected TournamentPart m_TournamentPart;

    protected TournamentEventItem m_TournamentEventItem => m_Item as TournamentEventItem;

    protected override void OnUpdateEvent() {
        UpdatePart();
        UpdateTimerElemets();
    }

    protected void UpdatePart() {
        if (m_TournamentEventItem != null) {
            m_TournamentPart = m_TournamentEventItem.GetTournamentPartByType(type);
        }
    }

    protected override void UpdateTimerElemets() {
        if (timerTextElement == null && timerUpdater == null) {
            return;
        }

        if (GetSecondsLeft() <= 0) {
            return;
        }

        StartTimer();
    }

    protected override int GetSecondsLeft() {
        // A missing part or an EndTime of 0 falls back to the base notification's time.
        if (m_TournamentPart == null || m_TournamentPart.EndTime == 0) {
            return base.GetSecondsLeft();
        }

        return m_TournamentPart.GetSecondsLeft();
    }

    public override void OnSelect() {
        base.OnSelect();
    }
}
