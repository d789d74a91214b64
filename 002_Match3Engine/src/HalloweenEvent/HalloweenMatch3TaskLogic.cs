/*
 * Advances the Halloween level counter when match-3 rewards are sent. It finds the part for the
 * loaded level. While a higher reward pack exists, it sends the base rewards and increments
 * CurrentLevel. It then grants that part's pack for the new level, if one is defined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Level;
using Products;
using UnityEngine;

namespace HalloweenEvent
{
    [NodeGroup("HalloweenEvent")]
    public class HalloweenMatch3TaskLogic : Match3TaskLogicEventPart
    {
        protected HalloweenEventItem m_HalloweenItem;

        public override void OnInit()
        {
            m_HalloweenItem = this.EventItem as HalloweenEventItem;
        }

        public override void SendRewardsBeforeConvert(List<LevelReward> rewards)
        {
            var activePart = m_HalloweenItem.GetActivePart();
            if (activePart == null)
            {
                return;
            }
            
            if (activePart)
            {
                // With packs at levels 2 and 5 and CurrentLevel 1, the counter becomes 2 and the
                // level-2 pack is used; at CurrentLevel 5 nothing is sent.
                if (activePart.Reward.ChildPacks.Max(x => x.Level) > m_HalloweenItem.CurrentLevel)
                {
                    base.SendRewardsBeforeConvert(rewards);
                    m_HalloweenItem.CurrentLevel += 1;                    
                }
                else
                {
                    return;
                }
            }
            
            var childPack = activePart.Reward.ChildPacks.Find(x => x.Level.Equals(m_HalloweenItem.CurrentLevel));
            if (childPack != null)
            {
                activePart.UseReward();
            }
        }
    }
}
