/*
 * A daily business node that builds a DailyCurrencyBusiness paying income in incomeCurrencyType,
 * passing the income array with maxCount, state and the base currencyType.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Business
{
    [NodeGroup(NodeGroupAttribute.BusinessGroupConstants.DAILY)]
    public class DailyCurrencyBusinessNode : DailyBusinessNode
    {
        public SoftCurrencyType incomeCurrencyType;
        public int[] income;

        public override BusinessItem GetBuilding()
        {
            var building = new DailyCurrencyBusiness();
            building.Init(businessName, income, maxCount, state, currencyType, incomeCurrencyType);
            return building;
        }
    }
}
