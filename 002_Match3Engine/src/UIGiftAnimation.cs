/*
 * Animates a gift box with DOTween. While enabled, the box sways endlessly. The opening swings the
 * box back to centre, enlarges and lowers it, then flings the lid away, with callbacks partway
 * through the lid flight and at its end. After that, an animated reset returns box and lid to
 * fixed poses, calls animCompleteCallback and restarts the sway.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class UIGiftAnimation : MonoBehaviour
{
    public Action animCompleteCallback;

    [Header("Idle animation values")]
    public float xPosValue;
    public float animDuration;
    public Vector3 rotValue;
    public Vector3 giftTopPosition;

    [Header("Open animation values")]
    public Vector3 giftTopFlyAwayPosition;
    public Vector3 giftTopEulerValue;

    [Header("Gift parts")]
    public Transform giftRoot;
    public Transform giftTop;
    public Transform giftAppeareRoot;

    private Sequence _giftIdleAnim, _giftOpenAnim, _gifAdditionalAnim;

    public void GiftIdle()
    {
        // Each half moves and rotates for animDuration, first to +xPosValue and +rotValue, then to
        // their negatives. SetLoops(-1) repeats this without end.
        _giftIdleAnim = DOTween.Sequence();
        _giftIdleAnim.Append(giftRoot.DOLocalMoveX(xPosValue, animDuration));
        _giftIdleAnim.Join(giftRoot.DOLocalRotate(rotValue, animDuration));
        _giftIdleAnim.Append(giftRoot.DOLocalMoveX(-xPosValue, animDuration));
        _giftIdleAnim.Join(giftRoot.DOLocalRotate(-rotValue, animDuration));
        _giftIdleAnim.SetLoops(-1);
        _giftIdleAnim.Play();
    }

    public void GiftProcessing(Action OnCompleteCallback = null, Action OnInsertCallback = null)
    {
        // The running sway is killed without completing, so the box starts centring from wherever
        // the sway left it.
        _giftIdleAnim.Kill(false);
        _giftIdleAnim = DOTween.Sequence();
        _giftIdleAnim.Append(giftRoot.DOLocalMoveX(0, animDuration * 0.25f));
        _giftIdleAnim.Join(giftRoot.DOLocalRotate(Vector3.zero, animDuration * 0.25f));
        _giftIdleAnim.Append(giftRoot.DOScale(1.6f, animDuration));
        _giftIdleAnim.Join(giftRoot.DOLocalMoveY(-120f, animDuration));

        _giftOpenAnim = DOTween.Sequence();
        // Delaying by the first sequence's length starts the lid flight only after the box has
        // centred and enlarged. With animDuration 1, that is 0.25 + 1 = 1.25 seconds.
        _giftOpenAnim.SetDelay(_giftIdleAnim.Duration(true));
        _giftOpenAnim.Append(giftTop.DOLocalMove(giftTopFlyAwayPosition, 1.5f));
        _giftOpenAnim.Join(giftTop.DOLocalRotate(giftTopEulerValue, 1.5f, RotateMode.FastBeyond360));
        // Fires at 85 percent of the sequence length as measured after both 1.5 second tweens are
        // added, so it comes before the lid lands.
        _giftOpenAnim.InsertCallback(_giftOpenAnim.Duration(true) * 0.85f, () => EventHelper.SafeCall(OnInsertCallback));
        _giftOpenAnim.OnComplete(() => {
            EventHelper.SafeCall(OnCompleteCallback);
            ResetGiftProperties(true, true);
        });
    }

    public void ResetGiftProperties(bool withIdle = false, bool animated = false)
    {
        _giftOpenAnim.Kill(false);
        _giftIdleAnim.Kill(false);
        // Both branches call animCompleteCallback. The animated branch does so only when its
        // half-duration tweens finish and then restarts the sway. The instant branch restarts the
        // sway only when withIdle is true.
        if(animated)
        {
            _gifAdditionalAnim = DOTween.Sequence();
            _gifAdditionalAnim.Append(giftRoot.DOScale(Vector3.one, animDuration * 0.5f));
            _gifAdditionalAnim.Join(giftRoot.DOLocalRotate(new Vector3(0, 0, 7.3f), animDuration * 0.5f));
            _gifAdditionalAnim.Join(giftRoot.DOLocalMove(new Vector3(-21, 0, 0), animDuration * 0.5f));
            _gifAdditionalAnim.Join(giftTop.DOLocalMove(giftTopPosition, animDuration * 0.5f));
            _gifAdditionalAnim.Join(giftTop.DOLocalRotate(Vector3.one, animDuration * 0.5f));
            _gifAdditionalAnim.OnComplete(() => {
                EventHelper.SafeCall(animCompleteCallback);
                GiftIdle();
                _gifAdditionalAnim.Kill(false);
            });
        }
        else
        {
            giftRoot.localScale = Vector3.one;
            giftRoot.localEulerAngles = new Vector3(0, 0, 7.3f);
            giftRoot.localPosition = new Vector3(-21, 0, 0);
            giftTop.localPosition = giftTopPosition;
            giftTop.localEulerAngles = Vector3.one;
            EventHelper.SafeCall(animCompleteCallback);
            if(withIdle)
            {
                GiftIdle();
            }
        }
    }

    private void OnEnable()
    {
        GiftIdle();
    }

    private void OnDisable()
    {
        // Resets instantly with no sway, and this still calls animCompleteCallback.
        ResetGiftProperties();
    }
}
