/*
 * After the base completion handling, fetches the reward pack when the event item is a tournament
 * item, returning early on a null pack.
 */
using Tournaments;
using Tournaments.Network;

public class TournamentWinPart : TournamentPart {
    public override void OnSuccessComplete(UserTournamentResponce data) {
        base.OnSuccessComplete(data);

        var item = (TournamentEventItem) EventItem;

        if (item) {
            var rewardPack = GetReward();

            if (rewardPack == null) {
                return;
            }
        }
    }
}
