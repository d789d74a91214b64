/*
 * One HUD currency counter made of an icon, a text and a button. It can set its icon by currency
 * type, show a value and take click actions, and it can be turned into a bare icon clone that
 * flies to a point with DOTween.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICurrencyItem : MonoBehaviour
{
    public SoftCurrencyType type;
    public TextMeshProUGUI text;
    public Button currencyButton;
    public Image currencyImage;
    public Transform rewardedAnimation;
    public RectTransform myTransform;
    private Sequence _flyCurrencyAnim;

    public virtual void SetText(string textValue)
    {
        text.text = textValue;
    }

    public void SetImage(SoftCurrencyType type)
    {
        CurrencySettings settings = ResourceManager.GetCurrencySettings();
        // Looks up the sprite in the currency settings' atlas entry first; a null result falls
        // back to FindSprite.
        currencyImage.sprite = settings.Find(type).sprite.GetSource();

        //if sprite didn't find on atlas use old way
        if (currencyImage.sprite == null)
        {
            currencyImage.sprite = settings.FindSprite(type);
        }
    }

    public virtual void SetType(SoftCurrencyType type)
    {
        this.type = type;
        // Casts to int to reach the int overload, which casts back; both overloads resolve the
        // sprite the same way.
        SetImage((int)type);
    }

    public void SetImage(int type)
    {
        CurrencySettings settings = ResourceManager.GetCurrencySettings();
        currencyImage.sprite = settings.Find((SoftCurrencyType)type).sprite.GetSource();

        //if sprite didn't find on atlas use old way
        if (currencyImage.sprite == null)
        {
            currencyImage.sprite = settings.FindSprite((SoftCurrencyType)type);
        }
    }

    public void SetButtonAction(UnityAction action)
    {
        // Adds rather than replaces, so each call stacks another listener on the button.
        currencyButton.onClick.AddListener(action);
    }

    public Transform GetIconTransform()
    {
        return currencyImage.transform;
    }

    public Image GetIcon()
    {
        return currencyImage;
    }

    public virtual void FlyToPoint(Vector2 destinationPoin, Vector2 targetSize, Vector2 destinationDurations, float targetSizeDuration, Action callBack = null)
    {
        _flyCurrencyAnim = DOTween.Sequence();
        // X and Y move with their own durations and run together with the resize; the callback
        // fires once the longest part finishes.
        _flyCurrencyAnim.Append(currencyImage.transform.DOMoveX(destinationPoin.x, destinationDurations.x))
                                     .Join(currencyImage.transform.DOMoveY(destinationPoin.y, destinationDurations.y))
                                     .Join(currencyImage.rectTransform.DOSizeDelta(targetSize, targetSizeDuration))
                                     .OnComplete(()=> { EventHelper.SafeCall(callBack); });
        _flyCurrencyAnim.Play();
    }

    public void ConvertToFlyingTemplate()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            if (image != currencyImage)
            {
                // Every image except the icon becomes fully transparent, leaving only the icon
                // visible on the clone.
                image.color = new Color(0f, 0f, 0f, 0f);
            }
        }

        TextMeshProUGUI[] texts = GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI textField in texts)
        {
            textField.text = string.Empty;
        }

        LayoutElement layout = GetComponentInChildren<LayoutElement>();
        if (layout)
        {
            // Lets the clone move freely instead of being placed by its parent's layout group;
            // only the first LayoutElement found is changed.
            layout.ignoreLayout = true;
        }
    }

    private void OnDestroy()
    {
        // Stops a running flight so its tweens and callback do not touch this destroyed object.
        _flyCurrencyAnim.Kill();
    }
}
