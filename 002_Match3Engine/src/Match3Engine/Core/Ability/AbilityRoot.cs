/*
 * Makes a board object the base of a stack of abilities that are layered on top of it. The most
 * recently added ability sits at index 0 and holds focus. Each lock property is true if the root's
 * own flag or any stacked ability's flag is set. Each event is offered to the stacked abilities
 * from the top down, and the first one to return true stops it. The root's own handler runs only
 * when no ability handled the event. Layers climb in steps of 2, so every ability draws above
 * whatever lies beneath it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.InputModule.Handlers;
using UnityEngine;
using UnityEngine.Serialization;

namespace Match3Engine.Core.Ability
{
    public abstract class AbilityRoot : MonoBehaviour, IAbility
    {
        /// <summary>
        /// FormerlySerializedAs lets existing scenes and prefabs that stored the older field names
        /// still load into these fields. The same applies to the six lock flags below.
        /// </summary>
        [FormerlySerializedAs("lockSwap")] [SerializeField]
        private bool _lockSwap = false;

        [FormerlySerializedAs("lockDestroy")] [SerializeField]
        private bool _lockDestroy = false;

        [FormerlySerializedAs("lockGravity")] [SerializeField]
        private bool _lockGravity = false;

        [FormerlySerializedAs("lockMatch")] [SerializeField]
        private bool _lockMatch = false;

        [FormerlySerializedAs("lockReplace")] [SerializeField]
        private bool _lockReplace = false;

        [FormerlySerializedAs("lockMatchNear")] [SerializeField]
        private bool _lockMatchNear = false;

        [FormerlySerializedAs("lockRainbowReaction")] [SerializeField]
        private bool _lockRainbowReaction = false;

        #region Fields

        /// <summary>
        /// Index 0 is the top of the stack, the newest and focused ability. Higher indexes lie
        /// closer to the root.
        /// </summary>
        private List<IAbility> _abilities = new List<IAbility>();

        #endregion

        #region Props

        /// <summary>
        /// The getter ORs the root's own flag with every stacked ability's flag and stops at the
        /// first true. The setter writes only the root's flag, so after setting it to false a read
        /// can still return true because of a stacked ability. The other six lock properties work
        /// the same way.
        /// </summary>
        public bool LockSwap
        {
            get
            {
                var result = _lockSwap;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockSwap;
                }

                return result;
            }
            set => _lockSwap = value;
        }

        public bool LockDestroy
        {
            get
            {
                var result = _lockDestroy;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockDestroy;
                }

                return result;
            }
            set => _lockDestroy = value;
        }

        public bool LockGravity
        {
            get
            {
                var result = _lockGravity;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockGravity;
                }

                return result;
            }
            set => _lockGravity = value;
        }

        public bool LockMatch
        {
            get
            {
                var result = _lockMatch;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockMatch;
                }

                return result;
            }
            set => _lockMatch = value;
        }

        public bool LockReplace
        {
            get
            {
                var result = _lockReplace;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockReplace;
                }

                return result;
            }
            set => _lockReplace = value;
        }

        public bool LockMatchNear
        {
            get
            {
                var result = _lockMatchNear;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockMatchNear;
                }

                return result;
            }
            set => _lockMatchNear = value;
        }

        public bool LockRainbowReaction
        {
            get
            {
                var result = _lockRainbowReaction;
                for (var i = 0; i < _abilities.Count && !result; i++)
                {
                    result = _abilities[i].LockRainbowReaction;
                }

                return result;
            }
            set => _lockRainbowReaction = value;
        }

        /// <summary>
        /// True when nothing is stacked on the root. The list can never hold a negative count, so
        /// the &lt;= behaves like == 0.
        /// </summary>
        public bool EmptyAbilityList => _abilities.Count <= 0;

        #endregion

        #region ApiMethods

        /// <summary>
        /// Takes focus away from the current top, either the top ability or the root itself when
        /// the stack is empty. The new ability is inserted at index 0 and given a layer 2 above the
        /// old top. For example, a root on layer 10 puts A on 12, and a later B goes on 14. Pass
        /// setParent false to leave the ability's transform where it is in the hierarchy.
        /// </summary>
        public void AddAbility<T>(T ability, bool setParent = true) where T : MonoBehaviour, IAbility
        {
            int newLayer;
            if (0 < _abilities.Count)
            {
                var lastAbility = _abilities[0];
                lastAbility.OnUnfocused();
                newLayer = lastAbility.GetLayer();
            }
            else
            {
                OnUnfocused();
                newLayer = GetLayer();
            }

            // The ability must be in the list before SetLayer is called, so that its root pointer
            // and focus are already set when its layer is assigned.
            _abilities.Insert(0, ability);
            ability.SetRoot(this);
            ability.OnFocused();
            ability.SetLayer(newLayer + 2);

            if (setParent)
                ability.transform.SetParent(transform, false);
        }

        /// <summary>
        /// Unfocuses the ability, removes it from the stack and detaches it from the root and from
        /// the transform parent. Focus then goes to the new top, or back to the root if nothing is
        /// left. The remaining layers are not reassigned.
        /// </summary>
        public void RemoveAbility<T>(T ability) where T : MonoBehaviour, IAbility
        {
            ability.OnUnfocused();
            _abilities.Remove(ability);
            ability.SetRoot(null);
            ability.transform.SetParent(null);
            if (0 < _abilities.Count)
                _abilities[0].OnFocused();
            else
                OnFocused();
        }

        /// <summary>
        /// Returns the topmost ability whose runtime type equals T exactly, so a subclass of T does
        /// not match. Returns null when no such ability is found.
        /// </summary>
        public T GetAbility<T>() where T : MonoBehaviour, IAbility
        {
            T result = null;
            var type = typeof(T);
            for (var i = 0; i < _abilities.Count && result == null; i++)
            {
                if (type == _abilities[i].GetType())
                {
                    result = (T) _abilities[i];
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new array in stack order, top first, so changes to the array do not touch the
        /// stack.
        /// </summary>
        public IAbility[] GetAbility()
        {
            return _abilities.Select(a => a).ToArray();
        }

        /// <summary>
        /// The topmost ability that returns true consumes the match, and later abilities are not
        /// asked. The root's DoMatch runs only if none of them did. The other On* event methods
        /// below follow the same order.
        /// </summary>
        public bool OnMatch()
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnMatch();
            }

            result = result || DoMatch();
            return result;
        }

        public bool OnExplode()
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnExplode();
            }

            result = result || DoExplode();
            return result;
        }

        /// <summary>
        /// This overload passes the exploding ability along to each stacked ability and then to
        /// DoExplode, so each of them can react to what caused the explosion.
        /// </summary>
        public bool OnExplode(IAbility exploder)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnExplode(exploder);
            }

            result = result || DoExplode(exploder);
            return result;
        }

        public bool OnMatchNear(int nearId)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnMatchNear(nearId);
            }

            result = result || DoMatchNear(nearId);
            return result;
        }

        /// <summary>
        /// The same visitor is passed down the stack, so the ability that handles the press is the
        /// one that decides which visitor callback runs.
        /// </summary>
        public bool OnPressDown(IHandlerVisitor visitor)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnPressDown(visitor);
            }

            result = result || DoPressDown(visitor);

            return result;
        }

        public bool OnPressUp(IHandlerVisitor visitor)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnPressUp(visitor);
            }

            result = result || DoPressUp(visitor);

            return result;
        }

        public bool OnClick(IHandlerVisitor visitor)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnClick(visitor);
            }

            result = result || DoClick(visitor);

            return result;
        }

        public bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnSwap(visitor, swapSide);
            }

            result = result || DoSwap(visitor, swapSide);

            return result;
        }

        public bool OnMove(IHandlerVisitor visitor, Vector3 position)
        {
            var result = false;
            for (var i = 0; i < _abilities.Count && !result; i++)
            {
                result = _abilities[i].OnMove(visitor, position);
            }

            result = result || DoMove(visitor, position);

            return result;
        }

        /// <summary>
        /// Only the root's own focus hook runs here. AddAbility and RemoveAbility decide when the
        /// root or an ability gains or loses focus.
        /// </summary>
        public void OnFocused()
        {
            DoFocused();
        }

        public void OnUnfocused()
        {
            DoUnocused();
        }

        /// <summary>
        /// Returns the top ability's layer when the stack is not empty, otherwise the root's own
        /// layer. This gives the height the next added ability must draw above.
        /// </summary>
        public int GetLayer()
        {
            int result;
            if (0 < _abilities.Count)
            {
                result = _abilities[0].GetLayer();
            }
            else
            {
                result = GetInstanceLayer();
            }

            return result;
        }

        /// <summary>
        /// Walks the stack from the last index, the one next to the root, up to index 0, so the
        /// newest ability ends up highest. For example, SetLayer(4) with two abilities puts the
        /// lower one on 6 and the top one on 8.
        /// </summary>
        public void SetLayer(int layer)
        {
            SetInstanceLayer(layer);
            var nextLayer = GetInstanceLayer() + 2;
            for (var index = _abilities.Count - 1; index >= 0; index--)
            {
                var ability = _abilities[index];
                ability.SetLayer(nextLayer);
                // The next layer is read back from the ability, so an ability that holds its own
                // stack pushes the ones above it higher still.
                nextLayer = ability.GetLayer() + 2;
            }
        }
        
        #endregion

        #region Abstracts

        /// <summary>
        /// Board position of the object this root belongs to, given by each subclass.
        /// </summary>
        public abstract int X { get; }
        public abstract int Y { get; }

        protected abstract int GetInstanceLayer();
        protected abstract void SetInstanceLayer(int layer);

        public abstract AbilityRoot GetRoot();
        public abstract void SetRoot(AbilityRoot root);

        protected abstract bool DoMatch();
        protected abstract bool DoExplode();
        protected abstract bool DoExplode(IAbility exploder);
        protected abstract bool DoMatchNear(int nearId);

        protected abstract void DoFocused();
        /// <summary>
        /// Called by OnUnfocused when the root loses focus to an ability added on top of it.
        /// </summary>
        protected abstract void DoUnocused();

        protected abstract bool DoPressDown(IHandlerVisitor visitor);
        protected abstract bool DoPressUp(IHandlerVisitor visitor);
        protected abstract bool DoClick(IHandlerVisitor visitor);
        protected abstract bool DoSwap(IHandlerVisitor visitor, Side swapSide);
        protected abstract bool DoMove(IHandlerVisitor visitor, Vector3 position);

        #endregion
    }
}
