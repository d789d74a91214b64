/*
 * Piggy bank popup that shows the balance, the active buy part's price, a buy button and a
 * progress bar with one marker per buy part. InitElements casts the event item and builds the
 * markers, and UpdateElements refreshes the active part, the texts, the button state and the bar.
 * A successful purchase calls Collect, which aims the fly path at the coins icon in the game HUD
 * and launches staggered coins, and then refreshes the popup. Closing the popup shows the HUD
 * again.
 */
using System.Collections;
using Match3Engine;
using PiggyBank;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPiggyBankPopup : UISpecialEventPopup
{
    public Slider trainingProgress;
    public TMP_Text coinsText;
    public TMP_Text iapProductInfo;
    public Button buyButton;
    public Material blackWhiteMat;

    [SerializeField]
    protected FlyPath m_FlyPath;

    [SerializeField]
    protected int m_MaxFlyItemsCount;

    [SerializeField]
    protected RectTransform m_Root;

    protected PiggyBankEventCoreItem m_PiggyBankEventItem;
    protected PiggyBankBuyIapEventPart m_PiggyBankPart;

    [SerializeField]
    protected UIProgressBarWithCustomParts m_ProgressBar;

    private SimpleBezierMatch3FlyAnimation m_FlyObject;

    [SerializeField]
    protected float m_FlyItemDuration = 1f;

    [SerializeField]
    protected float m_FlyItemDelayDuration = 0.1f;

    public GameObject flyObjectAsset;

    protected SimpleBezierMatch3FlyAnimation FlyObject
    {
        get
        {
            if ( m_FlyObject == null )
            {
                m_FlyObject = flyObjectAsset.GetComponent<SimpleBezierMatch3FlyAnimation>();
            }

            return m_FlyObject;
        }
    }

    /// <summary>
    /// A full bank allows a purchase even when the active part is not ready to buy.
    /// </summary>
    protected virtual bool IsReadyToBuy
    {
        get { return m_PiggyBankPart.IsReadyToBuy || m_PiggyBankEventItem.IsFull; }
    }

    public override void InitElements()
    {
        base.InitElements();
        m_PiggyBankEventItem = ( PiggyBankEventCoreItem ) m_SpecialEvent;

        InitProgressLimitPoint();
    }

    /// <summary>
    /// The bar runs from 0 to MaxBalance, with one part per buy part at its MinValue, indexed in
    /// list order.
    /// </summary>
    protected virtual void InitProgressLimitPoint()
    {
        if ( m_ProgressBar )
        {
            m_ProgressBar.MaxValue = m_PiggyBankEventItem.MaxBalance;
            m_ProgressBar.MinValue = 0;

            for ( int i = 0; i < m_PiggyBankEventItem.BuyIapParts.Count; i++ )
            {
                PiggyBankBuyIapEventPart iapPart = m_PiggyBankEventItem.BuyIapParts[i];
                m_ProgressBar.CreatePart( i, iapPart.MinValue );
            }
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>( "GameUI" ).ShowHUD();
    }

    public override void UpdateElements()
    {
        // This returns before base.UpdateElements when InitElements has not set the event item.
        if ( m_PiggyBankEventItem == null )
        {
            return;
        }

        base.UpdateElements();
        // The active part is fetched again on each update, so the price and the buy state follow
        // whichever part is active now.
        m_PiggyBankPart = m_PiggyBankEventItem.GetActiveBuyIapPart();

        if ( descriptionText )
        {
            descriptionText.text = m_PiggyBankEventItem.GetDescription();
        }

        if ( coinsText )
        {
            coinsText.text = m_PiggyBankEventItem.Balance.ToString();
        }

        IAPProduct iapProduct = m_PiggyBankPart.IapProduct;

        if ( iapProductInfo )
        {
            string currency = iapProduct.GetPrice();
            // The price text comes first, then a space and the currency.
            iapProductInfo.text = currency + " " + iapProduct.GetCurrency();
        }

        if ( buyButton )
        {
            buyButton.interactable = IsReadyToBuy;
            // A null material returns the image to its default UI material, and the
            // black-and-white material grays out a button that cannot buy.
            buyButton.GetComponent<Image>().material = IsReadyToBuy ? null : blackWhiteMat;
        }

        if ( m_ProgressBar )
        {
            if ( m_ProgressBar is UIProgressBarWithCustomTextures )
            {
                UIProgressBarWithCustomTextures progressCustom = m_ProgressBar as UIProgressBarWithCustomTextures;

                // This finds the first min-to-max buy part whose MinValue the balance has already
                // passed.
                var iapItem = m_PiggyBankEventItem.BuyIapParts.Find( x => x is PiggyBankBuyIapFromMinToMaxEventPart && m_PiggyBankEventItem.Balance > x.MinValue );

                if ( iapItem != null )
                {
                    // For example, MinValue 300 with MaxBalance 1000 gives 0.3, and the sprite
                    // part whose fillAmount equals exactly 0.3 is matched.
                    float partPos = ( float ) iapItem.MinValue / m_PiggyBankEventItem.MaxBalance;
                    int partNDX = progressCustom.SpriteParts.FindIndex( x => x.fillAmount == partPos );

                    if ( partNDX != -1 )
                    {
                        // The replacement keeps that part's sprite and UV offset but sets its
                        // boundary to fillAmount 0.
                        ComplexImage.SpritePart sp = new ComplexImage.SpritePart
                        {
                            fillAmount = 0,
                            sprite = progressCustom.SpriteParts[partNDX].sprite,
                            uvOffset = progressCustom.SpriteParts[partNDX].uvOffset
                        };

                        progressCustom.SpriteParts[partNDX] = sp;
                    }
                }
            }

            SetProgressBarData();
        }
    }

    protected virtual void SetProgressBarData()
    {
        // The bar's own max and current value are passed back in, together with the event's
        // balance.
        m_ProgressBar.SetData( m_ProgressBar.MaxValue, m_PiggyBankEventItem.Balance, m_ProgressBar.CurrentValue );
    }

    public void OnHelperButtonClick()
    {
        UIEventWindow uiWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIEventWindow>( "PiggyBankHelperPopup" );
        uiWindow.OpenPopup();
    }

    public virtual void BuyButtonClick()
    {
        // The callback runs after the purchase, collecting coins first and then refreshing the
        // whole popup.
        m_PiggyBankPart.BuyIapProduct( iapProduct =>
        {
            Collect();
            UpdateElements();
        });
    }

    protected virtual void Collect()
    {
        UICurrencyController uiCurrencyController = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>( "GameUI" ).currencyController;
        UICurrencyItem uiCurrencyItem = uiCurrencyController.GetCurrencyItem( SoftCurrencyType.Coins );

        // The target is overwritten on each collect with the live coins icon from the game HUD.
        m_FlyPath.targetPosition = uiCurrencyItem.currencyImage.transform;

        for ( int i = 0; i < m_MaxFlyItemsCount; i++ )
        {
            StartCoroutine( DoCollectRoutine( i ) );
        }
    }

    protected virtual IEnumerator DoCollectRoutine( int i )
    {
        // Coin i starts after i delay steps, for example 0.5 s for i = 5 with the default 0.1.
        yield return new WaitForSeconds( i * m_FlyItemDelayDuration );

        var flyObject = InstantiateExtension.InstantiateClone( this, FlyObject, m_Root, Sibling.SetAsLastSibling );
        flyObject.transform.SetParent( m_Root );
        flyObject.transform.position = m_FlyPath.spawnPostion.position;
        flyObject.transform.localScale = Vector3.one;

        MonoSingleton<AudioManager>.Instance.PlayUISound( "coin_add" );

        // This overload takes one control point and grows the coin to 1.5 times its size. The coin
        // is destroyed after the returned duration.
        float flyDuration = flyObject.FlyTo( m_FlyPath.targetPosition.position, m_FlyPath.p1.position, Vector2.one * 1.5f, m_FlyItemDuration );
        yield return new WaitForSeconds( flyDuration );

        Destroy( flyObject.gameObject );
    }
}
