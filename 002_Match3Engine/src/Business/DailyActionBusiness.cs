/*
 * Daily-limited business with no currency payout: Init fills the name, limit, state and purchase
 * currency, then loads the prefab by that name, so the name must be set before InitPrefab runs.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Business
{
    public class DailyActionBusiness : DailyBusinessItem
    {
        public virtual void Init(string name, int maxCount, State state, SoftCurrencyType currencyType)
        {
            this.name = name;
            this.maxCount = maxCount;
            this.state = state;
            this.currencyType = currencyType;
            
            InitPrefab();
        }

        public override string GetCloudInfo()
        {
            return string.Empty;
        }
    }
}
