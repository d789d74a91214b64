// Stand-in for DOTween Pro's DOTweenAnimation component: builds one tween from its fields on the
// object it sits on, tagged with the object as target and its id.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade }

    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool autoPlay = true;
        // The game restarts these tweens again and again, so they outlive their completion.
        public bool autoKill;
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        /// <summary>Read by the game's window animations: such a tween does not hold the window.</summary>
        public bool doNotWait;

        [NonSerialized] public Tween tween;

        void Awake()
        {
            CreateTween();
        }

        void CreateTween()
        {
            var graphic = GetComponent<Graphic>();
            var group = GetComponent<CanvasGroup>();
            switch (animationType)
            {
                case DOTweenAnimationType.Move: tween = transform.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = transform.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tween = transform.DORotate(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: tween = transform.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tween = transform.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Color: tween = graphic != null ? graphic.DOColor(endValueColor, duration) : null; break;
                case DOTweenAnimationType.Fade: tween = group != null ? group.DOFade(endValueFloat, duration) : graphic != null ? graphic.DOFade(endValueFloat, duration) : null; break;
                default: tween = DOTween.Sequence().AppendInterval(duration); break;
            }
            if (tween == null)
            {
                return;
            }
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
            tween.target = gameObject;
            tween.id = id;
            tween.autoKill = autoKill;
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        public void DOPlay()
        {
            tween.Play();
        }

        public void DOPause()
        {
            tween.Pause();
        }

        public void DOComplete()
        {
            tween.Complete();
        }
    }
}
