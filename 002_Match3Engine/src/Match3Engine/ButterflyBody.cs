/*
 * Drives the butterfly's art with DOTween through three animations. The idle is an endless yoyo
 * sway of the head and horns. A tap makes a short cocoon shake. Collecting lowers the body parts'
 * sorting orders to just below 150, scales the wings root up, then flaps the four wings forever.
 * Each animation lives in its own sequence field, and all are killed on destroy. StartFly runs
 * from the completion of the opening scale, so the flapping begins only once the wings are fully
 * open.
 */
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    public class ButterflyBody : MonoBehaviour
    {
        public SpriteRenderer[] bodyViewParts;

        [Header("Idle Animation Values")]
        [SerializeField] private Transform head;
        [SerializeField] private Transform leftHorn;
        [SerializeField] private Transform rightHorn;
        [SerializeField] private Vector3 hornIdleAngle;
        [SerializeField] private Vector3 headIdleAngle;
        [SerializeField] private float idleDuration;

        [Header("Tap Animation Values")]
        [SerializeField] private Transform cocoon;
        [SerializeField] private Vector3 cocoonTapAngle;
        [SerializeField] private float tapDuration;

        [Header("Collect Animation Values")]
        [SerializeField] private Transform wingsRoot;
        [SerializeField] private Transform leftTopWing;
        [SerializeField] private Transform leftBottomWing;
        [SerializeField] private Transform rightTopWing;
        [SerializeField] private Transform rightBottomWing;
        [SerializeField] private Vector3 ltAngle;
        [SerializeField] private Vector3 lbAngle;
        [SerializeField] private Vector3 rtAngle;
        [SerializeField] private Vector3 rbAngle;
        [SerializeField] private float collectIdleDuration;

        private Sequence _idleAnim;
        private Sequence _onTapAnim;
        private Sequence _onCollectStartAnim;
        private Sequence _onCollectIdleAnim;

        public void SetOrderLayers(int frontLayer)
        {
            // Gives the parts descending orders just below frontLayer. With 150 and three parts
            // they get 149, 148 and 147, so earlier array entries draw on top.
            for (int i = 0; i < bodyViewParts.Length; i++)
            {
                bodyViewParts[i].sortingOrder = frontLayer - (i + 1);
            }
        }

        public void DoIdleAnim()
        {
            // Starts the head at the mirrored angle so the yoyo swings it evenly between
            // -headIdleAngle and +headIdleAngle. The horns turn in opposite directions from their
            // current pose.
            head.localEulerAngles = -headIdleAngle;
            _idleAnim = DOTween.Sequence();
            _idleAnim.Append(head.DOLocalRotate(headIdleAngle, idleDuration));
            _idleAnim.Join(leftHorn.DOLocalRotate(hornIdleAngle, idleDuration));
            _idleAnim.Join(rightHorn.DOLocalRotate(-hornIdleAngle, idleDuration));
            _idleAnim.SetLoops(-1, LoopType.Yoyo);
            _idleAnim.Play();
        }

        public void DoTapAnim()
        {
            // A tap during a running shake is ignored. A finished or never-started shake is
            // replaced.
            if (_onTapAnim != null && _onTapAnim.IsPlaying()) return;

            cocoon.localEulerAngles = -cocoonTapAngle;
            _onTapAnim = DOTween.Sequence();
            // Each swing takes 0.33 of tapDuration. Three yoyo loops fill 0.99 of it, then the
            // cocoon snaps back to zero rotation.
            _onTapAnim.Append(cocoon.DOLocalRotate(cocoonTapAngle, tapDuration * 0.33f));
            _onTapAnim.SetLoops(3, LoopType.Yoyo);
            _onTapAnim.OnComplete(() => cocoon.localEulerAngles = Vector3.zero);
            _onTapAnim.Play();
        }

        public void DoCollectAnim()
        {
            SetOrderLayers(150);
            // Wings reset to zero so the flapping starts from a neutral pose.
            leftTopWing.localEulerAngles = Vector3.zero;
            leftBottomWing.localEulerAngles = Vector3.zero;
            rightTopWing.localEulerAngles = Vector3.zero;
            rightBottomWing.localEulerAngles = Vector3.zero;

            _onCollectStartAnim = DOTween.Sequence();
            // An empty placeholder that StartFly replaces once the wings open.
            _onCollectIdleAnim = DOTween.Sequence();
            // X and Y scale over 0.9 and 1.1 times collectIdleDuration with an OutBack overshoot.
            // The sequence completes when the longer Y tween ends.
            _onCollectStartAnim.Append(wingsRoot.DOScaleX(1, collectIdleDuration * 0.9f).SetEase(Ease.OutBack));
            _onCollectStartAnim.Join(wingsRoot.DOScaleY(1, collectIdleDuration * 1.1f).SetEase(Ease.OutBack));
            _onCollectStartAnim.OnComplete(StartFly);
            _onCollectStartAnim.Play();
        }

        private void StartFly()
        {
            _onCollectIdleAnim = DOTween.Sequence();
            // Each flap takes a quarter of collectIdleDuration and yoyos back, so a full beat
            // lasts half of it. These tweens use world rotation, unlike the idle and tap ones.
            _onCollectIdleAnim.Append(leftTopWing.DORotate(ltAngle, collectIdleDuration * 0.25f).SetEase(Ease.OutSine));
            _onCollectIdleAnim.Join(leftBottomWing.DORotate(lbAngle, collectIdleDuration * 0.25f).SetEase(Ease.OutSine));
            _onCollectIdleAnim.Join(rightTopWing.DORotate(rtAngle, collectIdleDuration * 0.25f).SetEase(Ease.OutSine));
            _onCollectIdleAnim.Join(rightBottomWing.DORotate(rbAngle, collectIdleDuration * 0.25f).SetEase(Ease.OutSine));
            _onCollectIdleAnim.SetLoops(-1, LoopType.Yoyo);
            _onCollectIdleAnim.Play();
        }

        private void OnDestroy()
        {
            // Kill(false) stops each sequence without jumping to its end state.
            _idleAnim.Kill(false);
            _onTapAnim.Kill(false);
            _onCollectStartAnim.Kill(false);
            _onCollectIdleAnim.Kill(false);
        }
    }
}
