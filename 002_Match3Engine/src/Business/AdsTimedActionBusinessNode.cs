/*
 * A timed-action business asset, created from the Business menu, whose GetBuilding returns an
 * AdsTimedActionBusiness set up with the inherited name, time, state, currency and icon.
 */
using UnityEngine;

namespace Business
{
    [CreateAssetMenu(menuName = "Business/AdsTimedAction")]
    public class AdsTimedActionBusinessNode : TimedActionBusinessNode
    {
        public override BusinessItem GetBuilding()
        {
            var building = new AdsTimedActionBusiness();
            building.Init(businessName, time, state, currencyType, storeIcon);
            return building;
        }
    }
}
