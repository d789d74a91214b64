/*
 * Popup announcing a soft currency. On open it finds the game UI's currency item for currencyType,
 * copies its icon, fills the localized texts and scales the toTween rects in one after another.
 * Continue stops the animation, closes the popup and starts match-3 through the game UI window,
 * choosing the mode by currency.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIReceiveCurrencyPopup : UIBaseWindow
{
	private UIGameWindow gameUI;
	private UICurrencyItem currencyItem;

	private Tween tween;

	public SoftCurrencyType currencyType;
	public Image[] currencyIcons;
	public TMP_Text[] currencyReceiveTexts;
	public TMP_Text[] currencyCompleteTasksTexts;
	public RectTransform[] toTween;
	public float duration = 0.5f;

	public override void OpenWindow()
	{
		base.OpenWindow();
		this.gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>(UIConstants.WINDOW_GAME_UI);
		this.currencyItem = this.gameUI.currencyController.GetCurrencyItem(this.currencyType);
		// Spreads one second across the rects: 4 rects give 0.25 s each, started at 0, 0.25, 0.5
		// and 0.75 s.
		this.duration = 1f / (float)this.toTween.Length;
		this.SetCurrencyIcons();
		this.SetTexts(this.currencyReceiveTexts, "ReceiveCurrencyPopup.Receive.{0}");
		this.SetTexts(this.currencyCompleteTasksTexts, "ReceiveCurrencyPopup.CompleteTasks.{0}");
		this.SetTween();
	}

	private void SetCurrencyIcons()
	{
		foreach (Image image in this.currencyIcons)
		{
			image.sprite = this.currencyItem.GetIcon().sprite;
		}
	}

	private void SetTexts(TMP_Text[] texts, string key)
	{
		foreach (TMP_Text text in texts)
		{
			// Fills the key with the enum name, so Star gives ReceiveCurrencyPopup.Receive.Star.
			text.text = Language.Get(string.Format(key, this.currencyType.ToString()), "Common");
		}
	}

	public void SetTween()
	{
		this.ResetTween();
		for (int i = 0, count = this.toTween.Length; i < count; i++)
		{
			RectTransform rectTransform = this.toTween[i];
			this.tween = rectTransform.DOScale(1f, this.duration).SetDelay(this.duration * (float)i);
			this.tween.Play();
		}
	}

	private void ResetTween()
	{
		for (int i = 0, count = this.toTween.Length; i < count; i++)
		{
			// Collapsed to zero in x and y with z left at 1, so DOScale(1) grows each rect from
			// nothing.
			this.toTween[i].localScale = new Vector3(0, 0, 1);
		}
		this.tween.Kill();
	}

	public void OnContinueButtonClick()
	{
		this.ResetTween();
		this.CloseWindow();
		// Meow starts a default match-3. Star and every other value first set StandardLives, then
		// start an event match-3, passing the currency name.
		switch(this.currencyType)
		{
			case SoftCurrencyType.Meow:
				this.gameUI.OnStartMatch3ButtonClick();
				break;
			case SoftCurrencyType.Star:
			default:
				MonoSingleton<GameController>.Instance.SetCurrentLives<StandardLives>();
				this.gameUI.OnStartMatch3ButtonClick(Match3Engine.Match3Type.Event, this.currencyType.ToString());
				break;
		}
	}
}
