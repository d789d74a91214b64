/*
 * Instant cutscene action that asks the game controller's event controller to refresh its events,
 * then finishes.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Events")]
    public class UpdateEventsNode : ActionNode
    {
        public override void Start()
        {
            base.Start();
            MonoSingleton<GameController>.Instance.EventController.UpdateEvents();
            Finish();
        }
    }
}
