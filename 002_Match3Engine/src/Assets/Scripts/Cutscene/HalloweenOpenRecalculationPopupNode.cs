/*
 * Cutscene action for a named special event. While the event's end conditions are not all met, it
 * shows the recalculation popup and finishes when that window closes. Once they are met, it
 * removes the event's currency item from the game UI and finishes at once. An unknown event
 * finishes immediately.
 */
using System;
using Products;
using HalloweenEvent;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Halloween")]
    public class HalloweenOpenRecalculationPopupNode : ActionNode
    {
        public SoftCurrencyType currencyType;
        public string eventName;
        UIRecalculationOfBooTicketsPopup popup;

        public override void Start()
        {
            base.Start();
            SpecialEventItem specialEventItem = MonoSingleton<AssetBundlesLoader>.Instance.GetSpecialEventsSettings().GetItem(eventName) as SpecialEventItem;
            if (specialEventItem == null)
            {
                this.Finish();
            }
            else if (!specialEventItem.IsConditionsEnd())
            {
                popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRecalculationOfBooTicketsPopup>("RecalculationOfBooTicketsPopup");
                popup.OpenWindow();
                popup.OnWindowClosed += OnWindowClosed;
            }
            else
            {
                // An event with no end conditions also lands here, because IsConditionsEnd returns
                // true for an empty list.
                UICurrencyController currencyController = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").currencyController;
                SoftCurrencyType oldCurrencyType = specialEventItem.GetPart<CurrencyPart>().currencyType;
                UnityEngine.Object.Destroy(currencyController.GetCurrencyItem(oldCurrencyType).gameObject);
                this.Finish();
            }
        }

        void OnWindowClosed()
        {
            // Unsubscribes before finishing so that a later close of the same window can't finish
            // the node again.
            popup.OnWindowClosed -= OnWindowClosed;
            this.Finish();
        }
    }
}
