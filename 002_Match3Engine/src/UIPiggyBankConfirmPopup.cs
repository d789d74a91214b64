/*
 * Confirmation window for a piggy-bank item. Opening it fills the text from GetConfirm and shows
 * the close button only while the bank is not full. The deny and confirm handlers close the window
 * with a Denied or Accepted callback type.
 */
using PiggyBank;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIPiggyBankConfirmPopup : UIEventWindow
{
    protected PiggyBankEventItem m_PiggyBankEventItem;
    protected PiggyBankBuyIapEventPart m_PiggyBankBuyIapPart;

    [SerializeField] protected TMP_Text m_ConfirmText;
    [SerializeField] protected Button m_ContinueButton;
    [SerializeField] protected Button m_CloseButton;

    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        m_PiggyBankEventItem = (PiggyBankEventItem)item;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Re-evaluated on each open, so the button follows the current fill state.
        m_CloseButton.gameObject.SetActive(!m_PiggyBankEventItem.IsFull);
        m_ConfirmText.text = m_PiggyBankEventItem.GetConfirm();
    }

    public void OnDenyButtonAction()
    {
        CloseWindow(new PopupCallbackParameters()
        {
            CallbackType = PopupCallbackType.Denied
        });
    }

    public void OnConfirmButtonAction()
    {
        CloseWindow(new PopupCallbackParameters()
        {
            CallbackType = PopupCallbackType.Accepted
        });
    }
}
