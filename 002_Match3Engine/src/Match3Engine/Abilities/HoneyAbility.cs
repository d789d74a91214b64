/*
 * Honey is a cell-layer ability that registers itself in the field cache. When focused, it marks
 * its cell in the field's honey grid and sets border flags for the sides it does not share with
 * other honey. Most input callbacks just report the input as handled; click and swap are passed on
 * to the visitor. An explosion on the cell or a match next to it runs Attack. Attack clears the
 * grid entry, uncaches the ability, may count a cream goal, detaches from its root, asks the slot
 * to update nearby honey and destroys the object.
 */
using Match3Engine.Abilities.Extension;
using Match3Engine.Core.Ability;
using Match3Engine.Core.EventSystem;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Match3Engine.Abilities
{
    public class HoneyAbility : Core.Ability.Ability
    {
        [SerializeField]
        private BorderedTile _border;

        [SerializeField]
        private Core.ArtRootComponent _artRoot;

        public void Initialize()
        {
            FieldAssistant.main.CacheItem(this);
        }

        public override void OnFocused()
        {
            // The honey grid is set to 1 here and back to 0 in Attack, so the field data follows
            // which cells hold honey.
            FieldAssistant.main.field.honey[X,Y] = 1;
            UpdateBorder();
        }

        public override void OnUnfocused()
        {
        }

        public override int GetLayer()
        {
            return _artRoot.GetOrderLayer();
        }

        public override void SetLayer(int layer)
        {
            // The art is placed one sort order above the layer passed in, so it draws over other
            // items given that same layer.
            _artRoot.SetOrderLayer(layer + 1);
        }

        public override bool OnClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnExplode()
        {
            Attack();
            return true;
        }

        /// <summary>
        /// A match on the honey cell itself leaves the honey in place; only OnExplode and
        /// OnMatchNear call Attack.
        /// </summary>
        public override bool OnMatch()
        {
            return true;
        }

        public override bool OnMatchNear(int nearId)
        {
            Attack();
            return true;
        }

        public override bool OnMove(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Vector3 position)
        {
            return true;
        }

        public override bool OnPressDown(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnPressUp(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            return true;
        }

        public override bool OnSwap(global::Core.InputModule.Handlers.IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }

        public void Attack()
        {
            EventManager.Notify<IHoneyEventHandler>(n => n.OnHoneyDestroy(this));
            MonoSingleton<SessionAssistant>.Instance.Pool.Pop("Cream_Crush",
                new AutoPushParticleEffect.Memento 
                    {position = transform.position, rotation = Quaternion.identity});
            FieldAssistant.main.field.honey[X,Y] = 0;
            FieldAssistant.main.RemoveCachedItem(this);
            // The cream goal is collected only when the level logic lists cream as an item to
            // collect.
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect((int) CollectItemType.Cream))
            {
                var data = new CollectItemData
                {
                    id = (int) CollectItemType.Cream,
                    item = transform,
                    bornPos = transform.position,
                    simple = true
                };
				
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }
            
            // The slot is fetched before the ability is detached, and UpdateNearHoney is called
            // only after RemoveAbility has run.
            Slot slot = FieldAssistant.main.GetSlot(X, Y);
            GetRoot().RemoveAbility<HoneyAbility>(this);
            slot.UpdateNearHoney();
            
            Destroy(gameObject);
        }
        
        public void UpdateBorder()
        {
            Slot t = FieldAssistant.main.GetSlot(X, Y);
            if (t != null)
            {
                foreach (var dir in Utils.DirMap)
                {
                    var offset = dir.Value;
                    Slot n = FieldAssistant.main.GetSlot(t.x + offset[0], t.y + offset[1]);
                    // A direction's Env flag is true when there is no slot that way or the
                    // neighbouring slot has no HoneyAbility; with honey only to the right, every
                    // flag but the right one is true.
                    _border.Env[dir.Key] = n == null || n.GetAbility<HoneyAbility>() == null;
                }
                _border.UpdateState();
            }
        }

        private void OnDestroy()
        {
            // Uncaching here also covers honey destroyed without going through Attack, which has
            // already uncached it.
            FieldAssistant.main.RemoveCachedItem(this);
        }
    }
}
