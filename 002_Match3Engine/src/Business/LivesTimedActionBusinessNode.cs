/*
 * A timed-action business asset, created from the Business menu, whose GetBuilding returns a
 * LivesTimedActionBusiness set up with the inherited name, time, state, currency and icon.
 */
using UnityEngine;

namespace Business
{
    [CreateAssetMenu(menuName = "Business/LivesTimedAction")]
    public class LivesTimedActionBusinessNode : TimedActionBusinessNode
    {
        public override BusinessItem GetBuilding()
        {
            var building = new LivesTimedActionBusiness();
            building.Init(businessName, time, state, currencyType, storeIcon);
            return building;
        }
    }
}
