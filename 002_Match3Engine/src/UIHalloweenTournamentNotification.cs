/*
 * Tournament notification variant that, once its time has run out, stops the timer updater and
 * hides its whole game object instead of only skipping the timer.
 */
using UnityEngine;


public class UIHalloweenTournamentNotification : UITournamentNotification 
{
	protected override void UpdateTimerElemets()
	{
		if (timerTextElement == null && timerUpdater == null) { return; }

		if (GetSecondsLeft() <= 0)
		{
			OffTimer();
			return;
		}

		StartTimer();
	}

	protected override void OffTimer()
	{
		if (timerUpdater)
		{
			timerUpdater.StopUpdater();
		}

		gameObject.SetActive(false);
	}
}
