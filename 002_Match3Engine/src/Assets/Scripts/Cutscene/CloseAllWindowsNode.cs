/*
 * Asks the main UI controller to auto-close all windows, then finishes in the same Start call.
 * ForceFinish closes them too, so a skipped step leaves the UI in the same state.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Node, that closes all windows
    /// </summary>
    [Serializable]
    [NodeGroup("UI")]
    public class CloseAllWindowsNode : ActionNode
    {
        public CloseAllWindowsNode() : base()
        {

        }

        public override void Start()
        {
            base.Start();

            MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
        }

        public override void Finish()
        {
            base.Finish();
        }
    }
}
