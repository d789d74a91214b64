/*
 * Animates a wait indicator with a looping fill that empties the image and then refills it. The
 * fill direction flips after each half, so the arc sweeps round; the animation plays while the
 * object is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIWaitIcon : MonoBehaviour
{
    public Image image;
    public float duratation;

    private Sequence sequence;

    public void Awake()
    {
        sequence = DOTween.Sequence();
        var sequence1 = image.DOFillAmount(0, duratation).OnComplete(() => { image.fillClockwise = !image.fillClockwise; });
        var sequence2 = image.DOFillAmount(1, duratation).OnComplete(() => { image.fillClockwise = !image.fillClockwise; });
        sequence.Append(sequence1);
        sequence.Append(sequence2);

        sequence.SetLoops(-1);
    }

    private void OnEnable()
    {
        sequence.Play();
    }

    private void OnDisable()
    {
        // TogglePause pauses the sequence here, and Play in OnEnable resumes it.
        sequence.TogglePause();
    }
}
