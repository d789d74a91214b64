/*
 * Plays a reward gift animation. A click starts PlayAnimation unless one is running. The
 * animator's "Open" state plays first. The gift is then spawned and moved from its spawn point to
 * showPosition while it grows from half size over one second. Finally it flies to the game UI
 * target chosen by its product source. The shared sequence field always holds the step currently
 * running, and IsPlaying stays true until the final flight ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIAnimatedProduct : MonoBehaviour
{
	public const string OPENED_GIFT_ANIMATION = "Opened";

	public const string OPEN_GIFT_ANIMATION = "Open";

	public const string CLOSE_GIFT_ANIMATION = "Close";

	public const float START_TWEEN_DURATION = 1f;

	public const float FLY_TO_POINT_DURATION = 0.666f;

	public const float FLY_TO_POINT_DELAY = 0.1f;

	public Animator animController;

	public GameObject showPosition;

	public GameObject spawnPosition;

	public Button giftButton;

	public UnityAction<UIAnimatedProduct> callback;

	public Products.Product Origin;

	[SerializeField]
	private UIBaseProduct gift;

	protected Sequence sequence;

	protected bool m_IsPlaying;

	public UIBaseProduct Gift
	{
		get
		{
			return gift;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return m_IsPlaying;
		}
	}

	public void OnGiftClick()
	{
		if (!IsPlaying)
		{
			StartCoroutine(PlayAnimation());
		}
	}

	public IEnumerator PlayAnimation()
	{
		m_IsPlaying = true;
		yield return StartCoroutine(OpenGift());
		yield return StartCoroutine(SendGiftStart());
		// Not yielded. SendGiftEnd assigns the flight sequence before its first wait, so the
		// callback fires as the flight starts, and the wait below tracks that flight.
		StartCoroutine(SendGiftEnd());
		EventHelper.SafeCall(callback, this);
		yield return new WaitUntil(() => !sequence.IsPlaying());
		m_IsPlaying = false;
	}

	public virtual IEnumerator SendGiftStart()
	{
		Spawn();
		var startPath = new Vector3[] { gift.transform.position, showPosition.transform.position };
		Tween startTween = gift.transform.DOPath(startPath, 1f);
		// The scale is set after the path tween is built, so the gift starts at half size and
		// grows to full size alongside the move.
		gift.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		Tween scaleTween = gift.transform.DOScale(Vector3.one, 1f);
		sequence = DOTween.Sequence();
		sequence.Join(startTween);
		sequence.Join(scaleTween);
		sequence.Play();
		yield return new WaitUntil(() => !sequence.IsPlaying());
	}

	public virtual IEnumerator SendGiftEnd()
	{
		sequence = DOTween.Sequence();
		sequence.OnComplete(delegate
		{
			// Destroys the gift when the flight completes. The field is not cleared, but Unity's
			// destroyed-object check makes `!gift` true, so Spawn creates a new one next time.
			Object.Destroy(gift.gameObject);
		});
		// Waits 0.1 s, then flies from showPosition to the target for 0.666 s.
		Tween tween = gift.gameObject.FlyToPoint(showPosition, Origin.Source.GetItemOnGameUIByProductSource(), 0.666f).SetDelay(0.1f);
		sequence.Join(tween);
		// DOPath uses world positions, so reparenting under the UIMainController transform does
		// not change the path.
		gift.transform.SetParent(MonoSingleton<UIMainController>.Instance.transform);
		sequence.Play();
		yield return new WaitUntil(() => !sequence.IsPlaying());
	}

	public virtual IEnumerator OpenGift()
	{
		if ((bool)animController)
		{
			animController.Play("Open");
			// Waits twice the state length reported for layer 0 before the gift is sent.
			float length = animController.GetCurrentAnimatorStateInfo(0).length * 2f;
			yield return new WaitForSeconds(length);
		}
	}

	public virtual void CloseGift()
	{
		if ((bool)animController)
		{
			animController.Play("Close");
			// Update(0) applies the Close state immediately instead of on the next frame.
			animController.Update(0f);
		}
	}

	public virtual void Spawn()
	{
		// Spawns only when no gift exists, so an inspector-assigned or surviving gift is reused.
		if (!gift)
		{
			gift = gameObject.InstantiateClone<UIBaseProduct>(Origin.Source.GetUI(), spawnPosition.transform, Sibling.SetAsLastSibling);
			// The count label is shown only for counts above 1.
			if (Origin.Count > 1)
			{
				gift.text.gameObject.SetActive(true);
			}
			gift.Origin = Origin;
			gift.transform.localScale = Vector3.one;
			gift.transform.localEulerAngles = Vector3.one;
		}
	}

	public virtual void Clear()
	{
		if ((bool)gift)
		{
			// Destroys the gift and clears the field, so the next Spawn builds a fresh one.
			Object.DestroyObject(gift.gameObject);
			gift = null;
		}
	}
}
