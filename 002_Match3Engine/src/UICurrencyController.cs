/*
 * Builds and keeps the HUD currency counters, one per currency type keyed by its int value, and
 * updates their text when GameController reports a currency change. Generation runs once, reusing
 * pre-placed items before cloning the template, and later lookups create missing counters on
 * demand. The subscription starts after generation and ends when the component is disabled.
 */
using Assets.Scripts.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UICurrencyController : MonoBehaviour
{
    /// <summary>
    /// Guards both GenerateCurrency overloads so counters are built and subscribed only once.
    /// </summary>
    public bool isGenerated;
    public List<UICurrencyItem> preGeneratedItems = new List<UICurrencyItem>();
    public UICurrencyItem templateItem;
    public Dictionary<int, UICurrencyItem> items = new Dictionary<int, UICurrencyItem>();
    public UIGameWindow gameUI;

    public void GenerateCurrency()
    {
        if (isGenerated)
        {
            return;
        }

        // Creates one counter per currency saved in progress; types absent there are created later
        // by GetCurrencyItem.
        Dictionary<int, int> currency = StorageController.Instance.Progress.Currency;
        foreach (KeyValuePair<int, int> item in currency)
        {
            UICurrencyItem newItem;
            if (preGeneratedItems.Count > 0)
            {
                // A pre-placed item whose type matches the key is reused as is, without
                // instantiating it or wiring a click action.
                newItem = preGeneratedItems.Find(x => (int)x.type == item.Key);
                if (newItem != null)
                {
                    items.Add(item.Key, newItem);
                    newItem.SetImage(newItem.type);
                    continue;
                }
            }
            newItem = InstantiateExtension.InstantiateClone(this, templateItem);
            items.Add(item.Key, newItem);
            newItem.type = (SoftCurrencyType)item.Key;
            newItem.SetImage(item.Key);
        }

        isGenerated = true;
        SubscribeCurrencyChanged();
    }

    public void GenerateCurrency(UIGameWindow gameUI)
    {
        if (isGenerated)
        {
            return;
        }

        Dictionary<int, int> currency = StorageController.Instance.Progress.Currency;
        foreach (KeyValuePair<int, int> item in currency)
        {           
           
            if (preGeneratedItems.Count > 0)
            {
                UICurrencyItem preGeneratedItem = preGeneratedItems.Find(x => (int)x.type == item.Key);
                if (preGeneratedItem != null)
                {
                    items.Add(item.Key, preGeneratedItem);
                    preGeneratedItem.SetImage(preGeneratedItem.type);
                    continue;
                }
            }

                var newItem =  InstantiateExtension.InstantiateClone(this, templateItem);
                items.Add(item.Key, newItem);
                newItem.type = (SoftCurrencyType)item.Key;
                newItem.SetImage(item.Key);

            // Only cloned items get click actions here, because reused pre-placed items leave the
            // loop through continue above.
            if (newItem.type.Equals(SoftCurrencyType.Halloween2018))
            {
                // The Halloween2018 counter opens the special event popup in its ADVICE setup
                // instead of running the generic currency click.
                newItem.SetButtonAction(() =>
                {
                    UISpecialEventPopup popup = UIMainController.Instance.GetWindow<UISpecialEventPopup>("SpecialEventPopup");
                    popup.SetupPopupCondition("ADVICE");
                    popup.OpenWindow();
                });
            }
            else
            {
                // Captures the gameUI parameter, not the field of the same name.
                newItem.SetButtonAction(() => { gameUI.OnCurrencyButtonClick(newItem.type); });
            }
        }

        isGenerated = true;
        SubscribeCurrencyChanged();
    }

    public void OnCurrencyChanged(SoftCurrencyType type, ValueChangedArgs<int> value)
    {
        UICurrencyItem item = GetCurrencyItem(type);
        // Shows the new value directly; GetCurrencyItem creates the counter if this type was not
        // generated yet.
        item.SetText(value.New.ToString());
    }

    public UICurrencyItem GetCurrencyItem(SoftCurrencyType type = SoftCurrencyType.Stars)
    {
        // Looks items up by the enum's int value, matching the keys filled from saved progress.
        if (items.ContainsKey((int)type))
        {
            return items[(int)type];
        }
        else
        {
            var newItem = InstantiateExtension.InstantiateClone(this, templateItem);
            items.Add((int)type, newItem);
            newItem.type = type;
            newItem.SetImage(type);

            if (newItem.type.Equals(SoftCurrencyType.Halloween2018))
            {
                newItem.SetButtonAction(() =>
                {
                    UISpecialEventPopup popup = UIMainController.Instance.GetWindow<UISpecialEventPopup>("SpecialEventPopup");
                    popup.SetupPopupCondition("ADVICE");
                    popup.OpenWindow();
                });
            }
            else
            {
                // This branch uses the gameUI field, so the field must be assigned for clicks on
                // lazily created counters to work.
                newItem.SetButtonAction(() => { gameUI.OnCurrencyButtonClick(newItem.type); });
            }
            return newItem;
        }
    }

    public UICurrencyItem GetFlyingCurrencyItemTemplate(SoftCurrencyType type)
    {
        UICurrencyItem template = GetCurrencyItem(type);

        // The clone is parented under the source counter as its last child, then stripped down to
        // its icon by ConvertToFlyingTemplate.
        UICurrencyItem flyingItemTemplate = InstantiateExtension.InstantiateClone(this, template, template.transform, Sibling.SetAsLastSibling);

        flyingItemTemplate.ConvertToFlyingTemplate();

        return flyingItemTemplate;
    }

    public void SubscribeCurrencyChanged()
    {
        if (GameController.HasInstance)
        {
            // Skipped when no GameController exists, in which case generation leaves the counters
            // without live updates.
            GameController.Instance.OnCurrencyChanged += OnCurrencyChanged;
        }
    }

    public void UnsubscribeCurrencyChanged()
    {
        if (GameController.HasInstance)
        {
            GameController.Instance.OnCurrencyChanged -= OnCurrencyChanged;
        }
    }

    private void OnDisable()
    {
        // Removes the handler added by SubscribeCurrencyChanged when this object is disabled.
        UnsubscribeCurrencyChanged();
    }
}
