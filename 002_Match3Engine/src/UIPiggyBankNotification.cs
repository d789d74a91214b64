/*
 * Shows the piggy bank balance on an event notification. Every timer text update copies the item's
 * balance into m_Balance. A change fades the coin block out for 0.2 s, SetValues swaps in the
 * number, or the localized full text with the coin icon hidden, and the block fades back in after
 * a further 0.05 s. Selecting the notification clears the item's auto-shown popup flag.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIPiggyBankNotification : UIEventNotification
{
    public string eventKey;
    public TMP_Text coinsInfo;
    public GameObject coinView;
    public CanvasGroup coinViewBlock;

    protected ChangingValue<int> m_Balance;
    protected PiggyBank.PiggyBankEventItem m_PiggyBankItem;

    private int m_newValue;
    private Sequence refreshCoinAnim;

    private string localizedFullValue
    {
        get { return Language.Get( "PiggyBank.Full", "Events" ); }
    }

    public override void Init( SpecialEventItem item )
    {
        // The cast throws InvalidCastException for any other item type.
        m_PiggyBankItem = ( PiggyBank.PiggyBankEventItem ) item;
        base.Init( item );

        m_Balance.OnValueChanged.AddListener( OnBalanceChanged );
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        refreshCoinAnim.Kill();
    }

    protected void OnBalanceChanged( int prevValue, int newValue )
    {
        // This value is kept so that SetValues, which runs later as a tween callback, shows the
        // latest balance even if several changes arrive during one fade.
        m_newValue = newValue;

        if ( newValue != prevValue )
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append( coinViewBlock.DOFade( 0, 0.2f ).OnComplete( SetValues ) );
            sequence.Append( coinViewBlock.DOFade( 1, 0.2f ).SetDelay( 0.05f ).OnStart( RecalculateCoinViewGroup ) );
        }
    }

    protected override void UpdateTimerText()
    {
        base.UpdateTimerText();

        m_Balance.Value = m_PiggyBankItem.Balance;
    }

    private void RecalculateCoinViewGroup()
    {
        // Turning the block off and on again makes its components rerun their enable logic after
        // the text or icon changes.
        coinViewBlock.gameObject.SetActive( false );
        coinViewBlock.gameObject.SetActive( true );
    }

    private void TryGetEventItem()
    {
        if ( m_PiggyBankItem == null )
        {
           m_PiggyBankItem = MonoSingleton<GameController>.Instance.EventController.GetByKey( eventKey ) as PiggyBank.PiggyBankEventItem;
        }
    }

    private void SetValues()
    {
        coinView.SetActive( !m_PiggyBankItem.IsFull );
        coinsInfo.text = !m_PiggyBankItem.IsFull ? m_newValue.ToString() : localizedFullValue;
        RecalculateCoinViewGroup();
    }

    public override void OnSelect()
    {
        base.OnSelect();
        m_PiggyBankItem.IsPopupAutoShown = false;
    }
}
