/*
 * An ability that returns true from each of its click, press, move, swap, match, near-match and
 * explode callbacks and ignores focus changes. Its layer can be replaced through SetLayer.
 */
using Match3Engine.Core.Ability;
using UnityEngine;
using Core.InputModule.Handlers;

namespace Match3Engine.Abilities
{
    public class FullLockAbility : Ability
    {
        /// <summary>
        /// Layer returned by GetLayer. It starts at 20 until SetLayer replaces it.
        /// </summary>
        private int _layer = 20;

        public override void OnFocused()
        {
        }

        public override void OnUnfocused()
        {
        }

        public override int GetLayer()
        {
            return _layer;
        }

        public override void SetLayer(int layer)
        {
            _layer = layer;
        }
        
        public override bool OnClick(IHandlerVisitor visitor) { return true; }

        public override bool OnExplode()
        {
            return true;
        }
        
        public override bool OnMatch() { return true; }

        public override bool OnMatchNear(int nearId)
        {
            return true;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position) { return true; }

        public override bool OnPressDown(IHandlerVisitor visitor) { return true; }

        public override bool OnPressUp(IHandlerVisitor visitor) { return true; }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide) { return true; }
    }
}
