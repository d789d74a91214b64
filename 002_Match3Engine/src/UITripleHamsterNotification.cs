/*
 * Event icon notification that shows the triple hamster balance, or a localized full label once
 * the current stage is capped. Each timer update copies the item's balance into a change-tracked
 * value. A change fades the coin block out, rewrites it and fades it back in.
 */
using DG.Tweening;
using PiggyBank;
using TMPro;
using UnityEngine;

public class UITripleHamsterNotification : UIEventNotification
{
    public string eventKey;
    public TMP_Text coinsInfo;
    public GameObject coinView;
    public CanvasGroup coinViewBlock;
    private string localizedFullValue => Language.Get("PiggyBank.Full", "Events");
    protected ChangingValue<int> m_Balance;
    protected TripleHamsterEventItem m_TripleHamsterItem;
    private int m_newValue;
    public override void Init(SpecialEventItem item)
    {
        m_TripleHamsterItem = (TripleHamsterEventItem)item;
        base.Init(item);
        m_Balance.OnValueChanged.AddListener(OnBalanceChanged);
        SetValues();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        refreshCoinAnim.Kill(false);
    }

    protected void OnBalanceChanged(int prevValue, int newValue)
    {
        m_newValue = newValue;
        // Equal values skip the animation; the text is set when the fade-out completes.
        if (newValue != prevValue)
        {
          Sequence seq = DOTween.Sequence();
          seq.Append(coinViewBlock.DOFade(0, 0.2f).OnComplete(SetValues));
          // The fade-in starts 0.05 s later and toggles the block off and on first.
          seq.Append(coinViewBlock.DOFade(1, 0.2f).SetDelay(0.05f).OnStart(RecalculateCoinViewGroup));
        }
    }
    
    protected override void UpdateTimerText()
    {
        base.UpdateTimerText();
        // The balance is pushed on each timer tick, which is what drives OnBalanceChanged.
        m_Balance.Value = m_TripleHamsterItem.Balance;
    }

    private void RecalculateCoinViewGroup()
    {
        coinViewBlock.gameObject.SetActive(false);
        coinViewBlock.gameObject.SetActive(true);
    }

    void TryGetEventItem()
    {
        if (m_TripleHamsterItem == null)
            m_TripleHamsterItem = MonoSingleton<GameController>.Instance.EventController.GetByKey(eventKey) as TripleHamsterEventItem;
    }
    
    public void SetValues()
    {
        // The coin icon is hidden while the current stage is full.
        coinView.SetActive(!m_TripleHamsterItem.IsFullByStage);
        coinsInfo.text = (!m_TripleHamsterItem.IsFullByStage) ? $"{m_TripleHamsterItem.Balance}" : localizedFullValue;
        RecalculateCoinViewGroup();
    }

    private DG.Tweening.Sequence refreshCoinAnim;
    
    public override void OnSelect()
    {
        base.OnSelect();
    }
}
