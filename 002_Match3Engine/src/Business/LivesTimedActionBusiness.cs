/*
 * Timed business whose action grants one standard life and restarts its timer, or opens the
 * lives-full popup when the heart limit is reached; cloud taps behave exactly like Action.
 */
using System;
using UnityEngine;

namespace Business
{
    public class LivesTimedActionBusiness : TimedActionBusiness
    {
        public override void Action()
        {
            if (!GameController.Instance.IsHeartsLimitReached<StandardLives>())
            {
                AddLife();
            }
            else
            {
                UILivesFullPopup popup = UIMainController.Instance.GetWindow<UILivesFullPopup>("LivesFullPopup");
                popup.OpenPopup(x => { }, false);
            }

            base.Action();
        }

        public void AddLife()
        {
            GameController.Instance.AddHearts<StandardLives>(1);
            // Restarting from the current time means the next life becomes ready one full
            // GetTime() period after this one.
            startTime = DateTimeUtils.GetCurrentTime();
            activeCloud = false;
        }

        public override bool Ready()
        {
            return base.Ready();
        }

        public override void CloudAction()
        {
            Action();
        }
    }
}
