/*
 * Timed business that opens a reward popup offering three shuffled gifts drawn from the
 * GoodValuePack or BadValuePack child packs; an accepted popup restarts the timer. counter, fed by
 * TrackGiftClicked, picks the mix of good and bad gifts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Products;

namespace Business
{
    public class TimedRewardBusinessItem : TimedBusinessItem
    {
        private const int BAD_REWARD_LIMIT = 3;        
        private const int BAD_REWARD_DEFAULT = 1;
        private const string BAD_VALUE_GIFT = "BadValuePack";
        private const string GOOD_VALUE_GIFT = "GoodValuePack";

        public int counter = 0;

        private string infoTextKey;        
        /// <summary>
        /// Each entry is one gift: a value of 1 or more draws from GoodValuePack, and 0 draws from
        /// BadValuePack.
        /// </summary>
        private readonly int[] giftMapStart = new int[] { 1, 1, 1 };
        private readonly int[] giftMapGood = new int[] { 0, 1, 1 };
        private readonly int[] giftMapBad = new int[] { 0, 0, 1 };
        private NestedWeightedProductsPack reward;

        public virtual void Init(string name, State state, int[] time, NestedWeightedProductsPack reward, Sprite storeIcon, string infoTextKey)
        {
            this.name = name;
            this.state = state;
            this.time = time;   
            this.reward = reward;            
            this.storeIcon = storeIcon;
            this.infoTextKey = infoTextKey;
        }       

        public override string GetCloudInfo()
        {           
            return DateTimeUtils.GetFormattedTimerData(GetLeftTime());
        }

        public override void Action()
        {
            UIBusinessRewardPopup popup = UIMainController.Instance.GetWindow<UIBusinessRewardPopup>("BusinessRewardPopup");
            popup.Init(this);
            popup.OpenPopup(x=>
            {
                if (x.CallbackType == PopupCallbackType.Accepted)
                {
                    // Only an Accepted callback restarts the timer; any other close leaves the
                    // reward ready.
                    startTime = DateTimeUtils.GetCurrentTime();
                    activeCloud = false;
                }
            }, false);
        }

        public override void CloudAction()
        {
            Action();
        }

        public List<Product> GetRewardProducts()
        {
            List<Product> products = new List<Product>();


            int[] giftMap = GetGiftMap();
     
            for (int i = 0; i < giftMap.Length; i++)
            {
                // Finds the child pack by name for each map entry and draws one weighted random
                // product from it, so reward must contain packs with both names.
                products.Add(reward.ChildPacks.Find(x => x.name.Equals(GetPackName(giftMap[i]))).WeightedProducts.GetRandomWeightedItem());
            }

            return ShuffleList(products);
        }

        public void TrackGiftClicked(ProductSource source)
        {
            // Picking an InfinityLivesSource gift increases counter; any other gift sets it to 1,
            // which sends the next visits to the bad map until counter reaches 3.
            if (source is InfinityLivesSource)
            {
                counter++;
            }
            else
            {
                counter=1;
            }
            
        }

        private int[] GetGiftMap()
        {
            if (counter == 0)
            {
                return giftMapStart;
            }
            
            // counter 1 or 2 gives two bad gifts and one good gift; 3 and above gives one bad gift
            // and two good gifts.
            if (counter < BAD_REWARD_LIMIT)
            {
                return giftMapBad;
            }
            
            return giftMapGood;
        }

        public override void OnBuildAction()
        {
            // Backdates the start by one full period, so the gift is ready right after building;
            // base.OnBuildAction is not called.
            startTime = DateTimeUtils.GetCurrentTime() - GetTime();
        }

        private List<T> ShuffleList<T> (List<T> list)
        {
            List<T> shuffled = new List<T>();
            shuffled.AddRange(list);
            int n = shuffled.Count;
            while (n > 1)
            {
                n--;
                // Fisher–Yates shuffle on a copy: the int overload of Range excludes its max, so k
                // falls in 0..n and every ordering is equally likely.
                int k = UnityEngine.Random.Range(0, n + 1);
                T temp = shuffled[k];
                shuffled[k] = shuffled[n];
                shuffled[n] = temp;
            }
            return shuffled;
        }

        private string GetPackName(int condition)
        {
            return condition >= BAD_REWARD_DEFAULT ? GOOD_VALUE_GIFT : BAD_VALUE_GIFT;
            
        }
    }
}
