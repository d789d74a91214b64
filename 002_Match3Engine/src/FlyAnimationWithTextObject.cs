/*
 * Base fly animation that holds the canvas group, label and speed for its subclasses; its own
 * FlyTo moves nothing.
 */
using Match3Engine;
using TMPro;
using UnityEngine;

public class FlyAnimationWithTextObject : FlyAnimation
{
    [SerializeField] protected CanvasGroup canvasGroup;
    [SerializeField] protected TMP_Text text;
    [SerializeField] protected float speed;


    public CanvasGroup CanvasGroup => canvasGroup;

    public TMP_Text Text => text;

    public float Speed { get => speed; set => speed = value; }

    public override float FlyTo(Vector3 pos, Vector3 scale, float timeScale = 1)
    {
        // A zero duration tells callers there is nothing to wait for.
        return 0;
        
    }
}
