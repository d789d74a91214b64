/*
 * ShowNotification adds at most one element per offer, parented to this container.
 * HideNotification destroys all of them at once, so the list and the children stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one sale notification element per shown offer, made from the offer's own prefab.
/// </summary>
public class UISaleNotificationContainer : MonoBehaviour
{
    private readonly List<UISaleNotificationElement> _elements = new List<UISaleNotificationElement>();

    public void ShowNotification(SpecialOffer specialOffer)
    {
        // Destroyed elements are pruned first, so their offer can get a new element.
        _elements.RemoveAll(x => x == null);
        if (_elements.Exists(x => x.Origin == specialOffer))
        {
            return;
        }
        SpecialOfferSO specialOfferSO = specialOffer.OfferSO;
        // An offer without OfferSO or without a prefab shows nothing, with no error.
        UISaleNotificationElement prefab = specialOfferSO != null ? specialOfferSO.GetNotificationElementPrefab() : null;
        if (prefab == null)
        {
            return;
        }
        UISaleNotificationElement element = Instantiate(prefab, transform, false);
        // Activated in case the prefab is stored inactive.
        element.gameObject.SetActive(true);
        element.Origin = specialOffer;
        _elements.Add(element);
    }

    public void HideNotification()
    {
        foreach (var element in _elements)
        {
            if (element != null)
            {
                Destroy(element.gameObject);
            }
        }
        _elements.Clear();
    }
}
