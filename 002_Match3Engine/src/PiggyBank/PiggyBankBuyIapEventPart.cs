/*
 * Abstract event part that ties a piggy-bank item to one purchasable product, with subclasses
 * deciding when the purchase is allowed. On init it registers as an event handler and replaces the
 * product's rewards with one coin reward equal to the current balance. It repeats that replacement
 * when the purchase system reports initialization and again before each purchase. SendTransaction
 * records depositor status before payment. ResultTransaction empties the bank and invokes the
 * caller's callback on an authorized purchase of this product. The base IsReadyToBuy always
 * returns false, so ResultTransaction exits early unless a subclass overrides it.
 */
using Assets.Scripts.Core;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace PiggyBank
{
    [Assets.Scripts.Cutscene.NodeGroup("PiggyBank")]
    public abstract class PiggyBankBuyIapEventPart : EventPart, IAP.IPaymentHandler, IEventHandler
    {
        protected PiggyBankEventCoreItem m_PiggyBankItem;

        [SerializeField] protected int m_Multipler;

        [SerializeField] protected int m_StartValue;
        [SerializeField] protected int m_MinValue;
        [SerializeField] protected int m_MaxValue;

        [SerializeField] protected string m_IapProductKey;

        [NonSerialized] protected IAPProduct m_IapProduct;

        [SerializeField] protected PiggyBankLocalizationInfo m_LocalizationReadyInfo;
        [SerializeField] protected PiggyBankLocalizationInfo m_LocalizationNotReadyInfo;

        public int Multipler
        {
            get { return m_Multipler; }
        }

        public int StartValue
        {
            get { return m_StartValue; }
        }

        public int MinValue
        {
            get { return m_MinValue; }
        }

        public int MaxValue
        {
            get { return m_MaxValue; }
        }

        public PiggyBankEventCoreItem PiggyBankEventItem
        {
            get
            {
                // The item is cast from EventItem on first access and then cached; the cast throws
                // if EventItem is another type.
                if (!m_PiggyBankItem)
                {
                    m_PiggyBankItem = (PiggyBankEventCoreItem)EventItem;
                }
                return m_PiggyBankItem;
            }
        }
        public IAPProduct IapProduct
        {
            get
            {
                if (m_IapProduct == null)
                {
                    // The product is found lazily by key and flagged as an offer product once
                    // found. A null lookup is retried on the next access.
                    m_IapProduct = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(m_IapProductKey);
                    if (m_IapProduct != null)
                    {
                        m_IapProduct.SetAsOfferProduct(true);
                    }
                }
                return m_IapProduct;
            }
        }

        public PiggyBankLocalizationInfo LocalizationInfo
        {
            get
            {
                return !IsReadyToBuy ? m_LocalizationNotReadyInfo : m_LocalizationReadyInfo;
            }
        }

        public virtual bool IsActive
        {
            get
            {
                // The range is inclusive: with StartValue 50 and MaxValue 200, balances 50 and 200
                // are active and 49 is not. GetActiveBuyIapPart picks the first part for which
                // this holds.
                return PiggyBankEventItem.Balance >= StartValue && PiggyBankEventItem.Balance <= MaxValue;
            }
        }

        public virtual bool IsReadyToBuy
        {
            get
            {
                return false;
            }
        }

        public override void OnInit()
        {
            EventManager.AddHandler(this);
            AddRewardToIapProduct();
            MonoSingleton<IapController>.Instance.OnIapSystemInitialized += AddRewardToIapProduct;
        }

        public virtual CoinsReward GetReward()
        {
            if (PiggyBankEventItem == null)
            {
                return new CoinsReward(0);
            }
            return new CoinsReward(PiggyBankEventItem.Balance);
        }

        public event UnityAction<IAPProduct> OnBuyIap;

        public string buySourceTypeId;
        public string buySourceId;

        public void BuyIapProduct(UnityAction<IAPProduct> callback)
        {
            // Plain assignment replaces any earlier subscriber, so only the latest caller is
            // notified.
            OnBuyIap = callback;
            // Refreshes the reward so the product grants exactly what the bank holds at purchase
            // time.
            AddRewardToIapProduct();
            MonoSingleton<IapController>.Instance.CurrentSourceTypeID = buySourceTypeId;
            MonoSingleton<IapController>.Instance.CurrentSourceID = buySourceId;
            MonoSingleton<IapController>.Instance.BuyProductID(IapProduct);
        }

        private bool isBeforeDepositor;
        public void SendTransaction(IAPProduct iapProduct)
        {
            isBeforeDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor();
        }

        public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
        {
            // A part that is not ready to buy ignores every result, including the analytics and
            // popup-flag reset below.
            if (!IsReadyToBuy)
            {
                return;
            }
            // Results for other products or non-authorized results still reach analytics; only an
            // authorized result for this key empties the bank and calls back.
            if (iapProduct.Key == m_IapProductKey && result == TXN_RESULT.Authorized)
            {
                OnPurchaseConfirmed(iapProduct);
                EventHelper.SafeCall(OnBuyIap, iapProduct);
            }

            if(MonoSingleton<AnalyticsController>.HasInstance)
            {
                TrackAnalytics(iapProduct, result);
            }

            m_PiggyBankItem.IsPopupAutoShown = false;
        }

        protected virtual void OnPurchaseConfirmed(IAPProduct iapProduct)
        {
            // Clearing IsFullPopupShown lets UpdateEvent show the full popup again the next time
            // the bank fills.
            PiggyBankEventItem.Balance = 0;
            PiggyBankEventItem.IsFullPopupShown = false;
        }

        protected virtual void TrackAnalytics(IAPProduct iapProduct, TXN_RESULT result)
        {
            bool isConfirmed = result == TXN_RESULT.Authorized;

            // The last argument is true only for an authorized purchase by a player who was not
            // already a depositor when SendTransaction ran.
            MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.piggyBankPurchaseData.SetData(iapProduct.PriceUSD,
                m_PiggyBankItem.GetAnalyticsName(),
                MonoSingleton<GameController>.Instance.SpecialOffers.IsOfferAvailable,
                PiggyBankEventItem.Balance,
                EventItem.GetSecondsLeft(),
                m_PiggyBankItem.IsPopupAutoShown,
                result.ToString(),
                isBeforeDepositor ? false : isConfirmed);
            MonoSingleton<AnalyticsController>.Instance.PiggyBankPurchase();
        }

        private void AddRewardToIapProduct()
        {
            if (IapProduct == null)
            {
                return;
            }
            // Clearing first keeps exactly one coin reward on the product, however often this
            // runs.
            IapProduct.RewardsList.Rewards.Clear();
            IapProduct.RewardsList.Rewards.Add(GetReward());
        }
    }
}
