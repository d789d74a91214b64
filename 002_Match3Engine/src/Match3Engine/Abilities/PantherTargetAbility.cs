/*
 * A board ability that, when collected, reports its item to the session logic if that item is
 * still wanted, then unregisters itself from its root and destroys its GameObject. Of its input
 * and board handlers, only a click does anything: it is passed to the visitor and reported as
 * handled, while explode, match, move, press and swap return false.
 */
using Match3Engine.Core.Ability;
using UnityEngine;

namespace Match3Engine.Abilities {
    using System;
    using global::Core.InputModule.Handlers;

    public class PantherTargetAbility : Ability {
        public void Collect()
        {
            var sessionAssistant = MonoSingleton<SessionAssistant>.Instance;
            // The collect request is sent only when the logic still wants this item id; removal
            // and destruction below happen in both cases.
            if (sessionAssistant.logic.IsItemToCollect(1014))
            {
                var item = new CollectItemData();
                item.id = 1014;
                item.item = transform;
                item.bornPos = transform.position;
                item.simple = true;
                
                sessionAssistant.logic.Collect(item);
            }
            
            var root = GetRoot();
            root.RemoveAbility<PantherTargetAbility>(this);
        
            UnityEngine.Object.Destroy(gameObject);
        }

        [SerializeField]
        private SpriteRenderer _bodyRenderer;

        public override void OnFocused() { }

        public override void OnUnfocused() { }

        /// <summary>
        /// The layer is read from the body renderer's sorting order, but SetLayer below ignores its
        /// argument, so setting a layer does not change what this returns.
        /// </summary>
        public override int GetLayer() {
            return _bodyRenderer.sortingOrder;
        }

        public override void SetLayer(int layer) {
        }

        public override bool OnExplode() { 
            return false; 
        }

        public override bool OnMatch() {
            return false;
        }

        public override bool OnMatchNear(int nearId) {
            return false;
        }

        public override bool OnMove(IHandlerVisitor visitor, Vector3 position) {
            return false;
        }

        public override bool OnPressDown(IHandlerVisitor visitor) {
            return false;
        }

        public override bool OnPressUp(IHandlerVisitor visitor) {
            return false;
        }

        public override bool OnClick(IHandlerVisitor visitor) {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide) {
            return false;
        }
    }

}
