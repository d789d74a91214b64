/*
 * Runs a tappable gift inside a popup. A tap plays "Open" and waits that state's length. It then
 * runs the onSend chain built in OnEnable, in order: show the icon, fly a clone of it, play
 * "Close" after 1 s, and close the popup after 0.8 s. The static wasUsed blocks taps on every gift
 * while one is opening, and usedHere lets OnDisable release that lock only from the instance that
 * took it.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAdvertisementGift : MonoBehaviour
{
	#region Fields
	private Animator animController;
	public GameObject gift;
	private Image giftIcon;

	private System.Action onSend;

	private UIGameWindow gameUI;
	private UIPopupWindow popup;

	/// <summary>
	/// Static, so one open gift blocks clicks on every gift instance until CloseWindow or OnDisable resets it.
	/// </summary>
	private static bool wasUsed;

	private bool usedHere;

	private const float DURATION_PART_1 = 0.4f;
	private const float DURATION_PART_2 = 0.4f;
	private const float DURATION_DELAY = 0.1f;
	#endregion

	#region MonoBehaviour
	private void OnEnable()
	{
		gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		popup = GetComponentInParent<UIPopupWindow>();

		animController = GetComponent<Animator>();
		giftIcon = gift.GetComponent<Image>();

		// Assigned with = before the += lines, so each enable starts a fresh chain; OnDisable
		// clears it.
		onSend = SetGiftIcon;
		onSend += PlayAnimation;
		onSend += OnCloseGift;
		onSend += OnCloseWindow;
	}

	private void OnDisable()
	{
		onSend = null;
		// Only the gift that took the lock releases it, so disabling some other gift cannot unlock
		// one that is still opening.
		if (usedHere) wasUsed = false;
		usedHere = false;
	}
	#endregion

	#region Private Methods

	public void OnCloseWindow()
	{
		StartCoroutine(CloseWindow());
	}

	public void OnCloseGift()
	{
		StartCoroutine(CloseGift());
	}

	public void OnGiftClick()
	{
		if (!wasUsed)
		{
			animController.Play("Open");
			wasUsed = true;
			usedHere = true;
			StartCoroutine(SendReward());
		}
	}

	private IEnumerator SendReward()
	{
		// Waits the length of layer 0's current state, so onSend fires after the open animation
		// instead of during it.
		yield return new WaitForSeconds(animController.GetCurrentAnimatorStateInfo(0).length);
		onSend();
	}

	private void SetGiftIcon()
	{
		giftIcon.gameObject.SetActive(true);
		giftIcon.preserveAspect = true;
	}

	private void PlayAnimation()
	{
		gift.SetActive(false);

		var points = new Vector3[3];
		points[0] = giftIcon.transform.position;
		// points[2] is never set and stays Vector3.zero, so this reduces to (x0*sin(45)/2,
		// y0*((y0>0?1:0)+sin(45))/2, z0). Mathf.Sin takes radians, so sin(45) is about 0.851. For
		// a start of (200, 100, 0) the middle point is about (85.1, 92.5, 0), and the path ends at
		// the world origin.
		points[1] = new Vector3((points[0].x + points[2].x) * Mathf.Sin(45) / 2,
			(points[0].y + points[2].y) * (((points[0].y > points[2].y) ? 1 : 0) + Mathf.Sin(45)) / 2, points[0].z);

		var cloneGift = InstantiateExtension.InstantiateClone(this, giftIcon);
		cloneGift.transform.position = transform.position;

		// All five tweens are joined, so they start together. The path tween is delayed by
		// DURATION_DELAY, so the sequence runs about 0.5 s. DOMove and DOPath both drive the
		// clone's position over the same time.
		var sequence = DOTween.Sequence();
		var tweenMove = cloneGift.transform.DOMove(gift.transform.position, DURATION_PART_1);
		var tweenMovePart = cloneGift.transform.DOPath(points, DURATION_PART_2, PathType.CatmullRom, PathMode.Full3D, 10).
			SetDelay(DURATION_DELAY);
		var tweenScale = cloneGift.rectTransform.DOScale(Vector2.one / 2, DURATION_PART_1);
		// Duration 0 hides the clone's label at once.
		var tweenTextFade = cloneGift.transform.GetChild(0).GetComponent<TMP_Text>().DOFade(0, 0);
		var tweenFade = cloneGift.DOFade(0, DURATION_PART_2).SetDelay(0f);
		sequence.Join(tweenMove);
		sequence.Join(tweenMovePart);
		sequence.Join(tweenScale);
		sequence.Join(tweenTextFade);
		sequence.Join(tweenFade);
		// The clone lives only for the animation and is removed when the sequence completes.
		sequence.OnComplete(() => { DestroyImmediate(cloneGift.gameObject); });
		sequence.Play();
	}

	/// <summary>
	/// Coins resolve to the coin counter's position; every other reward type resolves to the hearts
	/// notification element.
	/// </summary>
	private Vector3 GetEndPoint(RewardType rewardType)
	{
		var endPoint = Vector3.zero;

		switch (rewardType)
		{
			case RewardType.Coins:
				var coinItem = gameUI.currencyController.GetCurrencyItem(SoftCurrencyType.Coins);
				endPoint = coinItem.transform.position;
				break;
			default:
				endPoint = gameUI.notificationsPanel.heartsNotificationElement.transform.position;
				break;
		}

		return endPoint;
	}

	private IEnumerator CloseGift()
	{
		yield return new WaitForSeconds(1f);
		animController.Play("Close");
	}

	private IEnumerator CloseWindow()
	{
		yield return new WaitForSeconds(0.8f);
		// Clears the static lock as the popup closes; OnDisable may clear it again through
		// usedHere.
		wasUsed = false;
		popup.CloseWindow();
	}
	#endregion
}
