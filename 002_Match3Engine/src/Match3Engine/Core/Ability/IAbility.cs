/*
 * Declares the contract for a board ability at grid coordinates X and Y. It has settable lock
 * flags named for swap, destroy, gravity, match, replace, near-match and rainbow reactions. Match,
 * explosion and input callbacks each return a bool, and it also has accessors for an AbilityRoot
 * and an integer layer.
 */
using Core.InputModule.Handlers;
using UnityEngine;

namespace Match3Engine.Core.Ability
{
    public interface IAbility
    {
        #region properties
        int X { get; }
        int Y { get; }
        bool LockSwap { get; set; }
        bool LockDestroy { get; set; }
        bool LockGravity { get; set; }
        bool LockMatch { get; set; }
        bool LockReplace { get; set; }
        bool LockMatchNear { get; set; }
        bool LockRainbowReaction { get; set; }
        #endregion
        #region methods
        bool OnMatch();
        bool OnExplode();
        /// <summary>
        /// This overload also receives the ability that set off the explosion.
        /// </summary>
        bool OnExplode(IAbility exploder);
        bool OnMatchNear(int nearId);
        bool OnPressDown(IHandlerVisitor visitor);
        bool OnPressUp(IHandlerVisitor visitor);
        bool OnClick(IHandlerVisitor visitor);
        /// <summary>
        /// swapSide is a Side value, which may also be one of the diagonals or Null.
        /// </summary>
        bool OnSwap(IHandlerVisitor visitor, Side swapSide);
        bool OnMove(IHandlerVisitor visitor, Vector3 position);
        void OnFocused();
        void OnUnfocused();
        AbilityRoot GetRoot();
        void SetRoot(AbilityRoot root);
        int GetLayer();
        void SetLayer(int layer);
        #endregion
    }
}
