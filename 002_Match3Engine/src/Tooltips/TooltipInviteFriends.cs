/*
 * Invite-friends tooltip, ready under its base's logged-in level check.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
    [NodeGroup("Tooltips")]
    public class TooltipInviteFriends : TooltipFacebookLoggedIn
    {
        public override void Show()
        {
        }
    }
}
