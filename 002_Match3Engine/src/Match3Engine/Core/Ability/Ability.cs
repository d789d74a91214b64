/*
 * Base for components attached to an AbilityRoot on the field. X and Y come from the root given
 * through SetRoot, so SetRoot must be called before the position is read. Lock flags are set in
 * the inspector and exposed through read-only getters. Subclasses implement focus, layering,
 * match, explosion and input callbacks. Input callbacks receive a handler visitor, and their bool
 * results are passed back to the caller.
 */
namespace Match3Engine.Core.Ability
{
    using global::Core.InputModule.Handlers;
    using UnityEngine;

    public abstract class Ability : MonoBehaviour, IAbility
    {
        /// <summary>
        /// Owner of this ability. It has no value until SetRoot is called, and X and Y read through
        /// it.
        /// </summary>
        private AbilityRoot _root;

        [SerializeField]
        protected bool _lockSwap;

        [SerializeField]
        protected bool _lockDestroy;

        [SerializeField]
        protected bool _lockGravity;

        [SerializeField]
        protected bool _lockMatch;

        [SerializeField]
        protected bool _lockReplace;

        [SerializeField]
        protected bool _lockMatchNear;

        [SerializeField]
        protected bool _lockRainbowReaction;

        public int X { get { return _root.X; } }

        public int Y { get { return _root.Y; } }

        /// <summary>
        /// Setters accept a value but do not store it, so lock states only come from the serialized
        /// fields.
        /// </summary>
        public bool LockSwap { get { return _lockSwap; } set { } }

        public bool LockDestroy { get { return _lockDestroy; } set { } }

        public bool LockGravity { get { return _lockGravity; } set { } }

        public bool LockMatch { get { return _lockMatch; } set { } }

        public bool LockReplace { get { return _lockReplace; } set { } }

        public bool LockMatchNear { get { return _lockMatchNear; } set { } }

        public bool LockRainbowReaction { get { return _lockRainbowReaction; } set { } }

        /// <summary>
        /// The exploder is not used here. Every explosion goes to the parameterless OnExplode
        /// unless a subclass overrides this overload.
        /// </summary>
        public virtual bool OnExplode(IAbility exploder)
        {
            return OnExplode();
        }

        public AbilityRoot GetRoot()
        {
            return _root;
        }

        public void SetRoot(AbilityRoot root)
        {
            _root = root;
        }

        public abstract void OnFocused();

        public abstract void OnUnfocused();

        public abstract int GetLayer();

        public abstract void SetLayer(int layer);

        public abstract bool OnMatch();

        public abstract bool OnExplode();

        public abstract bool OnMatchNear(int nearId);

        public abstract bool OnPressDown(IHandlerVisitor visitor);

        public abstract bool OnPressUp(IHandlerVisitor visitor);

        public abstract bool OnClick(IHandlerVisitor visitor);

        public abstract bool OnSwap(IHandlerVisitor visitor, Side swapSide);

        public abstract bool OnMove(IHandlerVisitor visitor, Vector3 position);
    }
}
