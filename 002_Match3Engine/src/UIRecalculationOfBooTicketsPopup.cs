/*
 * Popup that turns the player's remaining event currency into a chest reward. Init reads the
 * event's currency type and the player's balance once, picks a chest level from that balance and
 * fills the chest with the matching reward pack. The get-gift button flies one currency icon into
 * the chest per unit, subtracting one unit each time, and then sends the rewards. When the chest
 * opens, its products are used and tracked and the send-gift button appears; the window closes
 * when the product flight completes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HalloweenEvent;
using Products;

public class UIRecalculationOfBooTicketsPopup : UIPopupWindow
{
    [SerializeField]
    [Space(20)]
    GameObject _getGift;
    [SerializeField]
    GameObject _sendGift;
    [SerializeField]
    Transform _booFlyingCurrencyParent;
    [SerializeField]
    UIAnimatedSendingChest _currentChest;
    [SerializeField]
    string eventName;

    NestedProductsPackWithLevel _nestedProductsPack;
    SpecialEventItem _eventItem;
    UICurrencyController _currencyController;
    UICurrencyItem _currencyItem;
    RectTransform _imageRectTransform;
    int _currencyCount;
    int _chestLevel;
    SoftCurrencyType _currencyType;

    void Start()
    {
      this.Init();
    }

    void Init()
    {
        _eventItem = MonoSingleton<AssetBundlesLoader>.Instance.GetSpecialEventsSettings().GetItem(this.eventName) as SpecialEventItem;
        _currencyController = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").currencyController;
        _currencyType = this._eventItem.GetPart<CurrencyPart>().currencyType;
        _currencyItem = this._currencyController.GetCurrencyItem(this._currencyType);
        _currencyCount = MonoSingleton<GameController>.Instance.GetCurrency(_currencyType);
        this._chestLevel = this.GetChestLevel();
        this._nestedProductsPack = this._eventItem.GetPart<HalloweenEventPart>().RecalculationReward;
        // A child pack whose Level equals the chosen chest level, from 0 to 3, must be present.
        this._currentChest.Init(this._nestedProductsPack.ChildPacks.Find(x => x.Level == this._chestLevel).Products);
        _imageRectTransform = this._currencyItem.currencyImage.rectTransform;
        _currentChest.OnOpen += this.OnChestOpen;
        _currentChest.OnProductsFlightComplete += this.OnProductsFlightComplete;
    }

    void OnWindowOpened()
    {
        this._getGift.SetActive(true);
    }

    int GetChestLevel()
    {
        // Maps the balance to a chest level: 0 gives 0, 3 gives 1, 7 gives 2 and 20 gives 3.
        if (this._currencyCount == 0)
            return 0;
        if (NumericExtentions.InRange(this._currencyCount, 1, 4))
            return 1;
        return NumericExtentions.InRange(this._currencyCount, 5, 10) ? 2 : 3;
    }

    public void OnGetGiftsButtonClick()
    {
        _getGift.SetActive(false);
        this._currentChest.Wiggle();
        this.StartCoroutine(this.FlyCurrency(new Action(this.OnFlyingCurrencyComplete)));
    }

    public void OnSendGiftsButtonClick()
    {
      this._sendGift.SetActive(false);
      this._currentChest.SendRewardByTap = true;
    }

    IEnumerator FlyCurrency(Action callback)
    {
        if (_currencyCount == 0)
        {
        UnityEngine.Object.Destroy(_currencyItem.gameObject);
        EventHelper.SafeCall(callback);
      }
      else
      {
        // _currencyCount was read in Init, so the loop runs once per unit held at that point even
        // as TrySubstractCurrency lowers the balance. With 3 units, icons launch 0.2 seconds
        // apart, and the callback fires when the third icon's flight ends.
        for (int i = 1; i <= _currencyCount; ++i)
        {
          UICurrencyItem currencyItemTemplate = _currencyController.GetFlyingCurrencyItemTemplate(_currencyType);
          currencyItemTemplate.transform.SetParent(this._booFlyingCurrencyParent);
          if (i == _currencyCount)
          {
              currencyItemTemplate.FlyToPoint((Vector2) this._currentChest.transform.position, this._imageRectTransform.sizeDelta, new Vector2(0.8f, 1f), 1f, (() =>
              {
                  UnityEngine.Object.Destroy(currencyItemTemplate.gameObject);
                  EventHelper.SafeCall(callback);
              }));
              // The game UI's currency item is removed once the last icon has launched. With a
              // zero balance it is removed at once, and the callback runs without any flight.
              UnityEngine.Object.Destroy(this._currencyItem.gameObject);
          }
          else
          {
              currencyItemTemplate.FlyToPoint((Vector2) this._currentChest.transform.position, this._imageRectTransform.sizeDelta, new Vector2(0.8f, 1f), 1f, (() => UnityEngine.Object.Destroy(currencyItemTemplate.gameObject)));
          }
          MonoSingleton<GameController>.Instance.TrySubstractCurrency(1, _currencyType);
          yield return new WaitForSeconds(0.2f);
        }
      }
    }

    void OnFlyingCurrencyComplete()
    {
      _currentChest.SendRewards();
      _currentChest.isForceCompleteSend = true;
    }

    void OnChestOpen(UIChest chest)
    {
      // Unsubscribes so that the products are used only once even if the chest raises OnOpen
      // again.
      _currentChest.OnOpen -= this.OnChestOpen;
      this._sendGift.SetActive(true);
      this.UseProducts();
    }

    void UseProducts()
    {
      foreach (Product product in this._currentChest.Products)
      {
        product.Use();
        string source = "location";
        string item = "none";
        product.Track(source, item);
      }
    }

    void OnProductsFlightComplete()
    {
      this.CloseWindow();
    }
}
