using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIMatch3ToScreenWindow : UIBaseWindow
{
	[HideInInspector] public string text;
	[HideInInspector] public float levelBonusCount;
	[HideInInspector] public float moveBonusCount;
	[HideInInspector] public float timerBonusCount;	
	
	public TMP_Text titleText;

	public UICurrencyItem levelBonus;
	public UICurrencyItem moveBonus;
	public UICurrencyItem timerBonus;

	/// <summary>
	/// A row is hidden when its count is exactly zero, but it still gets the coin type and text.
	/// A row with a nonzero count is shown again.
	/// </summary>
	public void Init(string text = "", float levelBonusCount = 0, float moveBonusCount = 0, float timerBonusCount = 0)
	{
		this.text = text;
		this.levelBonusCount = levelBonusCount;
		this.moveBonusCount = moveBonusCount;
		this.timerBonusCount = timerBonusCount;

		titleText.text = text;

		if (levelBonusCount == 0)
		{
			levelBonus.gameObject.SetActive(false);
		}
		else
		{
			levelBonus.gameObject.SetActive(true);
		}
		levelBonus.SetType(SoftCurrencyType.Coins);
		levelBonus.SetText(levelBonusCount.ToString());

		if (moveBonusCount == 0)
		{
			moveBonus.gameObject.SetActive(false);
		}
		else
		{
			moveBonus.gameObject.SetActive(true);
		}
		moveBonus.SetType(SoftCurrencyType.Coins);
		moveBonus.SetText(moveBonusCount.ToString());

		if (timerBonusCount == 0)
		{
			timerBonus.gameObject.SetActive(false);
		}
		else
		{
			timerBonus.gameObject.SetActive(true);
		}
		timerBonus.SetType(SoftCurrencyType.Coins);
		timerBonus.SetText(timerBonusCount.ToString());
	}
	
}
