/*
 * Score-label fly effect built from DOTween steps that play one after another. First a short punch
 * moves the label toward a direction picked at random. After that, the X and Y moves run together,
 * each with its own curve, and a font-size tween starts from the label's current size partway
 * through. The value returned is the length of the whole sequence.
 */
using DG.Tweening;
using Match3Engine;
using UnityEngine;

public class TournamentScoresFlyAnimation : FlyAnimationWithTextObject
{
    [SerializeField] protected float punchDuration;
    [SerializeField] protected AnimationCurve _flyXCurve;
    [SerializeField] protected AnimationCurve _flyYCurve;
    [SerializeField] protected float fontSizeDelay;
    [SerializeField] protected float endFontSize;

    public float EndFontSize
    {
        get { return endFontSize; }
        set { endFontSize = value; }
    }

    public override float FlyTo(Vector3 targetPosition, Vector3 scale, float timeScale = 1)
    {
        // Integer Random.Range excludes its upper bound, so the angle passed to Rotate2DVec runs
        // from -20 to 19.
        var randomPos = Utils.Rotate2DVec(Vector3.up, (float)Random.Range(-20, 20));
        var punch = transform.DOMove((transform.position + randomPos), punchDuration, false).SetEase(Ease.OutCirc);
        var time = Vector3.Distance(transform.position, targetPosition) / speed * Random.Range(0.8f, 1f);
        var moveX = transform.DOMoveX(targetPosition.x, time, false).SetEase(_flyXCurve);
        var moveY = transform.DOMoveY(targetPosition.y, time, false).SetEase(_flyYCurve);
        var fontSize = text.fontSize;
        // The tween starts from the text's current fontSize but writes fontSizeMax, so the label
        // shrinks or grows only within what auto-sizing allows.
        var fontSizeTween = DOTween.To(() => fontSize, x =>
        {
            fontSize = x;
            
            text.fontSizeMax = fontSize;
        }, endFontSize, time - fontSizeDelay).SetDelay(fontSizeDelay);
            var sequence = DOTween.Sequence();
        sequence.Append(punch);
        sequence.Append(moveX);
        sequence.Join(moveY);
        sequence.Join(fontSizeTween);
        // Duration is punchDuration plus the travel time; for example, 0.3 s plus 1.8 s gives 2.1
        // s.
        return sequence.Duration();
    }
}
