/*
 * Sets the status of the shop item keyed by ShopItemKey through the shop controller and finishes
 * in the same call. ForceFinish sets it too, after the base skip logic.
 */
using Shop;
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Shop")]
    public class SetShopItemStatusNode : ActionNode
    {
        public string ShopItemKey;  
        public Shop.Status Status;

        public override void Start()
        {
            base.Start();
            UnlockShopItem();
            Finish();
        }

        /// <summary>
        /// Empty override, so the base Update logic never runs. Start has already finished the
        /// node.
        /// </summary>
        public override void Update()
        {
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            UnlockShopItem();
        }

        public void UnlockShopItem()
        {
            MonoSingleton<ShopController>.Instance.SetShopItemStatus(ShopItemKey, Status);
        }
    }
}
