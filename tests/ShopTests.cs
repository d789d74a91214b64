using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Gifts;
using IAP;
using Products;
using SimpleJSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : TestWorld
    {
        public ShopTests()
        {
            new GameObject("GameServerAPI", typeof(GameServerAPI), typeof(GameServerUpdater));
            GlobalStorageController.Instance.LocalStorage.ClearSave();
            GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
            StorageController.Instance.ReadAll();
        }

        private static ProgressData Progress => StorageController.Instance.Progress;

        private class PaymentResults : IPaymentHandler
        {
            public readonly List<TXN_RESULT> Results = new List<TXN_RESULT>();

            public void SendTransaction(IAPProduct iapProduct)
            {
            }

            public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
            {
                Results.Add(result);
            }
        }

        [Fact]
        public void UnpaidPurchaseGrantsNothingAndReportsItsFailure()
        {
            IapController iap = IapController.Instance;
            IAPProduct coins = iap.PaymentSystem.CreateProductByStoreData(JSON.Parse(
                "{\"productKey\":\"coins_500\",\"gpProductId\":\"coins_500\",\"productType\":\"consumable\",\"price\":1.99,\"rewards\":[{\"id\":\"Coins\",\"amount\":\"500\"}]}"));
            iap.ProductsStorage.AddBankProduct(coins);
            GameController.Instance.SpecialOffers = new SpecialOffersController();
            iap.InitializePaymentSystem();
            var payments = new PaymentResults();
            EventManager.AddHandler(payments);
            int before = Progress.Coins;

            iap.BuyProductID(coins);
            EventManager.RemoveHandler(payments);

            Assert.Equal(new[] { TXN_RESULT.Error }, payments.Results);
            Assert.Equal(before, Progress.Coins);
            Assert.False(StorageController.Instance.IAPHistory.IsDepositor());
        }

        private static GiftNode Gift(SoftCurrencyType type, int value)
        {
            var source = ScriptableObject.CreateInstance<CurrencySource>();
            typeof(CurrencySource).GetField("m_CurrencyType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(source, type);
            var gift = ScriptableObject.CreateInstance<GiftNode>();
            gift.source = source;
            gift.value = value;
            return gift;
        }

        [Fact]
        public void GiftPackAddsEachRewardToTheCurrenciesOnce()
        {
            var pack = ScriptableObject.CreateInstance<GiftsPack>();
            pack.giftList.Add(Gift(SoftCurrencyType.Coins, 30));
            pack.giftList.Add(Gift(SoftCurrencyType.Stars, 2));
            int coins = Progress.Coins;
            int stars = Progress.GetCurrency(SoftCurrencyType.Stars);

            pack.ApplyAllGifts();

            Assert.Equal(coins + 30, Progress.Coins);
            Assert.Equal(stars + 2, Progress.GetCurrency(SoftCurrencyType.Stars));
        }

        private static SpecialEventItem Event(int startsIn, int endsIn)
        {
            var item = ScriptableObject.CreateInstance<SpecialEventItem>();
            item.StartDate = DateTimeUtils.GetCurrentTime() + startsIn;
            item.EndDate = DateTimeUtils.GetCurrentTime() + endsIn;
            return item;
        }

        private static WinningStreakConditionNode Streak(int minValue)
        {
            var node = ScriptableObject.CreateInstance<WinningStreakConditionNode>();
            node.minValue = minValue;
            return node;
        }

        [Fact]
        public void EventRunsBetweenItsDates()
        {
            SpecialEventItem running = Event(-60, 60);
            Assert.True(running.IsAvailable());
            Assert.False(running.IsEventEnd());

            Assert.False(Event(60, 120).IsAvailable());
            Assert.True(Event(-120, -60).IsEventEnd());
        }

        [Fact]
        public void EventConditionsGateItsStartAndCanEndItEarly()
        {
            SpecialEventItem item = Event(-60, 60);
            item.conditions.Add(Streak(3));
            item.conditionsEnd.Add(Streak(5));

            Assert.False(item.IsAvailable());
            Progress.WinningStreak = 3;
            Assert.True(item.IsAvailable());
            Assert.False(item.IsEventEnd());
            Progress.WinningStreak = 5;
            Assert.True(item.IsEventEnd());
        }
    }
}
