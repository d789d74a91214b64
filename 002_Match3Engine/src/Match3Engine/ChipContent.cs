/*
 * Holds a chip as content inside a composite. SetContent moves the chip under this item at a fixed
 * scale and adds its art to the composite art root. Destroy puts back the chip's cached scales,
 * restores focus and idle animation, and hands the chip to the parent's slot. Attack destroys the
 * whole parent rather than only this item.
 */
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    public class ChipContent : ContentItem
    {
        [SerializeField] private ArtRootComposite _artRoot;
        
        [SerializeField] private Vector3 _contentScale;

        public override Core.ArtRootComponent ArtRoot => _artRoot;

        private Chip _chip;
        private Vector3 _cacheContentScale;
        private Vector3 _cacheContentDefScale;

        /// <summary>
        /// A non-null chip is adopted and remembered. Null detaches the chip currently held and
        /// drops its art, but does not restore its scale as Destroy does.
        /// </summary>
        public void SetContent(Chip chip)
        {
            if (chip != null)
            {
                _artRoot.compositeList.Add(chip.artRootComponent);
                
                chip.animController.Stop();
                // Both the live scale and defScale are cached so Destroy can return the chip to
                // its board size.
                _cacheContentScale = chip.transform.localScale;
                _cacheContentDefScale = chip.defScale;
                chip.defScale = _contentScale;
                chip.transform.localScale = _contentScale;
                chip.transform.SetParent(transform, false);
                chip.transform.localPosition = Vector3.zero;
                chip.OnUnfocused();
            }
            else
            {
                _chip.transform.SetParent(null, false);
                _artRoot.compositeList.Remove(_chip.artRootComponent);
            }
            
            _chip = chip;
        }

        public override bool Attack()
        {
            GetParent().Destroy();
            return true;
        }

        public override void Destroy()
        {
            _artRoot.compositeList.Remove(_chip.artRootComponent);
            _chip.transform.localScale = _cacheContentScale;
            _chip.defScale = _cacheContentDefScale;
            _chip.OnFocused();
            _chip.animations.PlayIdleAnimation(_chip.animController, false);
            GetParent().GetSlot().SetChip(_chip);

            base.Destroy();
            
            _chip = null;
        }
    }
}
