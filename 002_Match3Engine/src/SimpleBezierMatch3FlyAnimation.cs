/*
 * Fly animation that uses DOTween to move its transform along a stored curve while scaling it. The
 * two extra FlyTo overloads set the duration and fill m_Path from the current position through one
 * or two control points to the target. They then call the override, which animates along whatever
 * m_Path already holds, so a path must be built first.
 */
using DG.Tweening;
using UnityEngine;

public class SimpleBezierMatch3FlyAnimation : Match3Engine.FlyAnimation
{
    [SerializeField] private float m_flyDuration;
    [SerializeField] private AnimationCurve m_flyCurve;

    [SerializeField] private AnimationCurve m_scaleCurve;

    [SerializeField] private Vector3[] m_Path = new Vector3[100];

    public virtual float FlyTo(Vector3 targetPosition, Vector3 p1, Vector3 scale, float duration, float timeScale = 1f)
    {
        m_flyDuration = duration;
        SimpleBezierPath.GetPath(transform.position, p1, targetPosition, ref m_Path);

        return FlyTo(targetPosition, scale, timeScale);
    }

    public virtual float FlyTo(Vector3 targetPosition, Vector3 p1, Vector3 p2, Vector3 scale, float duration, float timeScale = 1f)
    {
        m_flyDuration = duration;
        SimpleBezierPath.GetPath(transform.position, p1, p2, targetPosition, ref m_Path);

        return FlyTo(targetPosition, scale, timeScale);
    }

    public override float FlyTo(Vector3 targetPosition, Vector3 scale, float timeScale = 1.0f)
    {
        var pathAnimation = transform.DOPath(m_Path, m_flyDuration, PathType.CatmullRom).SetEase(m_flyCurve);

        var scaleAnimation = transform.DOScale(scale, m_flyDuration).SetEase(m_scaleCurve);

        // Both tweens are joined to run in parallel, so the returned duration equals
        // m_flyDuration.
        Sequence frequency = DOTween.Sequence();
        frequency.Join(pathAnimation);
        frequency.Join(scaleAnimation);

        return frequency.Duration();
    }
}
