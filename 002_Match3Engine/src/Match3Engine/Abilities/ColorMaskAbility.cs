/*
 * A colored block ability whose eye sprite pulses in an endless fade loop and reacts to taps.
 * Initialize sets both sprites from the block's color, sets block id 26 and starts the idle loop.
 * A tap kills the loop, plays a stretch-and-blink sequence, then restarts the loop. A match from a
 * neighbor counts only when the neighbor's id equals the block's color, unless the color is -1.
 */
using DG.Tweening;
using Match3Engine.Builder.Resource;
using UnityEngine;

namespace Match3Engine.Abilities
{
    public class ColorMaskAbility : BlockAbility
    {
        [SerializeField, Header("Color Mask")] private SpriteRenderer eyeView;
        private float eyeAlphaMin;
        private float eyeAlphaMiddle = 0.5f;
        private float eyeAlphaMax = 1;

        private Sequence _colorBoxIdleAnim;

        public override void Initialize(int power)
        {
            base.Initialize(power);
            SetSkin(_color);

            _blockId = 26;

            ColorBoxIdle();
        }

        public override bool OnMatchNear(int nearId)
        {
            // A color of -1 accepts any neighbor. Otherwise a neighbor with another id is refused
            // before the base check runs.
            if (_color != -1 && nearId != _color)
            {
                return false;
            }

            return base.OnMatchNear(nearId);
        }
        
        public override void SetSkin(int skin)
        {
            // The skin argument is not read. Both sprites come from the shared block resource,
            // indexed by _color.
            BlockResource blockResource = ResourceManager.GetResource<BlockResource>("Match3/BlockResource", string.Empty);
            _skinRenderer.sprite = blockResource.GetMainView(_color);
            eyeView.sprite = blockResource.GetAdditionalView(_color);
        }

        protected override void OnDestroy()
        {
            _colorBoxIdleAnim.Kill(true);
            base.OnDestroy();
        }

        public override void TapReaction()
        {
            // Taps are ignored while a tap sequence runs. The flag is cleared in its completion
            // callback.
            if (onTapEnabled) return;
            // Caches the resting scale on the first tap, so later taps return to it.
            if (myScale.y == 0)
            {
                myScale = transform.localScale;
            }

            // Resume point for the idle loop: the current position plus the 0.5 s length of the
            // tap sequence. The phases are 0.25 s of blink-out and stretch, then 0.25 s back.
            var time = _colorBoxIdleAnim.fullPosition + 0.5f;
            _colorBoxIdleAnim.Kill();

            onTapEnabled = true;

            _tapReaction = DOTween.Sequence();
            _tapReaction.Join(eyeView.DOFade(eyeAlphaMin, 0.1f));
            _tapReaction.Join(transform.DOScaleY(myScale.y + scaleDiff, 0.25f));
            _tapReaction.Append(eyeView.DOFade(eyeAlphaMax, 0.25f));
            _tapReaction.Join(transform.DOScaleY(myScale.y, 0.25f));
            _tapReaction.OnComplete(() =>
            {
                onTapEnabled = false;
                _tapReaction.Kill();
                ColorBoxIdle(time);
            });
        }

        private void ColorBoxIdle(float time = 0)
        {
            // One cycle fades the eye to half alpha over 1.5 s and back to full alpha over 1.5 s,
            // and repeats forever.
            _colorBoxIdleAnim = DOTween.Sequence();
            _colorBoxIdleAnim.Append(eyeView.DOFade(eyeAlphaMiddle, 1.5f));
            _colorBoxIdleAnim.Append(eyeView.DOFade(eyeAlphaMax, 1.5f));
            _colorBoxIdleAnim.Play().SetLoops(-1);
            _colorBoxIdleAnim.fullPosition = time < _colorBoxIdleAnim.Duration() ? time : time - _colorBoxIdleAnim.Duration();
        }
    }
}
