/*
 * A daily business node in the Daily group whose GetBuilding creates a DailyActionBusiness from
 * its name, maxCount, state and currency.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Business
{
    [NodeGroup(NodeGroupAttribute.BusinessGroupConstants.DAILY)]
    public class DailyActionBusinessNode : DailyBusinessNode
    {
        public override BusinessItem GetBuilding()
        {
            var building = new DailyActionBusiness();
            building.Init(businessName, maxCount, state, currencyType);
            return building;
        }
    }
}
