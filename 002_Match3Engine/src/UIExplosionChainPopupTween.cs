/*
 * Shows a localized "BoomX" plus length label at pos with a random color gradient. The label pops
 * from scale 0.5 to scales[length] while fading in over 0.1s, holds for 0.5s, then shrinks to 0.9
 * while fading out over 0.2s. The object destroys itself once the sequence ends.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIExplosionChainPopupTween : UIElementBaseAnimation {
    public Vector3 pos;
    /// <summary>
    /// Indexes scales, so scales needs more than length entries.
    /// </summary>
    public int length;
    public float[] scales;
    public TMP_ColorGradient[] colors;

    private bool _animate;
    private Sequence _appearSequence;

    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default) {
        _animate = true;
        var txt = GetComponentInChildren<TMP_Text>();
        txt.text = Language.Get("BoomX" + length, "Match3");
        // The original color is captured before it is cleared, and becomes the fade-in target.
        var txtColor = txt.color;

        pos.z = 0;
        var colorId = UnityEngine.Random.Range(0, colors.Length);
        txt.colorGradientPreset = colors[colorId];
        txt.color = Color.clear;
        transform.position = pos;
        transform.localScale = Vector3.one * 0.5f;

        _appearSequence = DOTween.Sequence();
        _appearSequence.Append(transform.DOScale(scales[length], 0.1f));
        _appearSequence.Join(txt.DOColor(txtColor, 0.1f));

        _appearSequence.AppendInterval(0.5f);

        _appearSequence.Append(transform.DOScale(0.9f, 0.2f));
        _appearSequence.Join(txt.DOColor(Color.clear, 0.2f));

        // Duration() is 0.1 + 0.5 + 0.2 = 0.8s, so the object is destroyed just as the fade-out
        // finishes.
        Destroy(gameObject, _appearSequence.Duration());
    }

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default) {
        Destroy(gameObject);
    }

    public override bool IsAnimationPlaying() {
        return _animate;
    }

    private void OnDestroy() {
        // Kill(true) jumps the sequence to its end before killing it, so no tween keeps running on
        // the destroyed transform.
        _appearSequence.Kill(true);
    }
}
