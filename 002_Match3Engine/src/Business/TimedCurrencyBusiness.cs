/*
 * Timed business paying a level-indexed amount of a currency once its timer runs out. Collecting
 * animates the HUD counter, adds the currency and restarts the timer.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Business
{
    public class TimedCurrencyBusiness : TimedBusinessItem
    {
        //начисляемая валюта
        public int[] income;
        //итем валюты начисляемый по классу TimedBusinessItem наследие
        public SoftCurrencyType incomeCurrencyType;     

        public void Init(string name, int[] income, int[] time, State state, SoftCurrencyType currencyType, SoftCurrencyType incomeCurrencyType)
        {
            this.name = name;
            this.income = income;
            this.time = time;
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
            // When it is not ready, nothing is paid, the timer is not reset and the cloud stays as
            // it was.
            if (Ready())
            {
                UICurrencyController currencyController = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").currencyController;
                int oldCurrency = GameController.Instance.GetCurrency(incomeCurrencyType);
                int incomedCurrency = income[level];
                // Tween length grows with the payout at 0.05 seconds per unit: income 100 gives 5
                // seconds of counting from the old balance to old+100.
                float time = income[level] * 0.05f;
                UICurrencyItem baseCurrIcon = currencyController.GetCurrencyItem(incomeCurrencyType);
                // Counts the displayed text up from the balance read before AddCurrency, so the
                // animation starts at the pre-payout value.
                Tweener tw = DOTween.To(() => oldCurrency, x => baseCurrIcon.SetText(x.ToString()), oldCurrency + incomedCurrency, time);

                GameController.Instance.AddCurrency(incomedCurrency, incomeCurrencyType);
                KeyValuePair<int, string> productAndCategory = AnalyticsConstants.GetProductByCurrency(incomeCurrencyType);
                // Restarts from now, not from the end of the old period, so waiting longer than
                // one period earns nothing extra.
                startTime = DateTimeUtils.GetCurrentTime();
                activeCloud = false;
            }
        }

        public override string GetCloudInfo()
        {
            return string.Empty;
        }

        public override void CloudAction()
        {
            GetIncome();

            base.CloudAction();
        }
    }
}
