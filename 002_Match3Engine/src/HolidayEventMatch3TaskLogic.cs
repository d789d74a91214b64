/*
 * Handles reward delivery at the end of a holiday event level. It finds the event part tied to the
 * loaded level and passes the rewards on. While the event's level is below the highest level in
 * that part's reward packs, it also advances the level by one. It then grants the pack for the new
 * level if one exists.
 */
using System.Collections.Generic;
using System.Linq;
using Match3Engine;

/// <summary>
/// Logic for Match-3 end level for event.
/// </summary>
public class HolidayEventMatch3TaskLogic : Match3TaskLogicEventPart
{
    protected HolidayEventItem holidayEventItem;

    public override void OnInit()
    {
        this.holidayEventItem = this.EventItem as HolidayEventItem;
    }

    public override void SendRewardsBeforeConvert(List<Match3Level.LevelReward> rewards)
    {
        HolidayEventPart activePart = this.holidayEventItem.GetActivePart();
        if (activePart == null)
        {
            return;
        }

        if (activePart)
        {
            // The part needs at least one reward pack, because Max throws on an empty sequence.
            // Example: packs at levels 1, 3 and 5 with CurrentLevel 4 pass rewards and move to 5,
            // which has a pack, so it is used; at CurrentLevel 5 nothing happens.
            int maxLevel = activePart.Reward.ChildPacks.Max(x => x.Level);
            if (maxLevel > this.holidayEventItem.CurrentLevel)
            {
                base.SendRewardsBeforeConvert(rewards);
                this.holidayEventItem.CurrentLevel++;
            }
            else
            {
                return;
            }
        }

        if (activePart.Reward.ChildPacks.Find(x => x.Level.Equals(this.holidayEventItem.CurrentLevel)) != null){
            activePart.UseReward();
        }
    }
}
