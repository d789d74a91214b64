/*
 * Fly animation that hands the movement to a DOTweenHelper preset, chosen by tweenId, and reports
 * the travel time it picked.
 */
using CustomTween;
using UnityEngine;

public class FlyAnimationWithTextAndTweenerHelperObject : FlyAnimationWithTextObject
{
    [SerializeField] protected string tweenId;
    [SerializeField] protected DOTweenHelper tweenHelper;
    public DOTweenHelper TweenHelper => tweenHelper;

    public override float FlyTo(Vector3 pos, Vector3 scale, float timeScale = 1)
    {
       
        // The duration is distance over speed with a random 80–100% factor: a distance of 10 at
        // speed 5 gives 2 s, so the result falls between 1.6 and 2 s.
        var time = Vector3.Distance(transform.position, pos) / speed * UnityEngine.Random.Range(0.8f, 1f);
        var tween = tweenHelper.Play(transform, transform.position, pos, tweenId, null, canvasGroup, null, time);
        return time;
    }
}
