/*
 * Daily business that pays a fixed, level-indexed amount of a chosen currency on each use, up to
 * maxCount uses per day; both Action and CloudAction go through GetIncome.
 */
using System.Collections.Generic;

namespace Business
{
    public class DailyCurrencyBusiness : DailyBusinessItem
    {
        //итем валюты начисляемый по классу DailyBusinessItem наследие
        public SoftCurrencyType incomeCurrencyType;
        //начисляемая валюта
        public int[] income;     

        public void Init(string name, int[] income, int maxCount, State state, SoftCurrencyType currencyType, SoftCurrencyType incomeCurrencyType)
        {
            this.name = name;
            this.income = income;
            this.maxCount = maxCount;
            this.state = state;
            this.currencyType = currencyType;
            this.incomeCurrencyType = incomeCurrencyType;

            InitPrefab();
        }

        public override void Action()
        {
            GetIncome();

            base.Action();
        }

        public void GetIncome()
        {
            // Ready also resets counter on a new day; once the limit is reached, nothing is paid
            // and counter stays unchanged.
            if (Ready())
            {
                activeCloud = false;

                GameController gameController = GameController.Instance;
                // income is indexed by level, so it needs at least level+1 entries; for example,
                // income {50, 80} at level 1 pays 80.
                gameController.AddCurrency(income[level], incomeCurrencyType);
                KeyValuePair<int, string> productAndCategory = AnalyticsConstants.GetProductByCurrency(incomeCurrencyType);

                counter++;
            }
        }

        public override string GetCloudInfo()
        {
            return string.Empty;
        }

        public override void CloudAction()
        {
            GetIncome();

            base.Action();
        }
    }
}
