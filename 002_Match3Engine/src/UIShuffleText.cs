/*
 * Scales a shuffle label between two sizes. ShowElement activates the object, kills any running
 * tween, and grows it to maxScaleValue over animDuration. HideElement shrinks it to minScaleValue
 * over the same duration and deactivates it only when the shrink finishes.
 */
using DG.Tweening;
using UnityEngine;

public class UIShuffleText : UIElementBaseAnimation {

    public float animDuration;
    public float minScaleValue;
    public float maxScaleValue;

    private bool _animate;
    private Sequence _sizeSequence;

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default) {
        _sizeSequence = DOTween.Sequence();
        _sizeSequence.Append(transform.DOScale(minScaleValue, animDuration));
        // Deactivation waits for OnComplete, so the label stays visible while it shrinks.
        _sizeSequence.OnComplete(() => { SetObjectActiveState(false); });
    }

    public override bool IsAnimationPlaying() {
        return _animate;
    }

    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default) {
        SetObjectActiveState(true);
        // Kills the previous sequence before replacing the reference, so a running hide
        // tween cannot deactivate the object.
        _sizeSequence.Kill();
        _sizeSequence = DOTween.Sequence();
        _sizeSequence.Append(transform.DOScale(maxScaleValue, animDuration));
    }

    private void SetObjectActiveState(bool state) {
        gameObject.SetActive(state);
    }

    private void OnDestroy() {
        // Kill(true) completes the sequence before killing it, so no tween is left targeting a
        // destroyed transform.
        _sizeSequence.Kill(true);
    }
}
