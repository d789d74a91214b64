/*
 * Tooltip that queues the Facebook sign-in popup; its readiness comes from the logged-out base.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
    [NodeGroup("Tooltips")]
    public class TooltipFacebookSignIn : TooltipFacebookLoggedFalse
    {
        public override void Show()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookloginPopUp>("FacebookSignIn");
            window.OpenWindowInQueue();
        }
    }
}
