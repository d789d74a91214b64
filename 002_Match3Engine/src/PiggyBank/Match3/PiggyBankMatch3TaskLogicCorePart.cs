/*
 * Match3 task logic that turns a level's coin reward into piggy-bank balance. OnInit looks up the
 * piggy-bank item and its active purchase part, then creates three ChangingValue counters; setting
 * NewBalance writes straight through to the item's Balance. Before reward conversion, both balance
 * counters are set to the item's current balance. After conversion, the coin count times the
 * part's multiplier is added to NewBalance. FinishLevelRoutine looks up a window by id, completes
 * the level and waits until that window reports it has closed.
 */
using PiggyBank;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PiggyBank.Match3
{
    public class PiggyBankMatch3TaskLogicCorePart : Match3TaskLogicEventPart
    {
        [SerializeField] protected string m_WindowId;

        protected PiggyBankEventCoreItem m_PiggyBankItem;
        protected PiggyBankBuyIapEventPart m_PiggyBankPart;

        protected UIBaseWindow m_SubPartsContainer;

        protected ChangingValue<int> m_CoinsReward;

        protected ChangingValue<int> m_PrevBalance;
        protected ChangingValue<int> m_NewBalance;
        public ChangingValue<int> CoinsReward
        {
            get
            {
                return m_CoinsReward;
            }
        }
        public ChangingValue<int> PrevBalance
        {
            get
            {
                return m_PrevBalance;
            }
        }
        public ChangingValue<int> NewBalance
        {
            get
            {
                return m_NewBalance;
            }
        }

        public override void OnInit()
        {
            m_PiggyBankItem = (PiggyBankEventCoreItem)this.EventItem;
            m_PiggyBankPart = m_PiggyBankItem.GetActiveBuyIapPart();

            m_CoinsReward = new ChangingValue<int>(0);

            m_PrevBalance = new ChangingValue<int>(0);
            // This listener makes NewBalance the only writer of the item balance in this class,
            // and every change passes through Balance's clamp to MaxBalance.
            m_NewBalance = new ChangingValue<int>(0, (int prevBalance, int newBalance) => m_PiggyBankItem.Balance = newBalance);
        }

        public override IEnumerator FinishLevelRoutine()
        {
            m_SubPartsContainer = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseWindow>(m_WindowId);

            CompleteLevel();

            // WaitUntil polls the window every frame, so the routine ends only once the window
            // reports it has fully closed.
            yield return new WaitUntil(m_SubPartsContainer.IsWindowCompletelyClosed);
        }

        public override void SendRewardsBeforeConvert(List<Match3Level.LevelReward> rewards)
        {
            base.SendRewardsBeforeConvert(rewards);
            // Aligns both counters with the stored balance so the addition after conversion starts
            // from it. If NewBalance changes here, its listener writes the same value back to the
            // item.
            m_PrevBalance.Value = m_PiggyBankItem.Balance;
            m_NewBalance.Value = m_PiggyBankItem.Balance;
        }

        public override void SendRewardsAfterConvert(List<Match3Level.LevelReward> rewards)
        {
            base.SendRewardsAfterConvert(rewards);
            // Only a Coins entry feeds the bank; without one, nothing changes and no analytics are
            // sent. Example: 10 coins with Multipler 3 raise NewBalance from 100 to 130, and the
            // listener stores 130, or MaxBalance if that is lower.
            Match3Level.LevelReward reward = rewards.Find(x => x.type == SoftCurrencyType.Coins);
            if (reward != null)
            {
                m_CoinsReward.Value = reward.count;
                m_NewBalance.Value += m_CoinsReward.Value * m_PiggyBankPart.Multipler;

                m_PrevBalance.Value = m_PiggyBankItem.Balance;

                if (MonoSingleton<AnalyticsController>.HasInstance)
                {
                    MonoSingleton<AnalyticsController>.Instance.analyticsDataCollector.piggyBankProgressData.SetData("hamster",
                                                                                                                  MonoSingleton<GameController>.Instance.SpecialOffers.IsOfferAvailable,
                                                                                                                  m_PiggyBankItem.Balance,
                                                                                                                  m_PiggyBankPart.IsReadyToBuy,
                                                                                                                  m_PiggyBankItem.GetSecondsLeft());
                    MonoSingleton<AnalyticsController>.Instance.PiggyBankProgress();
                }
            }
        }
    }

}
